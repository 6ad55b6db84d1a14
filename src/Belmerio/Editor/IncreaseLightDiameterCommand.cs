/*
 * Grows the light diameter by the inherited Step, for example 17 -> 19, clamps it to at most 50,
 * then flares the beam.
 */
using Belmerio.Core;

namespace Belmerio.Editor
{
    public class IncreaseLightDiameterCommand : DecreaseLightDiameterCommand
    {
        public IncreaseLightDiameterCommand(LightingTractorBeam tractorBeam) : base(tractorBeam)
        {
        }

        public override void Execute()
        {
            AdjustDiameter(Step);
            _tractorBeam.Flare(eFlareIntensity.Medium);
        }
    }
}
