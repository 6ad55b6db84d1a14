/*
 * Camera that follows the tractor beam's floating object from a height the user can change. Each
 * Update first steps the base class dampers. It then moves the altitude offset with the aiming
 * stick and clamps it to the limits from settings. Pitch is worked out from that clamped altitude
 * before yaw is updated. Last, a smoothed anchor is moved toward the floating object and looked
 * at. Initialize must run before Update, because it loads the altitude limits and rate settings
 * into the shared _data.
 */
using Microsoft.Xna.Framework;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.Settings;

namespace Belmerio.Editor
{
    public class EditorCamera : BaseCamera
    {
        private const float FIELD_OF_VIEW = 72;
        private const float KEYBOARD_SCALING = 0.6f;
        private const float TRACTOR_BEAM_ANCHOR_SMOOTH_TIME = 0.8f;
        private const float ALTITUDE_SMOOTH_TIME = .6f;

        private readonly BaseTractorBeam _tractorBeam;
        private readonly Vector3 POSITION_OFFSET = new Vector3( 0, 0, 15 );
        /// <summary>
        /// Smoothed point the camera looks at. It trails the floating object with a 0.8 second
        /// smooth time.
        /// </summary>
        private readonly Vector3CriticalDamper _tractorBeamAnchor = new Vector3CriticalDamper( Vector3.Zero, TRACTOR_BEAM_ANCHOR_SMOOTH_TIME );

        /// <summary>
        /// Defaults only; Initialize replaces both limits with values from settings.
        /// </summary>
        private float _minimumAltitudeOffset = 7.1f;
        private float _maximumAltitudeOffset = 20;

        public EditorCamera( BaseTractorBeam tractorBeam )
        {
            _tractorBeam                    = tractorBeam;
            _data.AltitudeDamper.SmoothTime = ALTITUDE_SMOOTH_TIME;
        }
        public override void Initialize( Game game )
        {
            base.Initialize( game );
            _minimumAltitudeOffset                = SettingsSingleton.Instance.EditorCamera.minimumAltitudeOffset;
            _maximumAltitudeOffset                = SettingsSingleton.Instance.EditorCamera.maximumAltitudeOffset;
            ClampToValidAltitude();
            _data.CalculatePitchFromAltitude();
            _data.YawPerSecond                    = MathHelper.ToRadians( SettingsSingleton.Instance.EditorCamera.degreesPerSecond );
            _data.PositionOffset                  = POSITION_OFFSET;
            _data.FieldOfView                     = FIELD_OF_VIEW;
            // A yaw of 180 degrees is pi radians. TractorBeamTransform.GetDirection uses pi minus
            // this yaw, so at the start the stick directions need no turning.
            _data.Yaw                             = MathHelper.ToRadians( 180 );
            _data.Viewport                        = game.GraphicsDevice.Viewport;
            UpdateData();
        }
        public override void Update( float timeElapsed )
        {
            UpdateCriticalDampers( timeElapsed );
            UpdatePositionOffsetVerticallyFromControlPad( timeElapsed );
            // The clamp runs after the stick input, so holding the stick cannot push the altitude
            // past the limits. For example, with Y at 19.5, a rate setting of 2, a stick value of
            // -1 and 0.5 seconds elapsed, Y becomes 20.5 and is clamped to 20.
            ClampToValidAltitude();
            // Pitch is taken from the altitude only after the clamp, so the view angle matches the
            // altitude actually used.
            _data.CalculatePitchFromAltitude();
            UpdateYaw( timeElapsed );
            UpdatePositionFromTractorBeam( timeElapsed );
            UpdateData();
        }
        protected override Vector3 GetCameraAt()
        {
            return _data.LookAtPosition;
        }
        private void ClampToValidAltitude()
        {
            _data.PositionOffset.Y = MathHelper.Clamp( _data.PositionOffset.Y, _minimumAltitudeOffset, _maximumAltitudeOffset );
        }
        private void UpdatePositionFromTractorBeam( float timeElapsed )
        {
            _tractorBeamAnchor.TargetValue.X = _tractorBeam.FloatingObjectPosition.X;
            // While the beam is selecting, the anchor's Y target keeps its last value, so the
            // camera height does not follow the floating object.
            if ( !_tractorBeam.IsSelecting )
            {
                _tractorBeamAnchor.TargetValue.Y = _tractorBeam.FloatingObjectPosition.Y;
            }
            _tractorBeamAnchor.TargetValue.Z = _tractorBeam.FloatingObjectPosition.Z;
            _tractorBeamAnchor.Update( timeElapsed );
            // The altitude damper aims at the anchor's target Y rather than its smoothed value, so
            // height is smoothed only once, on its own 0.6 second time.
            _data.AltitudeDamper.TargetValue = _tractorBeamAnchor.TargetValue.Y;
            LookAt( _tractorBeamAnchor.CurrentValue );
        }
        private void UpdatePositionOffsetVerticallyFromControlPad( float timeElapsed )
        {
            // The minus sign means pushing the stick up, a positive Y, lowers the offset.
            // Multiplying by elapsed time makes the setting a rate in meters per second.
            _data.PositionOffset.Y -= timeElapsed * GlobalAccess.TheInputManager.AimingThumbStick.Y * SettingsSingleton.Instance.EditorCamera.metersAltitudePerSecond;
        }
    }
}
