/*
 * Computes ambient and directional lighting for the whole viewport from the deferred normal and
 * diffuse targets. Draw copies the camera's lighting values and camera data into effect parameters
 * and prepares the frustum rays. It then sets full-screen device states, applies the DrawLighting
 * technique and draws through the inherited ViewportPass. Every parameter must be set before
 * Apply; only the normal and diffuse targets are bound here.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Belmerio.Core;
using Belmerio.Core.Debugging;

namespace Belmerio.Engine.Graphics
{
   /// <summary>
   /// Draws the environmental lighting given the deferred render targets and the current camera's environmental state
   /// </summary>
   public class EnvironmentalLightingPass : ViewportPass
   {
      private readonly FX_EnvironmentalLighting _effect;
      /// <summary>
      /// This is an instance field, not a constant, and it is uploaded on every draw.
      /// </summary>
      private float DIFFUSE_LAMBERT_FACTOR = 1.0f; //set to 0 to eliminate lambert shading

      public EnvironmentalLightingPass(Microsoft.Xna.Framework.Game game)
         : base(game)
      {
         _effect = new FX_EnvironmentalLighting();
      }

      public override void Dispose()
      {
         base.Dispose();
         _effect.Dispose();
      }

      public void Draw(DeferredRenderTargets renderTargets)
      {
         PIXHelper.BeginEvent("EnvironmentalLightingPass.Draw()");

         EnvironmentalState environmentalState = GlobalAccess.TheCamera.GetData().EnvironmentalState;

         // Separate colors for above and below are passed to the shader as two parameters.
         _effect.Parameters.xAmbientAboveColor.SetValue(environmentalState.Lighting.AmbientAboveColor);
         _effect.Parameters.xAmbientBelowColor.SetValue(environmentalState.Lighting.AmbientBelowColor);

         _effect.Parameters.xDirectionalLightColor.SetValue(environmentalState.Lighting.DirectionalLightColor);
         _effect.Parameters.xDirectionalLightDirection.SetValue(environmentalState.Lighting.DirectionalLightDirection);
         _effect.Parameters.xDirectionalLightLambertFactor.SetValue(DIFFUSE_LAMBERT_FACTOR);

         _effect.Parameters.xDirectionalLightSpecularity.SetValue(environmentalState.Lighting.DirectionalLightSpecularity);

         CameraData cameraData = GlobalAccess.TheCamera.GetData();
         // The inverse is recomputed on every draw, so projection changes such as a new aspect
         // ratio are picked up without any cache.
         _effect.Parameters.xInverseProjectionMatrix.SetValue(Matrix.Invert(cameraData.ProjectionMatrix));
         _effect.Parameters.xCameraPosition.SetValue(cameraData.Position);
         _effect.Parameters.xCameraForward.SetValue(cameraData.Forward);
         _effect.Parameters.xFarClip.SetValue(cameraData.FarPlane);

         // This must run before the three ray fields are read; the shader gets one corner ray and
         // two span vectors instead of per-pixel data.
         cameraData.ComputeFrustumRays();
         _effect.Parameters.xFrustumEyeToTopLeftRay.SetValue(cameraData.FrustumEyeToTopLeftRay);
         _effect.Parameters.xFrustumURay.SetValue(cameraData.FrustumURay);
         _effect.Parameters.xFrustumVRay.SetValue(cameraData.FrustumVRay);

         _effect.Parameters.xNormalMap.SetValue(renderTargets.Normal);
         _effect.Parameters.xDiffuseMap.SetValue(renderTargets.Diffuse);
         // Uses the full-size buffers' half texel, unlike the ambient occlusion pass, which picks
         // one to match its buffer size.
         _effect.Parameters.xHalfTexel.SetValue(DeferredRenderTargets.BUFFERS_HALF_TEXEL);

         _game.GraphicsDevice.DepthStencilState = DepthStencilState.None;
         _game.GraphicsDevice.BlendState = BlendState.Opaque;
         _game.GraphicsDevice.RasterizerState = RasterizerState.CullNone;

         _effect.CurrentTechnique = _effect.Techniques.DrawLighting;
         _effect.Apply();

         this.Draw();

         PIXHelper.EndEvent();
      }
   }
}
