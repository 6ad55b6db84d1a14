using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Belmerio.Core
{
    /// <summary>
    /// Hardware instance used by the HLSL shader for rendering this type of model.
    /// </summary>
    public struct ModelInstance : IVertexType, IAttachableInterface
    {
        /// <summary>
        /// The orientation/position of the instance.
        /// Using a Matrix instead of a Vector3 for orientation and position
        /// helps skip some calculations in the vertex shader and improves efficiency.
        /// </summary>
        [ContentSerializerIgnore]
        public Matrix WorldTransform;

        /// <summary>
        /// A 4-dimensional color unique to this instance of the mesh.
        /// The first 3 dimensions are RGB colors, and the fourth dimension
        /// is an alpha value. It can be combined with the primary color of
        /// the material.
        /// </summary>
        [ContentSerializerIgnore]
        public Vector4 TintColor;

        /// <summary>
        /// Reads and writes only the translation; rotation and scale in the matrix stay as they
        /// are.
        /// </summary>
        public Vector3 Position
        {
            set
            {
                WorldTransform.Translation = value;
            }
            get
            {
                return WorldTransform.Translation;
            }
        }

        /// <summary>
        /// Write-only. CreateFromYawPitchRoll builds a pure rotation with zero translation and
        /// drops any scale, so the position is saved and restored around it.
        /// </summary>
        public Vector3 YawPitchRoll
        {
            set
            {
                Vector3 translation = WorldTransform.Translation;
                WorldTransform = Matrix.CreateFromYawPitchRoll(value.X, value.Y, value.Z);
                WorldTransform.Translation = translation;
            }
        }

        /// <summary>
        /// Preconcats the existing world transform with a scale transform.
        /// It will transform a vertex before applying further transformations.
        /// </summary>
        /// <param name="scales">
        /// Scales to be applied to the x, y and z dimensions.
        /// </param>
        public void ApplyPreScale(Vector3 scales)
        {
            // Repeated calls compound: two calls with (2, 2, 2) multiply each of the first three rows by 4.
            WorldTransform = Matrix.CreateScale(scales) * WorldTransform;
        }

        #region VertexDeclaration

        public VertexDeclaration VertexDeclaration
        {
            get
            {
                // Layout must match the field order and the shader inputs: matrix rows at bytes 0,
                // 16, 32 and 48 as TEXCOORD0-3, tint at 64, 80 bytes per instance. A new
                // declaration is built on every read.
                return new VertexDeclaration(new VertexElement[]
                    {
                        // ModelInstance.WorldTransform
                        new VertexElement(0, VertexElementFormat.Vector4, VertexElementUsage.TextureCoordinate, 0),
                        new VertexElement(sizeof(float) * 4, VertexElementFormat.Vector4, VertexElementUsage.TextureCoordinate, 1),
                        new VertexElement(sizeof(float) * 8, VertexElementFormat.Vector4, VertexElementUsage.TextureCoordinate, 2),
                        new VertexElement(sizeof(float) * 12, VertexElementFormat.Vector4, VertexElementUsage.TextureCoordinate, 3),
                        // ModelInstance.TintColor
                        new VertexElement(sizeof(float) * 16, VertexElementFormat.Vector4, VertexElementUsage.Color, 0)
                    }
                );
            }
        }

        #endregion

        public ModelInstance(Vector3 position, Vector3 yawPitchRoll, Vector4 tintColor)
        {
            // The rotation is built first because it leaves the translation at zero; the position
            // is written after.
            WorldTransform = Matrix.CreateFromYawPitchRoll(
                yawPitchRoll.X, yawPitchRoll.Y, yawPitchRoll.Z);
            WorldTransform.Translation = position;
            TintColor = tintColor;
        }

        public ModelInstance(Vector3 position, Vector3 yawPitchRoll)
            : this(position, yawPitchRoll, NoTinting())
        {
            // This intentionally blank.
        }

        /// <summary>
        /// The matrix is taken as given, including any scale.
        /// </summary>
        public ModelInstance(Matrix worldTransform, Vector4 tintColor)
        {
            WorldTransform = worldTransform;
            TintColor = tintColor;
        }

        public ModelInstance(Matrix worldTransform)
            : this(worldTransform, NoTinting())
        {
            // This intentionally blank.
        }

        public void SetTintColor(Vector4 tintColor)
        {
            TintColor = tintColor;
        }

        public static Vector4 NoTinting()
        {
            // The W dimension must be 0 to tell the shader that it should ignore the tint color.
            return new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
        }
    }
}
