using Microsoft.Xna.Framework;

namespace Belmerio.Engine.Graphics
{
	/// <summary>
	/// Base class for shapes defined by bezier patches.
	/// </summary>
	public abstract class BezierPrimitive : GeometricPrimitive
	{
		#region Methods

		/// <summary>
		/// Provides an array of indices to form triangles out of the tessellated normal vectors of the bezier curve.
		/// Call this to create the array of indices that will form the triangles connecting the computed vertices. This way
		/// you wont have to do that math yourself.
		/// </summary>
		/// <param name="tessellation">The number of triangles to divide the curve into.</param>
		/// <param name="isMirrored">Whether the normal triangles should face inward or outward. If the bezier mesh defines a cylinder, this is the difference between the inner and outer sides being lighted (for solid mode).</param>
		protected void CreatePatchIndices(int tessellation, bool isMirrored)
		{
			// Each row has tessellation + 1 vertices, so a patch has (tessellation + 1)² vertices.
			// That matches the two inclusive loops in CreatePatchVertices.
			int stride = tessellation + 1;

			for (int i = 0; i < tessellation; i++)
			{
				for (int j = 0; j < tessellation; j++)
				{
					// Each grid cell becomes two triangles. With tessellation 2 (stride 3), cell
					// (0,0) gives 0,3,4 and 0,4,1.
					int[] indices =
					{
						i * stride + j,
						(i + 1) * stride + j,
						(i + 1) * stride + j + 1,
						i * stride + j,
						(i + 1) * stride + j + 1,
						i * stride + j + 1,
					};

					// Reversing the six indices flips the winding of both triangles. This must
					// match the normal flip for the same isMirrored value, or culling hides the
					// lit side.
					if (isMirrored)
						System.Array.Reverse(indices);

					foreach (int index in indices)
						AddIndex(CurrentVertex + index);
				}
			}
		}
		
		/// <summary>
		/// Provides an array of points along a surface of a bezier curve process.
		/// Call this to compute the approximate verticies along the curve that can be tessellated by their normal vectors. The tessellation is known as the vertex-index pairs.
		/// </summary>
		/// <param name="patch">The array of control points that form this patch.</param>
		/// <param name="tessellation">The number of subdivisions along each direction of the patch.</param>
		/// <param name="isMirrored">Whether the points lie on an outer or inner surface of a closed bezier curve.</param>
		protected void CreatePatchVertices(Vector3[] patch, int tessellation, bool isMirrored)
		{
			// The patch is 16 control points in a 4×4 row-major grid. Rows are indices 0–3, 4–7,
			// 8–11 and 12–15; columns take every fourth index.
			for (int i = 0; i <= tessellation; i++)
			{
				float ti = (float)i / (float)tessellation;

				for (int j = 0; j <= tessellation; j++)
				{
					float tj = (float)j / (float)tessellation;

					Vector3 iz0 = Bezier(patch[0], patch[1], patch[2], patch[3], ti);
					Vector3 iz1 = Bezier(patch[4], patch[5], patch[6], patch[7], ti);
					Vector3 iz2 = Bezier(patch[8], patch[9], patch[10], patch[11], ti);
					Vector3 iz3 = Bezier(patch[12], patch[13], patch[14], patch[15], ti);

					Vector3 jz0 = Bezier(patch[0], patch[4], patch[8], patch[12], tj);
					Vector3 jz1 = Bezier(patch[1], patch[5], patch[9], patch[13], tj);
					Vector3 jz2 = Bezier(patch[2], patch[6], patch[10], patch[14], tj);
					Vector3 jz3 = Bezier(patch[3], patch[7], patch[11], patch[15], tj);

					Vector3 position = Bezier(iz0, iz1, iz2, iz3, tj);

					// The cross product of the two tangents gives the surface normal. Its sign
					// depends on the order, which isMirrored inverts.
					Vector3 iTangent = BezierTangent(iz0, iz1, iz2, iz3, tj);
					Vector3 jTangent = BezierTangent(jz0, jz1, jz2, jz3, ti);

					Vector3 normal = Vector3.Cross(iTangent, jTangent);

					// Tangents vanish where control points coincide, as at the pole of a closed
					// shape. The threshold catches the near-zero cross product there.
					if (normal.Length() > 0.0001f)
					{
						normal.Normalize();

						if (isMirrored)
							normal = -normal;
					}
					else
					{
						// For degenerate normals, pick a plausible facing direction.
						if (position.Y > 0)
							normal = Vector3.Up;
						else
							normal = Vector3.Down;
					}

					AddVertex(position, normal);
				}
			}
		}

