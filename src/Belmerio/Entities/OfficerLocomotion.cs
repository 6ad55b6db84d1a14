namespace Belmerio.Entities
{
    using System;
    using Belmerio.Core;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// Moves the officer relative to the camera: the movement stick walks or runs, and the sprint
    /// input (held while moving and not aiming) sprints. The body turns toward where it moves, or
    /// toward the camera while aiming.
    /// </summary>
    public class OfficerLocomotion
    {
        public const float SPRINT_METERS_PER_SECOND = 8.0f;
        public const float RUN_METERS_PER_SECOND = 5.0f;
        public const float AIMING_METERS_PER_SECOND = 2.5f;
        public const float DEEP_WATER_METERS_PER_SECOND = 2.0f;
        /// <summary>
        /// Fraction of the remaining turn taken per second.
        /// </summary>
        const float TURN_BLEND_PER_SECOND = 12.0f;
        /// <summary>
        /// Stick deflections below this are ignored.
        /// </summary>
        const float DEAD_ZONE = 0.15f;

        readonly Officer _officer;

        public OfficerLocomotion(Officer officer)
        {
            _officer = officer;
        }

        public bool IsSprinting { get; private set; }

        /// <summary>
        /// Horizontal speed in meters per second.
        /// </summary>
        public float Speed
        {
            get
            {
                var velocity = _officer.LinearVelocity;
                return new Vector2(velocity.X, velocity.Z).Length();
            }
        }

        public void Update(float timeElapsed, bool controlsAreEnabled)
        {
            var stick = controlsAreEnabled ? GlobalAccess.TheInputManager.MovementThumbStick : Vector2.Zero;
            if (stick.Length() < DEAD_ZONE)
                stick = Vector2.Zero;

            IsSprinting = controlsAreEnabled && stick != Vector2.Zero && !_officer.IsAiming() &&
                !_officer.IsInDeepWater() &&
                GlobalAccess.TheInputManager.GetPressedDownState(eInput.RunAndGunSprint);

            Walk(stick, timeElapsed);
        }

        /// <summary>
        /// Stick Y walks along the camera's forward, stick X to its right.
        /// </summary>
        public void Walk(Vector2 stick, float timeElapsed)
        {
            var rotation = Matrix.CreateRotationY(_officer.CameraYaw);
            var direction = Vector3.TransformNormal(Vector3.Forward, rotation) * stick.Y +
                Vector3.TransformNormal(Vector3.Right, rotation) * stick.X;
            if (direction.LengthSquared() > 1)
                direction.Normalize();

            var velocity = direction * GetMaximumSpeed();
            _officer.Move(new Vector2(velocity.X, velocity.Z));

            if (_officer.IsAiming())
                TurnTowards(_officer.CameraYaw, timeElapsed);
            else if (direction != Vector3.Zero)
                TurnTowards((float)Math.Atan2(-direction.X, -direction.Z), timeElapsed);
        }

        float GetMaximumSpeed()
        {
            if (_officer.IsInDeepWater())
                return DEEP_WATER_METERS_PER_SECOND;
            if (IsSprinting)
                return SPRINT_METERS_PER_SECOND;
            if (_officer.IsAiming())
                return AIMING_METERS_PER_SECOND;
            return RUN_METERS_PER_SECOND;
        }

        void TurnTowards(float yaw, float timeElapsed)
        {
            _officer.Yaw = MathHelper.WrapAngle(MoreMathHelper.CurveAngle(_officer.Yaw, yaw, MathHelper.Clamp(TURN_BLEND_PER_SECOND * timeElapsed, 0, 1)));
        }
    }
}
