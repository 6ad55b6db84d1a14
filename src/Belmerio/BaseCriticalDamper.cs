using Microsoft.Xna.Framework;

namespace Belmerio
{
    /// <summary>
    /// Provides base data and functionality for a critically-damped ("springy") dampers.
    /// </summary>
    public abstract class BaseCriticalDamper
    {
        #region CONSTANTS
        /// <summary>
        /// Lower bound keeps 2 / SmoothTime finite; a zero smooth time would divide by zero.
        /// </summary>
        private const float MINIMUM_SMOOTH_TIME = 0.0001f;                                          // The minimum allowed smooth time.
        /// <summary>
        /// Upper bound caps how slow the spring can get; larger requests are clamped to 60 seconds.
        /// </summary>
        private const float MAXIMUM_SMOOTH_TIME = 60.0f;                                            // The maximum allowed smooth time.
        /// <summary>
        /// Tuned together with the cubic coefficient below; changing either one shifts the accuracy
        /// of CalculateExp.
        /// </summary>
        private const float TAYLOR_COEFFICIENT1 = 0.48f;                                            // First additional coefficient for the Padé approximation to exp(x). Must be between 0.0f and 0.5f.
        private const float TAYLOR_COEFFICIENT2 = 0.235f;                                           // Second additional coefficient for the Padé approximation to exp(x). Must be between 0.0f and 0.25f.
        #endregion

        #region FIELDS
        /// <summary>
        /// Derived value kept in step with _smoothTime by the SmoothTime setter; for example, a
        /// smooth time of 0.5 gives 4.
        /// </summary>
        protected float _omega;                                                                     // The angular frequency of the damper (equal to 2 / SmoothTime).
        protected float _smoothTime;                                                                // Time taken to smooth between the target and origin values.
        protected bool _enabled = true;                                                             // Whether the damper is enabled.
        #endregion

        #region UPDATE
        /// <summary>
        /// Declared method to update the dampers.
        /// </summary>
        /// <param name="timeElapsed">Physical time elapsed since the last frame.</param>
        public abstract void Update(float timeElapsed);
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Gets or sets the smooth time. This value is clamped between MINIMUM_SMOOTH_TIME and MAXIMUM_SMOOTH_TIME.
        /// When the smooth time is set to equal or greater than MINIMUM_SMOOTH_TIME, the damper is enabled, and vice-versa.
        /// </summary>
        public float SmoothTime
        {
            // Returns the clamped value, which can differ from what was last assigned.
            get { return _smoothTime; }
            set
            {
                // Store the smooth time clamped within the range.
                _smoothTime = MathHelper.Clamp(value, MINIMUM_SMOOTH_TIME, MAXIMUM_SMOOTH_TIME);

                // Update the angular frequency.
                _omega = 2.0f / _smoothTime;

                // Enable or disable the damper as appropriate.
                _enabled = _smoothTime >= MINIMUM_SMOOTH_TIME;
            }
        }

        /// <summary>
        /// Gets or sets whether the damper is enabled. 
        /// </summary>
        public bool Enabled
        {
            // Can be switched independently of SmoothTime; the last writer wins.
            get { return _enabled; }
            set { _enabled = value; }
        }
        #endregion

        #region HELPERS
        /// <summary>
        /// Approximates exp(-_omega * timeElapsed) using a Padé approximation.
        /// </summary>
        /// <remarks>
        /// Padé approximation can also be used to approximate a Taylor series: e(x) = 1 / (1 + x + x*x*0.48 + x*x*x*0.235). 
        /// This value is accurate to withing 1% of the value of e for 0.0 ≥ x ≥ 1.41.
        /// See http://en.wikipedia.org/wiki/Pad%C3%A9_approximant .
        /// </remarks>
        /// <param name="timeElapsed">Physical time elapsed since the last frame.</param>
        /// <returns>Approximation of exp(-_omega * timeElapsed).</returns>
        protected float CalculateExp(float timeElapsed)
        {
            // Example: a smooth time of 0.5 gives omega 4; at 1/60 s, x is about 0.0667.
            float x = _omega * timeElapsed;                                                         // Input variable for conciseness.
            float xx = x * x;                                                                       // x-squared.
            float xxx = xx * x;                                                                     // x-cubed.
            // Continuing the example: 1 / (1 + 0.0667 + 0.00213 + 0.00007) is about 0.9355, close
            // to exp(-0.0667). The result stays positive for any x of zero or more.
            float exp = 1.0f / (1.0f + x + (TAYLOR_COEFFICIENT1 * xx) + (TAYLOR_COEFFICIENT2 * xxx));    // exp = 1 / (1 + (_omega * timeElapsed)  + TAYLOR_COEFFICIENT1 * pow(_omega * timeElapsed, byte(2)) + TAYLOR_COEFFICIENT2 * pow(_omega * timeElapsed, byte(3)));
            return exp;                                                                             // Return the result.
        }
        #endregion
    }
}
