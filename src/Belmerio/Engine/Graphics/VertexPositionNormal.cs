/*
 * Defines a 24-byte vertex holding a position and a normal, together with the declaration the
 * graphics device uses to read its fields.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Runtime.InteropServices;

namespace Belmerio.Engine.Graphics
{
    /// <summary>
    /// Vertex type with 3D position and normal.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct VertexPositionNormal : IVertexType
    {
        #region Fields
        public Vector3 Position;
        public Vector3 Normal;



        /// <summary>
        /// Position fills three 4-byte floats, so Normal starts at offset 12. Sequential layout
        /// with Pack = 1 keeps the struct's memory matching these offsets.
        /// </summary>
        public static readonly VertexDeclaration VertexDeclaration = new VertexDeclaration
        (
            new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
            new VertexElement(12,  VertexElementFormat.Vector3, VertexElementUsage.Normal, 0)
        );
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="VertexPositionNormal" /> struct.
        /// </summary>
        public VertexPositionNormal(Vector3 position, Vector3 normal)
        {
            Position = position;
            Normal = normal;
        }

        /// <summary>
        /// Explicit interface implementation that returns the one static declaration shared by all
        /// vertices.
        /// </summary>
        VertexDeclaration IVertexType.VertexDeclaration
        {
            get { return VertexDeclaration; }
        }
    }
}
