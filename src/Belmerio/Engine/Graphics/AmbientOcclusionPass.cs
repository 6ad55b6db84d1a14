/*
 * Renders screen-space ambient occlusion from the deferred depth target in a single effect draw.
 * The constructor creates the effect and loads a random-normal texture. DrawAmbientOcclusion sets
 * device states, then picks buffer size and radii from ShouldUseSmallBuffer. It uploads every
 * parameter, applies the low-quality technique and draws through the inherited ViewportPass. The
 * tuning values are instance fields, not constants, and are read again on each draw, so a change
 * takes effect from the next frame. Dispose releases the effect and the texture after the base.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Belmerio.Core;
using Belmerio.Core.Debugging;

namespace Belmerio.Engine.Graphics
{
   /// <summary>
   /// Draws a ambient occlusion given the deferred render targets.
   /// </summary>
   public class AmbientOcclusionPass : ViewportPass
   {
      /// <summary>
      /// Tuning values sent to the shader on every draw; the SMALL variants are used only when
      /// ShouldUseSmallBuffer returns true.
      /// </summary>
      private int SSAO_DEPTH_MIP_MAP_LOD = 0;
      private float SSAO_DEPTH_RADIUS = 0.55f;
      private float SSAO_SMALL_DEPTH_RADIUS = 0.4f;
      private float SSAO_SAMPLE_RADIUS = 0.55f;
      private float SSAO_SMALL_SAMPLE_RADIUS = 0.4f;
      private float SSAO_SATURATION = 1.8f;
      private float SSAO_DEPTH_DEF_VAL = 0.55f;
      private float EXAGGERATION_CURVE = 3.0f;
      private float EXAGGERATION_CURVE_SCALE = 1.25f;

      private readonly FX_AmbientOcclusion _effect;
      private readonly Texture2D _randomNormalTexture;
      /// <summary>
      /// Only the width is stored, and it is later used for both axes, so the texture is treated as
      /// square.
      /// </summary>
      private readonly int _randomNormalTextureSize;

      public AmbientOcclusionPass(Microsoft.Xna.Framework.Game game)
         : base(game)
      {
         _effect = new FX_AmbientOcclusion();
         _randomNormalTexture = GlobalAccess.TheStewContentManager.Load<Texture2D>(@"Materials\DataMaps\RandomNormals2x2");
         _randomNormalTextureSize = _randomNormalTexture.Width;
      }

      public override void Dispose()
      {
         base.Dispose();
         _effect.Dispose();
         _randomNormalTexture.Dispose();
      }

      public void DrawAmbientOcclusion(DeferredRenderTargets renderTargets)
      {
         // BeginEvent and EndEvent must stay paired; nothing between them is guarded, so an
         // exception would leave the event open.
         PIXHelper.BeginEvent("AmbientOcclusionPass.DrawAmbientOcclusion()");

         // These states suit a full-screen pass: no depth test or write, the output replaces the
         // target, and no culling, so triangle winding cannot drop the geometry.
         _game.GraphicsDevice.DepthStencilState = DepthStencilState.None;
         _game.GraphicsDevice.BlendState = BlendState.Opaque;
         _game.GraphicsDevice.RasterizerState = RasterizerState.CullNone;

         _effect.Parameters.xFarClip.SetValue(GlobalAccess.TheCamera.GetData().FarPlane);


         Vector2 ssaoBufferSize;
         Vector2 ssaoBufferHalfTexel;
         float ssaoSampleRadius;
         float ssaoDepthRadius;
         // When water is visible, the smaller buffer and the smaller radii are used; each branch
         // must set all four locals because they are read unconditionally below.
         if (this.ShouldUseSmallBuffer())
         {
            ssaoBufferSize = new Vector2(
               DeferredRenderTargets.AO_SMALL_BUFFER_WIDTH,
               DeferredRenderTargets.AO_SMALL_BUFFER_HEIGHT);
            ssaoBufferHalfTexel = DeferredRenderTargets.AO_SMALL_BUFFER_HALF_TEXEL;
            ssaoSampleRadius = SSAO_SMALL_DEPTH_RADIUS;
            ssaoDepthRadius = SSAO_SMALL_SAMPLE_RADIUS;
         }
         else
         {
            ssaoBufferSize = new Vector2(
               DeferredRenderTargets.AO_BUFFER_WIDTH,
               DeferredRenderTargets.AO_BUFFER_HEIGHT);
            ssaoBufferHalfTexel = DeferredRenderTargets.AO_BUFFER_HALF_TEXEL;
            ssaoSampleRadius = SSAO_DEPTH_RADIUS;
            ssaoDepthRadius = SSAO_SAMPLE_RADIUS;
         }

         _effect.Parameters.xHalfTexel.SetValue(ssaoBufferHalfTexel);
         _effect.Parameters.xSampleRadius.SetValue(ssaoSampleRadius);
         _effect.Parameters.xDepthRadius.SetValue(ssaoDepthRadius);
         _effect.Parameters.xSaturation.SetValue(SSAO_SATURATION); 
         _effect.Parameters.xDepthMipMapLOD.SetValue(SSAO_DEPTH_MIP_MAP_LOD); 
         _effect.Parameters.xDefVal.SetValue(SSAO_DEPTH_DEF_VAL);
         _effect.Parameters.xExaggerationCurveExponent.SetValue(EXAGGERATION_CURVE);
         _effect.Parameters.xExaggerationCurveScale.SetValue(EXAGGERATION_CURVE_SCALE);
         _effect.Parameters.xDepthMap.SetValue(renderTargets.Depth);
         _effect.Parameters.xRandomNormalMap.SetValue(_randomNormalTexture);

         // The scale is buffer size divided by texture size, which is how many times the random
         // pattern repeats across the buffer; for example, a 640x360 buffer with a 4-texel texture
         // gives (160, 90).
         Vector2 randomNormalMapSize = new Vector2(_randomNormalTextureSize, _randomNormalTextureSize);
         _effect.Parameters.xRandomNormalMapScale.SetValue(ssaoBufferSize / randomNormalMapSize);

         // Apply must come after every SetValue and after the technique choice, or the draw uses
         // stale values.
         _effect.CurrentTechnique = _effect.Techniques.AmbientOcclusionLowQualityTechnique;
         _effect.Apply();

         this.Draw();

         PIXHelper.EndEvent();
      }

      public bool ShouldUseSmallBuffer()
      {
         return GlobalAccess.TheCamera.GetData().EnvironmentalState.WaterIsVisible;
      }
   }
}
