/*
 * Resets the deferred targets before the scene is drawn by running one full-screen effect draw
 * that writes clear values, rather than calling a device clear. Diffuse takes the current camera's
 * fog color, normals take a fixed encoded value and depth takes a constant, and all are uploaded
 * before Apply and Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Belmerio.Core;
using Belmerio.Core.Debugging;

namespace Belmerio.Engine.Graphics
{
   /// <summary>
   /// Clears the deferred buffers before rendering the scene
   /// </summary>
   public class ClearDeferredBuffersPass : ViewportPass
   {
      private const float DEPTH_CLEAR_VALUE = 1.0f;
      /// <summary>
      /// Each xyz channel holds 0.5, the midpoint of a unit channel; w fills the specular-power
      /// slot with zero.
      /// </summary>
      private readonly Vector4 ZERO_NORMAL = new Vector4(0.5f, 0.5f, 0.5f, 0);

      private readonly FX_ClearDeferredBuffers _effect;

      public ClearDeferredBuffersPass(Microsoft.Xna.Framework.Game game)
         : base(game)
      {
         _effect = new FX_ClearDeferredBuffers();
      }

      public override void Dispose()
      {
         base.Dispose();
         _effect.Dispose();
      }

      public void Draw(DeferredRenderTargets renderTargets)
      {
         PIXHelper.BeginEvent("ClearDeferredBuffersPass.DrawClearedBuffers()");

         _game.GraphicsDevice.DepthStencilState = DepthStencilState.None;
         _game.GraphicsDevice.BlendState = BlendState.Opaque;
         _game.GraphicsDevice.RasterizerState =  RasterizerState.CullNone;

         _effect.CurrentTechnique = _effect.Techniques.ClearAll;

         // Alpha 0 fills the specular-intensity slot, so texels that no geometry covers keep the
         // fog color and have no specularity.
         Vector4 diffuseColorWithZeroSpecularity = new Vector4(GlobalAccess.TheCamera.GetData().EnvironmentalState.Effects.FogColor, 0.0f);
         _effect.Parameters.xDiffuseAndSpecularIntensityClearColor.SetValue(diffuseColorWithZeroSpecularity);
         _effect.Parameters.xNormalAndSpecularPowerClearColor.SetValue(ZERO_NORMAL);
         _effect.Parameters.xDepthClearValue.SetValue(DEPTH_CLEAR_VALUE);
         _effect.Parameters.xHalfTexel.SetValue(DeferredRenderTargets.BUFFERS_HALF_TEXEL);

         _effect.Apply();
         this.Draw();

         PIXHelper.EndEvent();
      }
   }
}
