/*
 * Holds one stage's level number, position, walkway points as Vector3 values, and back and front
 * textures.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Head_Shot_Z
{
    // STAGE VARIABLES
    class stage
    {
        public int Level;
        public Vector2 Position;
        public List<Vector3> Walkway;
        public Texture2D Image_Back, Image_Front;
    }
}
