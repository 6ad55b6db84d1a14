using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics
{
    /// <summary>
    /// Geometric primitive class for drawing cylinders.
    /// </summary>
    public class CylinderPrimitive : GeometricPrimitive
    {
        #region Constructors

        /// <summary>
        /// Constructs a new cylinder primitive, using default settings.
        /// </summary>
        public CylinderPrimitive( GraphicsDevice graphicsDevice ) : this( graphicsDevice, 1, 1, 32, 0 )
        {
        }

        /// <summary>
        /// Constructs a new cylinder primitive, with the specified size and tessellation.
        /// </summary>
        public CylinderPrimitive( GraphicsDevice graphicsDevice, float height, float diameter, int tessellation, float unitAdditiveAlpha )
        {
            // Fewer than three segments cannot enclose an area, and the cap fan below would emit
            // no triangles.
            if( tessellation < 3 )
            {
                throw new ArgumentOutOfRangeException( "tessellation" );
            }

            // Height becomes a half-height so the cylinder is centred on the origin, spanning
            // -height..+height.
            height /= 2;
            float radius = diameter / 2;

            _unitAdditiveAlpha = unitAdditiveAlpha;

            // Create a ring of triangles around the outside of the cylinder
            for( int i = 0; i < tessellation; i++ )
            {
                Vector3 circleVector = GetCircleVector( i, tessellation );
                // On a unit circle in the XZ plane the direction from the axis is already the
                // outward side normal.
                Vector3 normal = circleVector;

                // two verts per surface to accommodate different normals
                AddVertex( circleVector * radius + Vector3.Up * height, normal );
                AddVertex( circleVector * radius + Vector3.Down * height, normal );

                // Side vertex 2i is the top and 2i+1 the bottom; the modulo wraps the last quad
                // onto vertices 0 and 1. With tessellation 4, i=3 gives indices 6,7,0 and 7,1,0.
                AddIndex( i * 2 );
                AddIndex( i * 2 + 1 );
                AddIndex( ( i * 2 + 2 ) % ( tessellation * 2 ) );

                AddIndex( i * 2 + 1 );
                AddIndex( ( i * 2 + 3 ) % ( tessellation * 2 ) );
                AddIndex( ( i * 2 + 2 ) % ( tessellation * 2 ) );
            }

            // Create flat triangle fan caps to seal the top and bottom.
            CreateCap( tessellation, height, radius, Vector3.Up );
            CreateCap( tessellation, height, radius, Vector3.Down );

            InitializePrimitive( graphicsDevice );
        }

        /// <summary>
        /// Helper method for the constructor, shared between top and bottom cap
        /// vertex setups.
        /// </summary>
        void CreateCap( int tessellation, float height, float radius, Vector3 normal )
        {
            // create triangle fan cap to seal each end
            for( int i = 0; i < tessellation - 2; i++ )
            {
                // The winding is swapped for the bottom cap so both caps face outward along their
                // own normal.
                if( normal.Y > 0 )
                {
                    // Indices are taken before the cap's vertices are added, so CurrentVertex is
                    // the index of this cap's first vertex.
                    AddIndex( CurrentVertex );
                    AddIndex( CurrentVertex + ( i + 1 ) % tessellation );
                    AddIndex( CurrentVertex + ( i + 2 ) % tessellation );
                }
                else
                {
                    AddIndex( CurrentVertex );
                    AddIndex( CurrentVertex + ( i + 2 ) % tessellation );
                    AddIndex( CurrentVertex + ( i + 1 ) % tessellation );
                }
            }

            // cap should be made up of n verts exactly, no more, no less
            for( int i = 0; i < tessellation; i++ )
            {
                Vector3 circleVector = GetCircleVector( i, tessellation );
                Vector3 position = ( circleVector * radius ) + normal * height;
                AddVertex( position, normal );
            }
        }

        /// <summary>
        /// Returns the unit direction for segment i; segment 0 points along +X and the angle grows
        /// towards +Z.
        /// </summary>
        static Vector3 GetCircleVector( int i, int tessellation )
        {
            float angle = ( i * MathHelper.TwoPi ) / tessellation;

            float dx = (float)Math.Cos( angle );
            float dz = (float)Math.Sin( angle );

            return new Vector3( dx, 0, dz );
        }

        #endregion // Constructors
    }
}
