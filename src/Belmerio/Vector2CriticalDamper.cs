/*
 * Smooths a 2D value toward TargetValue with a spring-style update stepped by elapsed time;
 * _enabled, _omega, SmoothTime and CalculateExp come from the base class. While disabled, reads of
 * CurrentValue return the target directly.
 */
using Microsoft.Xna.Framework;

namespace Belmerio
{
    public class Vector2CriticalDamper : BaseCriticalDamper
    {
        public Vector2 TargetValue;

        private Vector2 _currentValue;
        private Vector2 _velocity;

        public Vector2 CurrentValue
        {
            get
            {
                if (!_enabled)
                {
                    return TargetValue;
                }
                else
                {
                    return _currentValue;
                }
            }
            set
            {
                _currentValue = value;
                // Zeroing velocity makes the next Update start from rest at the newly set value.
                _velocity = Vector2.Zero;
            }
        }

        public Vector2 DeltaValue
        {
            get
            {
                // This reads the stored value rather than the CurrentValue getter, so it can be
                // nonzero even while the damper is disabled.
                return TargetValue - _currentValue;
            }
        }

        public Vector2CriticalDamper(Vector2 currentAndTargetValue, float smoothTime)
        {
            _currentValue = currentAndTargetValue;
            this.TargetValue = currentAndTargetValue;
            _velocity = Vector2.Zero;
            this.SmoothTime = smoothTime;
        }

        public override void Update(float timeElapsed)
        {
            float exp = CalculateExp(timeElapsed);

            // The step works on the offset from the target: once both change and velocity are
            // zero, temp is zero and the value stays exactly on TargetValue.
            Vector2 change = _currentValue - TargetValue;
            Vector2 temp = (_velocity + _omega * change) * timeElapsed;
            _velocity = (_velocity - _omega * temp) * exp;
            _currentValue = TargetValue + (change + temp) * exp;
        }
    }
}
