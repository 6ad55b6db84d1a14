/*
 * Smoothly moves a Vector3 toward a target that can change at any time, keeping a velocity between
 * updates so the motion eases instead of jumping. Update steps the value using _omega and
 * CalculateExp from the base class. While disabled, CurrentValue reads return the target directly.
 */
using Microsoft.Xna.Framework;

namespace Belmerio
{
    public class Vector3CriticalDamper : BaseCriticalDamper
    {
        public Vector3 CurrentValue
        {
            get
            {
                if (!_enabled)
                {
                    return TargetValue;
                }
                return _currentValue;
            }

            // Assigning snaps the value and clears the velocity, so motion toward TargetValue
            // restarts from rest.
            set
            {
                _currentValue = value;
                _velocity = Vector3.Zero;
            }
        }

        public Vector3 DeltaValue
        {
            get
            {
                // Uses the stored value even when disabled, unlike the CurrentValue getter.
                return TargetValue - _currentValue;
            }
        }

        public Vector3 TargetValue;
        private Vector3 _currentValue;
        private Vector3 _velocity;

        public Vector3CriticalDamper(Vector3 currentAndTargetValue, float smoothTime)
        {
            _currentValue = currentAndTargetValue;
            TargetValue = currentAndTargetValue;
            _velocity = Vector3.Zero;

            SmoothTime = smoothTime;
        }

        public override void Update(float timeElapsed)
        {
            var exp = CalculateExp(timeElapsed);
            // The step works on the offset from the target, so moving the target between calls
            // only changes that offset, and the new value is the target plus the decayed offset.
            var change = _currentValue - TargetValue;
            var temp = (_velocity + _omega * change) * timeElapsed;
            _velocity = (_velocity - _omega * temp) * exp;
            _currentValue = TargetValue + (change + temp) * exp;
        }

    }
}
