/*
 * Adds the held model's meta-model yaw increment, in degrees, to the beam's yaw, rounds the result
 * to a whole degree, stores it back as radians, then flares the beam.
 */
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;

namespace Belmerio.Editor
{
    public class RotateModelAnticlockwiseCommand : CommandBase
    {
        private readonly ModellingTractorBeam _tractorBeam;

        public RotateModelAnticlockwiseCommand(ModellingTractorBeam tractorBeam)
        {
            _tractorBeam = tractorBeam;
        }

        public override void Execute()
        {
            int yawIncrement = ModelManager.theMetaModels[(int)_tractorBeam.HeldModel].YawIncrement;
            float degrees   = MathHelper.ToDegrees(_tractorBeam.Yaw) + yawIncrement;
            // Rounding removes drift from the repeated degree/radian conversion. For example,
            // 89.9999 + 90 gives 179.9999, which is stored as 180.
            float rounded   = (float)System.Math.Round(degrees, 0);
            _tractorBeam.Yaw   = MathHelper.ToRadians(rounded);

            _tractorBeam.Flare(eFlareIntensity.Medium);
        }
    }
}
