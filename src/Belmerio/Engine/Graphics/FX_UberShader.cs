/*
 * Groups handles for the general model effect: transforms, camera data, diffuse and multi-map
 * textures, specular, offset and alpha settings, texture offset and skinning inputs. Four
 * techniques cover plain world drawing, hardware instancing with and without boolean alpha, and
 * skinned models, all from one path given to the EffectWrapper base.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics
{
   public class FX_UberShader : EffectWrapper
   {
      public Params Parameters = new Params();
      public class Params
      {
         public EffectParameter xWorld;
         public EffectParameter xView;
         public EffectParameter xViewProjection;
         public EffectParameter xFarClip;
         public EffectParameter xCameraPosition;

         /// <summary>
         /// Unlike the other fields, these two have no x prefix.
         /// </summary>
         public EffectParameter DiffuseTexture;
         public EffectParameter MultiMapTexture;

         public EffectParameter xSpecularIntensity;
         public EffectParameter xSpecularPower;

         public EffectParameter xOffsetRange;
         public EffectParameter xOffsetHalfRange;
         public EffectParameter xAlphaThreshold;

         public EffectParameter xTextureOffset;

         public EffectParameter xSkinnedBones;
         public EffectParameter xSkinnedModelTintColor;
      }

      public Techs Techniques = new Techs();
      public class Techs
      {
         public EffectTechnique WorldDrawTechnique;
         public EffectTechnique HardwareInstancingTechnique;
         public EffectTechnique HardwareInstancingBooleanAlphaTechnique;
         public EffectTechnique SkinnedModelTechnique;
      }

      public FX_UberShader() : base("Shaders\\UberShader") { }
   }
}
