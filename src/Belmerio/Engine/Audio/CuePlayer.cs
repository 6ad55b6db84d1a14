/*
 * Plays a named cue from a sound bank with up to three instances alive at once, held in a ring.
 * Rapid repeated plays therefore overlap instead of cutting each other off. Each Play takes the
 * next slot, stops and disposes the cue it held, and fetches a fresh one. Dispose releases
 * whatever slots are filled.
 */
using System;
using Microsoft.Xna.Framework.Audio;

namespace Belmerio.Engine.Audio
{
    public class CuePlayer : IDisposable 
    {
        readonly Cue[] _cues = new Cue[TOTAL_INSTANCES];
        const int TOTAL_INSTANCES = 3;
        readonly SoundBank _soundBank;
        readonly string _cueName;
        int index;

        public void Dispose()
        {
            foreach(Cue cue in _cues)
            {
                if(cue != null)
                {
                    cue.Dispose();
                }
            }
        }

        public CuePlayer(SoundBank soundBank, string cueName)
        {
            _soundBank = soundBank;
            _cueName = cueName;
        }

        public void Play()
        {
            // Slots stay null until the ring first reaches them, so the first three plays skip the
            // stop and dispose.
            if (_cues[index] != null)
            {
                if (_cues[index].IsPlaying)
                {
                    _cues[index].Stop(AudioStopOptions.Immediate);
                }
                _cues[index].Dispose();
            }
            _cues[index] = _soundBank.GetCue(_cueName);
            _cues[index].Play();
            // The index wraps 0, 1, 2, 0, so the fourth Play stops the cue started by the first.
            if (++index >= TOTAL_INSTANCES)
            {
                index = 0;
            }
        }
    }
}
