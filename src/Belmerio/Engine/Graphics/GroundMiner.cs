/*
 * Builds GPU and CPU copies of the terrain. Initialize must run first, because it creates the two
 * render targets. PostLoadContent then creates the effects, loads the source heightmap and splat
 * map, and draws each one through a full-viewport pass into its target. It also fills the static
 * altitude byte grid from the heightmap's red channel. If either target loses its content, the
 * shared GroundRenderer._invalid flag is set and ground drawing stops. Dispose releases the
 * effects and targets.
 */
using Belmerio.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using Texture = Microsoft.Xna.Framework.Graphics.Texture;

namespace Belmerio.Engine.Graphics
{
    public class GroundMiner
    {
        #region Fields
        public const int HEIGHTMAP_WIDTH = 1024;
        public const int HEIGHTMAP_LENGTH = 2048;
        public const float MINIMUM_ALTITUDE = -10.02f;
        public const float ALTITUDE_STEP = 0.1f;
        public const float ALTITUDE_RANGE = 25.6f;
        /// <summary>
        /// 25.6 / 255 gives about 0.1004 per byte step. Byte 0 maps to MINIMUM_ALTITUDE (-10.02),
        /// and byte 255 maps to MAXIMUM_ALTITUDE (-10.02 + 25.6 = 15.58).
        /// </summary>
        public const float ALTITUDE_SCALE = ALTITUDE_RANGE / byte.MaxValue;
        public const float MAXIMUM_ALTITUDE = MINIMUM_ALTITUDE + ALTITUDE_RANGE;
        public RenderTarget2D HeightmapRenderTarget { get; private set; }
        public RenderTarget2D SplatMapRenderTarget { get; private set; }
        /// <summary>
        /// Shared by every instance and indexed as [x, y], with x below 1024 and y below 2048, for
        /// 2,097,152 bytes in all.
        /// </summary>
        private static readonly byte[,] _altitudeArray = new byte[HEIGHTMAP_WIDTH, HEIGHTMAP_LENGTH];

        // Render effects
        private Microsoft.Xna.Framework.Game _game;
        private ViewportPass _viewportPass;
        private FX_GroundMinerHeightmap _heightmapRenderEffect;
        private FX_GroundMinerSplatmap _splatmapRenderEffect;
        #endregion

        public void Initialize(Microsoft.Xna.Framework.Game game)
        {
            _game = game;

            // 1024 * 1024 * 2 equals the byte count of the altitude array (1024 * 2048).
            GlobalAccess.TheStatisticsManager.LoadedAssets.Physics.TerrainShapeMemory = 1024 * 1024 * 2;

            _viewportPass = new ViewportPass(game);
            HeightmapRenderTarget = new RenderTarget2D(game.GraphicsDevice, HEIGHTMAP_WIDTH, HEIGHTMAP_LENGTH, false, SurfaceFormat.HalfSingle, DepthFormat.None);
            HeightmapRenderTarget.ContentLost += OnHeightMapContentLost;
            SplatMapRenderTarget = new RenderTarget2D(game.GraphicsDevice, HEIGHTMAP_WIDTH, HEIGHTMAP_LENGTH, false, SurfaceFormat.HalfVector4, DepthFormat.None);
            SplatMapRenderTarget.ContentLost += OnSplatMapContentLost;
        }

        public void PostLoadContent(Microsoft.Xna.Framework.Game game)
        {
            _heightmapRenderEffect = new FX_GroundMinerHeightmap();
            _splatmapRenderEffect = new FX_GroundMinerSplatmap();

            Texture2D terrainHeightmap = GlobalAccess.TheStewContentManager.Load<Texture2D>(@"Materials\TerrainMaps\Chapter01Heightmap");
            DrawToHeightmapRenderTarget(game.GraphicsDevice, terrainHeightmap, HeightmapRenderTarget);
            SetupAltitudeArray(terrainHeightmap);

            Texture2D terrainSplatmap = GlobalAccess.TheStewContentManager.Load<Texture2D>(@"Materials\TerrainMaps\Chapter01Splatmap");
            DrawToSplatmapRenderTarget(game.GraphicsDevice, terrainSplatmap, SplatMapRenderTarget);
        }

