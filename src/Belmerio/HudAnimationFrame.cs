/*
 * Keyframe for HUD animations, holding a position, a scale and an opacity at a point on a
 * timeline. Frames compare by timeline position so they can be ordered. ComputeFrom fills this
 * frame by linear interpolation between two neighbouring keyframes.
 */
using System;
using Core;
using Microsoft.Xna.Framework;

namespace Belmerio
{
    public class HudAnimationFrame : NodeAnimationFrameBase, IComparable<HudAnimationFrame>
    {
        private const float DEFAULT_UNIT_OPACITY = 1.0f;

        public Vector3 Position;
        public Vector3 Scale;
        public float UnitOpacity;

        /// <summary>
        /// Field initializers run before constructor bodies, so this is already Vector3.One when
        /// the constructors pass it to Set.
        /// </summary>
        private readonly Vector3 DEFAULT_SCALE = Vector3.One;

        /// <summary>
        /// Leaves scale at zero and opacity at 0, so frames built this way draw as invisible until
        /// Set or ComputeFrom fills them.
        /// </summary>
        public HudAnimationFrame()
        {
        }

        public HudAnimationFrame(float timelinePosition, Vector3 position)
        {
            Set(timelinePosition, position, DEFAULT_SCALE, DEFAULT_UNIT_OPACITY);
        }

        public HudAnimationFrame(float timelinePosition, Vector3 position, Vector3 scale)
        {
            Set(timelinePosition, position, scale, DEFAULT_UNIT_OPACITY);
        }

        public HudAnimationFrame(float timelinePosition, Vector3 position, Vector3 scale, float unitOpacity)
        {
            Set(timelinePosition, position, scale, unitOpacity);
        }

        /// <summary>
        /// A null frame throws NullReferenceException.
        /// </summary>
        public int CompareTo(HudAnimationFrame frame)
        {
            return TimelinePosition.CompareTo(frame.TimelinePosition);
        }

        public void Set(float timelinePosition, Vector3 position, Vector3 scale, float unitOpacity)
        {
            TimelinePosition = timelinePosition;
            Position = position;
            Scale = scale;
            UnitOpacity = unitOpacity;
        }

        /// <summary>
        /// Both keyframes must be HudAnimationFrame, or the cast throws. Example: scale 1 to 1.5 at
        /// amount 0.5 gives 1.25. TimelinePosition is left unchanged.
        /// </summary>
        public override void ComputeFrom(NodeAnimationFrameBase previousKeyframe, NodeAnimationFrameBase nextKeyframe, float unitBetweenAmount)
        {
            HudAnimationFrame previous = (HudAnimationFrame)previousKeyframe;
            HudAnimationFrame next = (HudAnimationFrame)nextKeyframe;
            Position = Vector3.Lerp(previous.Position, next.Position, unitBetweenAmount);
            Scale = Vector3.Lerp(previous.Scale, next.Scale, unitBetweenAmount);
            UnitOpacity = MathHelper.Lerp(previous.UnitOpacity, next.UnitOpacity, unitBetweenAmount);
        }
    }
}
