/*
 * Controls a first-person camera from the aiming thumbstick. Each frame the look sensitivity and
 * the officer's state (sprinting, aiming, targeting, zoom) set the yaw and pitch speeds. The stick
 * then turns the camera, pitch is clamped or drifts back to centre, and movement or spinning adds
 * a bob to position and rotation. The order matters: the speeds are set before yaw and pitch use
 * them, and the bob and dampers run after both. All of these steps are skipped while the submode
 * is MissionInformation or MissionComplete, but UpdateData still runs.
 */
using System;
using Belmerio.Core;
using Belmerio.Entities;
using Belmerio.Engine.Graphics;
using Belmerio.Settings;
using Microsoft.Xna.Framework;

namespace Belmerio.Gameplay
{
    public class RunAndGunCamera : BaseCamera
    {
        private static float AIM_SPEED_SCALE_WHILE_SPRINTING = 0.4f;
        private static float AIM_SPEED_SCALE_WHEN_NOT_AIMING = 1.5f;
        private static float AIM_SPEED_SCALE_WHILE_HAVE_A_TARGETED_ENTITY = 0.5f;
        private static float AIM_SPEED_SCALE_WHILE_ZOOMING = 0.2f;
        private static float PITCH_SPEED_SCALE = 0.66666667f;
        private static float YAW_ACCELERATION_THRESHOLD = 0.95f;
        private static float YAW_ACCELERATION_FULL_FACTOR = 1.6f;

        public static float DEFAULT_PITCH = MathHelper.ToRadians(0);
        public static float MAXIMUM_PITCH_IN_DEEP_WATER = MathHelper.ToRadians(0);

        private static float BOB_POWER_CURVE_FOR_TRANSLATION = 1; // Apply power curve for non-linear bob amounts.
        private static float BOB_POWER_CURVE_FOR_ROTATION = 2.6f; // Apply power curve for non-linear bob amounts.
        private static float MAXIMUM_BOB_AMOUNT = 0.06f;
        private static float MINIMUM_BOB_FROM_SPINNING = 0;
        private static float MAXIMUM_BOB_FROM_SPINNING = 0.65f;
        private static float YAW_BOB_IN_DEGREES = 1f;
        private static float PITCH_BOB_IN_DEGREES = 1f;
        private static float CAMERA_BOB_MAXIMUM_LOCOMOTION_SPEED = 10;

        /// <summary>
        /// Set up in Initialize. Nothing else in this class uses it.
        /// </summary>
        private readonly CameraShake _cameraShake = new CameraShake();

        private readonly FloatDoubleDamper _yawAccelerationDamper 
            = new FloatDoubleDamper(1, 1, 1 / 60.0f, 0.13333334f);
        private readonly FloatCriticalDamper _yawSpeedDamper = new FloatCriticalDamper(0, 1 / 30f);
        private readonly FloatCriticalDamper _pitchSpeedDamper = new FloatCriticalDamper(0, 1/30f);
        /// <summary>
        /// Its target stays at DEFAULT_PITCH, so when it updates it pulls pitch back toward the
        /// default.
        /// </summary>
        private readonly FloatCriticalDamper _pitchTowardsCenterDamper = new FloatCriticalDamper(DEFAULT_PITCH, 0.25f);

        /// <summary>
        /// X bob is built with twice the footstep interval that is passed to the Y bob.
        /// </summary>
        private readonly Pulser _cameraBobX = new Pulser(0, MAXIMUM_BOB_AMOUNT, 
            OfficerAnimation.MINIMUM_INTERVAL_BETWEEN_FOOTSTEPS * 2);
        private readonly FloatCriticalDamper _cameraBobDamperX = new FloatCriticalDamper(0, 1 / 30f);

        private readonly Pulser _cameraBobY = new Pulser(0, MAXIMUM_BOB_AMOUNT,
            OfficerAnimation.MINIMUM_INTERVAL_BETWEEN_FOOTSTEPS);
        private readonly FloatCriticalDamper _cameraBobDamperY = new FloatCriticalDamper(0, 1 / 30f);

