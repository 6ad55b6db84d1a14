using System;

namespace Belmerio
{
	/// <summary>
	/// Represents a bunch of keyframes over a series of time.
	/// </summary>
	public class AnimationClip
	{
		/// <summary>
		/// The list of keyframes to execute.
		/// </summary>
		public Keyframe[] Keyframes;

		/// <summary>
		/// How long it should take the clip to run to completion.
		/// </summary>
		public TimeSpan Duration;

		/// <summary>
		/// True if this animation is meant to be interruptible by locomotion commands. Animations with
		/// time-critical root motion should not have this set to true.
		/// </summary>
		public bool IsLocomotion;

		/// <summary>
		/// How many seconds before the end of the animation locomotion is allowed to blend
		/// into the final pose of this animation upon interruption.
		/// </summary>
		public float FadeOutDuration;

		/// <summary>
		/// How fast the animation should run: used to simulate subdivisions of tempo. 1.0f is normal.
		/// </summary>
		public float PlaybackSpeed = 1.0f;

		/// <summary>
		/// The speed is stored as given, and Duration is not scaled by it. Both constructors leave
		/// IsLocomotion false and FadeOutDuration zero, so callers set those afterwards.
		/// </summary>
		public AnimationClip(TimeSpan duration, Keyframe[] keyframes, float playbackSpeed)
		{
			Duration = duration;
			// The array is held by reference, so later changes to the caller's array show up in
			// this clip.
			Keyframes = keyframes;
			PlaybackSpeed = playbackSpeed;
		}

		public AnimationClip(TimeSpan duration, Keyframe[] keyframes)
		{
			Duration = duration;
			Keyframes = keyframes;
			PlaybackSpeed = 1.0f;
		}
	}
}
