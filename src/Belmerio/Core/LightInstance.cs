/*
 * Belmerio
 * 
 * Belmerio Core / Collision / LightInstance
 * 
 * Presents a single instance of a light. This data can then 
 * be passed into a per-instance vertex array.
 **/
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Core
{
    /// <summary>
    /// Sequential layout keeps the fields in declaration order, matching the offsets in
    /// VertexDeclaration: colour and power at 0, position and radius at 16, and the altitude pair
    /// at 32, for 40 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct LightInstance : IVertexType
    {
        public Vector4 ColorAndPower;
        public Vector4 PositionAndRadius;
        public Vector2 MinimumAndMaximumAltitude;
        /// <summary>
        /// A new declaration object is built on every access.
        /// </summary>
        public VertexDeclaration VertexDeclaration
        {
            get
            {
                return new VertexDeclaration
                    (
                        new VertexElement(0, VertexElementFormat.Vector4, VertexElementUsage.Color, 0),
                        new VertexElement(sizeof(float) * 4, VertexElementFormat.Vector4, VertexElementUsage.BlendWeight, 0),
                        new VertexElement(sizeof(float) * 8, VertexElementFormat.Vector2, VertexElementUsage.BlendWeight, 1)
                    );
            }
        }
        /// <summary>
        /// Man, I spent about 2 hours debugging a blank render. So the altitude values
        /// are actually -2 to +1.5.
        /// </summary>
        public static Vector2 MINIMUM_MAXIMUM_ALTITUDE_ADJUSTMENT = new Vector2(-2.0f, 1.5f);
        /// <summary>
        /// Passed through the constructor or SetMinimumMaximumAltitude, this range is stored as
        /// (-102, 101.5) after the adjustment.
        /// </summary>
        public static readonly Vector2 FULL_ALTITUDE_RANGE = new Vector2(-100, 100);
        public LightInstance(Vector4 newPositionAndRadius, Vector4 newColorAndPower, Vector2 minimumAndMaximumAltitude)
        {
            ColorAndPower = newColorAndPower;
            PositionAndRadius = newPositionAndRadius;
            // For example, input (0, 10) is stored as (-2, 11.5); the field holds the shifted
            // values.
            MinimumAndMaximumAltitude = minimumAndMaximumAltitude + MINIMUM_MAXIMUM_ALTITUDE_ADJUSTMENT;
        }
        public void AddOffset(Vector3 offset)
        {
            // Moves X, Y and Z only; the radius in W stays as it was.
            Vector4 v = PositionAndRadius;
            v.X += offset.X;
            v.Y += offset.Y;
            v.Z += offset.Z;
            PositionAndRadius = v;
        }
        public void SetColorAndPower(Vector4 newColorAndPower)
        {
            ColorAndPower = newColorAndPower;
        }
        public void SetPower(float power)
        {
            // Power is the W component; the colour in X, Y and Z is untouched.
            ColorAndPower.W = power;
        }
        public void SetPositionAndRadius(Vector4 newPositionAndRadius)
        {
            PositionAndRadius = newPositionAndRadius;
        }
        public void SetRadius(float radius)
        {
            PositionAndRadius.W = radius;
        }
        public void SetMinimumMaximumAltitude(Vector2 minimumAndMaximumAltitude)
        {
            // Adds the same shift as the constructor, so pass unshifted values here as well.
            MinimumAndMaximumAltitude = minimumAndMaximumAltitude + MINIMUM_MAXIMUM_ALTITUDE_ADJUSTMENT;
        }
    }
}
