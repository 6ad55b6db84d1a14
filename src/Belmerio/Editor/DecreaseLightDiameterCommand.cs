/*
 * Shrinks the lighting tractor beam's light diameter, then flares the beam. The step is 1, or 2
 * while the diameter is above 16, and the result is clamped to 4..50. IncreaseLightDiameterCommand
 * reuses Step and AdjustDiameter with the opposite sign.
 */
using Belmerio.Core;
using Microsoft.Xna.Framework;

namespace Belmerio.Editor
{
    public class DecreaseLightDiameterCommand : CommandBase
    {
        private const float LIGHT_DIAMETER_STEP = 1f;
        private const float LIGHT_DIAMETER_STEP_THRESHOLD = 16f;
        private const float MINIMUM_LIGHT_DIAMETER = 4f;
        private const float MAXIMUM_LIGHT_DIAMETER = 50f;

        protected LightingTractorBeam _tractorBeam;

        /// <summary>
        /// Step is read from the diameter before it changes. At 16 it is 1 (16 -&gt; 15); at 20 it
        /// is 2 (20 -&gt; 18).
        /// </summary>
        protected float Step
        {
            get
            {
                float step = LIGHT_DIAMETER_STEP;
                if (_tractorBeam.LightDiameter > LIGHT_DIAMETER_STEP_THRESHOLD)
                {
                    step *= 2f;
                }

                return step;
            }
        }

        public DecreaseLightDiameterCommand(LightingTractorBeam tractorBeam)
        {
            _tractorBeam = tractorBeam;
        }

        public override void Execute()
        {
            AdjustDiameter(-Step);
            _tractorBeam.Flare(eFlareIntensity.Medium);
        }

        protected void AdjustDiameter(float amount)
        {
            // Clamping keeps the result within 4 to 50, so decreasing at 4 leaves it at 4, and 4.5
            // minus 1 gives 4.
            _tractorBeam.LightDiameter = MathHelper.Clamp(_tractorBeam.LightDiameter + amount, MINIMUM_LIGHT_DIAMETER, MAXIMUM_LIGHT_DIAMETER);
        }
    }
}
