using System;
using Microsoft.Xna.Framework;

namespace Core
{
    /// <summary>
    /// Reprsents the state of a model node at a specific time index, namely its orientation and/or scale
    /// </summary>
    public abstract class NodeAnimationFrameBase : IComparable<NodeAnimationFrameBase>
    {
        protected float _timeLinePosition;
		private const float MAXIMUM_TIMELINE_POSITION = 3600.0f; // one hour

        /// <summary>
        /// Inspector method that allows querying the computed final state at any computed time
        /// </summary>
        /// <param name="previousFrame">the previous keyframe</param>
        /// <param name="nextFrame">the next keyframe</param>
        /// <param name="unitBetweenAmount">the position in between</param>
        public abstract void ComputeFrom(NodeAnimationFrameBase previousFrame, NodeAnimationFrameBase nextFrame, float unitBetweenAmount);

        /// <summary>
        /// Set the time in the takes timeline at which to compute the resultant frame
        /// </summary>
        public virtual float TimelinePosition
        {
            get { return _timeLinePosition; }
            // Clamped to [0, 3600] seconds, so -1 is stored as 0 and 4000 is stored as 3600.
            set { _timeLinePosition = MathHelper.Clamp(value, 0, MAXIMUM_TIMELINE_POSITION); }
        }

        /// <summary>
        /// Compares the timeline position of the specified frame with this frame
        /// </summary>
        /// <param name="frame">the frame to compare with</param>
        public virtual int CompareTo(NodeAnimationFrameBase frame)
        {
            // Orders by timeline position only. Frames at equal times compare as 0, which
            // List.Sort relies on.
            return TimelinePosition.CompareTo(frame.TimelinePosition);
        }
    }
}
