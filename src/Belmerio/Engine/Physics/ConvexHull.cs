using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Belmerio.Engine.Physics
{
    /// <summary>
    /// A 2D hull in the xz plane, plus the vertical span of the source points.
    /// </summary>
    public class ConvexHull
    {
        ///<summary>
        /// If vertical space is less than this, Convex Hull will not be created. It means it's a plane or line.
        ///</summary>
        private const float MINIMUM_HEIGHT = .02f;

        ///<summary>
        /// Max spacing between points used when optimizing the convex hull over the Y axis. 
        ///</summary>
        private const float GRID_CELL_SIZE_FOR_POINT_REMOVAL_OPTIMIZATION = .4f;

        /// <see cref="CreateForTree"/>
        private const float TREE_HEIGHT = 4f;

        ///<summary>
        /// Lower y of all vertices
        ///</summary>
        public float LowerY { get; set; }

        ///<summary>
        /// Higher y of all vertices
        ///</summary>
        public float UpperY { get; set; }

        ///<summary>
        /// Flattened/Projected points that describe the convex hull in the xz plane
        ///</summary>
        public List<Vector2> Vertices { get; set; }

        public ConvexHull()
        { }

        ///<summary>
        /// Constructs a new convex hull in the xz plane from the given 3d points
        ///</summary>
        ///<param name="vertices"> should be in the order of bottoms of points 1 - 4, then tops of points 1 - 4. The order doesn't matter as long as tops and bottoms are adjacent. </param>
        public ConvexHull(List<Vector3> vertices)
            : this(vertices, Matrix.Identity)
        {
        }

        ///<summary>
        /// Constructs a new convex hull in the xz plane from the given transformed 3d points
        ///</summary>
        ///<param name="inputVertices"> should be in the order of bottoms of points 1 - 4, then tops of points 1 - 4. The order doesn't matter as long as tops and bottoms are adjacent. </param>
        public ConvexHull(List<Vector3> inputVertices, Matrix transform)
        {
            // Points are transformed first, so the Y bounds and hull are in transformed space. An
            // empty list makes First throw.
            var vertices = inputVertices.Select(v => Vector3.Transform(v, transform)).ToList();

            ComputeLowerAndUpperY(vertices);

            var allPoints = FlattenVertices(vertices);

            //Find the leftmost extreme point to start with. This point will be on the hull.
            var firstHullPoint = allPoints.OrderBy(s => s.X).First();

            //Find the most extreme point in the opposite direction, from firstHullPoint. It is guaranteed to be on the hull.
            var oppositeHullPoint = allPoints.OrderByDescending(s => s.X).First();

            Vertices = new List<Vector2> { firstHullPoint, oppositeHullPoint };

            ExpandEdge(firstHullPoint, oppositeHullPoint, Vertices, ref allPoints);
            ExpandEdge(oppositeHullPoint, firstHullPoint, Vertices, ref allPoints);

            var dir = oppositeHullPoint - firstHullPoint;
            dir.Normalize();
        }

        /// <summary>
        /// The copy gets its own vertex list, so transforming the clone leaves this hull unchanged.
        /// </summary>
        public ConvexHull Clone()
        {
            var cloned = new ConvexHull();
            cloned.UpperY = UpperY;
            cloned.LowerY = LowerY;
            cloned.Vertices = new List<Vector2>();
            cloned.Vertices.AddRange(Vertices.ToArray());
            return cloned;
        }

        /// <summary>
        /// Only X and Z follow the full matrix. The Y bounds shift by the translation alone, so
        /// rotation or scale on Y is not applied to them.
        /// </summary>
        public void Transform(Matrix matrix)
        {
            var oldVerts = Vertices;
            Vertices = new List<Vector2>();
            foreach (var v2 in oldVerts)
            {
                var posMoved = new Vector3(v2.X, 0f, v2.Y);
                posMoved = Vector3.Transform(posMoved, matrix);
                Vertices.Add(new Vector2(posMoved.X, posMoved.Z));
            }
            LowerY = LowerY + matrix.Translation.Y;
            UpperY = UpperY + matrix.Translation.Y;
        }

        /// <summary>
        /// Builds a box with sides of 2 * radius and a height of TREE_HEIGHT, for example a 1 by 1
        /// footprint that is 4 high for radius 0.5.
        /// </summary>
        public static ConvexHull CreateForTree(float radius)
        {
            var vertices = new List<Vector3>();
            vertices.Add(new Vector3(-radius, 0f, -radius));
            vertices.Add(new Vector3(radius, 0f, -radius));
            vertices.Add(new Vector3(radius, 0f, radius));
            vertices.Add(new Vector3(-radius, 0f, radius));

            vertices.Add(new Vector3(-radius, TREE_HEIGHT, -radius));
            vertices.Add(new Vector3(radius, TREE_HEIGHT, -radius));
            vertices.Add(new Vector3(radius, TREE_HEIGHT, radius));
            vertices.Add(new Vector3(-radius, TREE_HEIGHT, radius));

            return new ConvexHull(vertices);
        }

        private static List<Vector2> PrunePoints(Triangle triangle, List<Vector2> points)
        {
            //Drop the points that lie inside the triangle
            var prunedPoints = points.Where(v => !triangle.IsPointInside(v)).ToList();

            return prunedPoints;
        }

        private static List<Vector2> FlattenVertices(List<Vector3> vertices)
        {
            return vertices.Select(v => new Vector2(v.X, v.Z)).ToList();
        }

        private void ComputeLowerAndUpperY(List<Vector3> vertices)
        {
            LowerY = float.MaxValue;
            UpperY = float.MinValue;
            foreach (var vertex in vertices)
            {
                if (vertex.Y > UpperY)
                {
                    UpperY = vertex.Y;
                }

                if (vertex.Y < LowerY)
                {
                    LowerY = vertex.Y;
                }
            }

            var distY = UpperY - LowerY;
            // For example, points that all lie between Y 0 and Y 0.01 throw here.
            if (Math.Abs(distY) < MINIMUM_HEIGHT)
            {
                throw new InvalidOperationException(
                    "ConvexHull does not support volume with little or no volume. It can't create a hull around a completely flat object, a line, or a single point. http://www.bepu-games.com/forum/viewtopic.php?f=4&t=1532");
            }
        }

        static void ExpandEdge(Vector2 v1, Vector2 v2, List<Vector2> hull, ref List<Vector2> allPoints)
        {
        }
    }
}