        private readonly Remapper _cameraBobSpinRemapper = new Remapper(0, 1,
            MINIMUM_BOB_FROM_SPINNING, MAXIMUM_BOB_FROM_SPINNING);

        private readonly Pulser _cameraBobYaw = new Pulser(0, 1,
            OfficerAnimation.MINIMUM_INTERVAL_BETWEEN_FOOTSTEPS * 2);
        private readonly FloatCriticalDamper _yawOffsetDamper = new FloatCriticalDamper(0, 0.1f);

        private readonly Pulser _cameraBobPitch = new Pulser(0, 1,
            OfficerAnimation.MINIMUM_INTERVAL_BETWEEN_FOOTSTEPS);
        private readonly FloatCriticalDamper _pitchOffsetDamper = new FloatCriticalDamper(0, 0.1f);

        /// <summary>
        /// Built in Initialize, because its output range comes from the settings.
        /// </summary>
        private Remapper _lookSenstivityRemapper = null;

        public override void Initialize(Microsoft.Xna.Framework.Game game)
        {
            base.Initialize(game);

            _data.AltitudeDamper.Enabled = false;

            _data.Pitch = DEFAULT_PITCH;
            _data.FieldOfView = OfficerAiming.NORMAL_FIELD_OF_VIEW;

            RunAndGunCameraSettings settings = SettingsSingleton.Instance.RunAndGunCamera;

            _data.Yaw = settings.initialYaw;
            _data.Viewport = game.GraphicsDevice.Viewport;
            _data.PositionOffset = Vector3.Zero;

            _cameraShake.Initialize();

            // Maps the sensitivity setting's 0 to 10 scale onto the settings' minimum to maximum
            // degrees per second.
            _lookSenstivityRemapper = new Remapper(0, 10,
                settings.minimumDegreesPerSecond, settings.maximumDegreesPerSecond);

            LookAt(SettingsSingleton.Instance.RunAndGunCamera.initialPosition);
        }

        public override void Update(float timeElapsed)
        {
            if (GameplayContext.CurrentSubmode != eSubmode.MissionInformation && GameplayContext.CurrentSubmode != eSubmode.MissionComplete)
            {
                UpdateYawAndPitchSpeeds(timeElapsed);
                UpdateYaw(timeElapsed);
                UpdatePitch(timeElapsed);
                UpdateAltitudeOffsetFromPitch();
                ApplyCameraBob(timeElapsed);
                UpdateCriticalDampers(timeElapsed);
            }

            UpdateData();
        }

        protected override Vector3 GetCameraAt()
        {
            return ComputeLookAt();
        }

        protected override void UpdateYaw(float timeElapsed)
        {
            // While paused, yaw does not change at all, and the acceleration damper also stays
            // where it is.
            if (!SettingsSingleton.Instance.Gameplay.IsPaused)
            {
                // Increase yaw speed when player is slamming the stick to the side; 
                // Used to help player while they are shooting.
                bool playerIsSlammingStickToSide = System.Math.Abs(GlobalAccess.TheInputManager.AimingThumbStick.X)
                    > YAW_ACCELERATION_THRESHOLD;

                // Above 0.95 on the stick, the multiplier eases toward 1.6; otherwise it eases
                // back to 1.
                _yawAccelerationDamper.TargetValue = playerIsSlammingStickToSide 
                    ? YAW_ACCELERATION_FULL_FACTOR
                    : 1;

                _yawAccelerationDamper.Update(timeElapsed);

                // At 2 rad/s, 1/60 s and a fully eased factor of 1.6, a full stick push turns the
                // camera about 0.053 rad in a frame.
                float amount = _data.YawPerSecond * timeElapsed * _yawAccelerationDamper.CurrentValue;

                // The value is subtracted, so a positive stick X lowers yaw.
                _data.Yaw -= GlobalAccess.TheInputManager.AimingThumbStick.X * amount;
                _data.WrapCameraYawSafely();
            }
        }

