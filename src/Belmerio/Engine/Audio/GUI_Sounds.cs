/*
 * Plays a GUI cue in response to general GUI events. Initialize fills a table that links each
 * handled GUI event type to a cue player. OnEvents, an event handler, looks up the cast event type
 * and plays that player. Event types without an entry are ignored.
 */
using System.Collections.Generic;
using Belmerio.Engine.Audio;
using Microsoft.Xna.Framework.Audio;

namespace Belmerio.Engine.Audio
{
    public class GUI_Sounds
    {
        private readonly Dictionary<int, CuePlayer> _cuePlayers = new Dictionary<int, CuePlayer>();
        public void Initialize(SoundBank soundBank)
        {
            Populate(soundBank);
        }

        public void OnEvents(object sender, GUIEventArgs guiEventArgs)
        {
            int eventType = (int) guiEventArgs.EventType;
            // Six GUI event types are registered below; events of any other type pass through
            // silently.
            if (_cuePlayers.ContainsKey(eventType))
            {
                _cuePlayers[eventType].Play();
            }
        }

        #region Private Methods
        void Populate(SoundBank soundBank)
        {
            // Each of these event types is paired with the eGUISound member of the same name.
            // OnEvents later finds the player by the event type's integer value.
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eGUIEventType.SwitchOfficer, eGUISound.SwitchOfficer);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eGUIEventType.SelectOfficer, eGUISound.SelectOfficer);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eGUIEventType.IdleDeveloperDisplaySwitch, eGUISound.IdleDeveloperDisplaySwitch);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eGUIEventType.MissionStatisticImpact, eGUISound.MissionStatisticImpact);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eGUIEventType.MinorStatisticImpact, eGUISound.MinorStatisticImpact);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eGUIEventType.StatisticValueImpact, eGUISound.StatisticValueImpact);
        }
        #endregion
    }
}
