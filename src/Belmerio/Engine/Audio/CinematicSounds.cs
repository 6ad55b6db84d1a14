/*
 * Plays a one-shot cue for each cinematic event that has a sound. Initialize fills a private table
 * through GC_AudioManager.AddSound, keyed by the integer value of each event type. Most cues come
 * from the GUI bank, and the shotgun shot comes from the weapon bank. OnEvents has the shape of an
 * event handler: it looks up each incoming event and plays the matching CuePlayer.
 */
using System.Collections.Generic;

using Belmerio.Core;

namespace Belmerio.Engine.Audio
{
    public class CinematicSounds
    {
        /// <summary>
        /// Keyed by eCinematicEventType cast to int. Only the AddSound calls in Populate receive
        /// this private table, so nothing else fills it.
        /// </summary>
        private readonly Dictionary<int, CuePlayer> _cuePlayers = new Dictionary<int, CuePlayer>();

        public void Initialize(Microsoft.Xna.Framework.Audio.SoundBank guiSoundBank,
            Microsoft.Xna.Framework.Audio.SoundBank weaponSoundBank)
        {
            Populate(guiSoundBank, weaponSoundBank);
        }

        public void OnEvents(object sender, CinematicEventArgs cinematicEventArgs)
        {
            int eventType = (int)cinematicEventArgs.EventType;
            // Event types with no entry are ignored rather than throwing, and so is any event that
            // arrives before Initialize.
            if (_cuePlayers.ContainsKey(eventType))
            {
                _cuePlayers[eventType].Play();
            }
        }

        private void Populate(Microsoft.Xna.Framework.Audio.SoundBank guiSoundBank, 
            Microsoft.Xna.Framework.Audio.SoundBank weaponSoundBank)
        {
            GC_AudioManager.AddSound(guiSoundBank, _cuePlayers, eCinematicEventType.IntroRiseOutOfWater01, eGUISound.IntroRiseOutOfWater01);
            GC_AudioManager.AddSound(guiSoundBank, _cuePlayers, eCinematicEventType.JudgmentDeath, eGUISound.JudgmentDeath);
            GC_AudioManager.AddSound(guiSoundBank, _cuePlayers, eCinematicEventType.JudgmentLiberty, eGUISound.JudgmentLiberty);
            GC_AudioManager.AddSound(guiSoundBank, _cuePlayers, eCinematicEventType.JudgmentPrison, eGUISound.JudgmentPrison);
            // ShotgunFire is the only cue drawn from weaponSoundBank; every other entry here uses
            // guiSoundBank.
            GC_AudioManager.AddSound(weaponSoundBank, _cuePlayers, eCinematicEventType.ShotgunFire, eWeaponSound.ShotgunFire);
            GC_AudioManager.AddSound(guiSoundBank, _cuePlayers, eCinematicEventType.ObjectiveComplete, eGUISound.ObjectiveComplete);
            GC_AudioManager.AddSound(guiSoundBank, _cuePlayers, eCinematicEventType.ObjectiveFailed, eGUISound.ObjectiveFailed);
            GC_AudioManager.AddSound(guiSoundBank, _cuePlayers, eCinematicEventType.Reconnaissance, eGUISound.Reconnaissance);
            // Placing a save beacon reuses the tractor beam paste cue instead of having a cue of
            // its own.
            GC_AudioManager.AddSound(guiSoundBank, _cuePlayers, eCinematicEventType.PlaceSaveBeacon, eGUISound.TractorBeamPaste);
            GC_AudioManager.AddSound(guiSoundBank, _cuePlayers, eCinematicEventType.RespawnAtSaveBeacon, eGUISound.RespawnAtSaveBeacon);

        }
    }
}
