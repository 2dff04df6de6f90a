/*
 * Data for one blood sprite: position, direction, texture and tint.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Head_Shot_Z
{
    class blood
    {
        public Vector2 Position;
        public Vector2 Direction;
        public Texture2D Image;
        public Color Colour;
    }
}
