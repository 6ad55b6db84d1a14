/*
 * Defines the interact cue names and plays them when interaction events fire. Initialize builds a
 * table that links interaction event types to cue players. OnEvents looks up the incoming event
 * type and plays the matching player, ignoring unmapped types.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;

/// <summary>
/// This enum is internal and declared outside the namespace. Populate uses it as the sound side of
/// each pairing.
/// </summary>
internal enum eInteractSound
{
    PickupAmmo,
    PickupWeapon,
    SpawnPickup,
    SearchContainer,
    TalkWithMaleNPC,
}

namespace Belmerio.Engine.Audio
{
    public class InteractSounds
    {
        private readonly Dictionary<int, CuePlayer> _cuePlayers = new Dictionary<int, CuePlayer>();

        public void Initialize(SoundBank soundBank)
        {
            Populate(soundBank);
        }

        public void OnEvents(object sender, InteractEventArgs interactEventArgs)
        {
            int eventType = (int)interactEventArgs.EventType;
            if(_cuePlayers.ContainsKey(eventType))
            {
                _cuePlayers[eventType].Play();
            }
        }
        #region Private Methods
        void Populate(SoundBank soundBank)
        {
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eInteractEventType.PickupAmmo, eInteractSound.PickupAmmo);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eInteractEventType.PickupWeapon, eInteractSound.PickupWeapon);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eInteractEventType.SpawnPickup, eInteractSound.SpawnPickup);
            // The event and sound names differ here: SearchStarted plays SearchContainer, and
            // every TalkWith event plays TalkWithMaleNPC.
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eInteractEventType.SearchStarted, eInteractSound.SearchContainer);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eInteractEventType.TalkWith, eInteractSound.TalkWithMaleNPC);
        }
        #endregion
    }
}
