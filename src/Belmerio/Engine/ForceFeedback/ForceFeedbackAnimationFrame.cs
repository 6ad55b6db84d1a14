using Core;
using Microsoft.Xna.Framework;

namespace Belmerio.Engine.ForceFeedback
{
    /// <summary>
    /// A representation of a ForceFeedbackAnimationFrame.
    /// </summary>
    public class ForceFeedbackAnimationFrame : NodeAnimationFrameBase, System.IComparable<ForceFeedbackAnimationFrame>
    {
        /// <summary>
        /// Frame times are clamped to 0 to 5 seconds, so no clip can place a key beyond five
        /// seconds.
        /// </summary>
        private const float MAXIMUM_TIMELINE_POSITION = 5.0f;

        /// <summary>
        /// Gets or sets the position on the timeline for this frame.
        /// </summary>
        public override float TimelinePosition
        {
            get { return _timeLinePosition; }
            // Clamping silently moves out-of-range times, so two frames given 5 and 6 seconds end
            // up at the same position.
            set { _timeLinePosition = MathHelper.Clamp(value, 0.0f, MAXIMUM_TIMELINE_POSITION); }
        }

        private float _unitLeftMotor = 0.0f;
        /// <summary>
        /// Gets or sets how fast the LeftMotor should vibarte.
        /// </summary>
        public float UnitLeftMotor
        {
            get { return _unitLeftMotor; }
            // Values outside 0 to 1 are clamped, not rejected. For example, 1.3 becomes 1.0 and
            // -0.2 becomes 0.
            set { _unitLeftMotor = MathHelper.Clamp(value, 0.0f, 1.0f); }
        }

        private float _unitRightMotor = 0.0f;
        /// <summary>
        /// Gets or sets how fast the RightMotor should vibarte.
        /// </summary>
        public float UnitRightMotor
        {
            get { return _unitRightMotor; }
            set { _unitRightMotor = MathHelper.Clamp(value, 0.0f, 1.0f); }
        }

        /// <summary>
        /// Initializes a new instance of ForceFeedbackAnimationFrame.
        /// </summary>
        public ForceFeedbackAnimationFrame() { }

        /// <summary>
        /// Initializes a new instance of ForceFeedbackAnimationFrame.
        /// </summary>
        /// <param name="timelinePosition">The position on the timeline for this frame.</param>
        /// <param name="unitLeftMotor">How fast the LeftMotor should vibarte.</param>
        /// <param name="unitRightMotor">How fast the RightMotor should vibarte.</param>
        public ForceFeedbackAnimationFrame(float timelinePosition, float unitLeftMotor, float unitRightMotor)
        {
            // The field is set directly with the same clamp the TimelinePosition setter applies.
            _timeLinePosition = MathHelper.Clamp(timelinePosition, 0.0f, MAXIMUM_TIMELINE_POSITION);
            // The property setters are used so motor strengths are clamped to 0 to 1.
            UnitLeftMotor = unitLeftMotor;
            UnitRightMotor = unitRightMotor;
        }

        /// <summary>
        /// Determines whether the TimelinePosition occurs earlier, later or same as the specified ForceFeedbackAnimationFrame.
        /// <para>
        /// Less than zero: This instance precedes the ForceFeedbackAnimationFrame parameter in the sort order.
        /// Zero: This instance occurs in the same position in the sort order as the ForceFeedbackAnimationFrame parameter.
        /// Greater than zero: This instance follows the ForceFeedbackAnimationFrame parameter in the sort order.
        /// </para>
        /// </summary>
        /// <param name="frame">The ForceFeedbackAnimationFrame to compare with this instance.</param>
        /// <returns>A signed number indicating the relative values of this instance and the frame parameter.</returns>
        public int CompareTo(ForceFeedbackAnimationFrame frame)
        {
            // Ordering depends only on time, so frames at equal times compare as zero regardless
            // of motor values.
            return TimelinePosition.CompareTo(frame.TimelinePosition);
        }

        /// <summary>
        /// Calculates the values for the current keyframe, based on the values of the previous keyframe and the subsequent keyframe.
        /// </summary>
        /// <param name="previousKeyframe">The keyframe that occured right before this keyframe.</param>
        /// <param name="nextKeyframe">The keyframe that occurs right after this keyframe.</param>
        /// <param name="unitBetweenAmount">A value between 0 and 1 that specifies how close this keyframe is between the previous and next keyframe.</param>
        public override void ComputeFrom(NodeAnimationFrameBase previousKeyframe, NodeAnimationFrameBase nextKeyframe, float unitBetweenAmount)
        {
            // These casts throw if a clip mixes in another NodeAnimationFrameBase type.
            var previousForceFeedbackKeyAnimationFrame = (ForceFeedbackAnimationFrame)previousKeyframe;
            var nextForceFeedbackKeyAnimationFrame = (ForceFeedbackAnimationFrame)nextKeyframe;

            // Linear blend between keyframes, clamped by the setter. For example, between 0.35 and
            // 0 at amount 0.5 the result is 0.175.
            UnitLeftMotor = MathHelper.Lerp(previousForceFeedbackKeyAnimationFrame.UnitLeftMotor, nextForceFeedbackKeyAnimationFrame.UnitLeftMotor, unitBetweenAmount);
            UnitRightMotor = MathHelper.Lerp(previousForceFeedbackKeyAnimationFrame.UnitRightMotor, nextForceFeedbackKeyAnimationFrame.UnitRightMotor, unitBetweenAmount);
        }
    }
}
