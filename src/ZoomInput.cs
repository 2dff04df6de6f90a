/*
 * Holds zoom and move input state as public fields, with fixed limits for move duration, both move
 * speeds and zoom time.
 */
namespace Head_Shot_Z
{
    // ZOOM INPUT VARIABLES
    class ZoomInput
    {
        public int Duration_Max = 50, Speed_Dpad = 5, Speed_LS = 10;
        public float Zoom_Timer_Max = 20;
        public bool A_Pressed, B_Pressed, Is_Zoomed;
        public int Move_Speed, Image, Move_Duration, Move_Amount;
        public float Zoom_Timer, Scale, Width;
    }
}
