/*
 * Runs a GPU ripple simulation and draws a water surface on a grid that follows the camera. The
 * simulation state lives in two HalfVector2 render targets that swap roles at each step:
 * DrawSimulation integrates the previous target into the current one with a full-screen pass,
 * shifting the lookup by how far the grid's world origin moved, then stamps the queued
 * disturbances on top. Draw shades the grid using the current simulation target and the deferred
 * depth and scene buffers. AddDisturbance and AddWavesAtEdges fill a fixed-size queue that each
 * simulation step empties. Initialize and LoadContent must both have run before DrawSimulation,
 * Draw or PrepareWaves.
 */
using System;
using Belmerio.Core;
using Belmerio.Core.Debugging;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Belmerio;

namespace Belmerio.Engine.Graphics
{
	/// <summary>
	/// Singleton built on HeightmapRenderer; it uses the inherited _worldPosition2D, which
	/// ComputeWorldPosition2D sets once per simulation step and which Draw and DrawDisturbances
	/// then read.
	/// </summary>
	public sealed class WaterRenderer : HeightmapRenderer
	{
		#region Constants

		/// <summary>
		/// The grid spans 80 world units per side: 161 vertices with 160 gaps of 0.5 units gives
		/// 160 * 0.5 = 80.
		/// </summary>
		private const float GRID_ORIGINAL_SIZE = 80.0f;
		private const float GRID_HALF_ORIGINAL_SIZE = 40.0f;
		private const float DISTANCE_BETWEEN_VERTICES = 0.5f;
		/// <summary>
		/// Used both as the vertex count per grid side and as the width and height in texels of
		/// each simulation render target.
		/// </summary>
		private const int ORIGINAL_RESOLUTION = 161;
		/// <summary>
		/// Measured in grid index units from the grid center; vertices farther out than this are
		/// pushed outward by InitializeGridVertexBuffer.
		/// </summary>
		private const float FAR_SPACED_RESOLUTION = 40.0f;

		/// <summary>
		/// One unit is equal 1/2 meter in physical coordinates
		/// </summary>
		private const float ORIGINAL_UNIT = 0.5f;

		/// <summary>
		/// Minimum distance away from center of disturbance grid.
		/// </summary>
		private const float RIPPLE_MINIMUM_ADD_HALF_SIZE = 18.0f;
		/// <summary>
		/// Maximum distance away from the center of disturbance grid.
		/// </summary>
		private const float RIPPLE_MAXIMUM_ADD_HALF_SIZE = 22.0f;

		/// <summary>
		/// Maximum number of disturbances to apply per frame.
		/// </summary>
		private const int MAXIMUM_DISTURBANCES_PER_FRAME = 32;
		private const float MINIMUM_DISTURBANCE = 0.0f;
		private const float MAXIMUM_DISTURBANCE = 1.0f;
		private const int DISTURBANCE_DIAMETER = 3;

		/// <summary>
		/// The simulation steps at most 20 times per second (1 / 0.05).
		/// </summary>
		private static float SIMULATION_UPDATE_INTERVAL = 0.05f;
		private static float RIPPLE_HEIGHT = 0.5f;
		private static int RIPPLES_PER_FRAME = 4;
		private static float SPECULAR_HEIGHT_RATIO = 0.15f;
		private static float DEFAULT_FOAM_VOLUME = 4.0f;
		private static float FOAM_RIPPLE_ALPHA = 0.30f;
		private static float FOAM_CONTACT_ALPHA = 0.50f;
		private static float FOAM_MINIMUM_AMOUNT = 0.15f;
		private static float UNIT_FOCAL_DISTANCE = 0.2f;

		/// <summary>
		/// One simulation texel is 1/161 in UV space.
		/// </summary>
		private readonly Vector2 TEXEL_SIZE_IN_UVS = new Vector2(1.0f / ORIGINAL_RESOLUTION);
		/// <summary>
		/// 1/160, so vertex index 0 maps to UV 0 and index 160 maps to UV 1 before the far spacing
		/// stretches outer vertices.
		/// </summary>
		private readonly Vector2 TEXEL_PHYSICAL_SIZE = Vector2.One / (new Vector2(ORIGINAL_RESOLUTION - 1));
		/// <summary>
		/// Only X and Z matter, because GetWaveHeight zeroes the Y component before the dot
		/// product.
		/// </summary>
		private readonly Vector3 WATER_WAVE_COEFFICIENT = new Vector3(0.8f, 0.0f, -0.2f);
		private const float PROCEDURAL_SCALE = 0.3f;

