/*
 * Describes the per-vertex layout of particle geometry for GPU vertex buffers. The fields appear
 * in the same order as the VertexDeclaration offsets, and SizeInBytes equals the last offset plus
 * that element's size.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework;
using Belmerio.Core;
using Belmerio.Core.Debugging;

namespace Belmerio.Engine.Graphics {
    public struct ParticleVertex {
        /// <summary>
        /// 40 = 36 (the offset of Time) + 4 bytes for a float. This value must change if any
        /// element is added or resized.
        /// </summary>
        public const int SizeInBytes = 40;
        public Short2 Corner;
        public HalfVector2 TextureUV;
        public Vector3 Position;
        public Vector3 Velocity;
        public Color Random;
        public float Time;

        /// <summary>
        /// Offsets follow the element sizes: Short2 and HalfVector2 take 4 bytes each, each Vector3
        /// takes 12, and Color takes 4. Position maps to Position index 1, Velocity to Normal 0 and
        /// Time to TextureCoordinate 1, so shader inputs must use those usage/index pairs.
        /// </summary>
        public static readonly VertexDeclaration VertexDeclaration =
            new VertexDeclaration(
                new VertexElement(  0, VertexElementFormat.Short2,      VertexElementUsage.Position, 0),
                new VertexElement(  4, VertexElementFormat.HalfVector2, VertexElementUsage.TextureCoordinate, 0),
                new VertexElement(  8, VertexElementFormat.Vector3,     VertexElementUsage.Position, 1),
                new VertexElement( 20, VertexElementFormat.Vector3,     VertexElementUsage.Normal, 0),
                new VertexElement( 32, VertexElementFormat.Color,       VertexElementUsage.Color, 0),
                new VertexElement( 36, VertexElementFormat.Single,      VertexElementUsage.TextureCoordinate, 1)
            );
    }
}
