/*
 * Holds handles to the ambient occlusion effect's parameters and techniques, grouped into nested
 * Params and Techs objects, and passes the effect's content path to the EffectWrapper base.
 * AmbientOcclusionPass writes its values through Parameters and selects a technique from
 * Techniques.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics
{
   public class FX_AmbientOcclusion : EffectWrapper
   {
      public Params Parameters = new Params();
      public class Params
      {
         public EffectParameter xFarClip;
         public EffectParameter xHalfTexel;
         public EffectParameter xSampleRadius;
         public EffectParameter xDepthRadius;
         public EffectParameter xSaturation;
         public EffectParameter xDepthMipMapLOD;
         public EffectParameter xDefVal;
         public EffectParameter xExaggerationCurveExponent;
         public EffectParameter xExaggerationCurveScale;
         public EffectParameter xDepthMap;
         public EffectParameter xRandomNormalMap;
         public EffectParameter xRandomNormalMapScale;
      }

      public Techs Techniques = new Techs();
      public class Techs
      {
         public EffectTechnique AmbientOcclusionLowQualityTechnique;
         public EffectTechnique AmbientOcclusionHighQualityTechnique;
      }

      /// <summary>
      /// The path is relative and uses escaped backslashes.
      /// </summary>
      public FX_AmbientOcclusion() : base("Shaders\\ViewportPass\\AmbientOcclusion") { }
   }
}