		private static float TOTAL_SECONDS_OF_WAVES_TO_PREPARE = 30.0f;
		/// <summary>
		/// 20 steps per second times 30 seconds gives 600 iterations in PrepareWaves.
		/// </summary>
		private static float TOTAL_DISTURBANCES_TO_PREPARE_WAVES = (1.0f / SIMULATION_UPDATE_INTERVAL) * TOTAL_SECONDS_OF_WAVES_TO_PREPARE;

		#endregion

		#region Fields

		// Singleton instance
		private static volatile WaterRenderer _instance;
		/// <summary>
		/// Lock object for the double-checked creation in Instance.
		/// </summary>
		private static readonly object _syncRoot = new object();

		// Material effects
		private FX_Water _renderEffect;
		private FX_WaterSimulation _simulationEffect;

		// value to determine if simulation is updated.
		private float _simulationFrameTimer;

		// State information for wave simulation
		private RenderTarget2D[] _simulationRenderTarget;
		// for swapping simulation render target
		private bool _simulationPingPong = false;
		/// <summary>
		/// Draws the full-screen quad that runs the integration technique over the whole simulation
		/// target.
		/// </summary>
		private ViewportPass _simulationViewportPass;
		// to keep track of the texture position for previous simulation step
		private readonly Vector2[] _simulationTexturePositions = new Vector2[] { Vector2.Zero, Vector2.Zero };

		// For drawing disturbances
		private SpriteBatch _disturbanceSpriteBatch;
		private Texture2D _disturbanceTexture;

		// Specular for waves
		private float _specularIntensity = 0.8f;
		private float _specularPower = 15f;

		// Array of the disturbances to apply per frame
		private readonly WaterDisturbance[] _disturbances = new WaterDisturbance[MAXIMUM_DISTURBANCES_PER_FRAME];
		/// <summary>
		/// Number of valid entries at the front of _disturbances; DrawDisturbances resets it after
		/// each simulation step.
		/// </summary>
		private int _totalDisturbances = 0;

		#endregion

		#region Properties

		/// <summary>
		/// Current and Previous always select opposite slots, so flipping _simulationPingPong swaps
		/// which target is written and which is read.
		/// </summary>
		private RenderTarget2D CurrentSimulationRenderTarget
		{
			get
			{
				return _simulationRenderTarget[_simulationPingPong ? 1 : 0];
			}
		}

		private RenderTarget2D PreviousSimulationRenderTarget
		{
			get
			{
				return _simulationRenderTarget[_simulationPingPong ? 0 : 1];
			}
		}

		/// <summary>
		/// Holds each target's grid origin in grid-size units, so a step can compute how far the
		/// grid moved since the previous target was written.
		/// </summary>
		private Vector2 CurrentSimulationTexturePosition
		{
			get
			{
				return _simulationTexturePositions[_simulationPingPong ? 1 : 0];
			}
			set
			{
				_simulationTexturePositions[_simulationPingPong ? 1 : 0] = value;
			}
		}

		private Vector2 PreviousSimulationTexturePosition
		{
			get
			{
				return _simulationTexturePositions[_simulationPingPong ? 0 : 1];
			}
		}

		/// <summary>
		/// Checks the field both outside and inside the lock, so the lock is taken only while no
		/// instance exists yet; the field is volatile so other threads see the finished instance.
		/// </summary>
		public static WaterRenderer Instance
		{
			get
			{
				if (_instance == null)
				{
					lock (_syncRoot)
					{
						if (_instance == null)
						{
							_instance = new WaterRenderer();
						}
					}
				}

				return _instance;
			}
		}

		#endregion
		
		#region Methods, Constructor

		/// <summary>
		/// Private so that the only way to get an instance is through Instance.
		/// </summary>
		private WaterRenderer() { }

		#endregion

		#region Methods, Public

