/*
 * Builds an emitter over a vertex array and index buffer supplied by the caller. InstanceFrom
 * binds it to a master emitter, copying its content, effect, parameters and blend state, and
 * zeroes the particle indices and time.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Belmerio.Core;

namespace Belmerio.Engine.Graphics
{
	/// <summary>
	/// Thin wrapper class.
	/// Initialization and update is inherited from ParticleEmitterBase.
	/// </summary>
	public class ParticleEmitterInstance : ParticleEmitterBase
	{
		/// <summary>
		/// Capacity from the constructor, kept because InstanceFrom overwrites _maximumParticles.
		/// </summary>
		private readonly int _instanceCapacity;
		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		public ParticleEmitterInstance(Game game, ref ParticleVertex[] particleVertices, ref IndexBuffer indexBuffer, int maximumParticles)
		{
			_particleVertices = particleVertices;
			_indexBuffer = indexBuffer;
			_maximumParticles = maximumParticles;
			_instanceCapacity = maximumParticles;

			SetupDynamicVertexBuffer(game.GraphicsDevice, maximumParticles);
		}

		#endregion

		#region Technique

		/// <summary>
		/// Clone a master effect.  Share certain properties.
		/// </summary>
		/// <param name="masterEmitter">Master emitter.</param>
		/// <param name="vertexBucketOffset">Vertex bucket offset.</param>
		public override int InstanceFrom(ParticleEmitterMaster masterEmitter, int vertexBucketOffset)
		{
			_emitterContent = masterEmitter.EmitterContent;
			_vertexBucketOffset = vertexBucketOffset;
			_graphicsEffect = masterEmitter.GraphicsEffect;
			_effectProjectionParameter = masterEmitter.ProjectionParameter;
			_effectViewProjectionParameter = masterEmitter.ViewProjectionParameter;
			_effectTimeParameter = masterEmitter.TimeParameter;
			// The span is the smallest of the master's total, capacity times CORNERS, and the
			// array left past the offset; e.g. capacity 100, CORNERS 4, array 1000, offset 800
			// gives min(total, 400, 200) = 200 vertices, so 50 particles.
			int vertexCount = Math.Min(masterEmitter.TotalVertices, Math.Min(_instanceCapacity * CORNERS, _particleVertices.Length - vertexBucketOffset));
			_maximumParticles = vertexCount / CORNERS;
			_firstActiveParticle = 0;
			_firstNewParticle = 0;
			_firstFreeParticle = 0;
			_firstRetiredParticle = 0;
			_currentTime = 0;
			_blendState = masterEmitter.BlendState;

			TimeLeftOver = 0;

			return vertexCount;
		}

		#endregion
	}
}
