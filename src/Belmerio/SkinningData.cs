using System.Collections.Generic;
using Belmerio.Core;
using Microsoft.Xna.Framework;

namespace Belmerio
{
    /// <summary>
    /// Holds the animation clips of a skinned model together with its bind pose,
    /// inverse bind pose and skeleton hierarchy.
    /// </summary>
    public class SkinningData
    {
        public Dictionary<string, AnimationClip> AnimationClips;
        public Matrix[] BindPose;
        public Matrix[] InverseBindPose;
        public int[] SkeletonHierarchy;

        /// <summary>
        /// Each construction adds the clips' keyframe counts to global statistics, so building
        /// twice from the same clips counts them twice. The clip dictionary must not be null.
        /// </summary>
        public SkinningData(Dictionary<string, AnimationClip> animationClips, Matrix[] bindPose, Matrix[] inverseBindPose, int[] skeletonHierarchy)
        {
            this.AnimationClips = animationClips;
            this.BindPose = bindPose;
            this.InverseBindPose = inverseBindPose;
            this.SkeletonHierarchy = skeletonHierarchy;

            foreach (var clip in AnimationClips)
            {
                GlobalAccess.TheStatisticsManager.LoadedAssets.Animations.TotalKeyframes += clip.Value.Keyframes.Length;
            }
        }
    }
}
