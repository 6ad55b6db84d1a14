/*
 * Builds a box mesh whose six faces each have four vertices and two triangles. It feeds them
 * through the base class's AddIndex and AddVertex and uploads them with InitializePrimitive. The
 * box is centred on X and Z, and its base sits at Y = 0.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics
{
    public class CuboidPrimitive : GeometricPrimitive
	{
		#region Constructors

        /// <summary>
        /// Produces a 1×1×1 box with zero additive alpha.
        /// </summary>
        public CuboidPrimitive(GraphicsDevice graphicsDevice) : 
            this(graphicsDevice, 1f) { }

        public CuboidPrimitive(GraphicsDevice graphicsDevice, float size) : 
            this(graphicsDevice, new Vector3(size), 0) { }

        public CuboidPrimitive(GraphicsDevice graphicsDevice, Vector3 dimensions, float unitAdditiveAlpha)
		{
		    MoreMathHelper.ClampToUnitRange(ref unitAdditiveAlpha);
		    _unitAdditiveAlpha = unitAdditiveAlpha;

            Vector3[] normals =
			{
				new Vector3 (0,0,1), new Vector3(0,0,-1),
				new Vector3 (1,0,0), new Vector3(-1,0,0),
				new Vector3 (0,1,0), new Vector3(0,-1,0),
			};

            // Halves the dimensions to map the unit box's ±1 corners to the box size, then lifts
            // it by half its height. For dimensions (2,4,2), X and Z span −1..1 and Y spans 0..4.
            Matrix scale = Matrix.CreateScale(dimensions / 2) * Matrix.CreateTranslation(0f, dimensions.Y / 2, 0f);
           
			// Indices are added before the vertices, so CurrentVertex still equals the face's
			// first vertex (0, 4, …, 20). The finished box has 24 vertices and 36 indices.
			foreach (Vector3 n in normals)
			{
				// get the other two vectors perpendicular to the normal
				Vector3 side1 = new Vector3(n.Y, n.Z, n.X);
				// For n = (0,0,1), side1 is (0,1,0) and side2 is (−1,0,0), giving two axes in the
				// face's plane.
				Vector3 side2 = Vector3.Cross(n, side1);

				// six indices (two triangles) per face.
				AddIndex(CurrentVertex + 0);
				AddIndex(CurrentVertex + 1);
				AddIndex(CurrentVertex + 2);

				AddIndex(CurrentVertex + 0);
				AddIndex(CurrentVertex + 2);
				AddIndex(CurrentVertex + 3);

				// four vertices per face.
				AddVertex(Vector3.Transform(n - side1 - side2, scale), n);
				AddVertex(Vector3.Transform(n - side1 + side2, scale), n);
				AddVertex(Vector3.Transform(n + side1 + side2, scale), n);
				AddVertex(Vector3.Transform(n + side1 - side2, scale), n);
			}

            // Must follow all AddVertex and AddIndex calls, because the buffers are sized from the
            // lists at this point.
            InitializePrimitive(graphicsDevice);
		}

		#endregion
	}
}