        protected override void UpdatePitch(float timeElapsed)
        {
            IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;

            // A queued jump is handled the same way as a pause, so pitch eases to centre during
            // the jump.
            bool isPaused = SettingsSingleton.Instance.Gameplay.IsPaused || 
                officer.ActionQueue.Contains(eOfficerActionType.Jump);
            
            if (isPaused)
            {
                _pitchTowardsCenterDamper.Update(timeElapsed);
                _data.Pitch = _pitchTowardsCenterDamper.CurrentValue;
            }
            else if (officer.ControlsAreEnabled)
            {
                base.UpdatePitch(timeElapsed);
                // Keeps the centring damper on the live pitch, so a later pause or jump eases from
                // the current angle instead of snapping. If neither branch runs, pitch stays as it
                // is.
                _pitchTowardsCenterDamper.CurrentValue = _data.Pitch;
            }
        }

        protected override void ClampPitch()
        {
            IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;

            float minimumPitch = _data.MinimumPitch;
            // In deep water the upper limit becomes MAXIMUM_PITCH_IN_DEEP_WATER, which is zero
            // radians.
            float maximumPitch = officer.IsInDeepWater() ? MAXIMUM_PITCH_IN_DEEP_WATER : _data.MaximumPitch;

            _data.Pitch = MathHelper.Clamp(_data.Pitch, minimumPitch, maximumPitch);
        }

        private void UpdateYawAndPitchSpeeds(float timeElapsed)
        {
            float degreesPerSecond = _lookSenstivityRemapper.Map(SettingsSingleton.Instance.Gameplay.LookSensitivity);
            _yawSpeedDamper.TargetValue = MathHelper.ToRadians(degreesPerSecond);
            _pitchSpeedDamper.TargetValue = MathHelper.ToRadians(degreesPerSecond);

            IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
            GunBase gun = (GunBase)officer.Weapons.Active;

            // Sprinting scales only yaw. Aiming with no targeted entity and no zoom leaves both
            // speeds unscaled.
            if (officer.IsSprinting())
            {
                _yawSpeedDamper.TargetValue *= AIM_SPEED_SCALE_WHILE_SPRINTING;
            }
            else if (officer.IsAiming())
            {
                if (officer.TargetedBaseEntity != null)
                {
                    _yawSpeedDamper.TargetValue *= AIM_SPEED_SCALE_WHILE_HAVE_A_TARGETED_ENTITY;
                    _pitchSpeedDamper.TargetValue *= AIM_SPEED_SCALE_WHILE_HAVE_A_TARGETED_ENTITY;
                }
                else if (gun.IsZoomedIn)
                {
                    _yawSpeedDamper.TargetValue *= AIM_SPEED_SCALE_WHILE_ZOOMING;
                    _pitchSpeedDamper.TargetValue *= AIM_SPEED_SCALE_WHILE_ZOOMING;
                }
            }
            else
            {
                _yawSpeedDamper.TargetValue *= AIM_SPEED_SCALE_WHEN_NOT_AIMING;
                _pitchSpeedDamper.TargetValue *= AIM_SPEED_SCALE_WHEN_NOT_AIMING;
            }
            
            _yawSpeedDamper.Update(timeElapsed);
            _data.YawPerSecond = _yawSpeedDamper.CurrentValue;

            _pitchSpeedDamper.Update(timeElapsed);
            // Pitch is scaled after damping, so it always runs at two thirds of the damped
            // yaw-style speed.
            _data.PitchPerSecond = _pitchSpeedDamper.CurrentValue * PITCH_SPEED_SCALE;
        }

