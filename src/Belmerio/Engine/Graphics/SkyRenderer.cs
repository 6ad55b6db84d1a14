/*
 * Draws a sky dome model centred on the camera, scaled from the far plane and lowered as the
 * camera climbs, and blends the rain, overcast and sunshine cube maps using weights and transforms
 * from the camera's environmental state, tinted by the fog colour. The single instance is reached
 * through Instance. LoadContent must run before Draw or Dispose, since both use the effect it
 * creates. Draw sets the device's rasterizer, depth and blend states and does not restore them, so
 * later draws must set their own.
 */
using Belmerio.Core;
using Belmerio.Core.Debugging;
using Microsoft;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics
{
    /// <summary>
    /// Lazily created singleton; the lock and second null check keep two threads from each building
    /// an instance.
    /// </summary>
    public sealed class SkyRenderer
    {
        private static volatile SkyRenderer _instance;
        private static readonly object _syncRoot = new object();

        private float PERCENTAGE_OF_FAR_PLANE = 0.9f;

        private float _verticalOffset = 2.0f;

        /// <summary>
        /// Subtracted from the sky's height per unit of absolute camera height, so a camera 10
        /// units higher moves the sky up only 7 units.
        /// </summary>
        private float _altitudeScale = 0.3f;

        private MetaModel _metaModel;
        private Matrix _worldMatrix;
        private FX_Sky _renderEffect;

        private SkyRenderer()
        {
        }

        public static SkyRenderer Instance
        {
            get
            {
                // Once the instance exists this unlocked check returns it without ever taking the
                // lock.
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                        {
                            _instance = new SkyRenderer();
                        }
                    }
                }

                return _instance;
            }
        }

        public void LoadContent()
        {
            _renderEffect = new FX_Sky();
            // The model table is indexed by the enum value, so it must already be filled when
            // LoadContent runs.
            _metaModel = ModelManager.theMetaModels[(int)eModelType.Sky];
        }

        public void Dispose()
        {
            // Only valid after LoadContent, because the effect is created there.
            _renderEffect.Dispose();
        }

        public void Draw(DeferredRenderTargets renderTargets)
        {
            PIXHelper.BeginEvent("SkyRenderer.Draw()");

            CameraData cameraData = GlobalAccess.TheCamera.GetData();

            // ComputePosition also rebuilds _worldMatrix as a pure scale, so the translation must
            // be set after that call, as here.
            _worldMatrix.Translation = ComputePosition(cameraData);

            // Culls the opposite winding from the renderer's usual setting, so the dome's faces
            // seen from inside, around the camera, are the ones drawn.
            GlobalAccess.TheGame.GraphicsDevice.RasterizerState = RasterizerState.CullClockwise;
            // The sky neither tests nor writes depth; the depth texture is passed to the effect
            // instead.
            GlobalAccess.TheGame.GraphicsDevice.DepthStencilState = DepthStencilState.None;
            // Non-premultiplied blending lets the effect's alpha mix the sky over the opaque scene
            // already in the bound target.
            GlobalAccess.TheGame.GraphicsDevice.BlendState = BlendState.NonPremultiplied;

            _renderEffect.Parameters.xWorld.SetValue(_worldMatrix);
            // With XNA's row-vector order the dome is scaled, then moved to its position, then
            // projected by the camera.
            _renderEffect.Parameters.xWorldViewProjection.SetValue(_worldMatrix * cameraData.ViewProjectionMatrix);

            _renderEffect.Parameters.xEyePosition.SetValue(cameraData.Position);
            // The half-texel offset aligns screen-space lookups into the depth texture with buffer
            // pixel centres.
            _renderEffect.Parameters.xHalfTexel.SetValue(DeferredRenderTargets.BUFFERS_HALF_TEXEL);
            _renderEffect.Parameters.xDepthTexture.SetValue(renderTargets.Depth);

            _renderEffect.Parameters.xRainTextureCube.SetValue(MaterialManager.OutdoorRainTextureCube);
            _renderEffect.Parameters.xRainCubeMapFactor.SetValue(cameraData.EnvironmentalState.Effects.RainCubeMapFactor);
            _renderEffect.Parameters.xRainTransformMatrix.SetValue(cameraData.EnvironmentalState.Effects.RainTransformMatrix);

            _renderEffect.Parameters.xOvercastTextureCube.SetValue(MaterialManager.OutdoorOvercastTextureCube);
            _renderEffect.Parameters.xOvercastCubeMapFactor.SetValue(cameraData.EnvironmentalState.Effects.OvercastCubeMapFactor);
            _renderEffect.Parameters.xOvercastTransformMatrix.SetValue(cameraData.EnvironmentalState.Effects.OvercastTransformMatrix);
            
            _renderEffect.Parameters.xSunshineTextureCube.SetValue(MaterialManager.OutdoorSunshineTextureCube);
            _renderEffect.Parameters.xSunshineCubeMapFactor.SetValue(cameraData.EnvironmentalState.Effects.SunshineCubeMapFactor);
            _renderEffect.Parameters.xSunshineTransformMatrix.SetValue(cameraData.EnvironmentalState.Effects.SunshineTransformMatrix);

            _renderEffect.Parameters.xDepthTranslucencyPowerCurve.SetValue(10.0f);

            // Fog colour goes in xyz and the tint factor in w, packed into one shader parameter.
            Vector4 fogTint = new Vector4(cameraData.EnvironmentalState.Effects.FogColor, cameraData.EnvironmentalState.Effects.FogTintFactor);
            _renderEffect.Parameters.xTintColorAndAmount.SetValue(fogTint);

            _renderEffect.CurrentTechnique = _renderEffect.Techniques.Draw;
            _renderEffect.Apply();

            // Only the first mesh part of the sky model is drawn.
            ModelMeshPart meshPart = _metaModel.model.Meshes[0].MeshParts[0];
            GlobalAccess.TheGame.GraphicsDevice.SetVertexBuffer(meshPart.VertexBuffer);
            GlobalAccess.TheGame.GraphicsDevice.Indices = meshPart.IndexBuffer;
            // Uses the mesh part's own vertex offset, start index and primitive count, so the
            // part's placement inside shared buffers is respected.
            GlobalAccess.TheGame.GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, meshPart.VertexOffset, 0, meshPart.NumVertices, meshPart.StartIndex, meshPart.PrimitiveCount);

            PIXHelper.EndEvent();
        }

        private Vector3 ComputePosition(CameraData cameraData)
        {
            // Scales the sky to 90% of twice the far-plane distance, e.g. far plane 1000 gives a
            // scale of 1800.
            _worldMatrix = Matrix.CreateScale(cameraData.FarPlane * 2 * PERCENTAGE_OF_FAR_PLANE);
            // Vector3 is a struct, so changing this copy's Y leaves the camera data unchanged.
            Vector3 skyPosition = cameraData.Position;
            float absoluteHeight = skyPosition.Y + System.Math.Abs(GroundMiner.MINIMUM_ALTITUDE);
            // The sky follows the camera but rises only 70% as fast; e.g. camera Y 0 gives
            // absolute height 10.02 and sky Y about -1.01.
            skyPosition.Y += _verticalOffset - absoluteHeight * _altitudeScale;
            return skyPosition;
        }
    }
}
