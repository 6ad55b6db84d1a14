namespace Belmerio.Entities
{
    using Belmerio.Core;
    using Belmerio.Engine.Physics;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// Aiming: the officer aims while the aim input is held, or blindly for a moment after firing
    /// without it. While aiming the camera narrows to the weapon's field of view and the entity
    /// under the crosshair becomes the target.
    /// </summary>
    public class OfficerAiming
    {
        /// <summary>
        /// Degrees, as CameraData.FieldOfView.
        /// </summary>
        public const float NORMAL_FIELD_OF_VIEW = 72.0f;
        public const float BLIND_AIM_DURATION = 0.75f;
        /// <summary>
        /// Fraction of the field of view change made per second.
        /// </summary>
        const float FIELD_OF_VIEW_BLEND_PER_SECOND = 10.0f;
        static readonly Vector3 EYE_OFFSET = new Vector3(0.0f, 0.7f, 0.0f);
        /// <summary>
        /// The point the camera orbits, relative to the eye in the camera's yaw: over the right
        /// shoulder and above the head, so the officer stands in view below and left of the
        /// crosshair.
        /// </summary>
        static readonly Vector3 CAMERA_PIVOT_OFFSET = new Vector3(0.6f, 0.9f, 0.0f);
        /// <summary>
        /// Metres the camera stays back from its pivot, against the aim direction.
        /// </summary>
        const float CAMERA_DISTANCE = 4.5f;
        /// <summary>
        /// Metres the crosshair is traced for the point it rests on.
        /// </summary>
        const float AIM_RANGE = 100.0f;

        readonly Officer _officer;
        float _blindAimTimeRemaining;
        bool _wasAiming;
        Vector3 _cameraPosition;
        Vector3 _cameraForward = Vector3.Forward;

        public OfficerAiming(Officer officer)
        {
            _officer = officer;
        }

        public bool IsHoldingAim { get; private set; }

        public bool IsAimingBlindly
        {
            get { return !IsHoldingAim && _blindAimTimeRemaining > 0; }
        }

        public bool IsAiming
        {
            get { return IsHoldingAim || _blindAimTimeRemaining > 0; }
        }

        /// <summary>
        /// Camera pitch, copied from the camera the officer is followed by.
        /// </summary>
        public float Pitch { get; set; }

        public IBaseEntityInterface TargetedBaseEntity { get; private set; }

        /// <summary>
        /// Where shots go: the point under the crosshair, where the camera's centre ray meets an
        /// entity or the scenery, never nearer than the officer.
        /// </summary>
        public Vector3 AimPoint { get; private set; }

        /// <summary>
        /// Along the camera's yaw and pitch.
        /// </summary>
        public Vector3 AimDirection
        {
            get { return Vector3.TransformNormal(Vector3.Forward, Matrix.CreateRotationX(Pitch) * Matrix.CreateRotationY(_officer.CameraYaw)); }
        }

        public Vector3 EyePosition
        {
            get { return _officer.Position + EYE_OFFSET; }
        }

        public void Update(float timeElapsed, bool controlsAreEnabled)
        {
            IsHoldingAim = controlsAreEnabled && !_officer.IsSprinting() &&
                GlobalAccess.TheInputManager.GetPressedDownState(eInput.RunAndGunAim);
            MoreMathHelper.CountDownToZero(ref _blindAimTimeRemaining, timeElapsed);

            bool isAiming = IsAiming;
            if (isAiming != _wasAiming && _officer.Weapons.Active is GunBase)
            {
                if (isAiming)
                    ((GunBase)_officer.Weapons.Active).OnAim();
                else
                    ((GunBase)_officer.Weapons.Active).OnLower();
            }
            _wasAiming = isAiming;

            var entity = HitRayHelper.GetTargetedEntity(_cameraPosition, _cameraForward);
            TargetedBaseEntity = isAiming ? entity : null;
            float distance = entity != null ? Vector3.Dot(entity.Position - _cameraPosition, _cameraForward) :
                AIM_RANGE * HitRayHelper.ComputeCameraCollisionUnitDelta(_cameraPosition, _cameraPosition + _cameraForward * AIM_RANGE);
            AimPoint = _cameraPosition + _cameraForward * MathHelper.Max(distance, CAMERA_DISTANCE + 1);
        }

        /// <summary>
        /// Firing without aiming raises the weapon for a moment.
        /// </summary>
        public void AimBlindly()
        {
            _blindAimTimeRemaining = BLIND_AIM_DURATION;
        }

        public void Reset()
        {
            _blindAimTimeRemaining = 0;
            IsHoldingAim = false;
            _wasAiming = false;
            TargetedBaseEntity = null;
        }

        /// <summary>
        /// Keeps the camera behind the officer's shoulder, looking along the aim direction (pulled in
        /// where geometry is in the way), takes its pitch for aiming and eases its field of view
        /// toward the active weapon's while aiming.
        /// </summary>
        public void UpdateCamera(ICameraInterface camera, float timeElapsed)
        {
            var data = camera.GetData();
            Pitch = data.Pitch;

            float fieldOfView = IsAiming ? _officer.Weapons.Active.AimedFieldOfView : NORMAL_FIELD_OF_VIEW;
            data.FieldOfView = MathHelper.Lerp(data.FieldOfView, fieldOfView, MathHelper.Clamp(FIELD_OF_VIEW_BLEND_PER_SECOND * timeElapsed, 0, 1));

            var pivotOffset = Vector3.TransformNormal(CAMERA_PIVOT_OFFSET, Matrix.CreateRotationY(data.Yaw));
            float unitDistance = HitRayHelper.ComputeCameraCollisionUnitDelta(EyePosition + pivotOffset, EyePosition + pivotOffset - AimDirection * CAMERA_DISTANCE);
            // The run-and-gun camera takes its height from the altitude damper, not the look-at position.
            data.AltitudeDamper.TargetValue = EyePosition.Y;
            camera.LookAt(EyePosition, pivotOffset - AimDirection * CAMERA_DISTANCE * unitDistance);
            _cameraPosition = data.Position;
            _cameraForward = data.Forward;
        }
    }
}