		/// <summary>
		/// Builds the grid buffers, both simulation targets, the full-screen pass and the
		/// disturbance sprite resources, and subscribes the splash handler to kinetic energy
		/// events.
		/// </summary>
		public void Initialize()
		{
			KineticEnergyEvents.Handlers += WaterSplashes.OnEvents;

			InitializeGridVertexBuffer(ORIGINAL_RESOLUTION, ORIGINAL_UNIT, 0.0f, TEXEL_PHYSICAL_SIZE);
			InitializeGridIndexBuffer(ORIGINAL_RESOLUTION);

			// Resolution used on water simulation render targets.
			InitializeSimulationRenderTarget();

			// To draw full screen quads
			_simulationViewportPass = new ViewportPass(GlobalAccess.TheGame);

			// Used to disturb water
			CreateDisturbanceTexture();
			_disturbanceSpriteBatch = new SpriteBatch(GlobalAccess.TheGame.GraphicsDevice);
		}

		public override void LoadContent()
		{
			_renderEffect = new FX_Water();
			_simulationEffect = new FX_WaterSimulation();
		}

		public override void Dispose()
		{
			base.Dispose();

			_renderEffect.Dispose();
			_simulationEffect.Dispose();

			for (int i = 0; i < _simulationRenderTarget.Length; ++i)
			{
				_simulationRenderTarget[i].Dispose();
			}

			_simulationViewportPass.Dispose();
		}

		/// <summary>
		/// Queues four disturbances per call around the camera's look-at point. If the helper
		/// returns values in -1..1, each axis offset lies 18 to 40 units from that point, on either
		/// side. For example, a random value of -0.5 gives -11, which is pushed to -29.
		/// </summary>
		public void AddWavesAtEdges()
		{
			for (int i = 0; i < RIPPLES_PER_FRAME; ++i)
			{
				// add a ripple at four corners, which are situated a random distance from the camera center.
				Vector3 offset = GlobalAccess.TheCamera.GetData().LookAtPosition;

				float xAdd = MoreMathHelper.GetRandomSignedUnitFloat() * RIPPLE_MAXIMUM_ADD_HALF_SIZE;
				// A random value of exactly zero takes the negative branch and gives -18.
				xAdd += (xAdd > 0.0f) ? RIPPLE_MINIMUM_ADD_HALF_SIZE : -RIPPLE_MINIMUM_ADD_HALF_SIZE; // make sure not too close to center.
				offset.X += xAdd;

				float zAdd = MoreMathHelper.GetRandomSignedUnitFloat() * RIPPLE_MAXIMUM_ADD_HALF_SIZE;
				zAdd += (zAdd > 0.0f) ? RIPPLE_MINIMUM_ADD_HALF_SIZE : -RIPPLE_MINIMUM_ADD_HALF_SIZE; // make sure not too close to center.
				offset.Z += zAdd;

				// Once the queue holds 32 entries, further disturbances are dropped until the next
				// simulation step empties it.
				AddDisturbance(offset, EnvironmentalState.WaveRipplesStrength);
			}
		}

