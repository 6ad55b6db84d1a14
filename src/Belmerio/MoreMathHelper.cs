using System;

using Microsoft.Xna.Framework;

namespace Belmerio
{
	/// <summary>
	/// Contains utilities that support the XNA Framework's Microsoft.Xna.Framework.MathHelpler class. Contains misc. mathmatical support utilities pertinent to game objects that ise developed using the BelmerioEngine.
	/// </summary>
	public static class MoreMathHelper
	{
		#region Public Methods

		/// <summary>
		/// Gets the minimum angle between two directions.
		/// </summary>
		/// <param name="angle1">The first angle (in radians).</param>
		/// <param name="angle2">The second angle (in radians).</param>
		/// <returns>The minimum angle between the two angles.</returns>
		public static float GetMinimumAngleBetween(float angle1, float angle2)
		{
			// Both inputs are wrapped first, so any winding count gives the same result.
			angle1 = MathHelper.WrapAngle(angle1);
			angle2 = MathHelper.WrapAngle(angle2);
			float diff = Math.Abs(MathHelper.WrapAngle(angle2 - angle1));
			//difference in ranges
			if(diff < MathHelper.Pi) //0.0f to PI
			{
				return diff;
			}
			// wrapping, subtract from 2*PI (360 in this case)
			return (MathHelper.TwoPi - diff);
		}

