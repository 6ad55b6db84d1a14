using System.Collections.Generic;

using Belmerio.Core;

namespace Belmerio.Engine.Audio
{
    /// <summary>
    /// Plays sounds for world-editing tool events.
    /// </summary>
    public class TractorBeamSounds
    {
        private readonly Dictionary<int, CuePlayer> _cuePlayers = new Dictionary<int, CuePlayer>();

        public void Initialize(Microsoft.Xna.Framework.Audio.SoundBank soundBank)
        {
            Populate(soundBank);
        }

        /// <summary>
        /// Event types with no registered sound are ignored.
        /// </summary>
        public void OnEvents(object sender, TractorBeamEventArgs tractorBeamEventArgs)
        {
            int eventType = (int)tractorBeamEventArgs.Type;
            if (_cuePlayers.ContainsKey(eventType))
            {
                _cuePlayers[eventType].Play();
            }
        }

        private void Populate(Microsoft.Xna.Framework.Audio.SoundBank soundBank)
        {
            // Cues are shared: pitch, yaw, rotate and cliff-face rotate all play the rotate cue.
            // Move and Cut share one cue, and Drop and Paste share another, so changing one cue
            // changes every event mapped to it.
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.Cut, eGUISound.TractorBeamCut);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.Paste, eGUISound.TractorBeamPaste);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.MovePitch, eGUISound.TractorBeamRotate);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.MoveYaw, eGUISound.TractorBeamRotate);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.Move, eGUISound.TractorBeamCut);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.Drop, eGUISound.TractorBeamPaste);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.Wiggle, eGUISound.TractorBeamWiggle);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.Rotate, eGUISound.TractorBeamRotate);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.CliffFaceRotate, eGUISound.TractorBeamRotate);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.CliffFaceLower, eGUISound.TractorBeamLower);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.CliffFaceRaise, eGUISound.TractorBeamRaise);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.Switch, eGUISound.TractorBeamSwitchModel);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.SwitchItem, eGUISound.TractorBeamSwitchCategory);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.MenuNavigate, eGUISound.TractorBeamMenuNavigate);
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.PlacementMove, eGUISound.TractorBeamMove);
            // Errors play the general GUI error cue, which is not specific to the tool.
            GC_AudioManager.AddSound(soundBank, _cuePlayers, eTractorBeamEventType.Error, eGUISound.Error01);
        }
    }
}
