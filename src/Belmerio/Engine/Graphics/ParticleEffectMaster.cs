using System;
using System.Collections.Generic;
using Belmerio.Core;
using Belmerio.Core.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Belmerio.Engine.Graphics // Rule 4.12: Namespaces must come after using statements.
{
    /// <summary>
    /// Actual Effect where emitters are in.
    /// And so Particles.
    /// </summary>
    public class ParticleEffectMaster : ParticleEffectBase
    {
        #region SettingAndGettingAccessors

        public float ActiveLifetime
        {
            get
            {
                return _activeLifetime;
            }
        }

        public float Lifetime
        {
            get
            {
                return _lifetime;
            }
        }

        public int NumberOfUsedEmitters
        {
            get
            {
                return _numberOfUsedEmitters; 
            }
        }

        #endregion // SettingAndGettingAccessors

        #region ContentPipeline

        /// <summary>
        /// Emitters are created in the dictionary's enumeration order; more than MAXIMUM_EMITTERS
        /// throws before any are created.
        /// </summary>
        public void Load( Microsoft.Xna.Framework.Game game, string pathAndFilename, Microsoft.Xna.Framework.Vector3 initialPosition )
        {
            // Only the previous position is set here; the current position comes from Reset or
            // SetPosition.
            _previousPosition = initialPosition;

            // Load the emitter contents
            Dictionary< string, EmitterContent > emitterContents = GlobalAccess.TheStewContentManager.Load< Dictionary< string, EmitterContent > >( pathAndFilename );
            if( emitterContents.Values.Count > MAXIMUM_EMITTERS )
            {
                throw new System.InvalidOperationException( "Too many emitters (" + emitterContents.Values.Count + "). The way is closed." );
            }

            // Loop through all the emitters and setup each particle
            _emitters = new ParticleEmitterMaster[emitterContents.Values.Count];
            int i = 0;
            foreach( EmitterContent emitterContent in emitterContents.Values )
            {
                _emitters[i] = new ParticleEmitterMaster( emitterContent ); // Can do this because we've already read it in and are storing the raw data.

                // Setup particle vertice array
                _emitters[i].SetupParticleVertexArrayFromContent();

                // Load the particle texture
                _emitters[i].LoadContent( game.GraphicsDevice, GlobalAccess.TheStewContentManager );

                ++i;
            }

            // All loaded emitters are used, so this always equals the array length.
            _numberOfUsedEmitters = _emitters.Length;
        }

        #endregion // ContentPipeline

        /// <summary>
        /// Gets the emitters in this particle effect
        /// </summary>
        /// <returns>
        /// Array of emitters
        /// </returns>
        public ParticleEmitterBase[] GetEmitters()
        {
            return _emitters;
        }
    }
}
