/*
 * Wraps the shader at the given content path and exposes its parameter and technique handles as
 * named fields in two nested holder objects. Both holders are created along with the wrapper.
 * Their fields have no initializers, so each stays null until something assigns it.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics
{
    public class FX_CombineDeferredBuffers : EffectWrapper
    {
        public Params Parameters = new Params();
        public Techs Techniques = new Techs();

        /// <summary>
        /// The verbatim string keeps the backslashes as literal path separators. The path goes
        /// straight to the base constructor.
        /// </summary>
        public FX_CombineDeferredBuffers() : base( @"Shaders\ViewportPass\CombineDeferredBuffers" )
        {
        }

        public class Params
        {
            public EffectParameter xDiffuseMap;
            public EffectParameter xNormalMap;
            public EffectParameter xDepthMap;
            public EffectParameter xLightMap;
            public EffectParameter xAmbientOcclusionMap;

            public EffectParameter xHalfTexel;

            public EffectParameter xFogColor;
            public EffectParameter xFogDensity;
            public EffectParameter xFogPowerCurve;

            public EffectParameter xLightingMaximumInfluence;

            public EffectParameter xGammaCurve;
            public EffectParameter xGammaCurveReciprocal;
            public EffectParameter xXboxLightingPowerCurve;
        }

        /// <summary>
        /// Separates the single-buffer views from the two combine passes, which are split into
        /// Windows and Xbox variants.
        /// </summary>
        public class Techs
        {
            public EffectTechnique DiffuseBufferOnly;
            public EffectTechnique SpecularIntensityAndPowerOnly;
            public EffectTechnique NormalBufferOnly;
            public EffectTechnique DepthBufferOnly;
            public EffectTechnique LightBufferOnly;
            public EffectTechnique AmbientOcclusionOnly;
            public EffectTechnique WindowsCombineDiffuseAndLighting;
            public EffectTechnique XboxCombineDiffuseAndLighting;
        }
    }
}
