namespace Belmerio.GUI.HUD
{
    #region Using Directives

    using System.Runtime.InteropServices;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    #endregion

    /// <summary>
    /// The minimap vertex.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MinimapVertex : IVertexType
    {
        #region Static Fields

        /// <summary>
        /// The _vertex declaration.
        /// </summary>
        public static readonly VertexDeclaration _vertexDeclaration;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes static members of the <see cref="MinimapVertex"/> struct.
        /// </summary>
        static MinimapVertex()
        {
            // The offsets follow the field order: position at byte 0, the first coordinate at byte
            // 12 (3 floats) and the second at byte 20, for a 28-byte vertex.
            MinimapVertex._vertexDeclaration = new VertexDeclaration(
                new[]
                    {
                        new VertexElement(
                            0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0), 
                        new VertexElement(
                            sizeof(float) * 3, VertexElementFormat.Vector2, VertexElementUsage.TextureCoordinate, 0), 
                        new VertexElement(
                            sizeof(float) * 5, VertexElementFormat.Vector2, VertexElementUsage.TextureCoordinate, 1), 
                    });
        }

        /// <summary>
        /// The position.
        /// </summary>
        public Vector3 Position;

        /// <summary>
        /// The minimap texture coordinate.
        /// </summary>
        public Vector2 MinimapTextureCoordinate;

        /// <summary>
        /// The silhoutte texture coordinate.
        /// </summary>
        public Vector2 SilhoutteTextureCoordinate;
        #endregion

        #region Explicit Interface Methods

        /// <summary>
        /// Gets the Vertex declaration.
        /// </summary>
        VertexDeclaration IVertexType.VertexDeclaration
        {
            get
            {
                // Every vertex returns the same shared declaration, which is created once in the
                // static constructor.
                return MinimapVertex._vertexDeclaration;
            }
        }

        #endregion

        #region Initializers

        /// <summary>
        /// Initializes a new instance of the <see cref="MinimapVertex"/> struct.
        /// </summary>
        /// <param name="position">
        /// The position.
        /// </param>
        /// <param name="minimapTextureCoordinate">
        /// The minimap texture coordinate.
        /// </param>
        /// <param name="silhouetteTextureCoordinate">
        /// The silhouette texture coordinate.
        /// </param>
        public MinimapVertex(Vector3 position, Vector2 minimapTextureCoordinate, Vector2 silhouetteTextureCoordinate)
        {
            // These fields must keep their sequential layout order to match the declared element
            // offsets.
            this.Position = position;
            this.MinimapTextureCoordinate = minimapTextureCoordinate;
            this.SilhoutteTextureCoordinate = silhouetteTextureCoordinate;
        }

        #endregion
    }
}
