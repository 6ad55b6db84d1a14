/*
 * Drives one frame of deferred rendering as an XNA drawable component. Draw fills the G-buffer
 * with models and ground, lights it into the Light target, adds ambient occlusion and merges the
 * results into Combine. It then recovers that image, with its depth, into Final, so sky, water,
 * particles and translucent instances can draw over it. Finally the back buffer is bound and
 * post-processing reads Final. Each step depends on the render targets and device states the
 * previous step left on the GraphicsDevice. The render targets are static, so every instance
 * shares them through RenderTargets.
 */
using Microsoft.Xna.Framework;
using eIndoorOutdoorState = Belmerio.Core.eIndoorOutdoorState;
using Microsoft.Xna.Framework.Graphics;
using IDeferredRendererInterface = Belmerio.Core.IDeferredRendererInterface;
using IDrawWorldInterface = Belmerio.Core.IDrawWorldInterface;
using GlobalAccess = Belmerio.Core.GlobalAccess;
using EnvironmentalState = Belmerio.Core.EnvironmentalState;

namespace Belmerio.Engine.Graphics {
    public class SOLLETRO_DeferredRenderer : DrawableGameComponent, IDeferredRendererInterface {
        // Construction
        private static readonly DeferredRenderTargets _renderTargets = new DeferredRenderTargets();
        private readonly DeferredRenderStates _renderStates = new DeferredRenderStates();
        private ClearDeferredBuffersPass _clearDeferredBuffersPass;
        private EnvironmentalLightingPass _environmentalLightingPass;
        private AmbientOcclusionPass _ambientOcclusionPass;
        private CombineDeferredBuffersPass _combineDeferredBuffersPass;
        private BufferRecoveryPass _bufferRecoveryPass;
        private PostProcessingPass _postProcessingPass;
        private readonly GroundMiner _groundMiner;

        public static DeferredRenderTargets RenderTargets { get { return _renderTargets; } }

        public SOLLETRO_DeferredRenderer(Microsoft.Xna.Framework.Game game, GroundMiner groundMiner)
            : base(game) {
            this._groundMiner = groundMiner;
        }

        // Life cycle
        public override void Initialize() {
            _renderStates.Initialize();

            GroundRenderer.Instance.Initialize(_groundMiner);
            WaterRenderer.Instance.Initialize();

            _clearDeferredBuffersPass = new ClearDeferredBuffersPass(Game);
            _environmentalLightingPass = new EnvironmentalLightingPass(Game);
            _ambientOcclusionPass = new AmbientOcclusionPass(Game);
            _combineDeferredBuffersPass = new CombineDeferredBuffersPass(Game);
            _bufferRecoveryPass = new BufferRecoveryPass(Game);
            _postProcessingPass = new PostProcessingPass(Game);

            // Called last because DrawableGameComponent.Initialize invokes LoadContent, which
            // needs the passes created above.
            base.Initialize();
        }

        protected override void LoadContent() {
            // Render targets are created here, after Initialize has built the passes that use
            // them.
            _renderTargets.CreateRenderTargets(GraphicsDevice);

            GroundRenderer.Instance.LoadContent();
            WaterRenderer.Instance.LoadContent();
            SkyRenderer.Instance.LoadContent();
            _postProcessingPass.LoadContent();

            base.LoadContent();
        }

        /// <summary>
        /// Public and outside the XNA life cycle, so it runs only when other code calls it.
        /// </summary>
        public void PostLoadContent() {
            WaterRenderer.Instance.PrepareWaves();
        }

