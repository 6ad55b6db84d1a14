using Microsoft.Xna.Framework;
using System.Linq;

namespace Belmerio
{
    /// <summary>
    /// A float damper that smoothly dampens one float value to another in a "springy" way.
    /// </summary>
    public class FloatCriticalDamper : BaseCriticalDamper
    {
        #region FIELDS
        /// <summary>
        /// Keeps advancing in Update even while disabled, so re-enabling resumes from its last
        /// simulated state.
        /// </summary>
        private float _currentValue;                    // Damped current value of the spring over time towards the target value.
        /// <summary>
        /// A public field, so it can be moved at any time; the next Update springs toward the new
        /// value.
        /// </summary>
        public float TargetValue;                       // Target value of the damper.
        private float _velocity;                        // Keeps track of the value's rate of change.
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Gets or sets the current dampened value. Setting this value causes the dampened value to jump
        /// to the current value, resetting the velocity of the damper to zero.
        /// </summary>
        public float CurrentValue
        {
            get
            {
                // While disabled, readers see the target directly, with no smoothing.
                if (!_enabled)
                    return TargetValue;
                else
                    return _currentValue;
            }
            set
            {
                // Set the current value, and reset the velocity to zero as we're jumping suddenly.
                _currentValue = value;
                // Clearing the velocity stops momentum from before the jump carrying the value
                // past the new position.
                _velocity = 0.0f;
            }
        }

        /// <summary>
        /// Gets the delta between the current value and the target value. This value is positive if the 
        /// current value is below the target value.
        /// </summary>
        public float DeltaValue
        {
            // Uses the internal value even while disabled, so it can be nonzero while CurrentValue
            // already equals TargetValue.
            get { return TargetValue - _currentValue; }
        }
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Constructor for a new float critical damper.
        /// </summary>
        /// <param name="currentAndTargetValue">Value to initialize both the current and destination values with.</param>
        /// <param name="smoothTime">Value to initialize the smooth time with.</param>
        public FloatCriticalDamper(float currentAndTargetValue, float smoothTime)
        {
            // Set up the initial values.
            _currentValue = currentAndTargetValue;
            // Starting with current equal to target and zero velocity means the damper rests until
            // the target moves.
            TargetValue = currentAndTargetValue;
            _velocity = 0.0f;

            // Set the smooth time.
            SmoothTime = smoothTime;
        }
        #endregion

        #region UPDATE
        /// <summary>
        /// Updates the damper.
        /// </summary>
        /// <param name="timeElapsed">Physical time elapsed since the last frame.</param>
        public override void Update(float timeElapsed)
        {
            // Must run every frame with the real elapsed time; with zero elapsed time, exp is 1
            // and nothing changes.
            float exp = CalculateExp(timeElapsed);                                      // Calculate an e-like response. 
            float displacement = _currentValue - TargetValue;                           // Calculate the displacement from the origin.
            // Critically damped step: the spring force and the current velocity combine over this
            // frame's time.
            float temp = (_velocity + _omega * displacement) * timeElapsed;             // Temp value used in calculation.
            // Velocity must be computed from the old displacement before the value below is
            // overwritten.
            _velocity = (_velocity - _omega * temp) * exp;                              // Calculate a new velocity to back the result value.
            // Moves toward the target without oscillating; the distance shrinks each frame by
            // roughly the exp factor.
            _currentValue = TargetValue + (displacement + temp) * exp;                  // Calculate a new value.
        }
        #endregion
    }

}
