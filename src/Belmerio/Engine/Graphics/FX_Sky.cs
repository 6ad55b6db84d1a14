/*
 * Gives typed access to the sky shader: the constructor passes its content path to the
 * EffectWrapper base, Parameters holds one EffectParameter field per shader input and Techniques
 * holds the single Draw technique. The holder objects exist from construction, but every field
 * inside them starts null until assigned.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics
{
    //####################################################################
    ///<summary>
    ///Wrapper for the sky effect.
    ///</summary>
    
    public class FX_Sky : EffectWrapper {

        // ------------------------------------------------
        // Variables
        // ------------------------------------------------
        public Params Parameters = new Params();
        public Techs Techniques = new Techs();

        // ------------------------------------------------
        // Constructor
        // ------------------------------------------------
        public FX_Sky() : base("Shaders\\Sky") {}
        
        // ------------------------------------------------
        // Sub-Classes
        // ------------------------------------------------
        public class Params {
            public EffectParameter xWorld;
            public EffectParameter xWorldViewProjection;
            public EffectParameter xEyePosition;
            public EffectParameter xHalfTexel;
            public EffectParameter xDepthTexture;
            /// <summary>
            /// Rain, overcast and sunshine each take the same three inputs: a cube texture, a cube
            /// map factor and a transform matrix.
            /// </summary>
            public EffectParameter xRainTextureCube;
            public EffectParameter xRainCubeMapFactor;
            public EffectParameter xRainTransformMatrix;
            public EffectParameter xOvercastTextureCube;
            public EffectParameter xOvercastCubeMapFactor;
            public EffectParameter xOvercastTransformMatrix;
            public EffectParameter xSunshineTextureCube;
            public EffectParameter xSunshineCubeMapFactor;
            public EffectParameter xSunshineTransformMatrix;
            public EffectParameter xDepthTranslucencyPowerCurve;
            public EffectParameter xTintColorAndAmount;
        }

        public class Techs {
            public EffectTechnique Draw;
        }
    }
}
