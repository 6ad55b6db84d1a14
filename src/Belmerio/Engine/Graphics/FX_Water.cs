/*
 * Gives typed access to the water shader: the constructor passes its content path to the
 * EffectWrapper base, and Techniques holds the Draw technique. Parameters holds one
 * EffectParameter per shader input, covering camera and view data, wave and foam settings, several
 * textures, weather cube maps and directional lighting. Each field starts null until assigned.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics
{
    //####################################################################
    ///<summary>
    ///Wrapper for the water effect.
    ///</summary>
    
    public class FX_Water : EffectWrapper {

        // ------------------------------------------------
        // Variables
        // ------------------------------------------------
        public Params Parameters = new Params();
        public Techs Techniques = new Techs();

        // ------------------------------------------------
        // Constructor
        // ------------------------------------------------
        public FX_Water() : base("Shaders\\Heightmaps\\Water") {}
        
        // ------------------------------------------------
        // Sub-Classes
        // ------------------------------------------------
        public class Params {
            public EffectParameter xWorldPosition;
	        public EffectParameter xWorldEndPosition;
	        public EffectParameter xCameraPosition;
	        public EffectParameter xCameraForward;
	        public EffectParameter xView;
	        public EffectParameter xViewProjection;
	        public EffectParameter xFarClip;
	        public EffectParameter xHalfTexel;
	        public EffectParameter xWaveTime;
	        public EffectParameter xSimulationFrameProgress;
	        public EffectParameter xRippleHeight;
	        public EffectParameter xWaveHeight;
	        public EffectParameter xMaximumLongitude;
	        public EffectParameter xFoamVolume;
	        public EffectParameter xFoamRippleAlpha;
	        public EffectParameter xFoamContactAlpha;
	        public EffectParameter xFoamMinimumAmount;
	        public EffectParameter xTexelSizeInUVs;
	        public EffectParameter xTexelWorldSize2;
	        public EffectParameter xSimulationTexture;
	        public EffectParameter xDepthTexture;
	        public EffectParameter xSceneTexture;
	        public EffectParameter xFoamTexture;
	        /// <summary>
	        /// The weather inputs mirror FX_Sky's rain, overcast and sunshine cube textures and
	        /// factors, but this shader has no transform matrix for them.
	        /// </summary>
	        public EffectParameter xRainTextureCube;
	        public EffectParameter xRainCubeMapFactor;
	        public EffectParameter xOvercastTextureCube;
	        public EffectParameter xOvercastCubeMapFactor;
	        public EffectParameter xSunshineTextureCube;
	        public EffectParameter xSunshineCubeMapFactor;
            public EffectParameter xBaseColor;
	        public EffectParameter xDirectionalLightDirection;
	        public EffectParameter xDirectionalLightColor;
	        public EffectParameter xSpecularPower;
	        public EffectParameter xSpecularIntensity;
            /// <summary>
            /// xTintColorAndAmount also appears in FX_Sky, so both effects take a tint under the
            /// same parameter name.
            /// </summary>
            public EffectParameter xTintColorAndAmount;
        }
        
        public class Techs {
            public EffectTechnique Draw;
        }
    }
}
