namespace Belmerio.Core
{
	/// <summary>
	/// Counters only, with no logic; each starts at zero.
	/// </summary>
	public class AnimationStatistics
	{
		public int TotalKeyframes = 0;
		public int AnimationPoses = 0;
		public int TotalAnimationPoseMatrices = 0;
		public int TotalAnimationPoseSparseKeyFrames = 0;
	}
}
