/*
 * Drives the main-menu camera through a fixed list of world points of interest in a repeating
 * cycle. Each update turns the yaw at a steady rate, drifts the pitch toward the current point's
 * pitch and counts down a timer. When the timer runs out the camera moves to the next point: it
 * snaps the pitch, sets the altitude target and Z offset, and restarts the cinematic brightness
 * fade-in. PointOfInterest holds a look-at position, a pitch in degrees and the Z offset applied
 * to the camera position.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.Gameplay;
namespace Belmerio.Gameplay {
	public struct PointOfInterest {
		public Vector3 Position;
		public float Pitch;
		/// <summary>
		/// Written into PositionOffset.Z when this point becomes current.
		/// </summary>
		public float OffsetOnZ;

		public PointOfInterest( Vector3 position, float pitch, float offsetOnZ ) {
			Position = position;
			Pitch = pitch;
			OffsetOnZ = offsetOnZ;
		}
	}
	
	public class FrontEndCamera : BaseCamera {

		public override void Initialize( Game game )
		{
			base.Initialize( game );

			_data.AutomaticPitchPerSecond = AUTOMATIC_PITCH_PER_SECOND;
			_data.MinimumPitch = MINIMUM_PITCH;
			_data.MaximumPitch = MAXIMUM_PITCH;
			_data.PitchOrbitalRadius = PITCH_ORBITAL_RADIUS;
			UpdateAltitudeOffsetFromPitch();

			_data.YawPerSecond = YAW_PER_SECOND;
			_data.PitchPerSecond = PITCH_PER_SECOND;
			_data.FieldOfView = Entities.OfficerAiming.NORMAL_FIELD_OF_VIEW;
			_data.Yaw = STARTING_YAW;
			_data.Viewport = game.GraphicsDevice.Viewport;

			InitializeTargetPositions();
			// Starts the cycle from a random index; GoToNextPointOfInterest then moves on from it
			// and applies that point, so the first view varies between runs.
			_pointsOfInterest.Index = MoreMathHelper.GetRandomInteger( _pointsOfInterest.Count );
			GoToNextPointOfInterest();
		}

		/// <summary>
		/// Order matters: UpdateOrientation decrements the timer before UpdateTarget tests it, and
		/// the altitude offset is recomputed from the new pitch before the dampers and camera data
		/// update.
		/// </summary>
		public override void Update( float timeElapsed ) {
			UpdateOrientation( timeElapsed );
			UpdateTarget();
			UpdateAltitudeOffsetFromPitch();

			UpdateCriticalDampers( timeElapsed );
			UpdateData();
		}

		protected override Vector3 GetCameraAt() { return base.ComputeLookAt(); } // this disregards Officer Finn as a look at target, which is what we want in the main menu.

		private void InitializeTargetPositions() {
			// Pitches are in degrees and are converted to radians where used; the low points use
			// -5 degrees with shorter Z offsets.
			_pointsOfInterest.Add( new PointOfInterest( new Vector3( 250, 7, 555 ), -15, INTERVAL_BETWEEN_CAMERA_TARGETS ) );

			_pointsOfInterest.Add( new PointOfInterest( new Vector3( 278, 7, 362 ), -15, INTERVAL_BETWEEN_CAMERA_TARGETS ) );

			_pointsOfInterest.Add( new PointOfInterest( new Vector3( 346, 2, 238 ), -5, 6f ) );

			_pointsOfInterest.Add( new PointOfInterest( new Vector3( 45, 5, 495 ), -15, INTERVAL_BETWEEN_CAMERA_TARGETS) );

			_pointsOfInterest.Add( new PointOfInterest( new Vector3( 369, 2, 248 ), -5, 4f ) );

			_pointsOfInterest.Add( new PointOfInterest( new Vector3( 444, 7, 987 ), -15, INTERVAL_BETWEEN_CAMERA_TARGETS ) );

			_pointsOfInterest.Add( new PointOfInterest( new Vector3( 519, 5, 392 ), -15, 12f) );

			_pointsOfInterest.Add( new PointOfInterest( new Vector3( 628, 2, 560 ), -15, INTERVAL_BETWEEN_CAMERA_TARGETS ) );

			_pointsOfInterest.Add( new PointOfInterest( new Vector3( 152, 2, 189 ), -5, 4f ) );

			_pointsOfInterest.Add( new PointOfInterest( new Vector3( 550, 4, 478 ), -15, INTERVAL_BETWEEN_CAMERA_TARGETS ) );

			_pointsOfInterest.Add( new PointOfInterest( new Vector3( 712, 6, 844 ), -15, INTERVAL_BETWEEN_CAMERA_TARGETS ) );

			_pointsOfInterest.Add( new PointOfInterest( new Vector3( 202, 2, 161 ), -5, 6f ) );

			_pointsOfInterest.Add( new PointOfInterest( new Vector3( 260, 8, 920 ), -15, 13f ) );

			_pointsOfInterest.Add( new PointOfInterest( new Vector3( 274, 2, 277 ), -5, 6f ) );

			_pointsOfInterest.Add( new PointOfInterest( new Vector3( 677, 1, 839 ), -15, INTERVAL_BETWEEN_CAMERA_TARGETS ) );

			_pointsOfInterest.Add( new PointOfInterest( new Vector3( 712, 4, 400 ), -15, INTERVAL_BETWEEN_CAMERA_TARGETS ) );
			// Lets the list wrap from its last point back to the first, so all sixteen points
			// repeat.
			_pointsOfInterest.CanCycle = true;
		}


		private void UpdateOrientation( float timeElapsed )
		{
			// Yaw falls at the idle submode's rate and is wrapped after each step.
			_data.Yaw -= SubmodeIdle.CAMERA_YAW_RADIANS_PER_SECOND * timeElapsed;
			_data.WrapCameraYawSafely();

			DriftPitchTowards( MathHelper.ToRadians( _pointsOfInterest.GetCurrent().Pitch ), timeElapsed );

			_timeUntilNextTarget -= timeElapsed;

		}

		private void UpdateTarget()
		{
			// Each point is held for 15 seconds, and the first point is held just as long because
			// the field starts at the same value. At 60 updates per second the timer reaches zero
			// after about 900 updates.
			if( _timeUntilNextTarget <= 0 ) {
				_timeUntilNextTarget = INTERVAL_BETWEEN_CAMERA_TARGETS;
				GoToNextPointOfInterest();
			}

			LookAt( _pointsOfInterest.GetCurrent().Position );
		}

		private void GoToNextPointOfInterest()
		{
			_pointsOfInterest.GoToNext();

			PointOfInterest poi = _pointsOfInterest.GetCurrent();
			// The pitch is set directly, while the altitude only receives a damper target and
			// eases toward the point's height.
			_data.AltitudeDamper.TargetValue = poi.Position.Y;
			_data.Pitch = MathHelper.ToRadians( poi.Pitch );
			_data.PositionOffset.Z = poi.OffsetOnZ;
			LookAt( poi.Position );

			// set brightness
			GC_EnvironmentManager.SetCinematicBrightnessToFadeInFromMinimum();
		}


		/// <summary>
		/// 282 degrees, about 4.92 radians; FrontEndContext.Start also writes this value into the
		/// camera data.
		/// </summary>
		public static float STARTING_YAW = MathHelper.ToRadians( 282 );
		private static float YAW_PER_SECOND = MathHelper.ToRadians( 70 );
		private static float MINIMUM_PITCH = MathHelper.ToRadians( -27 );
		private static float MAXIMUM_PITCH = MathHelper.ToRadians( 27 );
		private static float AUTOMATIC_PITCH_PER_SECOND = MathHelper.ToRadians( 3 ); // how fast we oscillate vertically
		private static float PITCH_PER_SECOND = MathHelper.ToRadians( 45 );
		private static float PITCH_ORBITAL_RADIUS = 2.4f;

		private readonly SmartList<PointOfInterest> _pointsOfInterest = new SmartList<PointOfInterest>( 7 );
		private const float INTERVAL_BETWEEN_CAMERA_TARGETS = 15; // in seconds
		private float _timeUntilNextTarget = INTERVAL_BETWEEN_CAMERA_TARGETS;
	}
}
