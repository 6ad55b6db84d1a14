/*
 * Restores the deferred scene into whatever render target the caller has bound. It sets opaque,
 * depth-tested, unculled device state and feeds the camera's projection and far plane, plus the
 * Depth and Combine targets, to the RecoverColorAndDepth technique. It then draws through the
 * inherited ViewportPass Draw. The effect is created once in the constructor and released in
 * Dispose, after the base pass.
 */
using Belmerio.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Belmerio.Core.Debugging;

namespace Belmerio.Engine.Graphics {
    public class BufferRecoveryPass : ViewportPass {
        // Construction
        private readonly FX_BufferRecovery _effect;

        public BufferRecoveryPass(Game game)
            : base(game) {
            _effect = new FX_BufferRecovery();
        }

        public override void Dispose() {
            base.Dispose();
            _effect.Dispose();
        }

        public void RecoverDepthAndColorBuffer(DeferredRenderTargets renderTargets) {
            PIXHelper.BeginEvent("BufferRecoveryPass.RecoverColorBuffer()");

            CameraData cameraData = GlobalAccess.TheCamera.GetData();
            // Default depth state keeps depth testing and depth writes on, and CullNone stops
            // whatever geometry Draw submits from being culled by winding.
            _game.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            _game.GraphicsDevice.BlendState = BlendState.Opaque;
            _game.GraphicsDevice.RasterizerState = RasterizerState.CullNone;

            // Hook up the parameters
            _effect.Parameters.xProjection.SetValue(cameraData.ProjectionMatrix);
            _effect.Parameters.xFarClip.SetValue(cameraData.FarPlane);
            _effect.Parameters.xHalfTexel.SetValue(DeferredRenderTargets.BUFFERS_HALF_TEXEL);
            _effect.Parameters.xDepthMap.SetValue(renderTargets.Depth);
            _effect.Parameters.xColorMap.SetValue(renderTargets.Combine);

            // The technique is chosen and applied after every parameter is set and before Draw, so
            // the draw uses this frame's camera and targets.
            _effect.CurrentTechnique = _effect.Techniques.RecoverColorAndDepth;
            _effect.Apply();

            Draw();

            PIXHelper.EndEvent();
        }
    }
}
