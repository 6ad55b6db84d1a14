using Belmerio.Core;
using Belmerio.Settings;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics
{
    /// <summary>
    /// The purpose of the heightmap renderer is to render an heightmap grid. This is further defined in it's subclasses.
    /// </summary>
    public abstract class HeightmapRenderer
    {
        protected VertexBuffer _gridVertexBuffer;
        protected IndexBuffer _gridIndexBuffer;
        protected Vector2 _worldPosition2D;

        public abstract void LoadContent();

        /// <summary>
        /// Release unmanaged resources.
        /// </summary>
        public virtual void Dispose()
        {
            // Both buffers are assumed to have been created; calling this first throws.
            _gridVertexBuffer.Dispose();
            _gridIndexBuffer.Dispose();
        }

        /// <summary>
        /// Create the grid of this heightmap renderer.
        /// </summary>
        /// <param name="resolution">The resolution.</param>
        /// <param name="physicalUnit">The physical unit.</param>
        /// <param name="altitude">The altitude of the grid.</param>
        /// <param name="texelPhysicalSize">The physical size of a texel.</param>
        protected virtual void InitializeGridVertexBuffer(int resolution, float physicalUnit, float altitude, Vector2 texelPhysicalSize)
        {
            // Only construct a new vertex buffer if we don't have one.
            if (_gridVertexBuffer == null)
            {
                // An existing buffer is reused without checking its size, so calling again with a
                // larger resolution than the first time overruns it.
                _gridVertexBuffer = new VertexBuffer(
                    GlobalAccess.TheGame.GraphicsDevice,
                    typeof(VertexPositionTexture),
                    resolution * resolution,
                    BufferUsage.WriteOnly
                );
            }

            // The array matches the buffer's vertex count, which stays from the first call even if
            // the resolution has changed.
            VertexPositionTexture[] gridVertices = new VertexPositionTexture[_gridVertexBuffer.VertexCount];
            for (int z = 0; z < resolution; ++z)
            {
                for (int x = 0; x < resolution; ++x)
                {
                    // Positions are local to the grid origin, from 0 to (resolution - 1) *
                    // physicalUnit; texture coordinates step by the texel size per vertex.
                    VertexPositionTexture vertex = new VertexPositionTexture(
                        new Vector3(x * physicalUnit, altitude, z * physicalUnit),
                        new Vector2(x * texelPhysicalSize.X, z * texelPhysicalSize.Y)
                    );
                    // Vertices are row-major by z, which the quad indexing below relies on.
                    gridVertices[x + z * resolution] = vertex;
                }
            }

            _gridVertexBuffer.SetData(gridVertices);
        }

        /// <summary>
        /// Create an index buffer for the grid.
        /// </summary>
        /// <param name="resolution">The resolution</param>
        protected void InitializeGridIndexBuffer(int resolution)
        {
            // Only cunstruct a new index buffer if we don't have one.
            if (_gridIndexBuffer == null)
            {
                // Sized for every quad, two triangles of three indices each; culled quads leave
                // trailing zero entries.
                _gridIndexBuffer = new IndexBuffer(
                    GlobalAccess.TheGame.GraphicsDevice,
                    IndexElementSize.ThirtyTwoBits,
                    6*(resolution - 1)*(resolution - 1),
                    BufferUsage.WriteOnly
                );
            }

            int[] gridIndices = new int[_gridIndexBuffer.IndexCount];
            int index = 0;
            for (int z = 0; z < resolution - 1; ++z)
            {
                for (int x = 0; x < resolution - 1; ++x)
                {
                    // Only add a grid quad if it will be visible.
                    if (QuadIntersectsInnerCircle(x, z, resolution))
                    {
                        /* V0 _________ V1
                         *    |\      |
                         *    | \  A  |
                         *    |  \    |
                         *    | B \   |
                         *    |____\__|
                         * V3          V2
                         */
                        int V0 = x + z * resolution;
                        int V1 = (x + 1) + (z * resolution);
                        int V2 = (x + 1) + ((z + 1) * resolution);
                        int V3 = x + ((z + 1) * resolution);
                        /* Triangle A */
                        gridIndices[index++] = V0;
                        gridIndices[index++] = V1;
                        gridIndices[index++] = V2;
                        /* Triangle B */
                        gridIndices[index++] = V2;
                        gridIndices[index++] = V3;
                        gridIndices[index++] = V0;
                    }
                }
            }

            _gridIndexBuffer.SetData(gridIndices);
        }
        
        protected void ComputeWorldPosition2D(float gridPhysicalUnit, float gridPhysicalSize, float unitFocalDistance)
        {
            // Align the grid to the grid physical unit and center it.
            _worldPosition2D = GlobalAccess.TheCamera.GetHeightmapCenterPosition(unitFocalDistance);
            // The int cast truncates toward zero, so negative positions snap up toward zero, not
            // down. Example: unit 10, X = -15 gives -10.
            _worldPosition2D.X = (int)(_worldPosition2D.X / gridPhysicalUnit) * gridPhysicalUnit;
            _worldPosition2D.Y = (int)(_worldPosition2D.Y / gridPhysicalUnit) * gridPhysicalUnit;
            // Shifts the snapped point from the grid centre to its corner, since grid vertices
            // start at the origin.
            _worldPosition2D -= new Vector2(gridPhysicalSize*0.5f);
        }

        protected void DrawGrid()
        {
            GlobalAccess.TheGame.GraphicsDevice.SetVertexBuffer(_gridVertexBuffer);
            GlobalAccess.TheGame.GraphicsDevice.Indices = _gridIndexBuffer;
            GlobalAccess.TheGame.GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0,
                _gridVertexBuffer.VertexCount, 0, _gridIndexBuffer.IndexCount / 3);
        }

        #region Private methods

        /// <summary>
        /// Determine if a quad intersects an inner circle. Used to cull away unused geometry.
        /// </summary>
        /// <param name="x">The x coordinate for the edge at the top-left corner of the quad.</param>
        /// <param name="z">The z coordinate for the edge at the top-left corner of the quad.</param>
        /// <param name="resolution">The resolution of the grid. Should be the same for the x and z axes.</param>
        private static bool QuadIntersectsInnerCircle(int x, int z, int resolution)
        {
            float halfResolution = resolution * 0.5f;
            Vector2 center = new Vector2(halfResolution);
            Vector2 pos = new Vector2(x, z);
            Vector2 delta = pos - center;
            // Compares the quad's top-left corner with the radius plus one cell, so edge quads
            // just outside the circle are still kept. Example: resolution 64 gives centre 32 and
            // keeps corners within 33.
            return delta.Length() <= halfResolution + 1f;
        }

        #endregion
    }
}
