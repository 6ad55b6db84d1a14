/*
 * Turns the held model clockwise by its type's YawIncrement in degrees, rounds the result to a
 * whole degree and flares the beam.
 */
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;

namespace Belmerio.Editor
{
	public class RotateModelClockwiseCommand : CommandBase
	{
		private readonly ModellingTractorBeam _tractorBeam;

		public RotateModelClockwiseCommand( ModellingTractorBeam tractorBeam )
		{
			_tractorBeam = tractorBeam;
		}

		public override void Execute()
		{
			int yawIncrement = ModelManager.theMetaModels[ ( int ) _tractorBeam.HeldModel ].YawIncrement;

			// Clockwise lowers the yaw: 90 degrees with an increment of 45 gives 45. Rounding
			// removes float drift from the radian conversions.
			var degrees = MathHelper.ToDegrees( _tractorBeam.Yaw ) - yawIncrement;
            var roundedDegrees = (float)System.Math.Round(degrees, 0);
            _tractorBeam.Yaw = MathHelper.ToRadians( roundedDegrees );

			/// Feedback
			///
			_tractorBeam.Flare( eFlareIntensity.Medium );
		}
	}
}
