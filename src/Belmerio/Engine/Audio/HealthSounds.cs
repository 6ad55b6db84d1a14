/*
 * Plays pain, death and aggro cues when health events arrive. Populate fills a private table keyed
 * by each eHealthEventType's integer value, passing human entries with the interaction bank and
 * creature entries with the creatures bank to GC_AudioManager.AddSound. OnEvents looks up the
 * event's Type and plays the CuePlayer it finds, and does nothing for types that are not listed.
 */
using System.Collections.Generic;

using Belmerio.Core;

namespace Belmerio.Engine.Audio
{
    public class HealthSounds
    {
        /// <summary>
        /// Only Populate hands this private table to AddSound, so its keys are exactly the event
        /// types listed there.
        /// </summary>
        private readonly Dictionary<int, CuePlayer> _cuePlayers = new Dictionary<int, CuePlayer>();

        public void Initialize(Microsoft.Xna.Framework.Audio.SoundBank interactionSoundBank,
            Microsoft.Xna.Framework.Audio.SoundBank creaturesSoundBank)
        {
            Populate(interactionSoundBank, creaturesSoundBank);
        }

        public void OnEvents(object sender, HealthEventArgs healthEventArgs)
        {
            int eventType = (int)healthEventArgs.Type;
            // Unlisted event types fall through without playing or throwing, as does any event
            // received before Initialize has run.
            if (_cuePlayers.ContainsKey(eventType))
            {
                _cuePlayers[eventType].Play();
            }
        }

        private void Populate(Microsoft.Xna.Framework.Audio.SoundBank interactionSoundBank,
            Microsoft.Xna.Framework.Audio.SoundBank creaturesSoundBank)
        {
            // Human pain and death cues come from interactionSoundBank; every creature entry below
            // uses creaturesSoundBank.
            GC_AudioManager.AddSound(interactionSoundBank, _cuePlayers, eHealthEventType.HumanMalePain, eHealthSound.HumanMalePain);
            GC_AudioManager.AddSound(interactionSoundBank, _cuePlayers, eHealthEventType.HumanMaleDeath, eHealthSound.HumanMaleDeath);

            // Aggro has exactly one cue per creature, registered from the same bank as that
            // creature's pain and death cues.
            GC_AudioManager.AddSound(creaturesSoundBank, _cuePlayers, eHealthEventType.MacropusUrchinAggro, eHealthSound.MacropusUrchinAggro);
            // Each pain event maps to the single pain cue for its creature. Both death
            // variants share one death cue.
            GC_AudioManager.AddSound(creaturesSoundBank, _cuePlayers, eHealthEventType.MacropusUrchinPain, eHealthSound.MacropusUrchinPain);
            GC_AudioManager.AddSound(creaturesSoundBank, _cuePlayers, eHealthEventType.MacropusUrchinDeath, eHealthSound.MacropusUrchinDeath);
            GC_AudioManager.AddSound(creaturesSoundBank, _cuePlayers, eHealthEventType.MacropusAlphaUrchinDeath, eHealthSound.MacropusUrchinDeath);

            // The Echinod block follows the same pattern as the Urchin block: one aggro cue, one
            // pain cue, and one death cue that the alpha variant also uses.
            GC_AudioManager.AddSound(creaturesSoundBank, _cuePlayers, eHealthEventType.MacropusEchinodAggro, eHealthSound.MacropusEchinodAggro);
            GC_AudioManager.AddSound(creaturesSoundBank, _cuePlayers, eHealthEventType.MacropusEchinodPain, eHealthSound.MacropusEchinodPain);
            GC_AudioManager.AddSound(creaturesSoundBank, _cuePlayers, eHealthEventType.MacropusEchinodDeath, eHealthSound.MacropusEchinodDeath);
            GC_AudioManager.AddSound(creaturesSoundBank, _cuePlayers, eHealthEventType.MacropusAlphaEchinodDeath, eHealthSound.MacropusEchinodDeath);
        }
    }
}
