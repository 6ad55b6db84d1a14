/**
 * Belmerio
 * 
 * Belmerio Core / Data Structures / SparseKeyFrame
 * 
 * An animation keyframe with the missing bits removed
 * so that the number of keyframes required to draw a spell
 * is far less.
 **/
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;

namespace Belmerio
{
    [StructLayout(LayoutKind.Sequential)]
    public struct SparseKeyframe
    {
        public Quaternion Orientation;
        public Vector4 TranslationAndUniformScale;
        public SparseKeyframe(ref Quaternion orientation, ref Vector4 translationAndUniformScale)
        {
            Orientation = orientation;
            TranslationAndUniformScale = translationAndUniformScale;
        }
        /// <summary>
        /// From a bone's transform matrix, obtain a sparse key frame.
        /// </summary>
        /// <param name="transform"></param>
        public void Setup(ref Matrix transform)
        {
            var lengths = new Vector3(
                new Vector3(transform.M11, transform.M12, transform.M13).Length(),
                new Vector3(transform.M21, transform.M22, transform.M23).Length(),
                new Vector3(transform.M31, transform.M32, transform.M33).Length());

            // Extract the orientation from the scaling and/or shear by normalizing the columns.
            if (Math.Abs(lengths.X) > 1e-6 && Math.Abs(lengths.Y) > 1e-6 && Math.Abs(lengths.Z) > 1e-6)
            {
                // Normalize the matrix columns.
                var right = Vector3.Normalize(transform.Right);
                // Removes the part of Up that lies along Right (Gram-Schmidt), so the rebuilt
                // basis is orthonormal.
                var up = Vector3.Normalize(transform.Up - right * Vector3.Dot(transform.Up, right));
                var backward = Vector3.Cross(right, up);
                // If the backward vector is now pointing away from the backward, then there is a reflection on
                // one axis.  However, we don't know which axis it was reflected on.
                // Since the object is not scaled or skewed about a particular axis, we can negate the Z scale.
                var backwardDot = Vector3.Dot(transform.Backward, backward);
                if (backwardDot < 0)
                {
                    // A negative sign only marks the reflection; the Max that follows normally
                    // picks a positive length, so it is dropped.
                    lengths.Z *= -1;
                }
      
                var newTransform = Matrix.Identity;
                newTransform.Right = right;
                newTransform.Up = up;
                newTransform.Backward = backward;
          
                Orientation = Quaternion.CreateFromRotationMatrix(newTransform);
            }
            else
            {
                throw new InvalidProgramException("Can't extract orientation if one of the axes is zero scale");
            }

            // Just take the max component given our constraints above.
            float uniformScale = Math.Max(lengths.X, lengths.Y);
            uniformScale = Math.Max(uniformScale, lengths.Z);

            TranslationAndUniformScale = new Vector4(transform.Translation, uniformScale);
        }

        public void ComputeTransform(out Matrix transform)
        {
            Matrix.CreateFromQuaternion(ref Orientation, out transform);
            var uniformScale = TranslationAndUniformScale.W;
            transform.M11 *= uniformScale;
            transform.M12 *= uniformScale;
            transform.M13 *= uniformScale;
            transform.M21 *= uniformScale;
            transform.M22 *= uniformScale;
            transform.M23 *= uniformScale;
            transform.M31 *= uniformScale;
            transform.M32 *= uniformScale;
            transform.M33 *= uniformScale;
            transform.M41 = TranslationAndUniformScale.X;
            transform.M42 = TranslationAndUniformScale.Y;
            transform.M43 = TranslationAndUniformScale.Z;
        }

        public void ComputeTransformWithoutScale(out Matrix transform)
        {
            Matrix.CreateFromQuaternion(ref Orientation, out transform);
            transform.M41 = TranslationAndUniformScale.X;
            transform.M42 = TranslationAndUniformScale.Y;
            transform.M43 = TranslationAndUniformScale.Z;
        }

        /// <summary>
        /// Interpolates translation and scale linearly and orientation by normalized lerp, where
        /// unitTime 0 gives from and 1 gives to.
        /// </summary>
        public static void ComputeTransform(
            ref SparseKeyframe from,
            ref SparseKeyframe to,
            float unitTime,
            out Matrix transform)
        {
            var translationAndUniformScale = from.TranslationAndUniformScale * (1 - unitTime) + to.TranslationAndUniformScale * unitTime;
            var endOrientation = to.Orientation;
           
            // Always take the shortest arc
            if (Quaternion.Dot(from.Orientation, endOrientation) < 0)
            {
                endOrientation = -endOrientation;
            }
         
            var orientation = Quaternion.Normalize(from.Orientation * (1 - unitTime) + endOrientation * unitTime);
            Matrix.CreateFromQuaternion(ref orientation, out transform);
            var uniformScale = translationAndUniformScale.W;
            transform.M11 *= uniformScale;
            transform.M12 *= uniformScale;
            transform.M13 *= uniformScale;
            transform.M21 *= uniformScale;
            transform.M22 *= uniformScale;
            transform.M23 *= uniformScale;
            transform.M31 *= uniformScale;
            transform.M32 *= uniformScale;
            transform.M33 *= uniformScale;
            transform.M41 = translationAndUniformScale.X;
            transform.M42 = translationAndUniformScale.Y;
            transform.M43 = translationAndUniformScale.Z;
        }
    }

}
