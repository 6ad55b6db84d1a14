using Microsoft.Xna.Framework.Graphics;
using Belmerio.SharedEnums.Graphics;

namespace Belmerio.Core
{
    /// <summary>
    /// Material class instantiable by an HLSL mesh shader.
    /// </summary>
    public class Material
    {
        /// <summary>
        /// Textures are not set by the constructor; they stay null until assigned.
        /// </summary>
        public Texture2D DiffuseMap;
        public Texture2D MultiMap; // Specular, Emissive, Height, Variation (a.k.a. AO)
        public string Name;
        public float SpecularIntensity;
        public float SpecularPower;
        public float ParallaxOffsetRange;
        public float AlphaThreshold;
        public float SelfEmissiveScale;
        public eTextureCoordinateAdjustmentType TextureCoordinateAdjustmentType;

        /// <summary>
        /// Material constructor.
        /// </summary>
        /// <param name="name">Name of this material.</param>
        /// <param name="specularIntensity">Strength of the reflection of the light source.</param>
        /// <param name="specularPower">Size of the reflection of the light source.</param>
        /// <param name="parallaxOffsetRange">Height map scale.</param>
        /// <param name="alphaThreshold">Amount of light that passes through the object. Used in combination with the opacity map.</param>
        /// <param name="isSelfEmissive">Is the object self emissive?</param>
        public Material(string name,
            float specularIntensity, float specularPower,
            float parallaxOffsetRange, float alphaThreshold,
            bool isSelfEmissive, eTextureCoordinateAdjustmentType textureCoordinateAdjustmentType)
        {
            this.Name = name;
            // Values are stored as given, with no range checks.
            this.SpecularIntensity = specularIntensity;
            this.SpecularPower = specularPower;
            this.ParallaxOffsetRange = parallaxOffsetRange;
            this.AlphaThreshold = alphaThreshold;
            // The flag is stored as a 1 or 0 scale; the field is public, so other values can be
            // set later.
            this.SelfEmissiveScale = isSelfEmissive ? 1.0f : 0.0f;
            this.TextureCoordinateAdjustmentType = textureCoordinateAdjustmentType;
        }
    }
}
