/*
 * Turns tractor beam actions into one-shot GUI cues. Initialize passes a single sound bank to
 * Populate, which registers each mapped eTractorBeamEventType with GC_AudioManager.AddSound in a
 * private table keyed by the type's integer value. OnEvents looks up each event's Type there and
 * plays the stored CuePlayer, silently skipping types that have no entry.
 */
using System.Collections.Generic;

using Belmerio.Core;

namespace Belmerio.Engine.Audio
{
    public class TractorBeamSounds
    {
        /// <summary>
        /// Keys are eTractorBeamEventType values cast to int, matching the cast in OnEvents.
        /// </summary>
        private readonly Dictionary<int, CuePlayer> _cuePlayers = new Dictionary<int, CuePlayer>();

        public void Initialize(Microsoft.Xna.Framework.Audio.SoundBank soundBank)
        {
            Populate(soundBank);
        }

        public void OnEvents(object sender, TractorBeamEventArgs tractorBeamEventArgs)
        {
            int eventType = (int)tractorBeamEventArgs.Type;
            // Checking the key first stops an unregistered type from throwing
            // KeyNotFoundException, and the same holds for an event that arrives before
            // Initialize.
            if (_cuePlayers.ContainsKey(eventType))
            {
                _cuePlayers[eventType].Play();
            }
        }

        private void Populate(Microsoft.Xna.Framework.Audio.SoundBank soundBank)
        {
            // Several actions share a cue. CutModel and Move both use TractorBeamCut, and
            // PasteModel and PasteLight both use TractorBeamPaste. Both light-diameter changes and
            // both rotation directions use TractorBeamRotate.
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.CutModel, eGUISound.TractorBeamCut);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.PasteModel, eGUISound.TractorBeamPaste);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.IncreaseLightDiameter, eGUISound.TractorBeamRotate);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.DecreaseLightDiameter, eGUISound.TractorBeamRotate);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.Move, eGUISound.TractorBeamCut);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.PasteLight, eGUISound.TractorBeamPaste);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.WiggleModel, eGUISound.TractorBeamWiggle);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.RotateClockwise, eGUISound.TractorBeamRotate);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.RotateAnticlockwise, eGUISound.TractorBeamRotate);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.Lower, eGUISound.TractorBeamLower);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.Raise, eGUISound.TractorBeamRaise);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.ChangeModel, eGUISound.TractorBeamSwitchModel);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.ChangeCategory, eGUISound.TractorBeamSwitchCategory);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.MenuNavigate, eGUISound.TractorBeamMenuNavigate);
            // CutLight plays TractorBeamMove, not the TractorBeamCut cue used when cutting models.
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.CutLight, eGUISound.TractorBeamMove);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.Error, eGUISound.Error01);
        }
    }
}
