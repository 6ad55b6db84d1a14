using Microsoft.Xna.Framework;

namespace Belmerio
{
    /// <summary>
    /// A 2D triangle.
    /// </summary>
    public struct Triangle
    {
        /// <summary>
        /// The vertex 1.
        /// </summary>
        public Vector2 V1;

        /// <summary>
        /// The vertex 2.
        /// </summary>
        public Vector2 V2;

        /// <summary>
        /// The vertex 3.
        /// </summary>
        public Vector2 V3;
        
        public Triangle(Vector2 v1, Vector2 v2, Vector2 v3)
        {
            this.V1 = v1;
            this.V2 = v2;
            this.V3 = v3;
        }

        /// <summary>
        /// Gets the barycentric coordinates for a given point.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="alpha">The alpha.</param>
        /// <param name="beta">The beta.</param>
        /// <param name="gamma">The gamma.</param>
        public void GetBarycentricCoordinates(Vector2 point, out float alpha, out float beta, out float gamma)
        {
            // Twice the signed area of the triangle. Collinear vertices make it zero, and every
            // weight then divides by zero.
            float denominator = (V2.X - V1.X) * (V3.Y - V1.Y) - (V3.X - V1.X) * (V2.Y - V1.Y);
            // Alpha is the weight of V1. Example: vertices (0,0), (1,0), (0,1) and point (0.25,
            // 0.25) give 0.5625 - 0.0625 = 0.5.
            alpha             = (V2.X - point.X) * (V3.Y - point.Y) - (V3.X - point.X) * (V2.Y - point.Y);
            alpha             = alpha / denominator;

            // Beta is the weight of V2. In the same example it is 0.0625 + 0.1875 = 0.25.
            beta              = (V3.X - point.X) * (V1.Y - point.Y) - (V1.X - point.X) * (V3.Y - point.Y);
            beta              = beta / denominator;

            // The three weights sum to 1, so gamma is 0.25 in the example.
            gamma             = 1.0f - alpha - beta;
        }

        /// <summary>
        /// Determines whether a point is within the triangle.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>
        ///   <c>true</c> if the point is inside the triangle; otherwise, <c>false</c>.
        /// </returns>
        public bool IsPointInside(Vector2 point)
        {
            float alpha, beta, gamma;
            this.GetBarycentricCoordinates(point, out alpha, out beta, out gamma);

            // The point lies inside when all three weights fall in the range 0 to 1. A negative
            // weight puts it outside the edge opposite that vertex.
            return MoreMathHelper.IsWithinRange(alpha, 0, 1)
                        && MoreMathHelper.IsWithinRange(beta, 0, 1)
                        && MoreMathHelper.IsWithinRange(gamma, 0, 1);
        }
    }
}