		/// <summary>
		/// Gets a value indicating whether the examine angle is clockwise of the against angle.
		/// </summary>
		/// <param name="examineAngle">The angle being examined.</param>
		/// <param name="againstAngle">The datum angle.</param>
		/// <returns> <c>true</c> if the examine angle is clockwise of the against angle; otherwise, <c>false</c>.</returns>
		public static bool IsClockwiseof(float examineAngle, float againstAngle)
		{
			// Both angles become unit vectors in the XZ plane by rotating Backward (0,0,1) about
			// Y, then they are compared as vectors.
			Matrix matrix1 = Matrix.CreateRotationY(examineAngle);
			Vector3 vector1 = Vector3.Transform(Vector3.Backward, matrix1);
			Matrix matrix2 = Matrix.CreateRotationY(againstAngle);
			Vector3 vector2 = Vector3.Transform(Vector3.Backward, matrix2);
			if(IsClockwiseof(vector1, vector2))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets a value indicating whether the examine vector is clockwise of the against vector.
		/// </summary>
		/// <param name="examineVector">The examine vector.</param>
		/// <param name="againstVector">The against vector.</param>
		/// <returns> <c>true</c> if the examine vector is clockwise of the against vector; otherwise, <c>false</c>.</returns>
		public static bool IsClockwiseof(Vector3 examineVector, Vector3 againstVector)
		{
			// Rotates the against vector a quarter turn about Y, to (z, y, -x). A positive dot
			// product with this vector puts the examined vector on that side; parallel or opposite
			// vectors give false.
			Vector3 vector = new Vector3(againstVector.Z, againstVector.Y, -againstVector.X);
			float dot = Vector3.Dot(vector, examineVector);
			if(dot > 0.0f)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Turns away from a target.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <param name="target">The target.</param>
		/// <param name="currentAngle">The current angle (in radians).</param>
		/// <param name="turnSpeed">The turn speed (in radians).</param>
		/// <returns>The turn away from angle.</returns>
		public static float TurnAwayFrom(Vector3 position, Vector3 target, float currentAngle, float turnSpeed)
		{
			// Adds Pi to the yaw towards the target, so the result turns to face directly away
			// from it.
			return TurnToFace(position, target, currentAngle, turnSpeed, MathHelper.Pi);
		}

		/// <summary>
		/// Turns to facett the specified target.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <param name="targetPosition">The target positiion.</param>
		/// <param name="currentAngle">The current angle (in radians).</param>
		/// <param name="maximumTurnAmount">Maximum turn amount (in radians).</param>
		/// <param name="desiredAngleOffset">Desired angle offset (in radians).</param>
		/// <returns></returns>
		public static float TurnToFace(Vector3 position, Vector3 targetPosition, float currentAngle, float maximumTurnAmount, float desiredAngleOffset)
		{
			// The yaw comes from GetYaw, where zero points along +Z. For example, current 0,
			// desired 1.0 rad and max 0.1 give 0.1.
			float desiredAngle = GetYaw(position, targetPosition) + desiredAngleOffset;
			float difference = MathHelper.WrapAngle(desiredAngle - currentAngle);
			// Limits each call to maximumTurnAmount, so calling it every frame gives a steady turn
			// rate.
			difference = MathHelper.Clamp(difference, -maximumTurnAmount, maximumTurnAmount);
			return MathHelper.WrapAngle(currentAngle + difference);
		}

		/// <summary>
		/// Turns to face a target.
		/// </summary>
		/// <param name="position">The positiion.</param>
		/// <param name="target">The target.</param>
		/// <param name="currentAngle">The current angle.</param>
		/// <param name="maximumTurnAmount">Maximum turn amount.</param>
		/// <returns></returns>
		public static float TurnToFace(Vector3 position, Vector3 target, float currentAngle, float maximumTurnAmount)
		{
			return TurnToFace(position, target, currentAngle, maximumTurnAmount, 0.0f);
		}

		/// <summary>
		/// Determines whether the specified positiion is facing.
		/// </summary>
		/// <param name="position">The positiion.</param>
		/// <param name="targetPosition">The target positiion.</param>
		/// <param name="yaw">The yaw.</param>
		/// <param name="angularRange">The angular range.</param>
		/// <returns> <c>true</c> if the specified positiion is facing; otherwise, <c>false</c>.</returns>
		public static bool IsFacing(Vector3 position, Vector3 targetPosition, float yaw, float angularRange)
		{
			// Matching positions give a zero vector, so normalizing makes NaN and the method
			// returns false.
			Vector3 targetVector = targetPosition - position;
			targetVector.Normalize();
			// Same convention as GetYaw: yaw 0 faces +Z and yaw Pi/2 faces +X.
			Vector3 facingVector = new Vector3((float)Math.Sin(yaw), 0.0f, (float)Math.Cos(yaw));
			float dot = Vector3.Dot(facingVector, targetVector);
			// A dot product slightly past ±1 from rounding makes Acos return NaN, and the result
			// is then false.
			float angle = (float)Math.Acos(dot);
			return angle <= angularRange;
		}

		/// <summary>
		/// Shared by every random helper. SetSeedForRandoms replaces it, which makes later results
		/// repeatable.
		/// </summary>
		private static Random _random = new Random();

		/// <summary>
		/// Gets the yaw.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <param name="targetPosition">The target positiion.</param>
		/// <returns>The yaw.</returns>
		public static float GetYaw(Vector3 position, Vector3 targetPosition)
		{
			float deltaX = targetPosition.X - position.X;
			float deltaZ = targetPosition.Z - position.Z;
			// Atan2(x, z) rather than (z, x), so yaw 0 is +Z and a target at +X gives Pi/2.
			return (float)Math.Atan2(deltaX, deltaZ);
		}

		/// <summary>
		/// Calculates the up/down and left/right angles (in radians) that given a look direction.
		/// </summary>
		/// <param name="direction">The direction.</param>
		/// <param name="upDownAngle">Up down angle.</param>
		/// <param name="leftRightAngle">Left right angle.</param>
		public static void AnglesFromDirection(Vector3 direction, out float upDownAngle, out float leftRightAngle)
		{
			// The pitch uses the horizontal length, so a straight up or down direction gives
			// ±Pi/2.
			Vector3 lookDirection = new Vector3(direction.X, 0, direction.Z);
			float lookLength = lookDirection.Length();

			upDownAngle = (float)Math.Atan2(direction.Y, lookLength);
			// Yaw here is measured from -Z and negated, which differs from the GetYaw convention.
			leftRightAngle = -(float)Math.Atan2(direction.X, -direction.Z);
		}

		/// <summary>
		/// Curves the angle.
		/// </summary>
		/// <param name="from">From.</param>
		/// <param name="to">To.</param>
		/// <param name="step">The step.</param>
		/// <returns>The curved angle.</returns>
		public static float CurveAngle(float from, float to, float step)
		{
			// Brings both angles into [0, 2*Pi) so that their difference shows which way is
			// shorter.
			while(from < 0)
			{
				from += MathHelper.TwoPi;
			}
			while(from >= MathHelper.TwoPi)
			{
				from -= MathHelper.TwoPi;
			}
			while(to < 0)
			{
				to += MathHelper.TwoPi;
			}
			while(to >= MathHelper.TwoPi)
			{
				to -= MathHelper.TwoPi;
			}
			// Angles less than Pi apart interpolate directly. Otherwise the smaller angle gets
			// 2*Pi added so the blend goes across zero. For example, from 0.1 to 6.0 becomes 6.383
			// to 6.0.
			if(Math.Abs(from - to) < MathHelper.Pi)
			{
				return MathHelper.SmoothStep(from, to, step);
			}
			if(from < to)
			{
				from += MathHelper.TwoPi;
			}
			else
			{
				to += MathHelper.TwoPi;
			}
			float angle = MathHelper.SmoothStep(from, to, step);
			// After crossing zero the result can reach 2*Pi or more, so it is brought back into
			// range once.
			if(angle >= MathHelper.TwoPi)
			{
				angle -= MathHelper.TwoPi;
			}
			return angle;
		}

		/// <summary>
		/// Determines whether the specified value is within the specified range.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="minimum">The minimum.</param>
		/// <param name="maximum">The maximum.</param>
		/// <returns> <c>true</c> if the specified value is within the specified range; otherwise, <c>false</c>.</returns>
		public static bool IsWithinRange(float value, float minimum, float maximum)
		{
			return value >= minimum && value <= maximum;
		}

		/// <summary>
		/// Gets the angle between two angles.
		/// </summary>
		/// <param name="angle1">The first angle.</param>
		/// <param name="angle2">The second angle.</param>
		/// <returns>The angle between the two angles.</returns>
		public static float AngleBetween(float angle1, float angle2)
		{
			// This is not the shortest arc: angles of 3.1 and -3.1 give 6.2, not about 0.08.
			angle1 = MathHelper.WrapAngle(angle1);
			angle2 = MathHelper.WrapAngle(angle2);
			return Math.Abs(angle1 - angle2);
		}

		/// <summary>
		/// Gets the dot product of the first and second angles after normalization -1f - 1.
		/// </summary>
		/// <param name="vector1">The first vector.</param>
		/// <param name="vector2">The second vector.</param>
		/// <returns>The unit-length dot product of the two vectors -1f - 1.</returns>
		public static float UnitDotProduct(Vector2 vector1, Vector2 vector2)
		{
			// Clamping keeps the result a valid Acos input despite rounding. A zero vector
			// normalizes to NaN, which passes through.
			vector1.Normalize();
			vector2.Normalize();
			return MathHelper.Clamp(Vector2.Dot(vector1, vector2), -1.0f, 1.0f);
		}
		
		/// <summary>
		/// Gets the dot product of the first and second angles after normalization -1f - 1.
		/// </summary>
		/// <param name="vector1">The first vector.</param>
		/// <param name="vector2">The second vector.</param>
		/// <returns>The unit-length dot product of the two vectors -1f - 1.</returns>
		public static float UnitDotProduct(Vector3 vector1, Vector3 vector2)
		{
			vector1.Normalize();
			vector2.Normalize();
			return MathHelper.Clamp(Vector3.Dot(vector1, vector2), -1.0f, 1.0f);
		}

		/// <summary>
		/// Gets the normalized value of a value then raised to a specified power.
		/// </summary>
		/// <param name="unitValue">The normalized value.</param>
		/// <param name="power">The normalized value's power.</param>
		/// <returns>The curved value.</returns>
		public static float GetUnitInversePower(float unitValue, float power)
		{
			// Eases out: a value of 0.5 with power 2 gives 1 - 0.25 = 0.75. The input is clamped
			// to [0, 1] first.
			ClampToUnitRange(ref unitValue);
			float unitInverse = 1 - unitValue;
			float powerResult = (float)Math.Pow(unitInverse, power);
			return (float)(1.0 - powerResult);
		}

		/// <summary>
		/// Gets the distance squared between the first and second positions.
		/// </summary>
		/// <param name="fromPosition">The first (from) position.</param>
		/// <param name="toPosition">The second (to) position.</param>
		/// <returns>The distance squared between the first and second positions.</returns>
		public static float DistanceSquared(Vector3 fromPosition, Vector3 toPosition)
		{
			return (toPosition - fromPosition).LengthSquared();
		}

		/// <summary>
		/// Gets the direction (i.e. positive or negative sign) of the z component of the cross product between the first and second positions.
		/// </summary>
		/// <param name="v1">The first vector.</param>
		/// <param name="v2">The second vector.</param>
		/// <returns>The direction of the z component of the cross product between the first and second positions.</returns>
		public static float GetCrossProductDirection(Vector2 v1, Vector2 v2)
		{
			Vector3 firstVector = new Vector3(v1.X, v1.Y, 0.0f);
			Vector3 secondVector = new Vector3(v2.X, v2.Y, 0.0f);

			// Positive when v2 lies counterclockwise of v1, negative when clockwise, and zero when
			// they are collinear.
			return Vector3.Cross(firstVector, secondVector).Z;
		}

		/// <summary>
		/// Gets the distance from line defined by the first and second positions to the specified position.
		/// </summary>
		/// <param name="p1">The first position of the line.</param>
		/// <param name="p2">The second position of the line.</param>
		/// <param name="point">The position from which to calculate the distance to the line.</param>
		/// <returns>The distance from the line defined by the first and second positions to the specified position.</returns>
		public static float GetDistanceFromLine(Vector2 p1, Vector2 p2, Vector2 point)
		{
			float a, b, c;
			GetLineParameters(p1, p2, out a, out b, out c);
			// Point-to-line distance using the line ax + by + c = 0. If p1 equals p2, a and b are
			// zero and the division gives NaN or infinity.
			return (float)(Math.Abs(a * point.X + b * point.Y + c) / Math.Sqrt(Math.Pow(a, 2.0) + Math.Pow(b, 2.0)));
		}

		/// <summary>
		/// Gets the equation parameters for the line defined by the first and second positions.
		/// </summary>
		/// <param name="p1">The first position of the line.</param>
		/// <param name="p2">The second position of the line.</param>
		/// <param name="a">Out paramter, the 'a' (x value) component of the line.</param>
		/// <param name="b">Out paramter, the 'b' (y value) component of the line.</param>
		/// <param name="c">Out paramter, the 'c' (constant) component of the line.</param>
		public static void GetLineParameters(Vector2 p1, Vector2 p2, out float a, out float b, out float c)
		{
			// The line through p1 and p2 in the form ax + by + c = 0. For (0,0) and (1,1) this is
			// a=1, b=-1, c=0.
			a = p2.Y - p1.Y;
			b = p1.X - p2.X;
			c = -p1.X * p2.Y + p2.X * p1.Y;
		}

		/// <summary>
		/// Clamps the first value to the range of 0f - 1.0f.
		/// </summary>
		/// <param name="value">The value.</param>
		public static void ClampToUnitRange(ref float value)
		{
			value = Microsoft.Xna.Framework.MathHelper.Clamp(value, 0f, 1f);
		}

		/// <summary>
		/// Clamps the first value to the range of -1.0f - 1.0f.
		/// </summary>
		/// <param name="value">The value.</param>
		public static void ClampToSignedUnitRange(ref float value)
		{
			value = Microsoft.Xna.Framework.MathHelper.Clamp(value, -1f, 1f);
		}

		/// <summary>
		/// Computes the power (i.e. x^value) curved value from the first value and second value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="powerCurve">The power curve.</param>
		/// <returns>The power curved value.</returns>
		public static float ComputePowerCurvedValue(float value, float powerCurve)
		{
			// Gives the result the sign of the input. Math.Pow of a negative base with a
			// non-integer power returns NaN, and so does this method.
			return (value > 0.0f)
				? (float)Math.Pow(value, powerCurve)
				: -Math.Abs((float)Math.Pow(value, powerCurve));
		}

		/// <summary>
		/// Gets a random float value between the first value and the second value.
		/// </summary>
		/// <param name="minimum">The minimum value.</param>
		/// <param name="maximum">The maximum value.</param>
		public static float GetRandom(float minimum, float maximum)
		{
			float diff = maximum - minimum;
			// minimum may be larger than maximum; the result then lies between them in reverse.
			return minimum + (float)(diff * _random.NextDouble());
		}
		
		/// <summary>
		/// Gets a random vector value between the first vector and the second vector.
		/// </summary>
		/// <param name="minimum">The minimum value vector.</param>
		/// <param name="maximum">The maximum value vector.</param>
		public static Vector3 GetRandom(Vector3 minimum, Vector3 maximum)
		{
			return new Vector3(
				GetRandom(minimum.X, maximum.X),
				GetRandom(minimum.Y, maximum.Y),
				GetRandom(minimum.Z, maximum.Z)
			);
		}

		/// <summary>
		/// Cube-root style transform of a uniform value, giving a result in [-1, 1] that gathers
		/// towards the middle. For example, ranf 0.5 gives 0, and ranf 1 gives 2*sin(Pi/6) = 1.
		/// </summary>
		public static float GetRandomEpanechnikovKernelSignedUnitFloat()
		{
			float ranf = GetRandomUnitFloat();
			return 2.0f * (float)Math.Sin((1.0f / 3.0f) * (float)Math.Asin((2.0f * ranf) - 1.0f));
		}

		/// <summary>
		/// Gets a random color between the first color vector and the second color vector.
		/// </summary>
		/// <param name="minimum">The minimum color vector.</param>
		/// <param name="maximum">The maximum color vector.</param>
		public static Vector4 GetRandomColor(Vector3 minimum, Vector3 maximum)
		{
			float r = GetRandom(minimum.X, maximum.X);
			float g = GetRandom(minimum.Y, maximum.Y);
			float b = GetRandom(minimum.Z, maximum.Z);

			// Alpha is always fully opaque.
			return new Vector4(r, g, b, 1.0f);
		}

		/// <summary>
		/// Gets a random value between the full unit float value range.
		/// </summary>
		public static float GetRandomUnitFloat()
		{
			return (float)_random.NextDouble();
		}

		/// <summary>
		/// Gets a random value between the full signed unit float value range.
		/// </summary>
		public static float GetRandomSignedUnitFloat()
		{
			return (float)(_random.NextDouble() * 2.0 - 1.0);
		}

		/// <summary>
		/// Gets a random integer value between the first value and the second value.
		/// </summary>
		/// <param name="exclusiveUpperBound">The exclusive upper bound.</param>
		public static int GetRandomInteger(int exclusiveUpperBound)
		{
			return _random.Next(exclusiveUpperBound);
		}

		/// <summary>
		/// Sets the seed that will be used to generate random numbers.
		/// </summary>
		public static void SetSeedForRandoms(int seed)
		{
			_random = new Random(seed);
		}

		/// <summary>
		/// Clamps a value to the float damper signed two pi range.
		/// </summary>
		/// <param name="damper">The damper.</param>
		public static void ClampToSignedTwoPiRange(ref FloatCriticalDamper damper)
		{
			if(damper.TargetValue > MathHelper.TwoPi || damper.TargetValue < -MathHelper.TwoPi)
			{
				// Takes off whole turns only, keeping the sign, and moves the current value by the
				// same amount so the damper's gap does not change. For example, a target of 7.0
				// becomes about 0.717.
				float overflow = (int)(damper.TargetValue / MathHelper.TwoPi) * MathHelper.TwoPi;
				damper.TargetValue -= overflow;
				damper.CurrentValue -= overflow;
			}
		}

		/// <summary>
		/// Gets the direction.
		/// </summary>
		/// <param name="angle">The angle.</param>
		public static eDirection GetDirection(float angle)
		{
			// Shifts by half a 45° sector so each direction is centred on its angle, then maps to
			// [0, 2*Pi] and divides into eight sectors of 45°.
			angle = MathHelper.WrapAngle(angle + MathHelper.ToRadians(22.5f));
			if(angle < 0)
			{
				angle += MathHelper.TwoPi;
			}
			angle = MathHelper.Clamp(angle, 0.0f, MathHelper.TwoPi);
			// An angle of exactly 2*Pi would give sector 8, so this relies on eDirection covering
			// that value.
			return (eDirection)(int)(angle / MathHelper.ToRadians(45.0f));
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "double")]
		public static void HSVtoRGB(float hue, float saturation, float value, ref Color color)
		{
			float red, green, blue;

			// Zero saturation gives a grey at brightness value. Hue is in degrees, and
			// saturation and value are expected in 0..1.
			if (saturation == 0.0f)
			{
				red = value;
				green = value;
				blue = value;
			}
			else
			{
				// A hue of exactly 360 floors to 6 and reaches the default case, which is white.
				hue = MathHelper.Clamp(hue, 0.0f, 360.0f) / 60.0f;
				int h = (int)Math.Floor(hue);
				float p = value * (1 - saturation);
				float q = value * (1 - (saturation * (hue - h)));
				float t = value * (1 - (saturation * (1 - (hue - h))));
				switch (h)
				{
					case 0:
						red = value;
						green = t;
						blue = p;
						break;
					case 1:
						red = q;
						green = value;
						blue = p;
						break;
					case 2:
						red = p;
						green = value;
						blue = t;
						break;
					case 3:
						red = p;
						green = q;
						blue = value;
						break;
					case 4:
						red = t;
						green = p;
						blue = value;
						break;
					case 5:
						red = value;
						green = p;
						blue = q;
						break;
					default:
						red = 1.0f;
						green = 1.0f;
						blue = 1.0f;
						break;
				}
			}

			// Only RGB is written, so the colour's alpha stays as it was. Values outside 0..1 wrap
			// when cast to byte.
			color.R = (byte)(red * 255.0f);
			color.G = (byte)(green * 255.0f);
			color.B = (byte)(blue * 255.0f);
		}

		/// <summary>
		/// Counts the down to zero-a value-by the amount of time elapsed.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="timeElapsed">Time elapsed.</param>
		public static void CountDownToZero(ref float value, float timeElapsed)
		{
			// Never goes below zero. A negative elapsed time makes the value grow.
			value = Microsoft.Xna.Framework.MathHelper.Clamp(value - timeElapsed, 0, float.MaxValue);
		}

		/// <summary>
		/// Counts up to one thousand-a value-by the amount of time elapsed.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="timeElapsed">Time elapsed.</param>
		public static void CountUpToOneThousand(ref float value, float timeElapsed)
		{
			value = Microsoft.Xna.Framework.MathHelper.Clamp(value + timeElapsed, float.MinValue, 1000.0f);
		}

		/// <summary>
		/// Row-major index: 0..3 is the first row, so index 5 is M22. Any other index throws.
		/// </summary>
		public static float MatrixElement(ref Matrix mat, int index)
		{
			switch (index)
			{
				case 0:
					return mat.M11;
				case 1:
					return mat.M12;
				case 2:
					return mat.M13;
				case 3:
					return mat.M14;
				case 4:
					return mat.M21;
				case 5:
					return mat.M22;
				case 6:
					return mat.M23;
				case 7:
					return mat.M24;
				case 8:
					return mat.M31;
				case 9:
					return mat.M32;
				case 10:
					return mat.M33;
				case 11:
					return mat.M34;
				case 12:
					return mat.M41;
				case 13:
					return mat.M42;
				case 14:
					return mat.M43;
				case 15:
					return mat.M44;
				default:
					throw new ArgumentException(String.Format("Index must be 0-15. Is {0}.", index), "index");
			}
		}

		/// <summary>
		/// Gets the ground plane position (i.e. xz) of the specified position.
		/// </summary>
		/// <param name="position">The position.</param>
		public static Vector2 GetGroundPlanePosition(Vector3 position)
		{
			return new Vector2(position.X, position.Z);
		}

		#endregion
	}
}
