/*
 * Holds prebuilt sets of device state for the deferred renderer's stages: models, additive
 * lighting, negative lighting and particles. Initialize builds every set once, and each Apply
 * method then pushes one set onto a GraphicsDevice through a shared helper. A null field in a set
 * leaves the device's current value in place. Because of that, order matters: a stage that sets no
 * sampler inherits sampler 0 from whatever ran before it.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics {
    /// <summary>
    /// One bundle of state objects. Any field may be null, and ApplyRenderStateObjects then skips
    /// it.
    /// </summary>
    public class RenderStates {
        public DepthStencilState _depthStencilState;
        public BlendState _blendState;
        public RasterizerState _rasterizerState;
        public SamplerState _samplerState0;
    }

    public class DeferredRenderStates {
        // Data
        private readonly RenderStates _modelsRenderStates = new RenderStates();
        private readonly RenderStates _additiveLightingRenderStates = new RenderStates();
        private readonly RenderStates _negativeLightingRenderStates = new RenderStates();
        private readonly RenderStates _particlesRenderStates = new RenderStates();

        // API
        public void Initialize() {
            // Must run before any Apply call. Until then every field is null, and Apply changes
            // nothing.
            InitializeModelsRenderStates();
            InitializeAdditiveLightingRenderStates();
            InitializeNegativeLightingRenderStates();
            InitializeParticlesRenderStates();
        }

        public void ApplyForModels(GraphicsDevice graphicsDevice) {
            ApplyRenderStateObjects(graphicsDevice, _modelsRenderStates);
        }

        public void ApplyForAdditiveLighting(GraphicsDevice graphicsDevice) {
            ApplyRenderStateObjects(graphicsDevice, _additiveLightingRenderStates);
        }

        public void ApplyForNegativeLighting(GraphicsDevice graphicsDevice) {
            ApplyRenderStateObjects(graphicsDevice, _negativeLightingRenderStates);
        }

        public void ApplyForParticles(GraphicsDevice graphicsDevice) {
            ApplyRenderStateObjects(graphicsDevice, _particlesRenderStates);
        }

        // Creation
        private void InitializeModelsRenderStates() {
            // Opaque geometry uses a LessEqual depth test with writes on, so a surface at exactly
            // the stored depth still passes.
            _modelsRenderStates._depthStencilState = new DepthStencilState() {
                DepthBufferEnable = true,
                DepthBufferWriteEnable = true,
                DepthBufferFunction = CompareFunction.LessEqual
            };
            _modelsRenderStates._blendState = BlendState.Opaque;
            // Culling counter-clockwise faces matches the RasterizerState.CullCounterClockwise
            // that the renderer restores after its unculled instanced draws.
            _modelsRenderStates._rasterizerState = new RasterizerState { CullMode = CullMode.CullCounterClockwiseFace };
            _modelsRenderStates._samplerState0 = SamplerState.LinearWrap;
        }

        private void InitializeAdditiveLightingRenderStates() {
            // With the depth buffer off, light geometry is neither tested against the scene depth
            // nor written into it.
            _additiveLightingRenderStates._depthStencilState = new DepthStencilState() {
                DepthBufferEnable = false
            };
            // One/One blending adds each light onto the target: a stored 0.25 plus an incoming 0.5
            // gives 0.75.
            _additiveLightingRenderStates._blendState = new BlendState() {
                ColorSourceBlend = Blend.One,
                ColorDestinationBlend = Blend.One,
                AlphaBlendFunction = BlendFunction.Add
            };
            // Culls clockwise faces, the opposite winding from the model state.
            _additiveLightingRenderStates._rasterizerState = new RasterizerState { CullMode = CullMode.CullClockwiseFace };
        }

        private void InitializeNegativeLightingRenderStates() {
            // Built exactly like the additive lighting set.
            _negativeLightingRenderStates._depthStencilState = new DepthStencilState() {
                DepthBufferEnable = false
            };
            _negativeLightingRenderStates._blendState = new BlendState() {
                ColorSourceBlend = Blend.One,
                ColorDestinationBlend = Blend.One,
                AlphaBlendFunction = BlendFunction.Add
            };
            _negativeLightingRenderStates._rasterizerState = new RasterizerState { CullMode = CullMode.CullClockwiseFace };
        }

        private void InitializeParticlesRenderStates() {
            // DepthRead tests particles against scene depth without writing it, so overlapping
            // particles do not hide one another by depth.
            _particlesRenderStates._depthStencilState = DepthStencilState.DepthRead;
            // Alpha blending computes result = source × sourceAlpha + destination × (1 −
            // sourceAlpha). A particle with alpha 0.25 contributes 25% of its colour over 75% of
            // the background.
            _particlesRenderStates._blendState = new BlendState() {
                AlphaSourceBlend = Blend.SourceAlpha,
                ColorSourceBlend = Blend.SourceAlpha,
                AlphaDestinationBlend = Blend.InverseSourceAlpha,
                ColorDestinationBlend = Blend.InverseSourceAlpha
            };
            // With no culling, particle geometry shows from either side.
            _particlesRenderStates._rasterizerState = new RasterizerState { CullMode = CullMode.None };
        }

        // Render state manipulation
        private void ApplyRenderStateObjects(GraphicsDevice graphicsDevice, RenderStates renderStates) {
            if (renderStates._depthStencilState != null) { graphicsDevice.DepthStencilState = renderStates._depthStencilState; }
            if (renderStates._blendState != null) { graphicsDevice.BlendState = renderStates._blendState; }
            if (renderStates._rasterizerState != null) { graphicsDevice.RasterizerState = renderStates._rasterizerState; }
            // Only sampler slot 0 is set here, so every other slot keeps its value.
            if (renderStates._samplerState0 != null) { graphicsDevice.SamplerStates[0] = renderStates._samplerState0; }
        }

    }
}
