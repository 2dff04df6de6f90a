/*
 * Static helpers for angle and direction conversion, bounded turning, and random numbers and
 * colours from one shared Random.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace Head_Shot_Z
{
    static class MyMath
    {
        private static Random randomize = new Random();
        
        //----------------------------------------------------------------------------

        public static float GetAngle(Vector2 Vector)
        {
            // Radians clockwise from straight up on screen (negative Y): (0, -1) gives 0, (1, 0)
            // gives π/2.
            return (float)(Math.Atan2(Vector.X, -Vector.Y));
        }

        /// <summary>
        /// Inverse of GetAngle: 0 gives (0, -1), π/2 gives (1, 0).
        /// </summary>
        public static Vector2 GetVector(float Angle)
        {
            return new Vector2((float)Math.Sin(Angle), -(float)Math.Cos(Angle));
        }

        /// <summary>
        /// Unit vector from Source toward Target.
        /// </summary>
        public static Vector2 PointTo(Vector2 Source, Vector2 Target)
        {
            Target -= Source;
            Target.Normalize();
            return Target;
        }

        //----------------------------------------------------------------------------

        public static int GetRandomInteger(int Min, int Max)
        {
            // Max is inclusive because Next excludes its upper bound, so (1, 6) returns 1 to 6.
            return randomize.Next(Min, Max + 1);
        }

        public static double GetRandomDouble()
        {
            return randomize.NextDouble();
        }

        public static float Lerp(float a, float b)
        {
            // A random value between a and b.
            return MathHelper.Lerp(a, b, (float)randomize.NextDouble());
        }


        /// <summary>
        /// Degrees; one correction of 360, so only inputs from -360 up to 720 land in [0, 360); -30
        /// becomes 330.
        /// </summary>
        public static float WrapAngle360(float angle) 
        {
            if (angle < 0)
            {
                angle += 360;
            }
            if (angle >= 360)
            {
                angle -= 360;
            }
            return angle;
        }

        /// <summary>
        /// Radians, turning the short way by at most turnSpeed: from 3.0 toward -3.0, -6.0 wraps to
        /// about 0.28, clamps to 0.1, giving 3.1.
        /// </summary>
        public static float Turn(float currentAngle, float desiredAngle, float turnSpeed)
        {
            float angleDif = MathHelper.WrapAngle(desiredAngle - currentAngle);
            angleDif = MathHelper.Clamp(angleDif, -turnSpeed, turnSpeed);
            return MathHelper.WrapAngle(currentAngle + angleDif);
        }
        //----------------------------------------------------------------------------

        public static Color Color_Pastel()
        {
            // Each channel from 128 to 255, keeping colours light.
            return new Color((byte)randomize.Next(128, 256), (byte)randomize.Next(128, 256), (byte)randomize.Next(128, 256));
        }

        public static Color Color_All()
        {
            return new Color((byte)randomize.Next(0, 256), (byte)randomize.Next(0, 256), (byte)randomize.Next(0, 256));
        }
    }
}