        private void ApplyCameraBob(float timeElapsed)
        {
            float bobAmount = 0.0f;

            IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;

            if (officer.IsAiming())
            {
                bobAmount = System.Math.Abs(GlobalAccess.TheInputManager.AimingThumbStick.X);

                // Any stick deflection is remapped from 0 to 1 onto 0 to 0.65, so spinning while
                // aiming bobs at most 0.65.
                if (bobAmount > 0)
                {
                    bobAmount = _cameraBobSpinRemapper.Map(bobAmount);
                }
            }

            float clampedSpeed = System.Math.Min(CAMERA_BOB_MAXIMUM_LOCOMOTION_SPEED,
                GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.LocomotionSpeed);

            // Locomotion speed is capped at 10 before it is divided by the sprint speed.
            float locomotionBobAmount = clampedSpeed / OfficerLocomotion.SPRINT_METERS_PER_SECOND;

            // Decide between aiming bob or movement bob.
            float unitAmount = MathHelper.Max(bobAmount, locomotionBobAmount);

            // A pause, or HasSupport returning false, zeroes the amount. The dampers then ease the
            // offsets back to zero instead of freezing them.
            if (SettingsSingleton.Instance.Gameplay.IsPaused)
            {
                unitAmount = 0;
            }

            if (!officer.HasSupport())
            {
                unitAmount = 0;
            }

            ApplyCameraBobTranslation(timeElapsed, unitAmount);
            ApplyCameraBobRotation(timeElapsed, unitAmount);
        }

        private void ApplyCameraBobTranslation(float timeElapsed, float unitAmount)
        {
            // The pulsers advance on time scaled by the amount, so slow movement also slows the
            // bob's rhythm as well as shrinking it.
            float scaledTimeElapsed = timeElapsed * unitAmount;
            // With an exponent of 1 this is simply unitAmount.
            float powerCurveForTranslation = (float)System.Math.Pow(unitAmount, BOB_POWER_CURVE_FOR_TRANSLATION);

            // X
            _cameraBobX.Update(scaledTimeElapsed);
            _cameraBobDamperX.TargetValue = _cameraBobX.Value * powerCurveForTranslation;
            _cameraBobDamperX.Update(timeElapsed);
            // X replaces the offset, while Y below is added on top of the existing Y offset.
            _data.PositionOffset.X = _cameraBobDamperX.CurrentValue;

            // Y
            _cameraBobY.Update(scaledTimeElapsed);
            _cameraBobDamperY.TargetValue = _cameraBobY.Value * powerCurveForTranslation;
            _cameraBobDamperY.Update(timeElapsed);
            _data.PositionOffset.Y += _cameraBobDamperY.CurrentValue;
        }

        private void ApplyCameraBobRotation(float timeElapsed, float unitAmount)
        {
            IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;

            if (officer.IsAiming())
            {
                // While aiming, the rotation bob is dropped, and only the translation bob from
                // spinning or moving is left.
                unitAmount = 0;
            }

            float scaledTimeElapsed = timeElapsed * unitAmount;
            // The 2.6 exponent keeps small amounts tiny: 0.5 becomes about 0.165, so at half
            // intensity the yaw swing is about 0.165 degrees out of a 1 degree maximum.
            float powerCurveForRotation = (float)System.Math.Pow(unitAmount, BOB_POWER_CURVE_FOR_ROTATION);

            // Yaw.
            _cameraBobYaw.Update(scaledTimeElapsed);
            _yawOffsetDamper.TargetValue = _cameraBobYaw.Value * powerCurveForRotation * MathHelper.ToRadians(YAW_BOB_IN_DEGREES);
            _yawOffsetDamper.Update(timeElapsed);
            // Yaw and pitch bob are written as separate offsets, so the stick-driven Yaw and Pitch
            // are left untouched.
            _data.YawOffset = _yawOffsetDamper.CurrentValue;

            // Pitch.
            _cameraBobPitch.Update(scaledTimeElapsed);
            _pitchOffsetDamper.TargetValue = _cameraBobPitch.Value * powerCurveForRotation * MathHelper.ToRadians(PITCH_BOB_IN_DEGREES);
            _pitchOffsetDamper.Update(timeElapsed);
            _data.PitchOffset = _pitchOffsetDamper.CurrentValue;
        }
    }
}
