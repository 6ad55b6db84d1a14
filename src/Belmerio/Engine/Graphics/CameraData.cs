using Belmerio.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics
{

    #region Camera Data Class
    /// <summary>
    /// Camera state: orientation, projection settings, per-frame matrices and frustum rays, plus
    /// offset and damping parameters for a camera that follows a target.
    /// </summary>
    public class CameraData
    {
        #region Data Members
        public float FieldOfView = 72.0f;
        public Vector3 Forward = Vector3.Forward;
        public Vector3 Up = Vector3.Up;
        public Vector3 Right = Vector3.Right;

        public float NearPlane = 0.1f;
        public float FarPlane = 100.0f;

        // Used for lighting computations and unset by default.
        public BoundingFrustum ViewFrustum = new BoundingFrustum(Matrix.Identity);
        public Vector3[] FrustumCornersWorldSpace = new Vector3[8];
        public Vector3[] FrustumFarCorners = new Vector3[4];

        // Camera/Level-View Matrices
        public Matrix ProjectionMatrix;
        public Matrix ViewMatrix;
        public Matrix ViewProjectionMatrix;
        public Matrix WorldMatrix;

        public Viewport Viewport;

        // Computable Frustum-Rays From Current-Camera-Location To Far-Viewport-Corners (Calculated once per-frame)
        public Vector3 FrustumEyeToTopLeftRay;
        public Vector3 FrustumURay;
        public Vector3 FrustumVRay;

        public Vector3 Position;
        public Vector3 PositionForCulling;
        public Vector3 OffsetForCulling = new Vector3(0, 0, -46);

        public Vector3 LookAtPosition;
        public Vector3 LookAtOffset;

        public Vector3 PositionOffset = new Vector3(0, 0, 10);

        public FloatCriticalDamper AltitudeDamper = new FloatCriticalDamper(3.1f, 0.016666668f);

        public float Yaw;
        public float YawOffset;
        public float Roll;
        public float PitchOrbitalRadius = 0.8f;
        public float YawPerSecond = MathHelper.ToRadians(120);

        public float Pitch;
        public float PitchOffset;
        public FloatCriticalDamper ShakePitchDamper = new FloatCriticalDamper(0, 0.016666668f);
        public FloatCriticalDamper ShakeRollDamper = new FloatCriticalDamper(0, 0.13333334f); // Only dynamically changes when another shake move begins.
        public FloatCriticalDamper ShakeYawDamper = new FloatCriticalDamper(0, 0.016666668f);
        public float MinimumPitch = MathHelper.ToRadians(-36);
        public float MaximumPitch = MathHelper.ToRadians(46);
        public float PitchPerSecond = MathHelper.ToRadians(96);
        public float AutomaticPitchPerSecond = MathHelper.ToRadians(6);

        // Environmental States interpolate.
        public EnvironmentalState EnvironmentalState = new EnvironmentalState();

        public float SaturationFactor = 0.85f;
        public Vector3 SaturationTintColor = new Vector3(1, 1, 1);
        public Vector3 VignetteColor;

        /// <summary>
        /// Static, so every CameraData instance shares one aspect ratio, and Initialize on any
        /// instance changes it for all of them.
        /// </summary>
        public static float AspectRatio = 16.0f / 9.0f; //Widescreen default
        #endregion

        #region Content Methods
        public void Initialize(float aspectRatio)
        {
            CameraData.AspectRatio = aspectRatio;
        }

        public void UpdateMatrices(Vector3 lookAtPosition)
        {
            ViewMatrix = Matrix.CreateLookAt(Position, lookAtPosition, Up);
            // The world matrix is the inverse of the view, which places the camera itself in world
            // space.
            Matrix.Invert(ref ViewMatrix, out WorldMatrix);

            float radianFOV = MathHelper.ToRadians(FieldOfView);
            ProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(radianFOV, AspectRatio, NearPlane, FarPlane);

            ViewProjectionMatrix = ViewMatrix * ProjectionMatrix;

            // The frustum tracks the latest view-projection, and ComputeFrustumRays reads it, so
            // it must be called after this method.
            ViewFrustum.Matrix = ViewProjectionMatrix;
        }

        public void CalculatePitchFromAltitude()
        {
            // Altitude 10 with an offset Z of 10 gives atan(1), so a pitch of -45 degrees (looking
            // down).
            Pitch = -(float)System.Math.Atan(AltitudeDamper.CurrentValue / PositionOffset.Z);
        }

        public virtual void UpdatePosition()
        {
            var yawRotationMatrix = Matrix.CreateRotationY(Yaw);
            
            // Offset that is relative to the orientation of the camera, using our current field offset.
            var relativePositionOffset = Vector3.Transform(PositionOffset, yawRotationMatrix);

            // Default camera doesn't move vertically with the world as it gets taller/shorter. It stays locked to the top of the heightmap at whatever x,z the player is at.
            Position = LookAtPosition + LookAtOffset + relativePositionOffset;
            // Y is overwritten after the sum, so the target's height is ignored and only the
            // damped altitude and the offsets set the camera height.
            Position.Y = AltitudeDamper.CurrentValue + PositionOffset.Y + LookAtOffset.Y;
        }

        public void UpdateDirections()
        {
            // Pitch is applied first, then roll, then yaw, so the camera pitches about its own
            // right axis before turning around world Y.
            var cameraRotation = Matrix.CreateRotationX(Pitch + PitchOffset + ShakePitchDamper.CurrentValue)*
                                 Matrix.CreateRotationZ(Roll + ShakeRollDamper.CurrentValue)*
                                 Matrix.CreateRotationY(Yaw + YawOffset + ShakeYawDamper.CurrentValue);

            Forward = cameraRotation.Forward; //Facing / -Z
            Up = cameraRotation.Up;           //+Y
            Right = cameraRotation.Right;     //+X
        }

        ///<summary>
        /// Compute the frustum rays from camera-location to the far corners.  Do this once per frame and allow it to be
        /// used by all primitives that need it: Light, ForceField, Sky.
        ///</summary>
        public void ComputeFrustumRays()
        {
            this.ViewFrustum.GetCorners(this.FrustumCornersWorldSpace);

            // Copy only the far corners of the frustum into the far-plane corner vector.
            for (int i = 0; i < 4; ++i)
            {
                // XNA returns near corners at 0-3 and far corners at 4-7, each set ordered
                // top-left, top-right, bottom-right, bottom-left.
                this.FrustumFarCorners[i] = this.FrustumCornersWorldSpace[i + 4];
            }

            this.FrustumEyeToTopLeftRay = FrustumFarCorners[0] - Position;
            // U runs along the top edge and V down the left edge, so top-left + u*U + v*V reaches
            // any point on the far plane.
            this.FrustumURay = FrustumFarCorners[1] - FrustumFarCorners[0];
            this.FrustumVRay = FrustumFarCorners[3] - FrustumFarCorners[0];
        }

        /// <summary>
        /// Only changes Yaw when it passes beyond ±2π. It removes whole turns and keeps the sign,
        /// so a yaw of 7 becomes about 0.717.
        /// </summary>
        public void WrapCameraYawSafely()
        {
            const float oneRotationInRadians = MathHelper.TwoPi;//one rotation = 360 degrees = totally turned = 6.2831853 radians
            if (Yaw > oneRotationInRadians)
            {
                var wholeTurns = System.Math.Abs(Yaw - (Yaw % (oneRotationInRadians)));
                Yaw -= wholeTurns;
            }
            else if (Yaw < -oneRotationInRadians)
            {
                var wholeTurns = System.Math.Abs(Yaw - (Yaw % (oneRotationInRadians)));
                Yaw += wholeTurns;
            }
        }
        #endregion
    }
    #endregion
}