		/// <summary>
		/// Accumulates time and runs at most one step per call. For example, a timer of 0.04 plus
		/// 0.0167 gives 0.0567, so a step runs and 0.0067 carries over. An elapsed time of 0.12
		/// also runs one step and keeps 0.02.
		/// </summary>
		public void DrawSimulation(float timeElapsed)
		{
			// only draw simulation if enough time has elapsed.
			_simulationFrameTimer += timeElapsed;
			if (_simulationFrameTimer >= SIMULATION_UPDATE_INTERVAL)
			{
				_simulationFrameTimer %= SIMULATION_UPDATE_INTERVAL;
			}
			else
			{
				return;
			}

			PIXHelper.BeginEvent("WaterRenderer.DrawSimulation()");

			// swap the render target for the simulation.
			FlipSimulationBuffers();

			// Determine simulation physical position
			ComputeWorldPosition2D(ORIGINAL_UNIT, GRID_ORIGINAL_SIZE, UNIT_FOCAL_DISTANCE);
			// Converts the world origin to grid-size units; for example, an origin X of 40 becomes
			// 0.5.
			CurrentSimulationTexturePosition = _worldPosition2D / GRID_ORIGINAL_SIZE;

			_simulationEffect.Parameters.xPreviousTexture.SetValue(this.PreviousSimulationRenderTarget);
			// The difference in origins lets the shader sample the previous state at the same
			// world location after the grid has followed the camera.
			_simulationEffect.Parameters.xPreviousTextureOffset.SetValue(this.CurrentSimulationTexturePosition - this.PreviousSimulationTexturePosition);

			// Minimum and maximum world X/Z corners of the 80-unit square covered by this step.
			_simulationEffect.Parameters.xPhysicalRange2D.SetValue(
				new Vector4(
				_worldPosition2D.X,
				_worldPosition2D.Y,
				_worldPosition2D.X + GRID_ORIGINAL_SIZE,
				_worldPosition2D.Y + GRID_ORIGINAL_SIZE));
			_simulationEffect.Parameters.xTexelSizeInUVs.SetValue(TEXEL_SIZE_IN_UVS);
			
			GlobalAccess.TheGame.GraphicsDevice.BlendState = BlendState.Opaque;
			GlobalAccess.TheGame.GraphicsDevice.RasterizerState = RasterizerState.CullNone;
			GlobalAccess.TheGame.GraphicsDevice.DepthStencilState = DepthStencilState.None;
			// The output target must differ from the texture read through xPreviousTexture; the
			// flip above makes sure of this.
			GlobalAccess.TheGame.GraphicsDevice.SetRenderTarget(CurrentSimulationRenderTarget);

			_simulationEffect.CurrentTechnique = _simulationEffect.Techniques.Integrate;
			_simulationEffect.Apply();
			_simulationViewportPass.Draw();

			// Runs after integration on the same target with opaque blending, so the disturbance
			// sprites overwrite the texels they cover.
			DrawDisturbances();

			PIXHelper.EndEvent();
		}

