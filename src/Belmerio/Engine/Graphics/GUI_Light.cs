using Belmerio;
using Microsoft.Xna.Framework;

namespace Belmerio.Engine.Graphics
{
	/// <summary>
	/// Contains additional data affecting light objects.
	/// </summary>
	public class GUI_Light : IGUI_LightInterface
	{
		#region Fields

		/// <summary>
		/// W holds the range; the default is a unit range at z = 1.
		/// </summary>
		Vector4 positionAndRange = new Vector4(0f, 0f, 1f, 1f);

		bool isOrbittingTowardsLargeAngle = true;
		FloatCriticalDamper orbitalAngleDamper = new FloatCriticalDamper(0f, 1f);
		float largeOrbitalAngle = 90f; // in degrees
		float degreesPerSecond = 30; // how fast the light will orbit around
		float baseDegreesPerSecond = 30;
		float degreesPerSecondVarience = 10;
		const float DEGREES_PER_SECOND_VARIENCE_FACTOR = 1;
		float orbitalRadius = 10; // the range around the origin the light can orbit

		#endregion Fields

		#region Properties

		/// <summary>
		/// Returns the world position of the light source plus the orbital displacement. If set, sets the base position of the light source.
		/// </summary>
		public Vector4 PositionAndRange { get { return positionAndRange + new Vector4(Offset, 0); }
			set { this.positionAndRange = value; } }

		public Vector4 ColorAndPower { get; set; }

		/// <summary>
		/// Applies no physical forces to the light other than simply orbitting a point.
		/// </summary>
		public Vector3 Offset { get; set; }
		#endregion Properties

		#region Constructors

		public GUI_Light()
		{ 
			orbitalAngleDamper.TargetValue = largeOrbitalAngle;
		}

		/// <summary>
		/// The damper starts at smallOrbitalAngle, but orbitalAngle starts at 0. The clamp in
		/// ComputeOrbitalAngle holds the target at smallOrbitalAngle until the swept angle climbs
		/// past it.
		/// </summary>
		public GUI_Light(Vector3 color, float power, Vector3 position, float range, float smallOrbitalAngle = 80f, float largeOrbitalAngle = 100f, float orbitalSmoothTime = 1f, float degreesPerSecond = 30f, float orbitalRadius = 10){ 
			ColorAndPower = new Vector4(color, power);
			positionAndRange = new Vector4(position, range);
			this.smallOrbitalAngle = smallOrbitalAngle;
			this.largeOrbitalAngle = largeOrbitalAngle;
			orbitalAngleDamper = new FloatCriticalDamper(smallOrbitalAngle, orbitalSmoothTime);
			orbitalAngleDamper.TargetValue = largeOrbitalAngle;
			this.degreesPerSecond = degreesPerSecond;
			this.baseDegreesPerSecond = degreesPerSecond;
			// The variance equals the base speed. With the ±50% in RandomizeOrbitalSpeed, a base
			// of 30 gives speeds from 15 to 45 degrees per second.
			this.degreesPerSecondVarience = degreesPerSecond * DEGREES_PER_SECOND_VARIENCE_FACTOR;
			this.orbitalRadius = orbitalRadius;
		}

		#endregion Constructors

		#region Methods

			/// <summary>
			/// Updates the orbital smoothing state and the offset.
			/// </summary>
			/// <param name="timeElapsed">The amount of time elapsed since the last time this method was called.</param>
        public void Update(float timeElapsed)
		{ 
			// The swept angle is only the target. The damper eases the visible angle toward it, so
			// speed changes and reversals show no snap.
			orbitalAngleDamper.TargetValue = ComputeOrbitalAngle(timeElapsed);
			orbitalAngleDamper.Update(timeElapsed);
			// This rotates (0, orbitalRadius, 0) about Z, so the light moves in the XY plane. An
			// angle of 90 with radius 10 gives an offset of about (-10, 0, 0).
			Matrix rotationMatrix = Matrix.CreateRotationZ(MathHelper.ToRadians(orbitalAngleDamper.CurrentValue));
			Offset = Vector3.Transform(new Vector3(0, orbitalRadius, 0), rotationMatrix);
		}

		float orbitalAngle; // in degrees
		float smallOrbitalAngle;

		/// <summary>
		/// Computes the orbital angle and alters the orbital direction if necessary.
		/// </summary>
		/// <param name="timeElapsed">The amount of time that has elapsed since the last call of this method.</param>
		/// <returns>The orbital angle of the light. In degrees.</returns>
		float ComputeOrbitalAngle(float timeElapsed)
		{ 
			if(isOrbittingTowardsLargeAngle)
			{ 
				// On the frame the bound is reached or passed, the angle does not move; the
				// direction flips and stepping resumes on the next call.
				if(orbitalAngle < largeOrbitalAngle)
					orbitalAngle += timeElapsed * degreesPerSecond;
				else
					InvertOrbitalDirection();
			}
			else if(orbitalAngle > smallOrbitalAngle)
				orbitalAngle -= timeElapsed * degreesPerSecond;
			else
				InvertOrbitalDirection();
			// A single step can overshoot a bound by up to timeElapsed * degreesPerSecond. The
			// clamp keeps the target inside the range.
			return MathHelper.Clamp(orbitalAngle, smallOrbitalAngle, largeOrbitalAngle);
		}

		/// <summary>
		/// Call when this light should change its direction of rotation.
		/// This method will change the light's rotational direction to the opposite of the current one.
		/// </summary>
		void InvertOrbitalDirection()
		{ 
			isOrbittingTowardsLargeAngle = !isOrbittingTowardsLargeAngle;
			RandomizeOrbitalSpeed();
		}

		/// <summary>
		/// Randomizes the speed at which the orbital light orbits.
		/// </summary>
		void RandomizeOrbitalSpeed()
		{ 
			// GetRandomSignedUnitFloat is scaled by half the variance. The speed is drawn again at
			// every reversal, never mid-sweep.
			float randomSpeedChange = MoreMathHelper.GetRandomSignedUnitFloat() * 0.5f * degreesPerSecondVarience; // up to 50% change in either direction
			degreesPerSecond = baseDegreesPerSecond + randomSpeedChange;
		}
	#endregion Methods
	}
}
