/*
 * Adds one model of a given type to the world list at the beam's position and then flares the
 * beam. X and Z are snapped to a 0.5 grid. Position gets a random offset within the type's
 * PositionRange. Rotation is the beam's wrapped yaw plus a random turn within the type's
 * RotationRange, with both ranges looked up by model type in ModelManager.theMetaModels.
 */
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace Belmerio.Editor
{
	public class PasteModelCommand : CommandBase
	{
		private readonly ModellingTractorBeam _tractorBeam;
		private readonly List< WorldModel > _worldModels;
		private readonly eModelType _modelType;
		private readonly Vector3 _position;
		private const float GRID_INTERVAL = 0.5f;

		public PasteModelCommand( ModellingTractorBeam tractorBeam, List< WorldModel > worldModels, eModelType modelType, Vector3 position )
		{
			_tractorBeam = tractorBeam;
			_worldModels = worldModels;
			_modelType = modelType;
			_position = position;
		}

		public override void Execute()
		{
			_worldModels.Add( new WorldModel( _modelType, CalculateRotation(), CalculatePosition() ) );
	

			/// Feedback
			///
			_tractorBeam.Flare( eFlareIntensity.Medium );
		}

		private Vector3 CalculateRotation()
		{
			// WrapAngle brings the yaw into the range -pi to pi before it is added to the random Y
			// rotation.
			float yawModelAligningWithGrid = MathHelper.WrapAngle( _tractorBeam.Yaw );
			Vector3 modelSpecificRotation = RandomModelRotation();
			modelSpecificRotation.Y += yawModelAligningWithGrid;
			return modelSpecificRotation;
		}

		private Vector3 RandomModelRotation()
		{
			Vector3 modelSpecificRotation = ModelManager.theMetaModels[ ( int ) _modelType ].RotationRange;
			// Halving the range before a signed random factor spreads values both ways: a range of
			// 0.4 gives up to plus or minus 0.2.
			modelSpecificRotation *= 0.5f;
			modelSpecificRotation.X *= MoreMathHelper.GetRandomSignedUnitFloat();
			modelSpecificRotation.Y *= MoreMathHelper.GetRandomSignedUnitFloat();
			modelSpecificRotation.Z *= MoreMathHelper.GetRandomSignedUnitFloat();
			return modelSpecificRotation;
		}

		private Vector3 CalculatePosition()
		{
			// Worked example: X 3.27 gives 6.54 steps, plus 0.1 gives 6.64, truncated to 6, so X
			// becomes 3.0. The 0.1 lifts values just under a whole step onto it. Truncation moves
			// negatives toward zero, and Y is not snapped.
			Vector3 gridSteps = _position / GRID_INTERVAL;
			gridSteps.X = ( int ) ( gridSteps.X + 0.1f );
			gridSteps.Z = ( int ) ( gridSteps.Z + 0.1f );
			Vector3 position = ( gridSteps * GRID_INTERVAL ) + RandomModelPosition();
			return position;
		}

		private Vector3 RandomModelPosition()
		{
			Vector3 modelSpecificPosition = ModelManager.theMetaModels[ ( int ) _modelType ].PositionRange;
			// This uses the same halve-then-sign scheme as RandomModelRotation, so the offset
			// stays within half the range each way.
			modelSpecificPosition *= 0.5f;
			modelSpecificPosition.X *= MoreMathHelper.GetRandomSignedUnitFloat();
			modelSpecificPosition.Y *= MoreMathHelper.GetRandomSignedUnitFloat();
			modelSpecificPosition.Z *= MoreMathHelper.GetRandomSignedUnitFloat();
			return modelSpecificPosition;
		}
	}
}
