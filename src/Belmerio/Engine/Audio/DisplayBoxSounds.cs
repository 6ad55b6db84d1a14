/*
 * Plays a GUI cue when a display box event arrives. Initialize fills a table that links display
 * box event types to cue players. OnEvents is written as an event handler: it casts the event type
 * to int, looks up its player and plays it. Events that arrive before Initialize, or that have no
 * mapping, produce no sound.
 */
using System.Collections.Generic;
using Belmerio.Engine.Audio;
using Microsoft.Xna.Framework.Audio;

namespace Belmerio.Engine.Audio
{
    public class DisplayBoxSounds
    {
        private readonly Dictionary<int, CuePlayer> _cuePlayers = new Dictionary<int, CuePlayer>();
        public void Initialize(SoundBank soundBank)
        {
            Populate(soundBank);
        }

        public void OnEvents(object sender, DisplayBoxEventArgs displayBoxEventArgs)
        {
            int eventType = (int)displayBoxEventArgs.EventType;
            // Only the four event types registered in Populate have players; any other event type
            // is ignored here.
            if (_cuePlayers.ContainsKey(eventType))
            {
                _cuePlayers[eventType].Play();
            }
        }
    
        #region Private Methods
        void Populate(SoundBank soundBank)
        {
            // Each call links one eDisplayBoxEventType to one eGUISound, and OnEvents looks
            // players up by the event type's integer value.
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eDisplayBoxEventType.Continue, eGUISound.ConfirmClick);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eDisplayBoxEventType.MenuBoxNavigate, eGUISound.ScrollThroughChoices);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eDisplayBoxEventType.MenuBoxSelectChoice, eGUISound.SelectChoice);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eDisplayBoxEventType.MenuBoxClose, eGUISound.ExitDialogBox);
        }

        #endregion
    }
}
