using Microsoft.Xna.Framework;

namespace Belmerio.Editor
{
    /// <summary>
    /// TractorBeamColor encapsulates the colour of the
    /// tractor beam.  It involves critical dampers
    /// giving it a smooth transition from one colour to another,
    /// and a pulsing effect.  It has an inner and an outer colour.
    /// </summary>
    public class TractorBeamColor
    {
        /// <summary>
        /// Scales the pulse into the additive fill alpha: a pulse value of 0.5 gives 0.3.
        /// </summary>
        float additiveAlphaPulseScaler = 0.6f;

        ////////////////////////////////////////////////
        /// <section> Private variables
        /// This section declares private variables
        ////////////////////////////////////////////////        
        private const float PULSE_DURATION = 1.0f;
        private const float PULSE_BASE_AMOUNT = 0.5f;
        /// <summary>
        /// The pulse runs around a 0.5 base with a 0.10 range over a 1-second cycle; how the range
        /// is applied is up to Pulser.
        /// </summary>
        private const float PULSE_RANGE = 0.10f;

        private readonly static Color INNER_STATE_CHANGE_COLOR = new Color(1, 1, 1, 1);
        private readonly static Color OUTER_STATE_CHANGE_COLOR = new Color(1, 1, 1, 1);

        /// <summary>
        /// The two dampers ease at different rates (0.4 and 0.6), so the inner and outer colours
        /// settle at different speeds.
        /// </summary>
        public Vector4CriticalDamper innerColor = new Vector4CriticalDamper(Vector4.One, 0.4f);
        public Vector4CriticalDamper outerColor = new Vector4CriticalDamper(Vector4.One, 0.6f);
        private Pulser pulser = new Pulser(PULSE_BASE_AMOUNT, PULSE_RANGE, PULSE_DURATION);

        ////////////////////////////////////////////////
        /// <section> Public properties
        /// This section declares public properties.
        ////////////////////////////////////////////////        
        public Color Inner
        {
            get
            {
                Vector4 colorVector4 = innerColor.CurrentValue;
                // The pulse only scales alpha, so the hue stays steady while brightness breathes.
                colorVector4.W *= pulser.Value;     // Pulse it by altering the alpha of the color.
                return new Color(colorVector4.X, colorVector4.Y, colorVector4.Z, colorVector4.W);
            }
        }
        public Color Outer
        {
            get
            {
                Vector4 colorVector4 = outerColor.CurrentValue;
                colorVector4.W *= pulser.Value;     // Pulse it by altering the alpha of the color.
                return new Color(colorVector4.X, colorVector4.Y, colorVector4.Z, colorVector4.W);
            }
        }

        public float UnitAdditiveAlpha
        {
            get
            {
                return pulser.Value * additiveAlphaPulseScaler;
            }
        }

        ////////////////////////////////////////////////
        /// <section> Public methods
        /// This section declares public methods
        ////////////////////////////////////////////////
        public void Update(float timeElapsed)
        {
            innerColor.Update(timeElapsed);
            outerColor.Update(timeElapsed);
            pulser.Update(timeElapsed);
        }   /// Update

        public void Reset()
        {
            // Only the current values are set to white and the targets are left alone, so the beam
            // flashes white and then fades back to its targets.
            innerColor.CurrentValue = INNER_STATE_CHANGE_COLOR.ToVector4();
            outerColor.CurrentValue = OUTER_STATE_CHANGE_COLOR.ToVector4();
        }
    }
}
