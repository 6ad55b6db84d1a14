/*
 * Extension methods that round each component of a Vector2, Vector3 or Vector4 to a given number
 * of decimal digits. The vector arrives as a copy, so the caller's value changes only if the
 * returned result is assigned back.
 */
using System;
using Microsoft.Xna.Framework;

namespace Belmerio.Core
{
    public static class Vector2Extensions
    {
        public static Vector2 Round(this Vector2 vector, int digits)
        {
            // Math.Round widens the float to double and rounds midpoints to even: (2.5, 3.5) with
            // digits 0 becomes (2, 4).
            vector.X = (float)Math.Round(vector.X, digits);
            vector.Y = (float)Math.Round(vector.Y, digits);
            return vector;
        }
    }

    public static class Vector3Extensions
    {
        public static Vector3 Round(this Vector3 vector, int digits)
        {
            vector.X = (float)Math.Round(vector.X, digits);
            vector.Y = (float)Math.Round(vector.Y, digits);
            vector.Z = (float)Math.Round(vector.Z, digits);
            return vector;
        }
    }

    public static class Vector4Extensions
    {
        public static Vector4 Round(this Vector4 vector, int digits)
        {
            vector.X = (float)Math.Round(vector.X, digits);
            vector.Y = (float)Math.Round(vector.Y, digits);
            vector.Z = (float)Math.Round(vector.Z, digits);
            vector.W = (float)Math.Round(vector.W, digits);
            return vector;
        }
    }
}
