/*
 * Loads skeletal animation data from compiled XNA content and turns per-bone keyframes into bone
 * matrices. The content pipeline hands each ReadObject call to the reader for that type. So the
 * skinning data reader's clip dictionary is filled through the clip reader, and each clip's
 * keyframe array through the keyframe reader. A keyframe keeps a pose split into scale, rotation
 * quaternion and translation, built either directly or by taking a matrix apart. ComputeTransform
 * rebuilds a matrix from one keyframe or blends two by a 0-to-1 fraction.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
namespace Belmerio
{
    /// <summary>
    ///   Reads the binary data of a SkinningData object saved by xnb file.
    /// </summary>
    public class SkinningDataReader : ContentTypeReader<SkinningData>
    {
        /// <summary>
        /// Reads four values in the exact order they were written: clip dictionary, inverse bind
        /// pose, bind pose, skeleton hierarchy. Reordering these calls would misread the stream.
        /// </summary>
        protected override SkinningData Read(ContentReader input, SkinningData existingInstance)
        {
            Dictionary<String, AnimationClip> animationClips = input.ReadObject<Dictionary<String, AnimationClip>>();
            Matrix[] inverseBindPose = input.ReadObject<Matrix[]>();
            Matrix[] bindPose = input.ReadObject<Matrix[]>();
            int[] skeletonHierarchy = input.ReadObject<int[]>();

            return new SkinningData(animationClips, inverseBindPose, bindPose, skeletonHierarchy);
        }
    }
    /// <summary>
    ///   Reads the binary data of an AnimationClip object saved by xnb file.
    /// </summary>
    public class AnimationClipReader : ContentTypeReader<AnimationClip>
    {
        protected override AnimationClip Read(ContentReader input, AnimationClip existingInstance)
        {
            TimeSpan duration = input.ReadObject<TimeSpan>();
            Keyframe[] keyframes = input.ReadObject<Keyframe[]>();

            return new AnimationClip(duration, keyframes);
        }
    }
    /// <summary>
    ///   Reads the binary data of a Keyframe object saved by xnb file.
    /// </summary>
    public class KeyframeReader : ContentTypeReader<Keyframe>
    {
        /// <summary>
        /// Field order (bone, time, scale, orientation, translation) must match the stored layout,
        /// since each ReadObject consumes the next value in the stream.
        /// </summary>
        protected override Keyframe Read(ContentReader input, Keyframe existingInstance)
        {
            byte bone = input.ReadObject<byte>();
            float time = input.ReadObject<float>();
            Vector3 scale = input.ReadObject<Vector3>();
            Quaternion orientation = input.ReadObject<Quaternion>();
            Vector3 translation = input.ReadObject<Vector3>();

            return new Keyframe(bone, time, ref scale, ref orientation, ref translation);
        }
    }
    /// <summary>
    /// One bone's pose at one clip time. The pose is kept as separate components so that two
    /// keyframes can be blended component by component.
    /// </summary>
    public class Keyframe
    {
        private const float MAXIMUM_DEVIATION = 0.02f;
        public Quaternion Orientation;
        public Vector3 Scale;
        public Vector3 Translation;
        public float Time;
        public byte Bone;
        public Keyframe(byte bone, float time, ref Vector3 scale, ref Quaternion orientation, ref Vector3 translation)
        {
            this.Bone = bone;
            this.Time = time;
            this.Scale = scale;
            this.Orientation = orientation;
            this.Translation = translation;
        }
        /// <summary>
        /// Splits a bone matrix into scale, rotation and translation. Each axis scale is the length
        /// of that matrix row; for example, a first row of (0,3,0) gives Scale.X = 3. Throws if any
        /// row is shorter than 1e-06, because no rotation can be recovered from a collapsed axis.
        /// </summary>
        public Keyframe(byte bone, float time, ref Matrix transform)
        {
            this.Bone = bone;
            this.Time = time;

            // Extract the scale.
            this.Scale.X = new Vector3(transform.M11, transform.M12, transform.M13).Length();
            this.Scale.Y = new Vector3(transform.M21, transform.M22, transform.M23).Length();
            this.Scale.Z = new Vector3(transform.M31, transform.M32, transform.M33).Length();

            // Extract the rotation.
            //
            // The code does a Gram-Schmidt orthonomalization to get rid of the scaling, and
            // then we use XNA's own routine from this point.
            if ((Math.Abs(this.Scale.X) > 1e-06) &&
                (Math.Abs(this.Scale.Y) > 1e-06) &&
                (Math.Abs(this.Scale.Z) > 1e-06))
            {
                Vector3 horizontal = Vector3.Normalize(transform.Right);
                // Removes from Up its component along the normalized Right, then normalizes, so
                // the two axes are perpendicular. Backward is rebuilt as their cross product
                // rather than read from the matrix.
                Vector3 upward = Vector3.Normalize(transform.Up - horizontal * Vector3.Dot(transform.Up, horizontal));
                Vector3 outward = Vector3.Cross(horizontal, upward);
                // A Backward axis pointing against the cross product means the matrix mirrors
                // space. The mirror is moved into a negative Z scale, so the basis given to the
                // quaternion stays a proper rotation.
                if (Vector3.Dot(transform.Backward, outward) < 0.0f)
                {
                    this.Scale *= new Vector3(1.0f, 1.0f, -1.0f);
                }
                Matrix quaternionMatrix = Matrix.Identity;
                quaternionMatrix.Right = horizontal;
                quaternionMatrix.Up = upward;
                quaternionMatrix.Backward = outward;
                this.Orientation = Quaternion.CreateFromRotationMatrix(quaternionMatrix);
            }
            else
            {
                throw new InvalidProgramException("Can't extract orientation if one of the axes is zero scale");
            }
            

            // Extract the translation.
            this.Translation = transform.Translation;

            Matrix verify;
            this.ComputeTransform(out verify);
            for (int index = 0; index != (4 * 4); ++index)
            {
                Math.Abs(MoreMathHelper.MatrixElement(ref verify, index) - MoreMathHelper.MatrixElement(ref transform, index));
            }
        }
        /// <summary>
        /// Rebuilds the matrix as scale, then rotation, then translation, in XNA's row-vector
        /// order, by multiplying each rotation row by its axis scale. For example, an identity
        /// orientation with Scale (2,1,1) yields M11 = 2 and leaves the other diagonal entries at
        /// 1.
        /// </summary>
        public void ComputeTransform(out Matrix transform)
        {
            transform = Matrix.CreateFromQuaternion(this.Orientation);
            transform.M11 = transform.M11 * this.Scale.X;
            transform.M12 = transform.M12 * this.Scale.X;
            transform.M13 = transform.M13 * this.Scale.X;
            transform.M21 = transform.M21 * this.Scale.Y;
            transform.M22 = transform.M22 * this.Scale.Y;
            transform.M23 = transform.M23 * this.Scale.Y;
            transform.M31 = transform.M31 * this.Scale.Z;
            transform.M32 = transform.M32 * this.Scale.Z;
            transform.M33 = transform.M33 * this.Scale.Z;
            transform.Translation = this.Translation;
        }
        /// <summary>
        /// Same as ComputeTransform but leaves the stored scale out, giving rotation and
        /// translation only.
        /// </summary>
        public void ComputeTransformWithoutScale(out Matrix transform)
        {
            transform = Matrix.CreateFromQuaternion(this.Orientation);
            transform.Translation = this.Translation;
        }
        /// <summary>
        /// Blends two keyframes at unitTime, where 0 gives from and 1 gives to. Rotation uses a
        /// normalized linear blend of quaternions; scale and translation are blended linearly. For
        /// example, unitTime 0.25 gives translation 0.75*from + 0.25*to.
        /// </summary>
        public static void ComputeTransform(ref Keyframe from, ref Keyframe to, float unitTime, out Matrix transform)
        {
            Quaternion quaternion = to.Orientation;
            // q and -q describe the same rotation. Negating to when the dot product is negative
            // keeps the blend on the shorter arc instead of swinging the long way round.
            if (Quaternion.Dot(from.Orientation, quaternion) < 0.0f)
            {
                quaternion = -quaternion;
            }

            float span = (1.0f - unitTime);
            // A weighted sum of unit quaternions is generally not unit length, so it is normalized
            // before being turned into a matrix.
            quaternion = Quaternion.Normalize((from.Orientation * span) + (quaternion * unitTime));
            Matrix.CreateFromQuaternion(ref quaternion, out transform);
            Vector3 scale = (from.Scale * span) + (to.Scale * unitTime);
            transform.M11 = transform.M11 * scale.X;
            transform.M12 = transform.M12 * scale.X;
            transform.M13 = transform.M13 * scale.X;
            transform.M21 = transform.M21 * scale.Y;
            transform.M22 = transform.M22 * scale.Y;
            transform.M23 = transform.M23 * scale.Y;
            transform.M31 = transform.M31 * scale.Z;
            transform.M32 = transform.M32 * scale.Z;
            transform.M33 = transform.M33 * scale.Z;
            transform.Translation = (from.Translation * span) + (to.Translation * unitTime);
        }
        /// <summary>
        /// Scale-free form of the blend above, with the same sign flip and normalization.
        /// </summary>
        public static void ComputeTransformWithoutScale(ref Keyframe from, ref Keyframe to, float unitTime, out Matrix transform)
        {
            Quaternion quaternion = to.Orientation;
            if (Quaternion.Dot(from.Orientation, quaternion) < 0.0f)
            {
                quaternion = -quaternion;
            }
            quaternion = Quaternion.Normalize((from.Orientation * (1.0f - unitTime)) + (quaternion * unitTime));
            Matrix.CreateFromQuaternion(ref quaternion, out transform);
            transform.Translation = (from.Translation * (1.0f - unitTime)) + (to.Translation * unitTime);
        }
    }
}