		/// <summary>
		/// Reads the simulation target and the grid origin left by the latest DrawSimulation step,
		/// so the water follows the camera only as often as the simulation steps.
		/// </summary>
		public void Draw(DeferredRenderTargets renderTargets)
		{
			PIXHelper.BeginEvent("WaterRenderer.Draw()");

			// Get Camera to access reflection effect where applicable.
			CameraData cameraData = GlobalAccess.TheCamera.GetData();

			// set textures, including normal map from simulation
			_renderEffect.Parameters.xSimulationTexture.SetValue(CurrentSimulationRenderTarget);
			_renderEffect.Parameters.xDepthTexture.SetValue(renderTargets.Depth);
			_renderEffect.Parameters.xSceneTexture.SetValue(renderTargets.Combine);
			_renderEffect.Parameters.xFoamTexture.SetValue(MaterialManager.WaterFoamTexture);

			// rain-clouds
			_renderEffect.Parameters.xRainTextureCube.SetValue(MaterialManager.OutdoorRainTextureCube);
			_renderEffect.Parameters.xRainCubeMapFactor.SetValue(cameraData.EnvironmentalState.Effects.RainCubeMapFactor);

			// overcast
			_renderEffect.Parameters.xOvercastTextureCube.SetValue(MaterialManager.OutdoorOvercastTextureCube);
			_renderEffect.Parameters.xOvercastCubeMapFactor.SetValue(cameraData.EnvironmentalState.Effects.OvercastCubeMapFactor);

			// sunshine
			_renderEffect.Parameters.xSunshineTextureCube.SetValue(MaterialManager.OutdoorSunshineTextureCube);
			_renderEffect.Parameters.xSunshineCubeMapFactor.SetValue(cameraData.EnvironmentalState.Effects.SunshineCubeMapFactor);

			EnvironmentalState environment = cameraData.EnvironmentalState;

			// Transparency effects
			Vector3 position3D = new Vector3(
				_worldPosition2D.X,
				EnvironmentalState.WaterAltitude,
				_worldPosition2D.Y);
			_renderEffect.Parameters.xWorldPosition.SetValue(position3D);
			// The far corner lies 80 units past the origin in X and Z, matching the simulated
			// area.
			_renderEffect.Parameters.xWorldEndPosition.SetValue(position3D + new Vector3(GRID_ORIGINAL_SIZE, 0.0f, GRID_ORIGINAL_SIZE));
			_renderEffect.Parameters.xCameraPosition.SetValue(cameraData.Position);
            _renderEffect.Parameters.xCameraForward.SetValue(cameraData.Forward);

			// Translucency matrices
			_renderEffect.Parameters.xView.SetValue(cameraData.ViewMatrix);
			_renderEffect.Parameters.xViewProjection.SetValue(cameraData.ViewProjectionMatrix);

			// clipping
			_renderEffect.Parameters.xFarClip.SetValue(cameraData.FarPlane);

			// frame-buffer pixel-size in uv space
			_renderEffect.Parameters.xHalfTexel.SetValue(DeferredRenderTargets.BUFFERS_HALF_TEXEL);

			// wave effect values
			_renderEffect.Parameters.xWaveTime.SetValue(EnvironmentalState.WaveTime);
			// Fraction of the simulation interval since the last step; after the modulo in
			// DrawSimulation it is at least 0 and below 1.
			_renderEffect.Parameters.xSimulationFrameProgress.SetValue(_simulationFrameTimer / SIMULATION_UPDATE_INTERVAL);
			_renderEffect.Parameters.xRippleHeight.SetValue(RIPPLE_HEIGHT);
			_renderEffect.Parameters.xWaveHeight.SetValue(EnvironmentalState.WaveHeight);

			// horizon clipping
			_renderEffect.Parameters.xMaximumLongitude.SetValue(EnvironmentalState.WaterMaximumLongitude);

			// foam parameters
			_renderEffect.Parameters.xFoamVolume.SetValue(DEFAULT_FOAM_VOLUME);
			_renderEffect.Parameters.xFoamRippleAlpha.SetValue(FOAM_RIPPLE_ALPHA);
			_renderEffect.Parameters.xFoamContactAlpha.SetValue(FOAM_CONTACT_ALPHA);
			_renderEffect.Parameters.xFoamMinimumAmount.SetValue(FOAM_MINIMUM_AMOUNT);

			// simulation texture data
			_renderEffect.Parameters.xTexelSizeInUVs.SetValue(TEXEL_SIZE_IN_UVS);
			_renderEffect.Parameters.xTexelWorldSize2.SetValue(Vector2.One);


			// Draw color derived from environmental state information
			_renderEffect.Parameters.xBaseColor.SetValue(environment.Effects.WaterColor);

			// light information
			// because normals are emphasized with the simulation texture, stretch light direction upwards.
			// the specifics of the equations render this as having a smaller Y component than normal.
			// factoring comes from non-stretched heightfields, which have direct coordinates mapping from 
			// world space to texture space. Normalizing keeps xDirectionalLightDirection a unit vector.
			_renderEffect.Parameters.xDirectionalLightDirection.SetValue(Vector3.Normalize(environment.Lighting.DirectionalLightDirection * (new Vector3(1f, SPECULAR_HEIGHT_RATIO, 1f))));
			_renderEffect.Parameters.xDirectionalLightColor.SetValue(environment.Lighting.DirectionalLightColor);
			_renderEffect.Parameters.xSpecularIntensity.SetValue(_specularIntensity);
			_renderEffect.Parameters.xSpecularPower.SetValue(_specularPower);


			// Fog
			Vector4 tintColorAndAmount = new Vector4(environment.Effects.FogColor, environment.Effects.FogTintFactor);
			_renderEffect.Parameters.xTintColorAndAmount.SetValue(tintColorAndAmount);

			_renderEffect.CurrentTechnique = _renderEffect.Techniques.Draw;
			_renderEffect.Apply();

			GlobalAccess.TheGame.GraphicsDevice.BlendState = BlendState.Opaque;
			GlobalAccess.TheGame.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
			GlobalAccess.TheGame.GraphicsDevice.DepthStencilState = DepthStencilState.Default;

			// Draws the inherited grid with the effect and device states set above.
			DrawGrid();

			PIXHelper.EndEvent();
		}

