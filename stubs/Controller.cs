// Stand-in for the Xbox 360 controller, which no machine here has. Where no controller is connected when
// the game starts, one SDL virtual game controller is attached in the SDL library that MonoGame loaded,
// and its buttons and axes follow the keyboard: MonoGame then reports it through GamePad.GetState.
// Enter = Start, Escape = Back, A B X Y = buttons A B X Y, arrows = left stick and D-pad,
// Z = left trigger (zoom), Space = right trigger (fire).
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Input
{
    static class KeyboardGamePad
    {
        const string SDL = "libSDL2-2.0.so.0";
        const int SDL_JOYSTICK_TYPE_GAMECONTROLLER = 1;
        const short AXIS_MIN = -32768, AXIS_MAX = 32767;

        // SDL's "Virtual Joystick" mapping: a b x y back guide start leftstick rightstick
        // leftshoulder rightshoulder dpup dpdown dpleft dpright; leftx lefty rightx righty lefttrigger righttrigger
        enum Button { A, B, X, Y, Back, Guide, Start, LeftStick, RightStick, LeftShoulder, RightShoulder, DPadUp, DPadDown, DPadLeft, DPadRight }
        enum Axis { LeftX, LeftY, RightX, RightY, LeftTrigger, RightTrigger }

        [DllImport(SDL)] static extern int SDL_NumJoysticks();
        [DllImport(SDL)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(SDL)] static extern IntPtr SDL_JoystickOpen(int device_index);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        static IntPtr joystick;

        public static void Attach()
        {
            if (SDL_NumJoysticks() > 0)
                return;
            int index = SDL_JoystickAttachVirtual(SDL_JOYSTICK_TYPE_GAMECONTROLLER, 6, 15, 0);
            if (index >= 0)
                joystick = SDL_JoystickOpen(index);
            Update();
        }

        public static void Update()
        {
            if (joystick == IntPtr.Zero)
                return;
            KeyboardState keys = Keyboard.GetState();
            SetButton(Button.Start, keys.IsKeyDown(Keys.Enter));
            SetButton(Button.Back, keys.IsKeyDown(Keys.Escape));
            SetButton(Button.A, keys.IsKeyDown(Keys.A));
            SetButton(Button.B, keys.IsKeyDown(Keys.B));
            SetButton(Button.X, keys.IsKeyDown(Keys.X));
            SetButton(Button.Y, keys.IsKeyDown(Keys.Y));
            SetButton(Button.DPadUp, keys.IsKeyDown(Keys.Up));
            SetButton(Button.DPadDown, keys.IsKeyDown(Keys.Down));
            SetButton(Button.DPadLeft, keys.IsKeyDown(Keys.Left));
            SetButton(Button.DPadRight, keys.IsKeyDown(Keys.Right));
            SetAxis(Axis.LeftX, keys.IsKeyDown(Keys.Left) ? AXIS_MIN : keys.IsKeyDown(Keys.Right) ? AXIS_MAX : (short)0);
            SetAxis(Axis.LeftY, keys.IsKeyDown(Keys.Up) ? AXIS_MIN : keys.IsKeyDown(Keys.Down) ? AXIS_MAX : (short)0);
            // A trigger at rest is the axis' minimum: SDL maps the whole axis onto the trigger's range.
            SetAxis(Axis.LeftTrigger, keys.IsKeyDown(Keys.Z) ? AXIS_MAX : AXIS_MIN);
            SetAxis(Axis.RightTrigger, keys.IsKeyDown(Keys.Space) ? AXIS_MAX : AXIS_MIN);
        }

        static void SetButton(Button button, bool down)
        {
            SDL_JoystickSetVirtualButton(joystick, (int)button, (byte)(down ? 1 : 0));
        }

        static void SetAxis(Axis axis, short value)
        {
            SDL_JoystickSetVirtualAxis(joystick, (int)axis, value);
        }
    }
}