        /// <summary>
        /// Assumes both Initialize and PostLoadContent have run; otherwise a field is still null
        /// when it is disposed.
        /// </summary>
        public void Dispose()
        {
            _viewportPass.Dispose();
            _heightmapRenderEffect.Dispose();
            _splatmapRenderEffect.Dispose();

            HeightmapRenderTarget.Dispose();
            SplatMapRenderTarget.Dispose();
        }

        public void DrawToHeightmapRenderTarget(GraphicsDevice graphicsDevice, Texture2D sourceHeightmap, RenderTarget2D renderTarget)
        {
            _heightmapRenderEffect.Parameters.xHalfTexel.SetValue(DeferredRenderTargets.BUFFERS_HALF_TEXEL);
            _heightmapRenderEffect.Parameters.xTextureMap.SetValue(sourceHeightmap);
            graphicsDevice.BlendState = BlendState.Opaque;
            graphicsDevice.RasterizerState = RasterizerState.CullNone;
            graphicsDevice.DepthStencilState = DepthStencilState.None;
            // The target is still bound when the method returns, so the caller must set the next
            // target.
            graphicsDevice.SetRenderTarget(renderTarget);
            _heightmapRenderEffect.CurrentTechnique = _heightmapRenderEffect.Techniques.Draw;
            _heightmapRenderEffect.Apply();

            _viewportPass.Draw();
        }
        public void DrawToSplatmapRenderTarget(GraphicsDevice graphicsDevice, Texture2D sourceSplatmap, RenderTarget2D renderTarget)
        {
            _splatmapRenderEffect.Parameters.xHalfTexel.SetValue(DeferredRenderTargets.BUFFERS_HALF_TEXEL);
            _splatmapRenderEffect.Parameters.xTextureMap.SetValue(sourceSplatmap);
            graphicsDevice.BlendState = BlendState.Opaque;
            graphicsDevice.RasterizerState = RasterizerState.CullNone;
            graphicsDevice.DepthStencilState = DepthStencilState.None;
            graphicsDevice.SetRenderTarget(renderTarget);
            _splatmapRenderEffect.CurrentTechnique = _splatmapRenderEffect.Techniques.Draw;
            _splatmapRenderEffect.Apply();

            _viewportPass.Draw();
        }

        /// <summary>
        /// Returns the shared array itself rather than a copy, so any write through it affects
        /// every reader.
        /// </summary>
        public static byte[,] GetAltitudeArray()
        {
            return _altitudeArray;
        }
        private static void SetupAltitudeArray(Texture2D texture)
        {
            // GetData fills one Color per texel, so the texture must hold exactly 1024 * 2048
            // texels.
            Color[] colors = new Color[HEIGHTMAP_WIDTH * HEIGHTMAP_LENGTH];
            texture.GetData(colors);

            for (int x = 0; x < HEIGHTMAP_WIDTH; x++)
            {
                for (int y = 0; y < HEIGHTMAP_LENGTH; y++)
                {
                    // Texels are stored row by row. For example, x = 3 and y = 2 give index 2 *
                    // 1024 + 3 = 2051, and only that texel's red byte is kept.
                    int offsetIndex = y * HEIGHTMAP_WIDTH;
                    _altitudeArray[x, y] = colors[offsetIndex + x].R;
                }
            }
        }

        /// <summary>
        /// Both handlers set the same flag, which stops GroundRenderer.Draw.
        /// </summary>
        private void OnHeightMapContentLost(object sender, EventArgs eventArgs)
        {
            GroundRenderer._invalid = true;
        }
        private void OnSplatMapContentLost(object sender, EventArgs eventArgs)
        {
            GroundRenderer._invalid = true;
        }
    }
}
