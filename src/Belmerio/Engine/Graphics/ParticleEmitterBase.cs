using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Belmerio.Core;
using Belmerio.Core.Debugging;
using Belmerio.Core.Graphics;

namespace Belmerio.Engine.Graphics
{
	/// <summary>
	/// One emitter: a ring buffer of particles, each a quad of four ParticleVertex that the
	/// particle effect moves on the GPU from its start position, velocity and start time.
	/// Particles run from the first active to the first free; those from the first new onwards are
	/// not yet in the vertex buffer; retired ones stay reserved for a few frames until the GPU is
	/// done with them.
	/// </summary>
	public class ParticleEmitterBase
	{
		#region Constants

		protected const int CORNERS = 4;
		const int INDICES = 6;

		/// <summary>
		/// Draws a retired particle's vertices stay reserved for, so they are never overwritten
		/// while the GPU may still read them.
		/// </summary>
		const int RETIRED_DRAWS = 3;

		#endregion

		#region Fields

		protected EmitterContent _emitterContent;

		/// <summary>
		/// The particles' vertices start at _vertexBucketOffset; a master owns its array, while an
		/// instance shares its effect's bucket.
		/// </summary>
		protected ParticleVertex[] _particleVertices;
		protected IndexBuffer _indexBuffer;

		protected int _maximumParticles;
		protected int _vertexBucketOffset;
		protected int _firstActiveParticle;
		protected int _firstNewParticle;
		protected int _firstFreeParticle;
		protected int _firstRetiredParticle;
		protected float _currentTime = 0;

		protected Effect _graphicsEffect;
		protected EffectParameter _effectProjectionParameter;
		protected EffectParameter _effectViewProjectionParameter;
		protected EffectParameter _effectTimeParameter;
		protected BlendState _blendState;

		DynamicVertexBuffer _vertexBuffer;
		int _drawCounter;
		float _spawnRatePerSecond;

		/// <summary>
		/// Shared by all emitters; only the loading and main threads touch particles.
		/// </summary>
		static readonly Random _random = new Random();

		#endregion

		#region Constructors

		protected ParticleEmitterBase()
		{
		}

