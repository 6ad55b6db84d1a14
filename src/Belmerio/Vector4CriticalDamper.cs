using Microsoft.Xna.Framework;
using System.Linq;

namespace Belmerio
{
    /// <summary>
    /// A Vector4 damper that smoothly dampens from one value to another in a "springy" way.
    /// </summary>
    public class Vector4CriticalDamper : BaseCriticalDamper
    {
        #region FIELDS
        private Vector4 _currentValue;                  // Damped current value of the spring over time towards the target value.
        public Vector4 TargetValue;                     // Target value of the damper.
        private Vector4 _velocity;                      // Keeps track of the value's rate of change.
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Gets or sets the current dampened value. Setting this value causes the dampened value to jump
        /// to the current value, resetting the velocity of the damper to zero.
        /// </summary>
        public Vector4 CurrentValue
        {
            get 
            {
                if (!_enabled)
                    return TargetValue;
                else
                    return _currentValue; 
            }
            set
            {
                _currentValue = value;
                _velocity = Vector4.Zero;
            }
        }

        /// <summary>
        /// Gets the delta between the current value and the target value.
        /// </summary>
        public Vector4 DeltaValue
        {
            get { return TargetValue - _currentValue; }
        }
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="currentAndTargetValue">Value to initialize both the current and target values to.</param>
        /// <param name="smoothTime">Value to initialize the smooth time to.</param>
        public Vector4CriticalDamper(Vector4 currentAndTargetValue, float smoothTime)
        {
            // Set up the initial values.
            _currentValue = currentAndTargetValue;
            TargetValue = currentAndTargetValue;
            _velocity = Vector4.Zero;      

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
            float exp = CalculateExp(timeElapsed);                                      // Calculate an e-like response. 
            Vector4 displacement = _currentValue - TargetValue;                         // Calculate the displacement from the origin.
            Vector4 temp = (_velocity + _omega * displacement) * timeElapsed;           // Temp value used in calculation.
            _velocity = (_velocity - _omega * temp) * exp;                              // Calculate a new velocity to back the result value.
            _currentValue = TargetValue + (displacement + temp) * exp;                  // Calculate a new value.
        }
        #endregion
    }
}
