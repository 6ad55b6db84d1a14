/*
 * Advances one ambient sound layer per frame for the current location, choosing the layer from the
 * camera's environmental state. Initialize must run first; it builds a table of layer pairs keyed
 * by location. Update looks up the pair, falling back to Desert for unlisted locations. It then
 * advances the medium layer only when that layer exists and the state is OutdoorsSunshine, and
 * otherwise advances the high layer. The layer that is not updated keeps its countdown frozen
 * until it is chosen again.
 */
using System.Collections.Generic;
using Belmerio.Core;
using Microsoft.Xna.Framework.Audio;

namespace Belmerio.Engine.Audio
{
    public class SoundLocation
    {
        public RecurringSound MediumFrequency;
        public RecurringSound HighFrequency;

        public SoundLocation(RecurringSound mediumFrequency, RecurringSound highFrequency)
        {
            MediumFrequency = mediumFrequency;
            HighFrequency = highFrequency;
        }
    }

    public class AmbientSounds
    {
        /// <summary>
        /// Keys are eLocation values cast to int, and each value holds that location's medium and
        /// high layers.
        /// </summary>
        private readonly Dictionary<int, SoundLocation> _locations = new Dictionary<int, SoundLocation>();
        public void Initialize(SoundBank soundBank)
        {
            // The gap between plays is 2 plus the random unit fraction times 4; a fraction of 0.5
            // gives a gap of 4.
            var imcBaseHigh = new RecurringSound(soundBank, 2f, 4f, eAmbientSound.IMC_BaseAmbienceHighFrequency.ToString());
            // IMC_Base has no medium layer, so imcBaseHigh always plays the high-frequency base
            // ambience.
            _locations.Add((int)eLocation.IMC_Base, new SoundLocation(null, imcBaseHigh));
            // The medium layer waits longer between plays: 8 plus the fraction times 5, so 10.5 at
            // a fraction of 0.5.
            var desertMedium = new RecurringSound(soundBank, 8f, 5f, eAmbientSound.DesertAmbienceMediumFrequency.ToString());
            var desertHigh = new RecurringSound(soundBank, 2f, 4f, eAmbientSound.DesertAmbienceHighFrequency.ToString());
            _locations.Add((int)eLocation.Desert, new SoundLocation(desertMedium, desertHigh));
        }

        public void Update(float timeElapsed, eLocation location)
        {
            SoundLocation soundLocation = GetSoundLocationGroup(location);
            if (soundLocation.MediumFrequency != null)
            {
                if (GlobalAccess.TheCamera.GetData().EnvironmentalState.Current == eEnvironmentalStateType.OutdoorsSunshine)
                {
                    soundLocation.MediumFrequency.Update(timeElapsed);
                    // Returning here means only one layer of the pair advances in a given frame.
                    return;
                }
            }
            soundLocation.HighFrequency.Update(timeElapsed);
        }

        SoundLocation GetSoundLocationGroup(eLocation location)
        {
            if (_locations.ContainsKey((int) location))
            {
                return _locations[(int)location];
            }
            // An unregistered location falls back to Desert. If Initialize has not run, this
            // indexer throws KeyNotFoundException.
            return _locations[(int)eLocation.Desert];
        }
    }
}