		protected ParticleEmitterBase(EmitterContent emitterContent)
		{
			_emitterContent = emitterContent;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Spawn time carried over from the last update, so spawning keeps its rate across frames.
		/// </summary>
		public float TimeLeftOver { get; set; }

		/// <summary>
		/// Longest life of a particle, in seconds.
		/// </summary>
		public float Lifetime
		{
			get { return (float)_emitterContent.LifetimeInSeconds.TotalSeconds; }
		}

		/// <summary>
		/// Reads this update's rate, the content's rate varied by up to SpawnRateVariance either
		/// way. Setting it sets the content's rate, which the instances made from this emitter share.
		/// </summary>
		public float SpawnRatePerSecond
		{
			get { return _spawnRatePerSecond; }
			set
			{
				_emitterContent.SpawnRatePerSecond = value;
				_spawnRatePerSecond = value;
			}
		}

		/// <summary>
		/// Fraction of the spawn rate it may vary by; 0.2 gives 80 to 120 percent.
		/// </summary>
		public float SpawnRateVariance
		{
			set { _emitterContent.SpawnRateVariance = value; }
		}

		#endregion

		#region Setup

		/// <summary>
		/// Makes this emitter a copy of the master's, drawing into the vertex bucket from
		/// vertexBucketOffset; returns how many of the bucket's vertices it takes. A master owns its
		/// vertices, so it takes none.
		/// </summary>
		public virtual int InstanceFrom(ParticleEmitterMaster masterEmitter, int vertexBucketOffset)
		{
			return 0;
		}

		/// <summary>
		/// Allocates the content's number of particles, each quad's corners set once.
		/// </summary>
		public void SetupParticleVertexArrayFromContent()
		{
			_maximumParticles = _emitterContent.MaxParticles;
			_vertexBucketOffset = 0;
			_particleVertices = new ParticleVertex[_maximumParticles * CORNERS];

			//  1 ---- 2
			//  |      |
			//  0 ---- 3
			for (int i = 0; i < _maximumParticles; i++)
			{
				int index = i * CORNERS;
				_particleVertices[index].Corner = new Short2(-1, -1);
				_particleVertices[index + 1].Corner = new Short2(1, -1);
				_particleVertices[index + 2].Corner = new Short2(1, 1);
				_particleVertices[index + 3].Corner = new Short2(-1, 1);
			}
		}

		/// <summary>
		/// Loads the particle effect and texture and sets the effect's constants from the content;
		/// then creates the buffers. The vertex array must be set up first.
		/// </summary>
		public void LoadContent(GraphicsDevice graphicsDevice, StewContentManager contentManager)
		{
			// Effects are never cached, so each emitter gets an effect of its own.
			_graphicsEffect = contentManager.Load<Effect>(RelativePaths.ShadersDirectory + FileNames.ShaderParticleEffect);
			Texture2D texture = contentManager.Load<Texture2D>(_emitterContent.TextureName);

			EffectParameterCollection parameters = _graphicsEffect.Parameters;
			_effectProjectionParameter = parameters["Projection"];
			_effectViewProjectionParameter = parameters["ViewProjection"];
			_effectTimeParameter = parameters["CurrentTime"];

			parameters["Duration"].SetValue(Lifetime);
			parameters["DurationRandomness"].SetValue(_emitterContent.LifetimeVariance);
			parameters["Gravity"].SetValue(_emitterContent.Gravity);
			parameters["EndVelocity"].SetValue(_emitterContent.EndVelocity);
			parameters["MinColor"].SetValue(_emitterContent.MinColor);
			parameters["MaxColor"].SetValue(_emitterContent.MaxColor);
			parameters["RotateSpeed"].SetValue(new Vector2(_emitterContent.MinRotateSpeed, _emitterContent.MaxRotateSpeed));
			parameters["StartSize"].SetValue(new Vector2(_emitterContent.MinStartSize, _emitterContent.MaxStartSize));
			parameters["EndSize"].SetValue(new Vector2(_emitterContent.MinEndSize, _emitterContent.MaxEndSize));
			parameters["Texture"].SetValue(texture);

			_blendState = new BlendState
			{
				ColorSourceBlend = _emitterContent.SourceBlend,
				AlphaSourceBlend = _emitterContent.SourceBlend,
				ColorDestinationBlend = _emitterContent.DestinationBlend,
				AlphaDestinationBlend = _emitterContent.DestinationBlend
			};

			SetupIndexBuffer(graphicsDevice);
			SetupDynamicVertexBuffer(graphicsDevice, _maximumParticles);
		}

		protected void SetupDynamicVertexBuffer(GraphicsDevice graphicsDevice, int maximumParticles)
		{
			_vertexBuffer = new DynamicVertexBuffer(graphicsDevice, ParticleVertex.VertexDeclaration, maximumParticles * CORNERS, BufferUsage.WriteOnly);
		}

		void SetupIndexBuffer(GraphicsDevice graphicsDevice)
		{
			ushort[] indices = new ushort[_maximumParticles * INDICES];
			for (int i = 0; i < _maximumParticles; i++)
			{
				// Two triangles per quad, (0,1,2) and (0,2,3).
				indices[i * INDICES] = (ushort)(i * CORNERS);
				indices[i * INDICES + 1] = (ushort)(i * CORNERS + 1);
				indices[i * INDICES + 2] = (ushort)(i * CORNERS + 2);
				indices[i * INDICES + 3] = (ushort)(i * CORNERS);
				indices[i * INDICES + 4] = (ushort)(i * CORNERS + 2);
				indices[i * INDICES + 5] = (ushort)(i * CORNERS + 3);
			}

			_indexBuffer = new IndexBuffer(graphicsDevice, IndexElementSize.SixteenBits, indices.Length, BufferUsage.WriteOnly);
			_indexBuffer.SetData(indices);
		}

		#endregion

		#region Update

		/// <summary>
		/// Advances the clock, retires particles older than Lifetime and frees those retired long
		/// enough ago, and picks this update's spawn rate.
		/// </summary>
		public void Update(float timeElapsed)
		{
			using (new ProfileMarker(SOLLETRO_ProfilerManager.updateParticles))
			{
				_currentTime += timeElapsed;

				RetireActiveParticles();
				FreeRetiredParticles();

				// With nothing alive the clock restarts, so it never grows large enough to lose
				// precision.
				if (_firstActiveParticle == _firstFreeParticle)
				{
					_currentTime = 0;
				}
				if (_firstRetiredParticle == _firstActiveParticle)
				{
					_drawCounter = 0;
				}

				float variance = _emitterContent.SpawnRateVariance * (float)(_random.NextDouble() * 2.0 - 1.0);
				_spawnRatePerSecond = _emitterContent.SpawnRatePerSecond * (1.0f + variance);
			}
		}

		void RetireActiveParticles()
		{
			float lifetime = Lifetime;
			while (_firstActiveParticle != _firstNewParticle)
			{
				int index = _vertexBucketOffset + _firstActiveParticle * CORNERS;
				if (_currentTime - _particleVertices[index].Time < lifetime)
				{
					break;
				}

				// From now on the start time holds the draw on which the particle retired.
				_particleVertices[index].Time = _drawCounter;
				_firstActiveParticle = NextParticle(_firstActiveParticle);
			}
		}

		void FreeRetiredParticles()
		{
			while (_firstRetiredParticle != _firstActiveParticle)
			{
				int age = _drawCounter - (int)_particleVertices[_vertexBucketOffset + _firstRetiredParticle * CORNERS].Time;
				if (age < RETIRED_DRAWS)
				{
					break;
				}

				_firstRetiredParticle = NextParticle(_firstRetiredParticle);
			}
		}

		/// <summary>
		/// Adds a particle at position moving with velocity, spread over the content's spawn
		/// cylinder and velocity ranges; dropped when the ring is full.
		/// </summary>
		public void AddParticle(Vector3 position, Vector3 velocity)
		{
			int nextFreeParticle = NextParticle(_firstFreeParticle);
			if (nextFreeParticle == _firstRetiredParticle)
			{
				return;
			}

			// Somewhere in the spawn cylinder (radius along X, height along Y) about the offset.
			float spawnAngle = (float)(_random.NextDouble() * MathHelper.TwoPi);
			float spawnRadius = _emitterContent.SpawnCylinder.X * (float)_random.NextDouble();
			position += _emitterContent.SpawnOffset;
			position.X += spawnRadius * (float)Math.Cos(spawnAngle);
			position.Y += _emitterContent.SpawnCylinder.Y * (float)_random.NextDouble();
			position.Z += spawnRadius * (float)Math.Sin(spawnAngle);

			velocity *= _emitterContent.EmitterVelocitySensitivity;
			float horizontalVelocity = MathHelper.Lerp(_emitterContent.MinHorizontalVelocity, _emitterContent.MaxHorizontalVelocity, (float)_random.NextDouble());
			float horizontalAngle = (float)(_random.NextDouble() * MathHelper.TwoPi);
			velocity.X += horizontalVelocity * (float)Math.Cos(horizontalAngle);
			velocity.Z += horizontalVelocity * (float)Math.Sin(horizontalAngle);
			velocity.Y += MathHelper.Lerp(_emitterContent.MinVerticalVelocity, _emitterContent.MaxVerticalVelocity, (float)_random.NextDouble());

			// Per-particle random values the effect uses for lifetime, colour, rotation and size.
			Color random = new Color((byte)_random.Next(256), (byte)_random.Next(256), (byte)_random.Next(256), (byte)_random.Next(256));

			// A texture region is (x, y, width, height) in texels of the atlas; none means the whole
			// atlas.
			Vector4 region = new Vector4(0, 0, EmitterContent.TEXTURE_BREADTH, EmitterContent.TEXTURE_BREADTH);
			if (_emitterContent.TextureRegions.Count > 0)
			{
				region = _emitterContent.TextureRegions[_random.Next(_emitterContent.TextureRegions.Count)];
			}

			int firstIndex = _vertexBucketOffset + _firstFreeParticle * CORNERS;
			for (int i = 0; i < CORNERS; i++)
			{
				int index = firstIndex + i;
				Vector2 corner = _particleVertices[index].Corner.ToVector2();
				// Corner -1 is the region's left or bottom edge, +1 its right or top edge.
				_particleVertices[index].TextureUV = new HalfVector2(
					(region.X + (corner.X + 1) * 0.5f * region.Z) / EmitterContent.TEXTURE_BREADTH,
					(region.Y + (1 - corner.Y) * 0.5f * region.W) / EmitterContent.TEXTURE_BREADTH);
				_particleVertices[index].Position = position;
				_particleVertices[index].Velocity = velocity;
				_particleVertices[index].Random = random;
				_particleVertices[index].Time = _currentTime;
			}

			_firstFreeParticle = nextFreeParticle;
		}

		int NextParticle(int particle)
		{
			particle++;
			return (particle >= _maximumParticles) ? 0 : particle;
		}

		#endregion

		#region Draw

		/// <summary>
		/// Uploads the particles added since the last draw and draws the active ones.
		/// </summary>
		public void Draw(GraphicsDevice graphicsDevice, CameraData cameraData)
		{
			using (new ProfileMarker(SOLLETRO_ProfilerManager.drawParticles))
			{
				if (_firstNewParticle != _firstFreeParticle)
				{
					AddNewParticlesToVertexBuffer();
				}

				if (_firstActiveParticle != _firstFreeParticle)
				{
					graphicsDevice.BlendState = _blendState;

					_effectProjectionParameter.SetValue(cameraData.ProjectionMatrix);
					_effectViewProjectionParameter.SetValue(cameraData.ViewProjectionMatrix);
					_effectTimeParameter.SetValue(_currentTime);

					graphicsDevice.SetVertexBuffer(_vertexBuffer);
					graphicsDevice.Indices = _indexBuffer;

					foreach (EffectPass pass in _graphicsEffect.CurrentTechnique.Passes)
					{
						pass.Apply();

						if (_firstActiveParticle < _firstFreeParticle)
						{
							DrawParticles(graphicsDevice, _firstActiveParticle, _firstFreeParticle - _firstActiveParticle);
						}
						else
						{
							// The active run wraps round the end of the ring, so it is drawn in two
							// parts.
							DrawParticles(graphicsDevice, _firstActiveParticle, _maximumParticles - _firstActiveParticle);
							if (_firstFreeParticle > 0)
							{
								DrawParticles(graphicsDevice, 0, _firstFreeParticle);
							}
						}
					}
				}

				_drawCounter++;
			}
		}

		static void DrawParticles(GraphicsDevice graphicsDevice, int firstParticle, int particles)
		{
			graphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, firstParticle * INDICES, particles * 2);
		}

		/// <summary>
		/// Copies the new particles to the same places in the vertex buffer, in two parts when they
		/// wrap round the end of the ring.
		/// </summary>
		void AddNewParticlesToVertexBuffer()
		{
			if (_firstNewParticle < _firstFreeParticle)
			{
				UploadParticles(_firstNewParticle, _firstFreeParticle - _firstNewParticle);
			}
			else
			{
				UploadParticles(_firstNewParticle, _maximumParticles - _firstNewParticle);
				if (_firstFreeParticle > 0)
				{
					UploadParticles(0, _firstFreeParticle);
				}
			}

			_firstNewParticle = _firstFreeParticle;
		}

		void UploadParticles(int firstParticle, int particles)
		{
			_vertexBuffer.SetData(firstParticle * CORNERS * ParticleVertex.SizeInBytes, _particleVertices,
				_vertexBucketOffset + firstParticle * CORNERS, particles * CORNERS, ParticleVertex.SizeInBytes, SetDataOptions.NoOverwrite);
		}

		#endregion
	}
}
