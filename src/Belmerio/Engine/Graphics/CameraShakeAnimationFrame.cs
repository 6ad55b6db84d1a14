/*
 * A camera-shake keyframe that holds position, pitch/yaw/roll and field-of-view offsets, plus a
 * random amount and a sign flag. Every parameterised constructor funnels into Set and fills any
 * value it does not take from the class defaults. CompareTo orders frames by TimelinePosition, so
 * sorting a list puts it in timeline order. ComputeFrom blends only the three offsets between two
 * neighbouring keyframes. UnitRandomAmount and HasRandomSign keep whatever this instance already
 * holds.
 */
using Core;
using Microsoft.Xna.Framework;


namespace Belmerio.Engine.Graphics {
	public class CameraShakeAnimationFrame : NodeAnimationFrameBase, System.IComparable<CameraShakeAnimationFrame> {
		public Vector3 PositionOffset;
		public Vector3 PitchYawRollOffset;
		public float FieldOfViewOffset;

		public float UnitRandomAmount;
		public bool HasRandomSign;



		private const float DEFAULT_FIELD_OF_VIEW_OFFSET = 0;
		private const float DEFAULT_UNIT_RANDOM_AMOUNT = 0.5f;
		private const bool DEFAULT_HAS_RANDOM_SIGN = true;

		/// <summary>
		/// Vector3 cannot be a const, so this default is a readonly instance field rather than a
		/// constant like the others.
		/// </summary>
		private readonly Vector3 DEFAULT_PITCH_YAW_ROLL_OFFSET = Vector3.Zero;



		/// <summary>
		/// Leaves every field at its type default rather than the class defaults: UnitRandomAmount
		/// is 0 and HasRandomSign is false, not 0.5 and true.
		/// </summary>
		public CameraShakeAnimationFrame() {
		}



		public CameraShakeAnimationFrame(float timelinePosition, Vector3 positionOffset) {
			Set(timelinePosition, positionOffset, DEFAULT_PITCH_YAW_ROLL_OFFSET, DEFAULT_FIELD_OF_VIEW_OFFSET, DEFAULT_UNIT_RANDOM_AMOUNT, DEFAULT_HAS_RANDOM_SIGN);
		}



		public CameraShakeAnimationFrame(float timelinePosition, Vector3 positionOffset, Vector3 pitchYawRollOffset) {
			Set(timelinePosition, positionOffset, pitchYawRollOffset, DEFAULT_FIELD_OF_VIEW_OFFSET, DEFAULT_UNIT_RANDOM_AMOUNT, DEFAULT_HAS_RANDOM_SIGN);
		}



		public CameraShakeAnimationFrame(float timelinePosition, Vector3 positionOffset, Vector3 pitchYawRollOffset, float fieldOfViewOffset) {
			Set(timelinePosition, positionOffset, pitchYawRollOffset, fieldOfViewOffset, DEFAULT_UNIT_RANDOM_AMOUNT, DEFAULT_HAS_RANDOM_SIGN);
		}



		public CameraShakeAnimationFrame(float timelinePosition, Vector3 positionOffset, Vector3 pitchYawRollOffset, float fieldOfViewOffset, float unitRandomAmount) {
			Set(timelinePosition, positionOffset, pitchYawRollOffset, fieldOfViewOffset, unitRandomAmount, DEFAULT_HAS_RANDOM_SIGN);
		}



		public CameraShakeAnimationFrame(float timelinePosition, Vector3 positionOffset, Vector3 pitchYawRollOffset, float fieldOfViewOffset, float unitRandomAmount, bool hasRandomSign) {
			Set(timelinePosition, positionOffset, pitchYawRollOffset, fieldOfViewOffset, unitRandomAmount, hasRandomSign);
		}



		#region methods
		/// <summary>
		/// Equal timeline positions return 0, so their relative order after a sort is not fixed; a
		/// null frame throws when its TimelinePosition is read.
		/// </summary>
		public int CompareTo(CameraShakeAnimationFrame frame) {
			return TimelinePosition.CompareTo(frame.TimelinePosition);
		}



		public void Set(float timelinePosition, Vector3 positionOffset, Vector3 pitchYawRollOffset, float fieldOfViewOffset, float unitRandomAmount, bool hasRandomSign) {
			TimelinePosition = timelinePosition;
			PositionOffset = positionOffset;
			PitchYawRollOffset = pitchYawRollOffset;
			FieldOfViewOffset = fieldOfViewOffset;
			UnitRandomAmount = unitRandomAmount;
			HasRandomSign = hasRandomSign;
		}



		public override void ComputeFrom(NodeAnimationFrameBase previousKeyframe, NodeAnimationFrameBase nextKeyframe, float unitBetweenAmount) {
			// Both casts throw InvalidCastException if either keyframe is of another frame type,
			// so the two neighbours must be camera-shake frames.
			CameraShakeAnimationFrame prevFrame = ((CameraShakeAnimationFrame)previousKeyframe);
			CameraShakeAnimationFrame nextFrame = ((CameraShakeAnimationFrame)nextKeyframe);

			// Lerp does not clamp: with previous (0,0,0), next (4,0,0) and an amount of 0.25, the
			// result is (1,0,0); an amount of 1.5 would give (6,0,0).
			PositionOffset = Vector3.Lerp(prevFrame.PositionOffset, nextFrame.PositionOffset, unitBetweenAmount);
			PitchYawRollOffset = Vector3.Lerp(prevFrame.PitchYawRollOffset, nextFrame.PitchYawRollOffset, unitBetweenAmount);
			FieldOfViewOffset = MathHelper.Lerp(prevFrame.FieldOfViewOffset, nextFrame.FieldOfViewOffset, unitBetweenAmount);
		}



		#endregion



	}
}
