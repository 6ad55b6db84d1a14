using Belmerio.Core;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Belmerio.Engine.Graphics
{
	/// <summary>
	/// Represents an animation pose but not a skeletal pose.
	/// </summary>
	/// <remarks>
	/// An animation pose is just that: a pose in time within an animation.
	/// </remarks>
	public class AnimationPose
	{
		/// <summary>
		/// One matrix per joint, with the same index as the joint in the skeleton hierarchy.
		/// </summary>
		public readonly Matrix[] Bones;

        /// <summary>
        /// Valid to reference.
        /// </summary>
		public readonly int BoneCount;

        /// <summary>
		/// Used to calculate bone influence and hierarchy when blending poses with the same skeleton.
		/// </summary>
		private readonly int[] _skeletonHierarchy;

        /// <summary>
		/// Initializes a new instance of the <see cref="AnimationPose"/> class.
		/// </summary>
		/// <param name="skeletonHierarchy">The parent bone of each joint in this skeleton.</param>
		public AnimationPose(int[] skeletonHierarchy)
		{
			// Holds the caller's array by reference, so later changes to that array change the
			// parent lookups.
			_skeletonHierarchy = skeletonHierarchy;
			
			// The bone count is fixed at construction from the hierarchy length.
			Bones = new Matrix[BoneCount = skeletonHierarchy.Length];
            
            #region STATISTICS
            GlobalAccess.TheStatisticsManager.LoadedAssets.Animations.AnimationPoses++;
			GlobalAccess.TheStatisticsManager.LoadedAssets.Animations.TotalAnimationPoseMatrices += BoneCount;
			#endregion
		}

		/// <summary>
		/// Sets the state of this poses bones to an animation pose.
		/// </summary>
		public void CopyFrom(AnimationPose source)
		{
			// Copies Bones.Length entries, so the source must have at least that many.
			for (var i = Bones.Length - 1; i >= 0; i--)
				Bones[i] = source.Bones[i];
		}

		/// <summary>
		/// Sets the state of this pose to an array of bone matrices.
		/// </summary>
		public void CopyFrom(Matrix[] source)
		{
			for (var i = Bones.Length - 1; i >= 0; i--)
				Bones[i] = source[i];
		}
		
		/// <summary>
		/// Performs low quality bone interpolation, since animation data has 2 decimal places this is acceptable precision.
		/// </summary>
		public void BlendToLowQuality(AnimationPose destination, float amount, int rootBone)
		{
			// Root bone 0 covers every bone, so a full blend is a plain copy.
			if (rootBone == 0 && amount >= 1)
			{
				CopyFrom(destination);
				return;
			}
			
			// Zero or negative amounts leave this pose unchanged.
			if (amount <= 0)
				return;
			
			// Blends element by element. Example: an amount of 0.25 moves each matrix entry a
			// quarter of the way to the destination. Only bones under the root bone are touched.
			for (int i = destination.Bones.Length, j = 0; j < i; j++)
				if (IsDescendantOrEqual(j, rootBone))
					if (amount >= 1)
						Bones[j] = destination.Bones[j];
					else
						Matrix.Lerp(ref Bones[j], ref destination.Bones[j], amount, out Bones[j]);
		} //end LowQuality.
		
		/// <summary>
		/// Performs low quality bone interpolation on the given bones only.
		/// </summary>
		public void BlendToLowQuality(AnimationPose destination, float amount, int[] boneIndices)
		{
			if (amount <= 0)
				return;
			
			// Only the listed indices are blended, with no hierarchy check. Every index must be
			// valid in both poses.
			for (int i = 0; i < boneIndices.Length; i++)
			{
				int boneIndex = boneIndices[i];
				
				if (amount >= 1)
					Bones[boneIndex] = destination.Bones[boneIndex];
				else
					Matrix.Lerp(ref Bones[boneIndex], ref destination.Bones[boneIndex], amount, out Bones[boneIndex]);
			}
		} //end LowQuality.

		/// <summary>
		/// Performs precise bone interpolation by interpolating translation and rotation separately, suited to animation data with many decimals.
		/// </summary>
		/// <remarks>
		/// More physically accurate bone interpolation, may have some unnecessary and inefficient calculations.
		/// </remarks>
		public void BlendToHighQuality(AnimationPose destination, float amount, int rootBone)
		{
			if (rootBone == 0 && amount >= 1)
			{
				CopyFrom(destination);
				return;
			}
			
			if (amount <= 0)
				return;
			
			for (int i = destination.Bones.Length, j = 0; j < i; j++)
				if (IsDescendantOrEqual(j, rootBone))
				{
					if (amount >= 1)
						Bones[j] = destination.Bones[j];
					else
					{
						Matrix sourceTransform = Bones[j];
						Matrix destinationTransform = destination.Bones[j];
						
						// Translation is interpolated apart from rotation, so it moves in a
						// straight line.
						Vector3 sourceTranslation = sourceTransform.Translation;
						Vector3 destinationTranslation = destinationTransform.Translation;
						Vector3 interpolatedTranslation = Vector3.Zero;
						Vector3.Lerp(ref sourceTranslation, ref destinationTranslation, amount, out interpolatedTranslation);
	
						Quaternion baseQuat = Quaternion.Identity;
						Quaternion.CreateFromRotationMatrix(ref sourceTransform, out baseQuat);
						
						Quaternion rotatedQuat = Quaternion.Identity;
						Quaternion.CreateFromRotationMatrix(ref destinationTransform, out rotatedQuat);

	                    // q and -q are the same rotation. Flipping the sign when the dot product
	                    // is negative makes the blend take the shorter arc.
	                    if (Quaternion.Dot(baseQuat, rotatedQuat) < 0.0f) //Ensure the interpolation will be on the shortest path.
	                        Quaternion.Multiply(ref rotatedQuat, -1.0f, out rotatedQuat);

						var interpolatedQuat = Quaternion.Identity;
						Quaternion.Lerp(ref baseQuat, ref rotatedQuat, amount, out interpolatedQuat);

						// The rebuilt matrix holds only the interpolated rotation. The translation
						// is written into it next.
						Matrix.CreateFromQuaternion(ref interpolatedQuat, out sourceTransform); 

						sourceTransform.Translation = interpolatedTranslation; 

						Bones[j] = sourceTransform;
					}
				}
		} //end HighQuality.

		/// <summary>
		/// Returns true if childBone equals or is a descendant of parentBone.
		/// </summary>
		private bool IsDescendantOrEqual(int childBone, int parentBone)
		{
			// Bone 0 is treated as the root of the whole skeleton, so every bone counts as under
			// it.
			if (parentBone == 0 || childBone == parentBone)
				return true;

			// Walks up the parent links. The root's entry must be negative so the walk ends.
			while ((childBone = _skeletonHierarchy[childBone]) >= 0)
				if (childBone == parentBone)
					return true;
			
			return false;
		} //end IsDescendantOrEqual.
	} //end class AnimationPose.
}
