/*
 * Holds a car's texture, position, direction and wait count, with no behavior of its own.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Head_Shot_Z
{
    class car
    {
        public Texture2D Image;
        public Vector2 Position;
        public float Direction;
        public int Wait;
    }
}
