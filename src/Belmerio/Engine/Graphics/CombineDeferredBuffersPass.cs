/*
 * Draws the full-screen pass that combines the deferred buffers, or shows one buffer alone when
 * the dev draw-buffer setting picks it. The pass owns its combine effect. It binds the render
 * targets, then the fog and lighting values from the camera's environmental state, applies the
 * effect and draws the inherited screen triangle. Dispose releases the base vertex buffer first
 * and then the effect.
 */
using Belmerio.Core;
using Belmerio.Core.Debugging;
using Belmerio.Settings;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Belmerio.Engine.Graphics {
	public class CombineDeferredBuffersPass : ViewportPass {
		/// <summary>
		/// The value 1/1.48, about 0.676, is passed unchanged to xXboxLightingPowerCurve on every
		/// draw.
		/// </summary>
		private static float XBOX_LIGHTING_POWER_CURVE = 1f / 1.48f;

		readonly FX_CombineDeferredBuffers _effect;



		public CombineDeferredBuffersPass(Game game)
			: base(game) {
			_effect = new FX_CombineDeferredBuffers();
		}



		public override void Dispose() {
			base.Dispose();
			_effect.Dispose();
		}



		public void DrawCombinedBuffer(DeferredRenderTargets renderTargets, bool shouldUseSmallAmbientOcclusionBuffer) {
			PIXHelper.BeginEvent("CombineDeferredBuffersPass.DrawCombinedBuffer()");
			// No depth test, opaque blending and no culling, so the full-screen triangle writes
			// every pixel whatever its winding and whatever depth is present.
			_game.GraphicsDevice.DepthStencilState = DepthStencilState.None;
			_game.GraphicsDevice.BlendState = BlendState.Opaque;
			_game.GraphicsDevice.RasterizerState = RasterizerState.CullNone;

			// Frame and every value not listed fall through to the same combine technique, so a
			// new enum member shows the full frame until it gets its own case.
			switch (SettingsSingleton.Instance.Dev.DrawBuffer) {
				case eDrawBuffer.Diffuse:
					_effect.CurrentTechnique = _effect.Techniques.DiffuseBufferOnly;
					break;
				case eDrawBuffer.Specular:
					_effect.CurrentTechnique = _effect.Techniques.SpecularIntensityAndPowerOnly;
					break;
				case eDrawBuffer.Normal:
					_effect.CurrentTechnique = _effect.Techniques.NormalBufferOnly;
					break;
				case eDrawBuffer.Depth:
					_effect.CurrentTechnique = _effect.Techniques.DepthBufferOnly;
					break;
				case eDrawBuffer.Light:
					_effect.CurrentTechnique = _effect.Techniques.LightBufferOnly;
					break;
				case eDrawBuffer.AmbientOcclusion:
					_effect.CurrentTechnique = _effect.Techniques.AmbientOcclusionOnly;
					break;
				case eDrawBuffer.Frame:
					_effect.CurrentTechnique = _effect.Techniques.XboxCombineDiffuseAndLighting;
					break;
				default:
					_effect.CurrentTechnique = _effect.Techniques.XboxCombineDiffuseAndLighting;
					break;
			}

			_effect.Parameters.xDiffuseMap.SetValue(renderTargets.Diffuse);
			_effect.Parameters.xNormalMap.SetValue(renderTargets.Normal);
			_effect.Parameters.xDepthMap.SetValue(renderTargets.Depth);
			_effect.Parameters.xLightMap.SetValue(renderTargets.Light);
			// The caller chooses between the small and the full-size ambient-occlusion target; the
			// other buffers are always bound at their single size.
			_effect.Parameters.xAmbientOcclusionMap.SetValue(shouldUseSmallAmbientOcclusionBuffer ? renderTargets.AmbientOcclusionSmall : renderTargets.AmbientOcclusion);

			_effect.Parameters.xHalfTexel.SetValue(DeferredRenderTargets.BUFFERS_HALF_TEXEL);

			EnvironmentalState environmentalState = GlobalAccess.TheCamera.GetData().EnvironmentalState;
			_effect.Parameters.xFogColor.SetValue(environmentalState.Effects.FogColor);
			_effect.Parameters.xFogDensity.SetValue(environmentalState.Effects.FogDensity);
			_effect.Parameters.xFogPowerCurve.SetValue(environmentalState.Effects.FogPowerCurve);

			_effect.Parameters.xLightingMaximumInfluence.SetValue(environmentalState.Lighting.MaximumInfluence);
			// The gamma 2.2 and its reciprocal, about 0.4545, are sent as a pair so the shader can
			// move between the two spaces.
			_effect.Parameters.xGammaCurve.SetValue(2.2f);
			_effect.Parameters.xGammaCurveReciprocal.SetValue(1 / 2.2f);
			_effect.Parameters.xXboxLightingPowerCurve.SetValue(XBOX_LIGHTING_POWER_CURVE);

			// Apply must come before Draw, or the draw uses the technique and parameters from
			// whatever was applied last.
			_effect.Apply();
			Draw();
			PIXHelper.EndEvent();
		}



	}
}
