/*
 * A single shared renderer draws the landscape as a 181 by 181 vertex grid, spaced 1 m apart and
 * placed around a point computed from the camera. Heights and splat weights come from a
 * GroundMiner's render targets. Initialize builds the grid buffers and must precede Draw, and
 * LoadContent loads the effect and detail textures. Draw does nothing while the static _invalid
 * flag is set. Otherwise it sets the grid's world and texture offsets, pushes camera, texture and
 * tuning values, picks the sloped texture set from the indoor or outdoor state, and draws the
 * grid.
 */
using Belmerio.Core;
using Belmerio.Core.Debugging;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics
{
    /// <summary>
    /// Core landscape draw operation
    /// </summary>
    public sealed class GroundRenderer : HeightmapRenderer
    {
        #region Fields
        // Grid configuration
        public const float GRID_PHYSICAL_SIZE = 180;
        private const float GRID_VERTEX_INTERVAL = 1.0f;
        /// <summary>
        /// Vertices per side, one more than the 180 cells.
        /// </summary>
        private const int GRID_RESOLUTION = (int)(GRID_PHYSICAL_SIZE / GRID_VERTEX_INTERVAL + 1);//181
        /// <summary>
        /// 180 / (181 - 1) gives a spacing of exactly 1 m.
        /// </summary>
        private const float GRID_PHYSICAL_UNIT = GRID_PHYSICAL_SIZE / (GRID_RESOLUTION - 1.0f);//1
        public const float LANDSCAPE_WIDTH_IN_METERS = 1024;
        public const float LANDSCAPE_LENGTH_IN_METERS = 2048;

        // Textures
        private volatile static GroundRenderer _instance;
        private GroundMiner _groundMiner;
        private Texture2D _parallaxMultiMap;
        private Texture2D _flatDiffuseAndNormal1;
        private Texture2D _flatDiffuseAndNormal2;
        private Texture2D _flatDiffuseAndNormal3;
        private Texture2D _slopedDiffuseAndNormal;
        private readonly float FLAT_BLUE_FACTOR1 = 0.34f;
        private readonly float FLAT_BLUE_FACTOR2 = 0.85f;
        private readonly float FLAT_BLUE_FACTOR3 = 0.5f;
        private readonly float SLOPED_BLUE_FACTOR = 0.7f;
        private const float TEXTURE_MAPS_SIZE_IN_METERS = 8;
        /// <summary>
        /// 1024 / 8 = 128 and 2048 / 8 = 256 repeats of the detail textures across the landscape.
        /// </summary>
        private readonly Vector2 TILING_FACTOR = new Vector2(LANDSCAPE_WIDTH_IN_METERS / TEXTURE_MAPS_SIZE_IN_METERS, LANDSCAPE_LENGTH_IN_METERS / TEXTURE_MAPS_SIZE_IN_METERS);
        private static float FLAT_MAP_1_OFFSET_RANGE = 0.04f;
        private static float FLAT_MAP_2_OFFSET_RANGE = 0.036f;
        private static float FLAT_MAP_3_OFFSET_RANGE = 0.04f;
        private static float SLOPED_OFFSET_RANGE = 0.03f;
        private float SPECULAR_POWER = 18.0f / 255.0f;
        private Vector4 WET_COLOR_MODULATION_AND_SPECULAR_INTENSITY = new Vector4(0.6f, 0.65f, 0.6f, 4.0f);
        /// <summary>
        /// TEXEL_SIZE_IN_UVS is static, so it is set before this instance field is initialized. X
        /// becomes 0.0009711671 * -2, about -0.00194.
        /// </summary>
        private readonly Vector2 DIFFUSE_MAP_OFFSET = new Vector2(TEXEL_SIZE_IN_UVS.X * -2, 0);

        // Render effects
        private FX_GroundRenderer _renderEffect;
        /// <summary>
        /// Set to true by GroundMiner when a render target loses its content. While it is true,
        /// Draw returns at once.
        /// </summary>
        public static bool _invalid;

        // Algorithm variables
        private static readonly Vector2 TEXEL_SIZE_IN_UVS = new Vector2(0.0009711671f, 0.00048558356f);
        /// <summary>
        /// Fraction of the landscape the grid covers: 180 / 1024 is about 0.176, and 180 / 2048 is
        /// about 0.088.
        /// </summary>
        private static readonly Vector2 GRID_UV_SIZE = new Vector2(GRID_PHYSICAL_SIZE) / new Vector2(LANDSCAPE_WIDTH_IN_METERS, LANDSCAPE_LENGTH_IN_METERS);
        /// <summary>
        /// Works out to (1/1024, 1/2048) UV per metre of grid.
        /// </summary>
        private static readonly Vector2 TEXEL_PHYSICAL_SIZE = GRID_UV_SIZE / GRID_PHYSICAL_SIZE;
        private static float UNIT_FOCAL_DISTANCE = 0.74f;
        private static readonly object _syncRoot = new object();
        #endregion

        #region Construction
        private GroundRenderer()
        {
        }

        /// <summary>
        /// Double-checked locking. Because _instance is volatile, the second check inside the lock
        /// sees an instance that another thread has already published.
        /// </summary>
        public static GroundRenderer Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                        {
                            _instance = new GroundRenderer();
                        }
                    }
                }
                return _instance;
            }
        }

        public void Initialize(GroundMiner groundMiner)
        {
            _groundMiner = groundMiner;
            // Grid vertices start at MINIMUM_ALTITUDE, the bottom of the byte altitude range.
            InitializeGridVertexBuffer(GRID_RESOLUTION, GRID_PHYSICAL_UNIT, GroundMiner.MINIMUM_ALTITUDE, TEXEL_PHYSICAL_SIZE);
            InitializeGridIndexBuffer(GRID_RESOLUTION);
        }

        public override void LoadContent()
        {
            _renderEffect = new FX_GroundRenderer();
            _parallaxMultiMap = GlobalAccess.TheStewContentManager.Load<Texture2D>(@"Materials\TerrainMaps\ParallaxMultimap01");
            _flatDiffuseAndNormal1 = GlobalAccess.TheStewContentManager.Load<Texture2D>(@"Materials\TerrainMaps\SandDunesDiffuseNormal01");
            _flatDiffuseAndNormal2 = GlobalAccess.TheStewContentManager.Load<Texture2D>(@"Materials\TerrainMaps\StonyGroundDiffuseNormal01");
            _flatDiffuseAndNormal3 = GlobalAccess.TheStewContentManager.Load<Texture2D>(@"Materials\TerrainMaps\CrackedEarthDiffuseNormal01");
            _slopedDiffuseAndNormal = GlobalAccess.TheStewContentManager.Load<Texture2D>(@"Materials\TerrainMaps\RockySlopeDiffuseNormal01");
        }

        public override void Dispose()
        {
            base.Dispose();
            _renderEffect.Dispose();
        }
        #endregion

        #region Draw
        public void Draw()
        {
            if (_invalid)
            {
                return;
            }
            PIXHelper.BeginEvent("GroundRenderer.Draw()");

            ComputeWorldPosition2D(1, 1, UNIT_FOCAL_DISTANCE);
            // Moves the inherited position back by half the grid (90 m) so the grid sits around
            // that point.
            _worldPosition2D -= new Vector2(GRID_PHYSICAL_SIZE / 2);
            // The UV offset is taken before the extra 1 m shift below. For example, a point at
            // (600, 1000) becomes (510, 910), which gives a UV of about (0.498, 0.444). The
            // geometry then goes to (509, 909).
            Vector2 heightmapOffset = new Vector2(_worldPosition2D.X / LANDSCAPE_WIDTH_IN_METERS, _worldPosition2D.Y / LANDSCAPE_LENGTH_IN_METERS);
            _worldPosition2D.X -= 1;
            _worldPosition2D.Y -= 1;

            _renderEffect.Parameters.xAltitudeRange.SetValue(GroundMiner.ALTITUDE_RANGE);
            Vector3 worldPosition = new Vector3(_worldPosition2D.X, 0.0f, _worldPosition2D.Y);
            CameraData cameraData = GlobalAccess.TheCamera.GetData();
            _renderEffect.Parameters.xWorldPosition.SetValue(worldPosition);
            _renderEffect.Parameters.xView.SetValue(cameraData.ViewMatrix);
            _renderEffect.Parameters.xViewProjection.SetValue(cameraData.ViewProjectionMatrix);
            _renderEffect.Parameters.xFarClip.SetValue(cameraData.FarPlane);
            _renderEffect.Parameters.xCameraPosition.SetValue(cameraData.Position);
            _renderEffect.Parameters.xTexelSizeInUVs.SetValue(TEXEL_SIZE_IN_UVS);
            _renderEffect.Parameters.xHeightOffsetUV.SetValue(heightmapOffset);
            _renderEffect.Parameters.xDiffuseOffsetUV.SetValue(DIFFUSE_MAP_OFFSET);
            _renderEffect.Parameters.xPhysicalUnit.SetValue(GRID_PHYSICAL_UNIT);
            // These targets must already have been drawn by GroundMiner.PostLoadContent, or the
            // shader samples empty data.
            _renderEffect.Parameters.xHeightmap.SetValue(_groundMiner.HeightmapRenderTarget);
            _renderEffect.Parameters.xSplatMap.SetValue(_groundMiner.SplatMapRenderTarget);
            _renderEffect.Parameters.xTilingFactor.SetValue(TILING_FACTOR);
            _renderEffect.Parameters.xParallaxMultiMap.SetValue(_parallaxMultiMap);
            _renderEffect.Parameters.xFlatDiffuseAndNormal1.SetValue(_flatDiffuseAndNormal1);
            _renderEffect.Parameters.xFlatBlueFactor1.SetValue(FLAT_BLUE_FACTOR1);
            _renderEffect.Parameters.xFlatOffsetRange1.SetValue(FLAT_MAP_1_OFFSET_RANGE);
            // Half ranges are recomputed on every draw, for example 0.04 * 0.5 = 0.02.
            _renderEffect.Parameters.xFlatOffsetHalfRange1.SetValue(FLAT_MAP_1_OFFSET_RANGE * 0.5f);
            _renderEffect.Parameters.xFlatDiffuseAndNormal2.SetValue(_flatDiffuseAndNormal2);
            _renderEffect.Parameters.xFlatBlueFactor2.SetValue(FLAT_BLUE_FACTOR2);
            _renderEffect.Parameters.xFlatOffsetRange2.SetValue(FLAT_MAP_2_OFFSET_RANGE);
            _renderEffect.Parameters.xFlatOffsetHalfRange2.SetValue(FLAT_MAP_2_OFFSET_RANGE * 0.5f);
            _renderEffect.Parameters.xFlatDiffuseAndNormal3.SetValue(_flatDiffuseAndNormal3);
            _renderEffect.Parameters.xFlatBlueFactor3.SetValue(FLAT_BLUE_FACTOR3);
            _renderEffect.Parameters.xFlatOffsetRange3.SetValue(FLAT_MAP_3_OFFSET_RANGE);
            _renderEffect.Parameters.xFlatOffsetHalfRange3.SetValue(FLAT_MAP_3_OFFSET_RANGE * 0.5f);
            EnvironmentalState state = GlobalAccess.TheCamera.GetData().EnvironmentalState;
            // Outdoors, slopes reuse the second flat texture and its factors. Indoors or in any
            // other state, they use the rocky slope set with 0.7 and 0.03.
            if (state.IndoorOutdoorState == eIndoorOutdoorState.Outdoors)
            {
                _renderEffect.Parameters.xSlopedDiffuseAndNormal.SetValue(_flatDiffuseAndNormal2);
                _renderEffect.Parameters.xSlopedBlueFactor.SetValue(FLAT_BLUE_FACTOR2);
                _renderEffect.Parameters.xSlopedOffsetRange.SetValue(FLAT_MAP_2_OFFSET_RANGE);
                _renderEffect.Parameters.xSlopedOffsetHalfRange.SetValue(FLAT_MAP_2_OFFSET_RANGE * 0.5f);
            }
            else
            {
                _renderEffect.Parameters.xSlopedDiffuseAndNormal.SetValue(_slopedDiffuseAndNormal);
                _renderEffect.Parameters.xSlopedBlueFactor.SetValue(SLOPED_BLUE_FACTOR);
                _renderEffect.Parameters.xSlopedOffsetRange.SetValue(SLOPED_OFFSET_RANGE);
                _renderEffect.Parameters.xSlopedOffsetHalfRange.SetValue(SLOPED_OFFSET_RANGE * 0.5f);
            }
            _renderEffect.Parameters.xWaterTideAltitude.SetValue(EnvironmentalState.HighTideMudAltitude);
            _renderEffect.Parameters.xWetColorAndSpecularIntensity.SetValue(WET_COLOR_MODULATION_AND_SPECULAR_INTENSITY);
            _renderEffect.Parameters.xGroundSpecularIntensity.SetValue(state.Lighting.GroundSpecularity);
            _renderEffect.Parameters.xSpecularPower.SetValue(SPECULAR_POWER);

            // Only the low quality technique is used here.
            _renderEffect.CurrentTechnique = _renderEffect.Techniques.DrawGroundLowQualityTechnique;
            _renderEffect.Apply();
            DrawGrid();

            // Pairs with BeginEvent. The early return for _invalid happens before BeginEvent, so
            // it needs no matching end.
            PIXHelper.EndEvent();
        }
        #endregion
    }
}
