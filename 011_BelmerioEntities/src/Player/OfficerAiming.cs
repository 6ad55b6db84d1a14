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

        readonly Officer _officer;
        float _blindAimTimeRemaining;
        bool _wasAiming;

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
        /// Where shots go: along the camera's yaw and pitch.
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

            TargetedBaseEntity = isAiming ? HitRayHelper.GetTargetedEntity(EyePosition, AimDirection) : null;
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
        /// Keeps the camera on the officer's head, takes its pitch for aiming and eases its field of
        /// view toward the active weapon's while aiming.
        /// </summary>
        public void UpdateCamera(ICameraInterface camera, float timeElapsed)
        {
            var data = camera.GetData();
            Pitch = data.Pitch;

            float fieldOfView = IsAiming ? _officer.Weapons.Active.AimedFieldOfView : NORMAL_FIELD_OF_VIEW;
            data.FieldOfView = MathHelper.Lerp(data.FieldOfView, fieldOfView, MathHelper.Clamp(FIELD_OF_VIEW_BLEND_PER_SECOND * timeElapsed, 0, 1));

            camera.LookAt(EyePosition);
        }
    }
}