		/// <summary>
		/// Stores world X and Z as a 2D position; the world Y of the given position is ignored.
		/// </summary>
		public void AddDisturbance(Vector3 position, float strength)
		{
			if (_totalDisturbances < MAXIMUM_DISTURBANCES_PER_FRAME)
			{
				_disturbances[_totalDisturbances].Position2D.X = position.X;
				_disturbances[_totalDisturbances].Position2D.Y = position.Z;
				_disturbances[_totalDisturbances].Strength = strength;
				++_totalDisturbances;
			}
		} 

		/// <summary>
		/// Gives a procedural surface height that does not use the ripple simulation. For example,
		/// at x = 10, z = 0 and WaveTime 0, dot = 8 and sin(4) ≈ -0.757, so the result is
		/// WaterAltitude - 0.757 * 0.3 * WaveHeight.
		/// </summary>
		public float GetWaveHeight(Vector3 position)
		{
			position.Y = 0.0f;
			float dot = Vector3.Dot(position, WATER_WAVE_COEFFICIENT);
			return EnvironmentalState.WaterAltitude
				+ (float)Math.Sin(dot * 0.5 + EnvironmentalState.WaveTime * 3.0)
				* PROCEDURAL_SCALE * EnvironmentalState.WaveHeight;
		}

		#endregion

		#region Methods, Non-Public

		/// <summary>
		/// Initialize the grid, spreading vertices further apart beyond the far-spaced radius.
		/// </summary>
		/// <param name="resolution"></param>
		/// <param name="physicalUnit"></param>
		/// <param name="altitude"></param>
		/// <param name="texelPhysicalSize"></param>
		protected override void InitializeGridVertexBuffer(int resolution, float physicalUnit, float altitude, Vector2 texelPhysicalSize)
		{
			// The buffer is created once with resolution squared vertices; later calls reuse it,
			// so they must pass the same resolution.
			if (_gridVertexBuffer == null)
			{
				_gridVertexBuffer = new VertexBuffer(
					GlobalAccess.TheGame.GraphicsDevice,
					typeof(VertexPositionTexture),
					(resolution * resolution),
					BufferUsage.WriteOnly);
			}

			VertexPositionTexture[] vertices = new VertexPositionTexture[_gridVertexBuffer.VertexCount];

			// For 161 the center lies at 80.5, so no vertex sits exactly on it.
			float half = resolution / 2.0f;
			float distanceFarSpacedSquared = (float)Math.Pow(FAR_SPACED_RESOLUTION, 2.0);

			Vector2 center = new Vector2(half);

			for (int z = 0; z < resolution; ++z)
			{
				for (int x = 0; x < resolution; ++x)
				{
					Vector2 vertexPosition2D = new Vector2(x, z);
					Vector2 directionFromCenter = vertexPosition2D - center;

					float squaredDistance = directionFromCenter.LengthSquared();

					// Outside radius 40, each unit of distance counts three times. A vertex at
					// distance 50 gets 50 + (50 - 40) * 2 = 70. A corner at about 113.8 moves to
					// about 261.5.
					if (squaredDistance > distanceFarSpacedSquared)
					{
						float distance = (float)Math.Sqrt(squaredDistance);
						float newDistance = distance - FAR_SPACED_RESOLUTION;
						newDistance *= 2; // double it
						float finalDistance = distance + newDistance;

						// Normalizing earlier is fine, since both directionFromCenter and distance are stored as scalars.
						float invdist = 1.0f / distance;
						directionFromCenter *= invdist;
						directionFromCenter *= finalDistance;
					}

					Vector2 transformedVertex2D = center + directionFromCenter;

					// Positions are scaled by the physical unit (0.5) and UVs by 1/160, so outer
					// vertices get UVs outside 0..1.
					vertices[x + z * resolution] = new VertexPositionTexture(
						new Vector3(transformedVertex2D.X * physicalUnit, altitude, transformedVertex2D.Y * physicalUnit),
						new Vector2(transformedVertex2D.X * texelPhysicalSize.X, transformedVertex2D.Y * texelPhysicalSize.Y));
				}
			}

			_gridVertexBuffer.SetData(vertices);
		}
		/// <summary>
		/// Two 161x161 targets with two half-float channels each and no mip levels, one for each
		/// ping-pong slot.
		/// </summary>
		private void InitializeSimulationRenderTarget()
		{
			_simulationRenderTarget = new RenderTarget2D[2];
			for (int i = 0; i < _simulationRenderTarget.Length; ++i)
			{
				_simulationRenderTarget[i] = new RenderTarget2D(
					GlobalAccess.TheGame.GraphicsDevice,
					ORIGINAL_RESOLUTION,
					ORIGINAL_RESOLUTION,
					false,
					SurfaceFormat.HalfVector2,
					DepthFormat.None);
			}
		}
		/// <summary>
		/// Builds a 3x3 falloff stamp centered at (1,1): the center texel is 1, the edge texels
		/// 0.5, and the corners about 1 - 0.5 * 1.414 ≈ 0.29.
		/// </summary>
		private void CreateDisturbanceTexture()
		{
			_disturbanceTexture = new Texture2D(GlobalAccess.TheGame.GraphicsDevice, DISTURBANCE_DIAMETER, DISTURBANCE_DIAMETER, false, SurfaceFormat.Color);

			Color[] colors = new Color[DISTURBANCE_DIAMETER * DISTURBANCE_DIAMETER];
			for (int z = 0; z < DISTURBANCE_DIAMETER; ++z)
			{
				for (int x = 0; x < DISTURBANCE_DIAMETER; ++x)
				{
					float intensity = 1 - 0.5f * Vector2.Distance(new Vector2(x, z), Vector2.One);
					intensity = MathHelper.Clamp(intensity, 0, 1);
					colors[x + z * DISTURBANCE_DIAMETER] = new Color(new Vector4(intensity));
				}
			}

			_disturbanceTexture.SetData<Color>(colors);
		}

