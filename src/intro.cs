/*
 * Holds intro animation state and four windows, each centered in one quadrant of a 1280 by 720
 * area, with starting counters staggered by 90.
 */
namespace Head_Shot_Z
{
    class intro
    {
        public float Scale, Scale_Max = 10, Scale_Inc = 0.0003f;
        public int Counter, Stage;
        public window[] Window = new window[4];

        public intro()
        {
            // Each slot must be filled first, because new window[4] holds only nulls and the
            // assignments below would fail.
            for (int a = 0; a < 4; a++) Window[a] = new window();

            Window[0].Position = new Microsoft.Xna.Framework.Vector2(320, 180);
            Window[0].Counter = 0;

            Window[1].Position = new Microsoft.Xna.Framework.Vector2(320 + 640, 180);
            Window[1].Counter = 90;

            Window[2].Position = new Microsoft.Xna.Framework.Vector2(320, 180 + 360);
            Window[2].Counter = 180;

            Window[3].Position = new Microsoft.Xna.Framework.Vector2(320 + 640, 180 + 360);
            Window[3].Counter = 270;
        }
    }
}
