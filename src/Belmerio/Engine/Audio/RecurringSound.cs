/*
 * Plays a cue repeatedly at random intervals. The countdown is driven by the elapsed time that
 * callers pass into Update each frame.
 */
using Belmerio.Core;
using Microsoft.Xna.Framework.Audio;

namespace Belmerio.Engine.Audio
{
    public class RecurringSound
    {
        float _timeUntilNext;
        readonly CuePlayer _cuePlayer;
        float _minimum = 1f;
        float _range = 3f;

        public RecurringSound(SoundBank soundBank, float minimum, float range, string cueName)
        {
            _minimum = minimum;
            _range = range;
            // Starting at zero makes the first Update play the cue immediately.
            _timeUntilNext = 0;
            _cuePlayer = new CuePlayer(soundBank, cueName);
        }
    


        public void Update(float timeElapsed)
        {
            _timeUntilNext -= timeElapsed;
            if (_timeUntilNext <= 0f)
            {
                // Adding instead of assigning carries the overshoot forward: at -0.5 with a new
                // interval of 3, the countdown becomes 2.5. At most one play happens per Update.
                _timeUntilNext += GetRandomInterval();
                _cuePlayer.Play();
            }
        }

        float GetRandomInterval()
        {
            // The interval is the minimum plus the random unit fraction times the range, for
            // example 2 + 0.5 × 4 = 4.
            return _minimum + MoreMathHelper.GetRandomUnitFloat()*_range;
        }
    }
}