		/// <summary>
		/// Computes a point on a bezier curve.
		/// </summary>
		/// <param name="p1">The start point of a curve.</param>
		/// <param name="p2">The control vertex that controls the flow of the curve between the start and end point.</param>
		/// <param name="p3">The control vertex that controls the flow of the curve between the start and end point.</param>
		/// <param name="p4">The end point of a curve.</param>
		/// <param name="t">The interpolator between 0 and 1 that determines a point between two points p1 and p4.</param>
		/// <returns>A point on or about a bezier curve.</returns>
		static float Bezier(float p1, float p2, float p3, float p4, float t)
		{
			// These are the cubic Bernstein weights. At t = 0 the result is p1, and at t = 1 it is
			// p4.
			return p1 * (1 - t) * (1 - t) * (1 - t) + p2 * 3 * t * (1 - t) * (1 - t) + p3 * 3 * t * t * (1 - t) + p4 * t * t *t;
		}
		
		/// <summary>
		/// Computes a point on a bezier curve.
		/// </summary>
		/// <param name="p1">The start point of a curve.</param>
		/// <param name="p2">The control vertex that controls the flow of the curve between the start and end point.</param>
		/// <param name="p3">The control vertex that controls the flow of the curve between the start and end point.</param>
		/// <param name="p4">The end point of a curve.</param>
		/// <param name="t">The distance between 0 and 1 inclusive that determines a point along the Bezier curve between p1 and p4.</param>
		/// <returns>A point on or about a bezier curve.</returns>
		static Vector3 Bezier(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, float t)
		{
			var result = new Vector3{
				X = Bezier(p1.X, p2.X, p3.X, p4.X, t),
				Y = Bezier(p1.Y, p2.Y, p3.Y, p4.Y, t),
				Z = Bezier(p1.Z, p2.Z, p3.Z, p4.Z, t)
			};
			return result;

		}
		
		/// <summary>
		/// Computes a tangent at a point on a bezier curve. Can be used in computing normal vertices.
		/// </summary>
		/// <param name="p1">The start point of a curve.</param>
		/// <param name="p2">The control vertex that controls the flow of the curve between the start and end point.</param>
		/// <param name="p3">The control vertex that controls the flow of the curve between the start and end point.</param>
		/// <param name="p4">The end point of a curve.</param>
		/// <param name="t">The interpolator between 0 and 1 that determines a point between two points p1 and p4.</param>
		/// <returns>The tangent at the point on the bezier curve.</returns>
		static float BezierTangent(float p1, float p2, float p3, float p4, float t)
		{
			// This is the derivative of the cubic divided by 3. The scale is irrelevant because
			// the vector overload normalizes the result.
			return p1 * (-1 + 2 * t - t * t) + p2 * (1 - 4 * t + 3 * t * t) + p3 * (2 * t - 3 * t * t) + p4 * (t * t);
		}

		/// <summary>
		/// Computes the normalized tangent of a bezier curve between 0 and 1 inclusively.
		/// </summary>
		/// <param name="p1">The start point of a curve.</param>
		/// <param name="p2">The control vertex that controls the flow of the curve between the start and end point.</param>
		/// <param name="p3">The control vertex that controls the flow of the curve between the start and end point.</param>
		/// <param name="p4">The end point of a curve.</param>
		/// <param name="t">The interpolator between 0 and 1 that determines a point between two points p1 and p4.</param>
		/// <returns>The normalized tangent at the point on the bezier curve.</returns>
		static Vector3 BezierTangent(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, float t)
		{
			Vector3 result = new Vector3();

			result.X = BezierTangent(p1.X, p2.X, p3.X, p4.X, t);
			result.Y = BezierTangent(p1.Y, p2.Y, p3.Y, p4.Y, t);
			result.Z = BezierTangent(p1.Z, p2.Z, p3.Z, p4.Z, t);
			
			result.Normalize();

			return result;
		}
		#endregion Methods
	}
}
