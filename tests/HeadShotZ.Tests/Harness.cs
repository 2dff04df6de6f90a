using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Head_Shot_Z;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HeadShotZ.Tests
{
    // Pad buttons in the order of SDL's virtual game controller mapping.
    enum Pad { A, B, X, Y, Back, Guide, Start, LeftStick, RightStick, LeftShoulder, RightShoulder, Up, Down, Left, Right }

    // One real Game1, made as Program.Main makes it, driven frame by frame through the test's own
    // SDL virtual controller; dialogs are answered from standard input, the home folder is a new temporary one.
    sealed class Run : IDisposable
    {
        const string SDL = "libSDL2-2.0.so.0";
        [DllImport(SDL)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(SDL)] static extern int SDL_JoystickDetachVirtual(int device_index);
        [DllImport(SDL)] static extern IntPtr SDL_JoystickOpen(int device_index);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(SDL)] static extern void SDL_GameControllerUpdate();

        /// <summary>
        /// Axis numbers in SDL's virtual game controller order: leftx 0, lefty 1, rightx 2, righty
        /// 3, lefttrigger 4, righttrigger 5.
        /// </summary>
        public const int LeftX = 0, LeftY = 1, LeftTrigger = 4, RightTrigger = 5;
        public readonly Game1 Game;
        public readonly string Home;
        public readonly StringWriter Output = new StringWriter();
        readonly IntPtr joystick;
        readonly int device;
        int frame;

        /// <summary>
        /// HOME, standard input and output, the signed-in gamer and trial mode are all
        /// process-wide, which is why tests run one at a time. They are set before Game1 is made so
        /// that it finds its save under Home.
        /// </summary>
        public Run(string answers = "", bool bought = false, string home = null)
        {
            Home = home ?? Directory.CreateTempSubdirectory("hsz").FullName;
            Environment.SetEnvironmentVariable("HOME", Home);
            Console.SetIn(new StringReader(answers));
            Console.SetOut(Output);
            Gamer.SignedInGamers[PlayerIndex.One] = new SignedInGamer(Environment.UserName);
            // The purchase stand-in answers unpaid; only this call, a test's own, sets the game as bought.
            Guide.IsTrialMode = !bought;
            Game = new Game1();
            // Without a fixed time step, each RunOneFrame updates once and does not wait for the
            // target frame time.
            Game.IsFixedTimeStep = false;
            // Type 1 is a game controller. The 6 axes and 15 buttons match the axis numbers above
            // and Pad, with no hats.
            device = SDL_JoystickAttachVirtual(1, 6, 15, 0);
            joystick = SDL_JoystickOpen(device);
            // An axis left at 0 reads as a half-pulled trigger, so both triggers are released by
            // hand.
            Trigger(LeftTrigger, false);
            Trigger(RightTrigger, false);
        }

        public void Dispose()
        {
            Game.Dispose();
            // IsTrialMode is static, so it is put back to unpaid and the next Run starts unpaid
            // unless it passes bought.
            Guide.IsTrialMode = true;
            // MonoGame shuts OpenAL down with its game, but keeps the flag that says it is up.
            typeof(Microsoft.Xna.Framework.Audio.SoundEffect).GetField("_systemState", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
        }

        public string SaveFile { get { return Path.Combine(Home, "SavedGames", "HSZ_Save", "HSZ_Save.sav"); } }

        public T Get<T>(string name)
        {
            return (T)Field(name).GetValue(Game);
        }

        public void Set(string name, object value)
        {
            Field(name).SetValue(Game, value);
        }

        /// <summary>
        /// GetField gives null for a name Game1 lacks, and Get and Set then throw
        /// NullReferenceException.
        /// </summary>
        static FieldInfo Field(string name)
        {
            return typeof(Game1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
        }

        public state State { get { return Get<state>("State"); } }
        public bool Fading { get { return Get<int>("Fade") != 0 || Get<int>("FadeTarget") != 0; } }
        public List<person> People { get { return Get<List<person>>("Person"); } }
        public scope Scope { get { return Get<scope>("Scope"); } }

        // Frames are drawn while the screen fades (the fade moves the game between states) and every
        // tenth frame otherwise, as a slow machine's fixed time step would skip them.
        public void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                // frame counts only frames outside a fade, because the && skips the increment
                // while Fading.
                if (!Fading && ++frame % 10 != 0)
                    Game.SuppressDraw();
                // RunOneFrame pumps no SDL events, so the controller values set since the last
                // frame are pushed through SDL here.
                SDL_GameControllerUpdate();
                Game.RunOneFrame();
            }
        }

        public void Until(Func<bool> done, int max = 3000)
        {
            for (int i = 0; i < max && !done(); i++)
                Frames(1);
            // done is asked once more after the loop, so a condition met on the last frame still
            // passes.
            Assert.True(done(), "not reached in " + max + " frames; state " + State);
        }

        public void Hold(Pad button, bool down)
        {
            SDL_JoystickSetVirtualButton(joystick, (int)button, (byte)(down ? 1 : 0));
        }

        // The game takes a press on a frame after one that saw the button up.
        public void Press(Pad button)
        {
            // One frame up first, then three down and three up, so the press and its release each
            // span more than one frame.
            Frames(1);
            Hold(button, true);
            Frames(3);
            Hold(button, false);
            Frames(3);
        }

        public void Axis(int axis, float value)
        {
            // 1 gives 32768, clamped to 32767; -1 gives -32768; 0.5 gives 16384.
            SDL_JoystickSetVirtualAxis(joystick, axis, (short)Math.Clamp(value * 32768, -32768, 32767));
        }

        public void Trigger(int axis, bool down)
        {
            Axis(axis, down ? 1 : -1);
        }

        public void Unplug()
        {
            SDL_JoystickDetachVirtual(device);
            // RunOneFrame reads no SDL events: let MonoGame's own loop take the removal, as its run loop does.
            object platform = typeof(Game).GetField("Platform", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Game);
            platform.GetType().GetMethod("SdlRunLoop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(platform, null);
        }

        public bool Exiting
        {
            get
            {
                object platform = typeof(Game).GetField("Platform", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Game);
                // A count above 0 means Exit has been asked for.
                return (int)platform.GetType().GetField("_isExiting", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(platform) > 0;
            }
        }

        // From the intro, A skips to the title.
        public void Title()
        {
            Until(() => State == state.Intro);
            Press(Pad.A);
            Until(() => State == state.Title && !Fading);
        }

        public void Menu()
        {
            Title();
            Press(Pad.Start);
            Until(() => MenuShown);
        }

        /// <summary>
        /// The menu counts as shown once Press Start is gone, the save data is loaded and no save
        /// is pending.
        /// </summary>
        public bool MenuShown { get { return !Get<bool>("Press_Start") && Get<bool>("DataLoaded") && Get<int>("SaveGameRequested") == 0; } }

        public void Pick(int item)
        {
            // item must be one the menu shows. The pointer wraps, so an item past the last never
            // matches and this loop never ends.
            while (Get<int>("Menu_Selection") != item)
                Press(Pad.Down);
            Press(Pad.A);
        }

        public void Play()
        {
            Menu();
            Pick(0);
            Until(() => State == state.Play && !Fading);
        }

        // Steers the scope with the left stick onto the head of someone that matches, then fires.
        public void Shoot(Func<person, bool> which)
        {
            for (int i = 0; i < 1500; i++)
            {
                scope scope = Scope;
                List<person> people = People;
                // Fires only at a matching target with the rifle reloaded. The sticks are centred
                // first so the scope does not drift off the head before the shot.
                if (scope.Target != -1 && which(people[scope.Target]) && scope.Reload == 0)
                {
                    Axis(LeftX, 0);
                    Axis(LeftY, 0);
                    Trigger(RightTrigger, true);
                    Frames(2);
                    Trigger(RightTrigger, false);
                    Frames(2);
                    return;
                }
                // First throws if no unhit match is left, so callers stop before that. The aim
                // point is 21.5 pixels above Position.
                person aim = people.Where(p => !p.Is_Hit && which(p)).OrderBy(p => Vector2.Distance(p.Position, scope.Position)).First();
                Vector2 d = aim.Position + new Vector2(0, -21.5f) - scope.Position;
                Axis(LeftX, Stick(d.X));
                Axis(LeftY, Stick(d.Y));
                Frames(1);
            }
            Assert.Fail("the scope found no one to shoot");
        }

        // A stick value that moves the scope about d pixels in a frame, past MonoGame's dead zone.
        static float Stick(float d)
        {
            if (Math.Abs(d) < 0.5f)
                return 0;
            // d = 2 gives 0.25 + 0.75 * 0.2 = 0.4; d of 10 or more gives 1; under half a pixel
            // gives 0.
            return Math.Sign(d) * (0.25f + 0.75f * Math.Min(Math.Abs(d) / 10f, 1f));
        }

        // Shoots every zombie, the last one in slow motion, and waits for the results to be counted.
        public void Win()
        {
            while (Get<int>("Zombies_Left") > 0 && !Get<bool>("Slow_Mo_On"))
                Shoot(p => p.Is_Zombie);
            Until(() => Get<endlevel>("Endlevel").Stage == 9);
        }

        // Shoots civilians until the acceptable losses are reached.
        public void Lose()
        {
            while (!Get<bool>("Lose"))
                Shoot(p => !p.Is_Zombie);
            Until(() => Get<endlevel>("Endlevel").Stage == 9);
        }
    }
}
