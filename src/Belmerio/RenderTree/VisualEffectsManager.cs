using System.Collections.Generic;
using BEPUphysics.Entities;
using Belmerio.Core;
using Belmerio.Core.Debugging;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.RenderTree
{
	/// <summary>
	/// Handles all visual effects which exist in a game world.
	/// Visual effects can be categorized into different classifications:
	///		
	///		1) Temporary	= ephemeral effects that are created as a result of an explosion
	///						  or particular event then die off into nonexistence
	///		2) Transient	= effects that are created and live for some extended period, and
	///						  ultimately die off
	///		3) Constructs	= visual effects that are permanently affixed to some physical
	///						  entity in the world, and follow it wherever it goes
	///		4) Environment	= any number of visual effects, such as rain, that last for some
	///						  specific period as determined by the designers
	///						  
	/// The above classifications are used to logically simplify maintenance and ease of
	/// development on common effects, and their internal workings may deviate from their
	/// logical definition to ensure in-game performance and aesthetic effect.
	/// </summary>
	public class VisualEffectsManager : IVisualEffectsManager
	{
		//temporary constants
		private const int TOTAL_PARTICLE_EFFECT_INSTANCES = 24;
		/// <summary>
		/// Squared distance so the test in Update_TEMPORARY_TESTING_Effect needs no square root;
		/// 10000 means the fixed effect updates and draws only while the camera is within 100 units
		/// of it.
		/// </summary>
		private const float MAXIMUM_DISTANCE_SQUARED = 10000f;
		/// <summary>
		/// Added to the camera altitude target so rain spawns 12 units above it and falls through
		/// the view.
		/// </summary>
		private const float RAIN_ALTITUDE_OFFSET = 12f;
		/// <summary>
		/// Capacity handed to the temporary light ring buffer.
		/// </summary>
		private const int TOTAL_TEMPORARY_LIGHTS = 64;

		private readonly KineticEnergyVisualEffects _kineticVisualEffects;
		private readonly WeaponVisualEffects _weaponVisualEffects;
		private readonly TractorBeamVisualEffects _tractorBeamVisualEffects;

		private bool _drawTEMP_Effect = false;

		//Master particle effects
		private readonly Dictionary<int,ParticleEffectMaster> _masterParticleEffects = new Dictionary<int,ParticleEffectMaster>();

		//single environment particle effect
		private eVisualEffect _environmentEffect = eVisualEffect.EnvironmentDesertDust01;

		//transient particle effects
		private eVisualEffect _TEMP_currentEffect = eVisualEffect.ExplosionIMC_GrenadeLauncherRound01;
		/// <summary>
		/// Fixed world position of the single test effect that Update_TEMPORARY_TESTING_Effect
		/// checks against the camera.
		/// </summary>
		private readonly Vector3 CURRENT_EFFECT_POSITION = new Vector3(507.8f,-3.5f,146.5f);
		/// <summary>
		/// Pool of reusable instances filled round-robin through _nextParticleEffectIndex; every
		/// slot is created in LoadContent, so Update and Draw must not run before it.
		/// </summary>
		private readonly ParticleEffectInstance[] _particleEffectInstances = new ParticleEffectInstance[TOTAL_PARTICLE_EFFECT_INSTANCES];
		/// <summary>
		/// Parallel to _particleEffectInstances: each slot holds the handle of the instance at the
		/// same index, or -1 when it cannot be deactivated by handle.
		/// </summary>
		private readonly int[] _instanceHandles = new int[TOTAL_PARTICLE_EFFECT_INSTANCES];
		/// <summary>
		/// Slot that the next created instance will overwrite; it wraps from 23 back to 0.
		/// </summary>
		private int _nextParticleEffectIndex;

		//temporary particle effects queue (the current frame)
		private readonly ParticleEffectSetupData[] _particleEffectQueue = new ParticleEffectSetupData[TOTAL_PARTICLE_EFFECT_INSTANCES];
		/// <summary>
		/// Counts queue calls this frame; it may pass the queue length, because writes use it
		/// modulo 24 and the flush resets it to 0.
		/// </summary>
		private int _particleEffectQueueIndex;

		//temporary lights
		private readonly LightRingBuffer _temporaryLightsRingBuffer = new LightRingBuffer(TOTAL_TEMPORARY_LIGHTS);
		/// <summary>
		/// Batches registered from outside, queued for lighting every frame alongside the temporary
		/// lights.
		/// </summary>
		private readonly List<PointLightBatch> _lightBatches = new List<PointLightBatch>(2);

		/// <summary>
		/// The helpers receive this manager so their event handlers can queue effects and lights
		/// back into it.
		/// </summary>
		public VisualEffectsManager()
		{
			_kineticVisualEffects = new KineticEnergyVisualEffects(this);
			_weaponVisualEffects = new WeaponVisualEffects(this);
			_tractorBeamVisualEffects = new TractorBeamVisualEffects(this);
		}

		public void Initialize()
		{
			// Subscribes to the static event sources; nothing unsubscribes here, so calling
			// Initialize twice doubles every effect.
			AddEventHandlers();
		}

		public void LoadContent(Game game)
		{
			// Every eVisualEffect named in the chapter metadata gets one master loaded from its
			// own file; Dictionary.Add throws on a duplicate key.
			using(new ProfileMarker(SOLLETRO_ProfilerManager.loadVisualEffects))
			{
				Dictionary<eVisualEffect,string> effectMetadataNames =
					GlobalAccess.TheStewContentManager.Load<Dictionary<eVisualEffect,string>>("Metadata\\Chapter01\\VisualEffects");

				foreach(KeyValuePair<eVisualEffect,string> pair in effectMetadataNames)
				{
					ParticleEffectMaster effect = new ParticleEffectMaster();
					string particleEffectMasterFilePath = "Metadata\\VisualEffects\\" + pair.Value;
					effect.Load(game, particleEffectMasterFilePath, Vector3.Zero);

					//set the effect in the dictionary at the specified key
					_masterParticleEffects.Add((int)pair.Key, effect);
				}

				// Must run after all masters are loaded, since it indexes the dictionary directly
				// and throws KeyNotFoundException for any effect the metadata leaves out.
				SetAppropriateMasterEffectsAsTransient();
				// Fills the instance pool; Update and Draw dereference every slot, so this must
				// complete before the first frame.
				TEMP_CreateEffectInstance(game);
			}
		}

		public void Update(float timeElapsed)
		{
			GarbageTracer.Begin(Garbage.VisualEffectsManager);

			// The light buffer advances first, then queued effects become instances, and only
			// after that are instances updated, so an effect queued last frame gets its first
			// update in the same frame it is created.
			_temporaryLightsRingBuffer.Update(timeElapsed);
			CreateQueuedEffectsAndFlushQueue();
			UpdateEnvironmentEffects(timeElapsed);
			UpdateEffectInstances(timeElapsed);
			Update_TEMPORARY_TESTING_Effect(timeElapsed);
			_kineticVisualEffects.Update(timeElapsed);

			GarbageTracer.End();
		}

		/// <summary>
		/// Draws all particle effects.  It is up to the particle effect to determine if the data is current.
		/// </summary>
		/// <param name="graphicsDevice"> The graphics device being used.</param>
		public int DrawParticles(GraphicsDevice graphicsDevice)
		{
			// Starts at -1 so that with DrawTemporaryEffect returning 1 and DrawEffectInstances
			// returning 0 the total comes to 0.
			int totalParticleDraws = -1;

			PIXHelper.BeginEvent("VisualEffectsManager.DrawParticles()");
			GarbageTracer.Begin(Garbage.VisualEffectsManager);

			//draw effects
			DrawEnvironmentEffects(graphicsDevice);
			//only draw one temporary effect at a time since they don't last very long.
			totalParticleDraws += DrawTemporaryEffect(graphicsDevice);
			//draw any new transient effects that were created.
			totalParticleDraws += DrawEffectInstances(graphicsDevice);

			GarbageTracer.End();
			PIXHelper.EndEvent();

			return totalParticleDraws;
		}

		/// <summary>
		/// Draws all point light effects.  Queued lights are destroyed when drawn.
		/// </summary>
		public int QueueLights()
		{
			int totalLights = 0;

			PIXHelper.BeginEvent("VisualEffectsManager.QueueLights()");
			GarbageTracer.Begin(Garbage.VisualEffectsManager);

			// The ring buffer's lights are counted after it queues them, so the total reflects
			// what was submitted this call.
			_temporaryLightsRingBuffer.Queue();
			totalLights += _temporaryLightsRingBuffer.TotalLights;

			for(int i = 0, count = _lightBatches.Count; i < count; i++)
			{
				_lightBatches[i].Queue();
				totalLights += _lightBatches[i].Count;
			}

			GarbageTracer.End();
			PIXHelper.EndEvent();

			return totalLights;
		}

		/// <summary>
		/// Lights go straight into the ring buffer instead of the effect queue, so they appear
		/// without waiting for the next Update.
		/// </summary>
		public void InstantiateTemporaryLight(Vector3 position, FlashSettings flashSettings)
		{
			_temporaryLightsRingBuffer.Instantiate(position, flashSettings);
		}

		/// <summary>
		/// Queues the creation of the visual effect to take place at the end of the current frame.
		/// </summary>
		/// <param name="visualEffect"> The visual effect to create.</param>
		/// <param name="position"> The position to create the effect.</param>
		/// <param name="velocity"> The velocity vector of the effect.</param>
		public void QueueEffect(eVisualEffect visualEffect, Vector3 position, Vector3 velocity)
		{
			//clear any instance handle since this is an uncontrollable effect
			_instanceHandles[_nextParticleEffectIndex] = -1;

			// The slot cleared above is the one the next created instance will take, not the queue
			// slot this call writes.
			InternalQueueEffect(position, velocity, visualEffect);
		}

		/// <summary>
		/// Queues the creation of the visual effect to take place at the end of the current frame.
		/// </summary>
		/// <param name="visualEffect">The visual effect to create.</param>
		/// <param name="args">The kinetic energy event arguments triggering this effect.</param>
		public void QueueEffect(eVisualEffect visualEffect, KineticEnergyEventArgs args)
		{
			// NONE is filtered here because CreateQueuedEffectsAndFlushQueue looks up every queued
			// type in the master dictionary.
			if(visualEffect != eVisualEffect.None)
			{
				//clear any instance handle since this is an uncontrollable effect
				_instanceHandles[_nextParticleEffectIndex] = -1;

				InternalQueueEffect(visualEffect, args);
			}
		}

		/// <summary>
		/// Batches are kept for the manager's lifetime; adding the same batch twice queues it
		/// twice.
		/// </summary>
		public void Register(PointLightBatch pointLightBatch)
		{
			_lightBatches.Add(pointLightBatch);
		}

		public void DeactivateEffectInstance(int targetHandle)
		{
			// -1 marks slots with no handle, so it is never searched for.
			if(targetHandle != -1)
			{
				// Only the first slot holding the handle is deactivated.
				for(int i = 0; i < TOTAL_PARTICLE_EFFECT_INSTANCES; ++i)
				{
					if(targetHandle == _instanceHandles[i])
					{
						_instanceHandles[i] = -1;
						_particleEffectInstances[i].Deactivate();
						break;
					}
				}
			}
		}

		#region Update/Draw Helper Methods

		/// <summary>
		/// Queues the creation of the visual effect to take place at the end of the current frame.
		/// </summary>
		/// <param name="position"> The position to create the effect.</param>
		/// <param name="velocity"> The velocity vector of the effect.</param>
		/// <param name="visualEffect"> The effect type to create.</param>
		private void InternalQueueEffect(Vector3 position, Vector3 velocity, eVisualEffect visualEffect)
		{
			//ring buffer logic
			int index = _particleEffectQueueIndex % TOTAL_PARTICLE_EFFECT_INSTANCES;
			// Index is taken before the increment, so the first call of a frame writes slot 0; a
			// 25th call wraps onto slot 0 again and replaces it.
			++_particleEffectQueueIndex;

			/*
			 * NOTICE:
			 * The following collections contain the final transformed values used for data injection/calculations and were created for 
			 * multithreading support.  They ensure that the ring buffer value is static for the return value.  This is necessary to 
			 * prevent the ring buffer loop counters from being updated via calls to Get_xxx() during the data injection phase of 
			 * rendering (for an object that is needing the data).  1) Preserves accuracy/consistency of data 2) Gets rid of redundant 
			 * computations.  Although, these collections are only a single type, they could easily be expanded to included graded LOD
			 * values which tailor effects based on model scale, thereby lowering the amount of particles drawn on smaller, more distant
			 * objects in the world.  This could add to more variance in the visual effects throughout the world.
			 */
			_particleEffectQueue[index].VisualEffect = visualEffect;
			// Entries are structs written in place, so every field is set on each call so nothing
			// carries over from the effect previously in this slot.
			_particleEffectQueue[index].Position = position;
			_particleEffectQueue[index].Velocity = velocity;
			_particleEffectQueue[index].EntityAttachedTo = null;
		}

		/// <summary>
		/// Queues the creation of the visual effect to take place at the end of the current frame.
		/// </summary>
		/// <param name="visualEffect"> The effect type to create.</param>
		/// <param name="kineticEnergyEventArgs"> The event arguments holding the position, velocity and attached entity (can be null).</param>
		private void InternalQueueEffect(eVisualEffect visualEffect, KineticEnergyEventArgs kineticEnergyEventArgs)
		{
			//ring buffer logic
			int index = _particleEffectQueueIndex % TOTAL_PARTICLE_EFFECT_INSTANCES;
			// Same ring-buffer indexing as the position/velocity overload; both share one queue
			// and counter.
			++_particleEffectQueueIndex;

			/*
			 * NOTICE:
			 * The following collections contain the final transformed values used for data injection/calculations and were created for 
			 * multithreading support.  They ensure that the ring buffer value is static for the return value.  This is necessary to 
			 * prevent the ring buffer loop counters from being updated via calls to Get_xxx() during the data injection phase of 
			 * rendering (for an object that is needing the data).  1) Preserves accuracy/consistency of data 2) Gets rid of redundant 
			 * computations.  Although, these collections are only a single type, they could easily be expanded to included graded LOD
			 * values which tailor effects based on model scale, thereby lowering the amount of particles drawn on smaller, more distant
			 * objects in the world.  This could add to more variance in the visual effects throughout the world.
			 */
			_particleEffectQueue[index].VisualEffect = visualEffect;
			// Position, velocity and attached entity are copied from the event arguments at queue
			// time; the attached entity may be null.
			_particleEffectQueue[index].Position = kineticEnergyEventArgs.Position;
			_particleEffectQueue[index].Velocity = kineticEnergyEventArgs.Velocity;
			_particleEffectQueue[index].EntityAttachedTo = kineticEnergyEventArgs.BaseEntityAttachedTo;
		}

		/// <summary>
		/// Creates the queued particle effects then flushes the queue.
		/// </summary>
		private void CreateQueuedEffectsAndFlushQueue()
		{
			// Creates at most 23 instances per frame: Min(index, 24 - 1). With 3 queued effects,
			// entries 0 to 2 are created; with 30 queued, entries 0 to 22.
			int instanceCount = (int)MathHelper.Min(_particleEffectQueueIndex, TOTAL_PARTICLE_EFFECT_INSTANCES - 1);
			for(int i = 0; i < instanceCount; ++i)
			{
				//initialize the particle effect by extracting the master for the type specified in the queue
				ParticleEffectMaster master = _masterParticleEffects[(int)_particleEffectQueue[i].VisualEffect];

				//now that the master is extracted, initialize an instance for its transient use
				_particleEffectInstances[_nextParticleEffectIndex].InstanceFrom(master, ref _particleEffectQueue[i]);

				//ring buffer logic
				IncrementAndWrapParticleEffectIndex();
			}

			//done with the queued particle effects, reset the queue index.  This results in a
			//queue flush as the original data in the collection is overwritten by new queued effects
			_particleEffectQueueIndex = 0;
		}

		/// <summary>
		/// Sets the appropriate particle effects as transient effects.
		/// </summary>
		private void SetAppropriateMasterEffectsAsTransient()
		{
			//explosion effects
			_masterParticleEffects[(int)eVisualEffect.ExplosionIMC_GrenadeLauncherRound01].SetAsTransient();
			// Each key here must have been loaded from the metadata; a missing one throws during
			// LoadContent.
			_masterParticleEffects[(int)eVisualEffect.ExplosionIMC_RocketLauncherRound01].SetAsTransient();
			_masterParticleEffects[(int)eVisualEffect.ExplosionIMC_HandGrenade01].SetAsTransient();

			_masterParticleEffects[(int)eVisualEffect.ExplosionIMC_LandMine01].SetAsTransient();

			_masterParticleEffects[(int)eVisualEffect.ExplosionIMC_PlasmaPistolBoltAlpha01].SetAsTransient();
			_masterParticleEffects[(int)eVisualEffect.ExplosionIMC_PlasmaPistolBoltBeta01].SetAsTransient();
			_masterParticleEffects[(int)eVisualEffect.ExplosionIMC_PlasmaPistolBoltOmega01].SetAsTransient();
			_masterParticleEffects[(int)eVisualEffect.ExplosionIMC_PlasmaRifleBolt01].SetAsTransient();
			_masterParticleEffects[(int)eVisualEffect.ExplosionMacropusEchinodDeath01].SetAsTransient();
			_masterParticleEffects[(int)eVisualEffect.ImpactMacropusEchinodAcid01].SetAsTransient();
			_masterParticleEffects[(int)eVisualEffect.ImpactWater01].SetAsTransient();

			//blood and impact effects
			_masterParticleEffects[(int)eVisualEffect.BloodMacropusUrchin01].SET_AS_FRAME_RATE_OPTIMIZED_TRANSIENT();
			// The blood, concrete and gravel masters use the frame-rate optimized transient mode,
			// while the rest use SetAsTransient.
			_masterParticleEffects[(int)eVisualEffect.BloodMacropusEchinod01].SET_AS_FRAME_RATE_OPTIMIZED_TRANSIENT();

			_masterParticleEffects[(int)eVisualEffect.BloodHuman01].SET_AS_FRAME_RATE_OPTIMIZED_TRANSIENT();
			_masterParticleEffects[(int)eVisualEffect.ImpactConcrete01].SET_AS_FRAME_RATE_OPTIMIZED_TRANSIENT();
			_masterParticleEffects[(int)eVisualEffect.ImpactGravel01].SET_AS_FRAME_RATE_OPTIMIZED_TRANSIENT();

			_masterParticleEffects[(int)eVisualEffect.ImpactMetal01].SetAsTransient();

			//tractor beam effects
			_masterParticleEffects[(int)eVisualEffect.TractorBeamPasteModel01].SetAsTransient();
			// These four match the effects TractorBeamVisualEffects queues, so they must stay
			// transient alongside its switch cases.
			_masterParticleEffects[(int)eVisualEffect.TractorBeamCutModel01].SetAsTransient();
			_masterParticleEffects[(int)eVisualEffect.TractorBeamPasteLight01].SetAsTransient();
			_masterParticleEffects[(int)eVisualEffect.TractorBeamCutLight01].SetAsTransient();
		}

		/// <summary>
		/// A temporary method for creating and drawing a single instance of the specified visual effect.
		/// </summary>
		/// <param name="timeElapsed"> The time between 2 frames in seconds.</param>
		private void Update_TEMPORARY_TESTING_Effect(float timeElapsed)
		{
			// Compared squared against 10000, so the test effect only updates within 100 units of
			// the camera and the draw flag follows that.
			if((CURRENT_EFFECT_POSITION - GlobalAccess.TheCamera.GetData().Position).LengthSquared() < MAXIMUM_DISTANCE_SQUARED)
			{
				_drawTEMP_Effect = true;

				// The test effect lives on the shared master itself, not a pooled instance.
				_masterParticleEffects[(int)_TEMP_currentEffect].SetPosition(CURRENT_EFFECT_POSITION);
				_masterParticleEffects[(int)_TEMP_currentEffect].Update(timeElapsed);
			}
			else
			{
				_drawTEMP_Effect = false;
			}
		}

		/// <summary>
		/// Updates environment effects.
		/// </summary>
		/// <param name="timeElapsed"> The time between 2 frames in seconds.</param>
		private void UpdateEnvironmentEffects(float timeElapsed)
		{
			//create position
			CameraData data = GlobalAccess.TheCamera.GetData();
			// Position is based on the environment effect chosen last frame, since
			// _environmentEffect is refreshed only below.
			Vector3 environmentEffectPosition = data.LookAtPosition;

			//specialized effect position based upon the high-level environmental effect
			switch(_environmentEffect)
			{
				case eVisualEffect.EnvironmentRain01:
				case eVisualEffect.EnvironmentRain02:
					//make rain longer so it falls a bit in front of the camera
					environmentEffectPosition.Y = data.AltitudeDamper.TargetValue + RAIN_ALTITUDE_OFFSET;
					break;
			}

			//retrieve the latest environment effect
			EnvironmentalEffects environment = GlobalAccess.TheCamera.GetData().EnvironmentalState.Effects;
			// Picks the single most significant effect; only one environment effect runs at a
			// time.
			_environmentEffect = environment.MostSignificantVisualEffect;

			//see if any environment effect is available
			bool hasEnvironmentEffect = _environmentEffect != eVisualEffect.None;

			//process the environment effect if one is available
			if(hasEnvironmentEffect)
			{
				//update the valid environment particle effect to the camera position
				_masterParticleEffects[(int)_environmentEffect].SetPosition(environmentEffectPosition);

				//update the environment particle effect based off time elapsed
				_masterParticleEffects[(int)_environmentEffect].Update(timeElapsed);
			}
		}

		/// <summary>
		/// Updates the active particle effect instances.
		/// </summary>
		/// <param name="timeElapsed"> The time in seconds that has elapsed since the last call to this method.</param>
		private void UpdateEffectInstances(float timeElapsed)
		{
			// All 24 slots are scanned every frame; dead instances are skipped rather than
			// removed.
			for(int i = 0; i < TOTAL_PARTICLE_EFFECT_INSTANCES; ++i)
			{
				//update each particle system if it's still alive
				if(_particleEffectInstances[i].Alive())
				{
					_particleEffectInstances[i].Update(timeElapsed);
				}
			}
		}

		/// <summary>
		/// Draws all environment particle effects.  It is up to the particle effect to determine if the data is current.
		/// </summary>
		/// <param name="graphicsDevice"> The graphics device being used.</param>
		private void DrawEnvironmentEffects(GraphicsDevice graphicsDevice)
		{
			//see if any environment effect is available and process if one is
			bool hasEnvironmentEffect = _environmentEffect != eVisualEffect.None;
			// Uses the effect chosen in the last Update, so drawing never selects a different
			// environment effect than was updated.
			if(hasEnvironmentEffect)
			{
				//draw the valid environment particle effect
				_masterParticleEffects[(int)_environmentEffect].Draw(graphicsDevice, GlobalAccess.TheCamera.GetData());
			}
		}

		/// <summary>
		/// Determines whether the current effect is valid or not (TEMPORARY).
		/// </summary>
		private bool TEMP_CurrentEffectIsValid()
		{
			// Excludes the environment effects from the test effect.
			switch(_TEMP_currentEffect)
			{
				case eVisualEffect.EnvironmentRain01:
				case eVisualEffect.EnvironmentRain02:
				case eVisualEffect.EnvironmentFetidSpores01:
				case eVisualEffect.EnvironmentDesertDust01:
					return false;
				default:
					return true;
			}
		}

		/// <summary>
		/// Draws the temporary visual effect (TEMPORARY).
		/// </summary>
		private int DrawTemporaryEffect(GraphicsDevice graphicsDevice)
		{
			if(_drawTEMP_Effect)
			{
				_masterParticleEffects[(int)_TEMP_currentEffect].Draw(graphicsDevice, GlobalAccess.TheCamera.GetData());
			}

			// Returns 1 whether or not the effect was drawn.
			return 1;
		}

		/// <summary>
		/// Draws all active particle effect instances.
		/// </summary>
		/// <param name="graphicsDevice"> The graphics device being used.</param>
		private int DrawEffectInstances(GraphicsDevice graphicsDevice)
		{
			// Every slot is drawn, alive or not; each instance decides whether its data is
			// current.
			for(int i = 0; i < TOTAL_PARTICLE_EFFECT_INSTANCES; ++i)
			{
				_particleEffectInstances[i].Draw(graphicsDevice, GlobalAccess.TheCamera.GetData());
			}

			return 0;
		}

		#endregion

		#region Initialization Helper Methods

		// Event Driven Effects -----------------------------------------------//

		private void AddEventHandlers()
		{
			// Handlers are the helper objects' OnEvents methods, so the helpers stay reachable
			// from the static events.
			KineticEnergyEvents.Handlers      += _kineticVisualEffects.OnEvents;
			WeaponEvents.Handlers         += _weaponVisualEffects.OnEvents;
			TractorBeamEvents.Handlers += _tractorBeamVisualEffects.OnEvents;
		}

		//--------------------------------------------------------------------//
		
		private void TEMP_CreateEffectInstance(Game game)
		{
			// One instance per pool slot.
			for(int i = 0; i < TOTAL_PARTICLE_EFFECT_INSTANCES; ++i)
			{
				_particleEffectInstances[i] = new ParticleEffectInstance(game);
			}
		}

		private void IncrementAndWrapParticleEffectIndex()
		{
			++_nextParticleEffectIndex;

			// Wraps from 23 back to 0.
			if(_nextParticleEffectIndex > TOTAL_PARTICLE_EFFECT_INSTANCES - 1)
			{
				_nextParticleEffectIndex = 0;
			}
		}

		#endregion
	}
}
