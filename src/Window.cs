/*
 * Holds a window's position, counter and fade, with fade maximum 90.
 */
using Microsoft.Xna.Framework;

namespace Head_Shot_Z
{
    class window
    {
        public float Fade_Max = 90f;
        public int Counter;
        public float Fade;
        public Vector2 Position;

        public window()
        {
        }
    }
}