        public override void Update(GameTime gameTime) {
            // Runs on every update, whatever the Dev drawing flags are.
            GlobalAccess.TheInstancingHelper.ChooseSetDataOptions();

            if (Belmerio.Settings.SettingsSingleton.Instance.Dev.DrawPhysics) {
                GlobalAccess.ThePhysicsModelDrawer.Update();
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime) {
            Core.Debugging.PIXHelper.BeginEvent("SOLLETRO_DeferredRenderer.Draw()");
            Belmerio.Core.Debugging.GarbageTracer.Begin(Core.Debugging.Garbage.SOLLETRO_DeferredRenderer);
            // G-buffer stage: the clear binds the G-buffer targets, and nothing in this class
            // rebinds targets until DrawEnvironmentalLighting.
            ClearDeferredBuffers();

            DrawUberModels();
            QueueThenDrawInstancedModels();

            DrawGround();
            DrawModels();

            if (Belmerio.Settings.SettingsSingleton.Instance.Dev.DrawPhysics) {
                var cameraData = GlobalAccess.TheCamera.GetData();
                GlobalAccess.ThePhysicsModelDrawer.Draw(cameraData.ViewMatrix, cameraData.ProjectionMatrix);
            }

            // Environmental lighting binds Light, and additive lights then accumulate into that
            // same bound target, so these two calls must stay in this order.
            DrawEnvironmentalLighting();
            DrawAdditiveLighting();

            DrawScreenSpaceAmbientOcclusion();

            DrawCombineBufferFromDiffuseAndLightingBuffers();

            DrawWaterSimulation(gameTime);

            // After this call Final is the bound target, and the sky, water, particle and
            // translucent passes draw over the recovered image.
            RecoverDepthBufferAndCombineBufferIntoFinalBuffer();

            DrawSky();
            DrawWater();
            DrawParticles();

            QueueThenDrawAlphaBlendedModelInstances();
            QueueThenDrawAdditiveModelInstances();

            // Binding the back buffer also releases Final, so post-processing can sample it.
            ResolveFinalDeferredBufferToBackBuffer();

            DrawPostProcessing();
        
            base.Draw(gameTime);

            Belmerio.Core.Debugging.GarbageTracer.End();
            Core.Debugging.PIXHelper.EndEvent();
        }

        // Pass controllers
        private void ClearDeferredBuffers() {
            GraphicsDevice.SetRenderTargets(_renderTargets.GBufferTargetBinding);
            // ClearOptions.Target clears only the colour targets, to white. Under this flag the
            // depth 1 and stencil 0 arguments have no effect.
            GraphicsDevice.Clear(ClearOptions.Target, Microsoft.Xna.Framework.Color.White, 1, 0);
            _clearDeferredBuffersPass.Draw(_renderTargets);
        }

        private void DrawUberModels() {
            // Model states are applied even when uber models are switched off, so later steps
            // still start from them.
            _renderStates.ApplyForModels(GraphicsDevice);
            if (Belmerio.Settings.SettingsSingleton.Instance.Dev.DrawUberModels) {
                GlobalAccess.TheContext.DrawSingleSidedUberModels();
            }
        }

        private void QueueThenDrawInstancedModels() {
            // Instanced models draw unculled. The counter-clockwise cull restored afterwards
            // matches the model state.
            GraphicsDevice.RasterizerState = RasterizerState.CullNone;

                if (Belmerio.Settings.SettingsSingleton.Instance.Dev.DrawModelInstances) {
                    GlobalAccess.TheContext.QueueModelInstances();
                    GlobalAccess.TheInstancingHelper.DrawAndFlushModelQueues();
                }

            GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
        }

        private static void DrawGround() {
            var environmentalState = GlobalAccess.TheCamera.GetData().EnvironmentalState;
            // Ground is skipped only when the camera is indoors; every other state draws it.
            if (environmentalState.IndoorOutdoorState != eIndoorOutdoorState.Indoors) {
                GroundRenderer.Instance.Draw();
            }
        }

        private void DrawModels() {
            // Re-applied so plain models start from the model states, whatever the ground and
            // instanced draws left on the device.
            _renderStates.ApplyForModels(GraphicsDevice);
            GlobalAccess.TheContext.DrawModels();
        }

        private void DrawEnvironmentalLighting() {
            // Switching to Light unbinds the G-buffer targets, so the lighting pass can sample
            // them.
            GraphicsDevice.SetRenderTarget(_renderTargets.Light);
            _environmentalLightingPass.Draw(_renderTargets);
        }

        private void DrawAdditiveLighting() {
            if (Belmerio.Settings.SettingsSingleton.Instance.Dev.DrawAdditiveLighting) {
                // With depth off and One/One blending, each queued light adds onto the
                // environmental result in Light.
                _renderStates.ApplyForAdditiveLighting(GraphicsDevice);
                GlobalAccess.TheContext.QueueAdditiveLighting();
                GlobalAccess.TheInstancingHelper.DrawAndFlushLightQueue();
            }
        }

        private void DrawNegativeLighting() {
        }

        private void DrawScreenSpaceAmbientOcclusion() {
            if (Belmerio.Settings.SettingsSingleton.Instance.Dev.DrawSSAO) {
                // When DrawSSAO is off, neither ambient-occlusion target is drawn this frame.
                if (_ambientOcclusionPass.ShouldUseSmallBuffer()) {
                    GraphicsDevice.SetRenderTarget(_renderTargets.AmbientOcclusionSmall);
                } else {
                    GraphicsDevice.SetRenderTarget(_renderTargets.AmbientOcclusion);
                }
                _ambientOcclusionPass.DrawAmbientOcclusion(_renderTargets);
            }
        }

        private void DrawCombineBufferFromDiffuseAndLightingBuffers() {
            GraphicsDevice.SetRenderTarget(_renderTargets.Combine);
            // The bool tells the combine pass which ambient-occlusion buffer to read, and it
            // matches the choice made when drawing SSAO.
            _combineDeferredBuffersPass.DrawCombinedBuffer(_renderTargets, _ambientOcclusionPass.ShouldUseSmallBuffer());
        }

        private static void DrawWaterSimulation(GameTime gameTime) {
            // While the game is paused the simulation is frozen: no waves are added and no time
            // advances.
            if (!Belmerio.Settings.SettingsSingleton.Instance.Gameplay.IsPaused){
                EnvironmentalState environment = GlobalAccess.TheCamera.GetData().EnvironmentalState;
                if (environment.WaterIsVisible && Belmerio.Settings.SettingsSingleton.Instance.Dev.DrawWater) {
                    WaterRenderer.Instance.AddWavesAtEdges();
                    // Elapsed time in seconds as a float, for example about 0.0167 at 60 frames
                    // per second.
                    float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
                    WaterRenderer.Instance.DrawSimulation(elapsedTime);
                }
            }
        }

        private void RecoverDepthBufferAndCombineBufferIntoFinalBuffer() {
            GraphicsDevice.SetRenderTarget(_renderTargets.Final);
            _bufferRecoveryPass.RecoverDepthAndColorBuffer(_renderTargets);
        }

        private static void DrawSky() {
            var settings = Belmerio.Settings.SettingsSingleton.Instance.Dev;
            // The sky is hidden while physics debug drawing is on, and also when the camera is
            // indoors.
            if (settings.DrawSky && !settings.DrawPhysics) {
                var environmentalState = GlobalAccess.TheCamera.GetData().EnvironmentalState;
                if (environmentalState.IndoorOutdoorState != eIndoorOutdoorState.Indoors) {
                    SkyRenderer.Instance.Draw(_renderTargets);
                }
            }
        }

        private static void DrawWater() {
            var environmentalState = GlobalAccess.TheCamera.GetData().EnvironmentalState;
            // Uses the same visibility and Dev test as the water simulation but without the pause
            // check, so water still draws while the game is paused.
            if (environmentalState.WaterIsVisible && Belmerio.Settings.SettingsSingleton.Instance.Dev.DrawWater) {
                WaterRenderer.Instance.Draw(_renderTargets);
            }
        }

        private void QueueThenDrawAlphaBlendedModelInstances() {
            if (Belmerio.Settings.SettingsSingleton.Instance.Dev.DrawModelInstances) {
                // NonPremultiplied blending with read-only depth. The rasterizer is left as
                // DrawParticles set it, which is CullMode.None.
                GraphicsDevice.BlendState = BlendState.NonPremultiplied;
                GraphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
                
                    // Translucency is true only while these queues draw, then reset so it is false
                    // for any later instanced draw.
                    GlobalAccess.TheInstancingHelper.Translucency = true;
                        GlobalAccess.TheContext.QueueAlphaBlendedModelInstances();
                        GlobalAccess.TheInstancingHelper.DrawAndFlushModelQueues();
                    GlobalAccess.TheInstancingHelper.Translucency = false;
            }
        }

        private void QueueThenDrawAdditiveModelInstances() {
            if (Belmerio.Settings.SettingsSingleton.Instance.Dev.DrawModelInstances) {
                // Unlike the alpha-blended pass, this one sets CullNone itself and restores
                // counter-clockwise culling at the end.
                GraphicsDevice.RasterizerState = RasterizerState.CullNone;
                GraphicsDevice.BlendState = BlendState.Additive;
                GraphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
                
                    GlobalAccess.TheInstancingHelper.Translucency = true;
                        GlobalAccess.TheContext.QueueAdditiveModelInstances();
                        GlobalAccess.TheInstancingHelper.DrawAndFlushModelQueues();
                    GlobalAccess.TheInstancingHelper.Translucency = false;

                GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
            }
        }

        private void DrawParticles() {
            // Particle states are applied even when visual effects are switched off, so the
            // following instance passes inherit them.
            _renderStates.ApplyForParticles(GraphicsDevice);
            if (Belmerio.Settings.SettingsSingleton.Instance.Dev.DrawVisualEffects) {
                GlobalAccess.TheContext.DrawParticles();
            }
        }

        private void ResolveFinalDeferredBufferToBackBuffer() {
            GraphicsDevice.SetRenderTarget(null);
        }
       
        private void DrawPostProcessing() {
            // Reads Final, which holds the whole scene once the back buffer is bound.
            _postProcessingPass.Draw(_renderTargets.Final);
        }
    }
}
