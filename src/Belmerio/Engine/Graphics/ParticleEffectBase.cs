using Belmerio.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics // Rule 4.12: Namespaces must come after using statements.
{
    public abstract class ParticleEffectBase
    {
        /// <summary>
        /// Sentinel meaning the lifetime never expires; Alive and Active compare against it
        /// exactly.
        /// </summary>
        private const float PERSISTANT = -1;

        protected const float MAXIMUM_EMITTERS = 8;
        private const float SPAWN_ALL_AT_BEGINNING_SPAWN_RATE = 8000f;

        protected ParticleEmitterBase[] _emitters;

        /// <summary>
        /// New effects start persistent until SetAsTransient or
        /// SET_AS_FRAME_RATE_OPTIMIZED_TRANSIENT is called.
        /// </summary>
        protected float _lifetime = PERSISTANT;
        protected float _activeLifetime = PERSISTANT;

        protected float _age;
        protected float _particleInterval;

        protected Vector3 _previousPosition;
        protected Vector3 _currentPosition;
        protected Vector3 _velocity;
        public IBaseEntityInterface _entityAttachedTo;

        protected int _numberOfUsedEmitters;

        /// <summary>
        /// Takes a particle effect and resets it to its original state.
        /// </summary>
        public void Reset( ref ParticleEffectSetupData particleEffectSetupData )
        {
            // Previous and current positions start equal, so particles spawned on the first update
            // do not spread from an old location.
            _previousPosition = particleEffectSetupData.Position;
            _currentPosition = particleEffectSetupData.Position;
            _velocity = particleEffectSetupData.Velocity;
            _entityAttachedTo = particleEffectSetupData.EntityAttachedTo; // May be null
            _age = 0f;
        }

        public virtual void Update( float timeElapsed )
        {
            if( Alive() )
            {
                _age += timeElapsed;

                // Update position, if not meant to be fixed to anything
                if( _entityAttachedTo == null )
                {
                    _currentPosition += _velocity * timeElapsed;
                }
                else
                {
                    // An attached effect follows its entity, and its own velocity is not used for
                    // movement.
                    _currentPosition = _entityAttachedTo.GetBleedFromPosition();
                }

                // A zero step would divide by zero in AddParticleIfDue.
                if( timeElapsed > 0 )
                {
                    for( int i = 0; i < _numberOfUsedEmitters; i++ )
                    {
                        // Update all the emitter
                        _emitters[i].Update( timeElapsed );

                        // If we're still here and his particle effect is still active
                        if( Active() )
                        {
                            // Add particles
                            AddParticleIfDue( timeElapsed, _emitters[i] );
                        }
                    }
                }

                // Save old position for interpolation
                _previousPosition = _currentPosition;
            }
        }

        public virtual void Draw( GraphicsDevice graphicsDevice, CameraData cameraData )
        {
            if( Alive() )
            {
                for( int i = 0; i < _numberOfUsedEmitters; i++ )
                {
                    // Draws the particle emitter
                    _emitters[i].Draw( graphicsDevice, cameraData );
                }
            }
        }

        /// <summary>
        /// Sets the spawning time to the longest emitter lifetime, and the total life to twice
        /// that. With emitters of 1.5 and 2 seconds, spawning stops at 2 and the effect dies at 4.
        /// </summary>
        public void SetAsTransient()
        {
            _activeLifetime = 0; // Particles stop being created once the active lifetime is depleted.
            for( int emitterIndex = 0; emitterIndex < _numberOfUsedEmitters; ++emitterIndex )
            {
                _activeLifetime = MathHelper.Max( _activeLifetime, _emitters[emitterIndex].Lifetime );
            }
            _lifetime = _activeLifetime * 2; // So that a particle created late can still live for its full possible lifetime.
        }

        /// <summary>
        /// Spawns every particle on the first update, then lets the effect live only as long as its
        /// longest emitter.
        /// </summary>
        public void SET_AS_FRAME_RATE_OPTIMIZED_TRANSIENT()
        {
            _activeLifetime = 0; // Particles stop being created once the active lifetime is depleted.
            for( int emitterIndex = 0; emitterIndex < _numberOfUsedEmitters; ++emitterIndex )
            {
                _activeLifetime = MathHelper.Max( _activeLifetime, _emitters[emitterIndex].Lifetime );

                _emitters[emitterIndex].SpawnRatePerSecond = SPAWN_ALL_AT_BEGINNING_SPAWN_RATE; // ultra high spawn rate causes all particles to be spawned first update
                _emitters[emitterIndex].SpawnRateVariance = 0f;
            }
            _lifetime = _activeLifetime;
        }

        public void SetAsPersistant()
        {
            _activeLifetime = PERSISTANT;
            _lifetime = PERSISTANT;
        }

        /// <summary>
        /// Determines if the particle effect is still alive and waiting in the particle effect management
        /// </summary>
        /// <returns>
        /// True if the particle is still alive
        /// False if it's not
        /// </returns>
        public bool Alive()
        {
            if( _lifetime == PERSISTANT )
            {
                return true;
            }

            return _age <= _lifetime;
        }

        public void SetPosition( Vector3 position )
        {
            _currentPosition = position;
        }

        /// <summary>
        /// Determines if the particle effect is still active. This may change due to the lifetime of the effect or due to temporarily
        /// having no more active particles.
        /// </summary>
        /// <returns>
        /// True if the particle is still active
        /// False if it's not
        /// </returns>
        private bool Active()
        {
            if( _activeLifetime == PERSISTANT )
            {
                return true;
            }

            return _age <= _activeLifetime;
        }

        private void AddParticleIfDue( float elapsedTime, ParticleEmitterBase emitter )
        {
            // Spawn interval from the emitter's rate. At 20 per second with 0.01 carried over and
            // a 0.1 step, 0.11 is available, so two particles spawn and 0.01 carries forward to
            // the next update.
            _particleInterval = 1f / emitter.SpawnRatePerSecond;
            float elapsedParticleTime = emitter.TimeLeftOver + elapsedTime;
            float spentParticleTime = -emitter.TimeLeftOver;

            while( elapsedParticleTime > _particleInterval )
            {
                spentParticleTime += _particleInterval;
                elapsedParticleTime -= _particleInterval;

                // Fraction of this frame at which the particle spawns, used to place it along the
                // path moved this frame.
                float particleDelta = spentParticleTime / elapsedTime;
                Vector3 particlePosition = Vector3.Lerp( _previousPosition, _currentPosition, particleDelta );
                emitter.AddParticle( particlePosition, _velocity );
            }

            emitter.TimeLeftOver = elapsedParticleTime;
        }
    }
}
