/*
 * Keeps a smoothed value within 0 to 1 by clamping every start value, current value and target
 * value before handing it to a FloatCriticalDamper. Update advances the damper toward its target,
 * and Adjust shifts the target by a relative amount. SmoothTime is passed through without a range
 * check.
 */
using Belmerio;
using Microsoft.Xna.Framework;

namespace Belmerio
{
    /// <summary>
    /// The easiest way to handle a value that is always guaranteed to a) be
    /// between zero and one and b) always have a critically damped smoothing effect.
    /// 
    /// Wraps a FloatCriticalDamper.
    /// </summary>
    public class UnitMeter
    {
        protected FloatCriticalDamper _damper;
        public float SmoothTime { 
            get
            {
                return _damper.SmoothTime;
            }
            set
            {
                _damper.SmoothTime = value;
            }
        }
        public float CurrentValue
        {
            get
            {
                return _damper.CurrentValue;
            }
            set
            {
                _damper.CurrentValue = MathHelper.Clamp(value, 0, 1);
            }
        }
        public float TargetValue
        {
            get
            {
                return _damper.TargetValue;
            }
            set
            {
                _damper.TargetValue = MathHelper.Clamp(value, 0, 1);
            }
        }
        /// <summary>
        /// Field initializers run before the constructor body, so the one-argument constructor
        /// already sees 0.25 here.
        /// </summary>
        protected float DEFAULT_SMOOTH_TIME = 0.25f;
        public UnitMeter(float unitValue)
        {
            MoreMathHelper.ClampToUnitRange(ref unitValue);
            _damper = new FloatCriticalDamper(unitValue, DEFAULT_SMOOTH_TIME);
        }
        public UnitMeter(float unitValue, float smoothTime)
        {
            MoreMathHelper.ClampToUnitRange(ref unitValue);
            _damper = new FloatCriticalDamper(unitValue, smoothTime);
        }
        public void Update(float timeElapsed)
        {
            _damper.Update(timeElapsed);
        }
        public void Adjust(float unitAmount)
        {
            _damper.TargetValue += unitAmount;
            // Passing the damper's TargetValue by ref requires it to be a field. Example: a target
            // of 0.9 adjusted by 0.3 becomes 1.2 and is clamped to 1.
            MoreMathHelper.ClampToUnitRange(ref _damper.TargetValue);
        }
    }
}