		/// <summary>
		/// Runs 600 iterations at 1/60 s each, which adds up to 10 seconds, or about 200 simulation
		/// steps at 0.05 s. About twelve disturbances pile up over three calls before each step
		/// drains them.
		/// </summary>
		public void PrepareWaves()
		{
			// Prevent this from screwing up Engine.Run (backbuffer never clears).
			GlobalAccess.TheGame.GraphicsDevice.SetRenderTarget(null);

			for (int i = 0; i < TOTAL_DISTURBANCES_TO_PREPARE_WAVES; ++i)
			{
				AddWavesAtEdges();
				DrawSimulation(1.0f / 60.0f);
				// Unbinds the simulation target after each iteration so the device is left
				// rendering to the back buffer.
				GlobalAccess.TheGame.GraphicsDevice.SetRenderTarget(null);
			}
		}

		private void FlipSimulationBuffers()
		{
			_simulationPingPong = !_simulationPingPong;
		}

		/// <summary>
		/// Maps each queued world position into simulation texel space relative to the current grid
		/// origin. For example, an offset of 20 units becomes 20 / 80 * 161 = 40.25 texels, and
		/// subtracting 1 centers the 3x3 stamp at 39.25. Strength is written only to the green
		/// channel of the sprite tint; Color clamps values outside 0..1.
		/// </summary>
		private void DrawDisturbances()
		{
			if (_totalDisturbances > 0)
			{
				_disturbanceSpriteBatch.Begin(
					SpriteSortMode.Deferred,
					BlendState.Opaque,
					SamplerState.PointClamp,
					DepthStencilState.None,
					RasterizerState.CullNone);

				for (int i = 0; i < _totalDisturbances; ++i)
				{
					float x = _disturbances[i].Position2D.X - _worldPosition2D.X;
					float z = _disturbances[i].Position2D.Y - _worldPosition2D.Y;

					x = ((x) / GRID_ORIGINAL_SIZE) * ORIGINAL_RESOLUTION;
					z = ((z) / GRID_ORIGINAL_SIZE) * ORIGINAL_RESOLUTION;

					Vector2 position = new Vector2(
						x - 1,
						z - 1
						);

					Color color = new Color(0.0f, MathHelper.Lerp(MINIMUM_DISTURBANCE, MAXIMUM_DISTURBANCE, _disturbances[i].Strength), 0.0f, 0.0f);

					_disturbanceSpriteBatch.Draw(_disturbanceTexture, position, color);
				}

				_disturbanceSpriteBatch.End();
			}

			// Resets the count even when nothing was drawn, so the queue is empty after every
			// simulation step.
			_totalDisturbances = 0;
		}

		#endregion
	}
}
