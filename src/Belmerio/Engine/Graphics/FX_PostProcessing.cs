/*
 * Two effect wrappers, one for screen post-processing and one for a water height simulation, each
 * passing its shader asset path to the EffectWrapper base. Each exposes a Params holder and a
 * Techs holder whose fields are named after shader parameters and techniques. Nothing in these
 * classes assigns those fields, so they stay null until set from elsewhere.
 */
using Belmerio;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics
{
    public class FX_PostProcessing : EffectWrapper
    {
        /// <summary>
        /// Holds handles to this effect's parameters; a value reaches the shader through SetValue
        /// on the matching field.
        /// </summary>
        public class Params
        {
            public EffectParameter xFilmGrainTextureCoordinateScale;
			public EffectParameter xUnitFilmGrainAmount;
			public EffectParameter xUVOffset;
			public EffectParameter xFilmGrainColor;

            public EffectParameter xPausedTintFactor;
			public EffectParameter xPausedTintColor;

			public EffectParameter xSaturationFactor;
			public EffectParameter xSaturationTintColor;

			public EffectParameter xLinesScaleU;
			public EffectParameter xLinesOffsetU;

			public EffectParameter xBufferTexture;
			public EffectParameter xFilmGrainTexture;
			public EffectParameter xVignetteTexture;
			public EffectParameter xLinesTexture;
			public EffectParameter xEnvironmentTextureCube;

			public EffectParameter xVignetteColor;
			public EffectParameter xLinesOpacity;
			public EffectParameter xBrightness;

			public EffectParameter xHalfTexel;

			public Params() {}
        }
		public Params Parameters = new Params();

        public class Techs
        {
			public EffectTechnique NormalFilters;
			public EffectTechnique WhilePausedFilters;
			public EffectTechnique CopyBuffer;

			public Techs() { }
        }
		public Techs Techniques = new Techs();

        /// <summary>
        /// The escaped backslashes give the content path Shaders\ViewportPass\PostProcessing.
        /// </summary>
        public FX_PostProcessing() : base("Shaders\\ViewportPass\\PostProcessing") { }
    }

    public class FX_WaterSimulation : EffectWrapper
    {
        public class Params
        {
			public EffectParameter xPhysicalRange2D;
			public EffectParameter xTexelSizeInUVs;
			public EffectParameter xPreviousTextureOffset;
			public EffectParameter xPreviousTexture;
            public Params() {}
        }
		public Params Parameters = new Params();

        public class Techs
        {
            /// <summary>
            /// Integrate is the only technique handle this wrapper exposes.
            /// </summary>
            public EffectTechnique Integrate;
            public Techs() { }
        }
		public Techs Techniques = new Techs();

        public FX_WaterSimulation() : base("Shaders\\Heightmaps\\WaterSimulation") { }
    }
}
