/*
 * Turns movement-stick input into a smoothed position and yaw for the editor's tractor beam, and
 * builds two world matrices from them: one for the beam and one for the object it carries. Each
 * Update reads the stick, steps the translation and yaw dampers and the Floater wobble, then
 * rebuilds both matrices, so the matrices and PastePosition reflect the most recent Update. The
 * beam moves in discrete grid steps, repeated on a timer while the stick is held. The steps are
 * turned to match the global camera's yaw and are kept inside the current hectometer unless the
 * accelerate input is held. Whether the owning beam is selecting changes the heights used in both
 * matrices.
 */
using System;
using Microsoft.Xna.Framework;
using Belmerio.Core;
using Belmerio.Engine.Graphics;

namespace Belmerio.Editor
{
    public class TractorBeamTransform
    {
        private const float Y_POSITION = 50;
        private const float SELECTING_ALTITUE_OFFSET = -50;
        private const float Y_RESET_POSITION = 60;
        /// <summary>
        /// The Floater wobbles the carried object by up to one degree on each axis.
        /// </summary>
        private readonly Vector3 FLOAT_VARIANCE = new Vector3( MathHelper.ToRadians( 1 ), MathHelper.ToRadians( 1 ), MathHelper.ToRadians( 1 ) );
        /// <summary>
        /// Starting offset in X and Z from the corner of the current hectometer.
        /// </summary>
        private readonly Vector3 INITIAL_POSITION_OFFSET = new Vector3( 50, 0, 50 );
        private const float MOVEMENT_SMOOTH_TIME = 0.05f;
        private const float ROTATION_SMOOTH_TIME = 0.12f;
        private const float MINIMUM_ACCELERATED_MOVEMENT_SPEED = 4;
        private const float MAXIMUM_ACCELERATED_MOVEMENT_SPEED = 15;
        private const float SPEED_MULTIPLIER = 2;

        private const float FLOAT_SMOOTH_TIME = 1;
        private const float FLOAT_ORIENTATION_INTERVAL = 1.25f;
        private const float FLOAT_ORIENTATION_INTERVAL_VARIANCE = 0.5f;

        /// <summary>
        /// After the first step, the next one waits 0.3 seconds, and each one after that waits 0.25
        /// seconds while the stick stays held.
        /// </summary>
        private const float FIRST_MOVEMENT_INTERVAL = 0.3f;
        private const float SUBSEQUENT_MOVEMENT_INTERVAL = 0.25f;

        private const float FLOATING_OBJECT_Y = 0;

        /// <summary>
        /// This is compared against the stick's squared length, so the real dead zone is a
        /// magnitude of about 0.447, the square root of 0.2.
        /// </summary>
        private const float THUMBSTICK_THRESHOLD = 0.2f;

        public Matrix BeamMatrix { get { return _beamMatrix; } }
        public Matrix FloatingObjectMatrix { get { return _floatingObjectMatrix; } }

        /// <summary>
        /// Takes the carried object's X and Z but replaces its Y with FloatingObjectAltitude, which
        /// leaves out the wobble and selection offsets. The result is cached in a field on every
        /// read.
        /// </summary>
        public Vector3 PastePosition
        {
            get            
            { 
                _placementPosition = FloatingObjectMatrix.Translation;
                _placementPosition.Y = FloatingObjectAltitude;
                return _placementPosition;
            }
        }
        /// <summary>
        /// The getter returns the smoothed current value, but the setter changes only the target.
        /// Reading straight after a write gives the old position until the damper catches up.
        /// </summary>
        public Vector3 Position
        {
            get => _translationDamper.CurrentValue;
            set => _translationDamper.TargetValue = value;
        }
        /// <summary>
        /// The getter returns the target yaw rather than the smoothed value. The setter passes the
        /// whole yaw damper by reference to MoreMathHelper.ClampToSignedTwoPiRange after storing
        /// the target.
        /// </summary>
        public float Yaw
        {
            get => _yaw.TargetValue;
            set
            {
                _yaw.TargetValue = value;
                MoreMathHelper.ClampToSignedTwoPiRange( ref _yaw );
            }
        }
        public float FloatingObjectAltitude { get; set; }


        private readonly Floater _floater;
        private readonly Vector3CriticalDamper _translationDamper = new Vector3CriticalDamper( new Vector3( 0, Y_POSITION, 0 ), MOVEMENT_SMOOTH_TIME );
        /// <summary>
        /// This field is not readonly because the Yaw setter passes it by ref, and C# does not
        /// allow that for a readonly field outside the constructor.
        /// </summary>
        private FloatCriticalDamper _yaw = new FloatCriticalDamper( 0, ROTATION_SMOOTH_TIME );

        /// <summary>
        /// These fields track the repeat timer for stepping and how long the stick has been held.
        /// The hold time drives accelerated speed.
        /// </summary>
        private float _timeUntilMove;
        private bool _wasMoving;
        private float _timeSinceStartedToMove;

        private Matrix _beamMatrix = Matrix.Identity;
        private Matrix _floatingObjectMatrix = Matrix.Identity;
        private Vector3 _placementPosition;
        private readonly TractorBeamEventArgs _tractorBeamEventArgs = new TractorBeamEventArgs();


        public TractorBeamTransform()
        {
            _floater = new Floater( FLOAT_VARIANCE, FLOAT_SMOOTH_TIME, FLOAT_ORIENTATION_INTERVAL, FLOAT_ORIENTATION_INTERVAL_VARIANCE );
            // The start point is the current hectometer's corner at height 50, plus the offset.
            // For example, column 2 and row 3 give X = 2 * BREADTH + 50 and Z = 3 * BREADTH + 50.
            var tractorBeamPosition = new  Vector3( EditorContext.CurrentHectometerColumn * (float)Hectometer.BREADTH, Y_POSITION, EditorContext.CurrentHectometerRow * (float)Hectometer.BREADTH );
            tractorBeamPosition += INITIAL_POSITION_OFFSET;
            // Current and target are set to the same value, so the beam starts in place instead of
            // gliding there.
            _translationDamper.CurrentValue = tractorBeamPosition;
            _translationDamper.TargetValue = tractorBeamPosition;
        }
        public void Update( BaseTractorBeam tractorBeam, float timeElapsed, Vector3 boundingBoxSize )
        {
            // Stick input changes the targets before the dampers step, so a move starts this
            // frame. The matrices are built last, from the values just stepped.
            ProcessThumbstick( timeElapsed );
            
            _yaw.Update( timeElapsed );
            _translationDamper.Update( timeElapsed );
            _floater.Update( timeElapsed );

            UpdateBeamMatrix( tractorBeam, boundingBoxSize );
            UpdateFloatingObjectMatrix( tractorBeam );
        }
        public void ResetToSky( Vector3 boundingBoxSize )
        {
            // Only the current Y jumps to 60 while the target Y stays as it was, so the beam then
            // drops back toward its target height. The snap truncates the target X and Z toward
            // zero, so 12.7 becomes 12 and -3.4 becomes -3.
            PlaceInSky();
            SnapToGrid();
        }
        public void SetPositionOnGroundPlane( Vector3 position )
        {
            _translationDamper.TargetValue.X = position.X;
            _translationDamper.TargetValue.Z = position.Z;
            // The whole target, Y included, is copied into the current value, so the beam jumps to
            // the new spot with no smoothing.
            _translationDamper.CurrentValue = _translationDamper.TargetValue;
        }
        private void ProcessThumbstick( float timeElapsed )
        {
            if ( GlobalAccess.TheInputManager.MovementThumbStick.LengthSquared() >= THUMBSTICK_THRESHOLD )
            {
                _timeSinceStartedToMove += timeElapsed;
                _timeUntilMove -= timeElapsed;
                // The timer starts at 0, so the first step happens on the first frame the stick is
                // held. Later steps come at about 0.3, 0.55 and 0.8 seconds. Letting go resets all
                // three fields.
                if ( _timeUntilMove <= 0 )
                {
                    if ( _wasMoving )
                    {
                        _timeUntilMove = SUBSEQUENT_MOVEMENT_INTERVAL;
                    }
                    else
                    {
                        _timeUntilMove = FIRST_MOVEMENT_INTERVAL;
                    }

                    _wasMoving = true;
                    _translationDamper.TargetValue += GetMovementOffset( GlobalAccess.TheInputManager.MovementThumbStick );
                    // When accelerate is not held, each step is kept inside the current
                    // hectometer. Holding it lets the beam leave.
                    if ( !GlobalAccess.TheInputManager.GetPressedDownState( eInput.TractorBeamAccelerate ) )
                    {
                        ClampToCurrentHectometer();
                    }
                }
            }
            else
            {
                _timeUntilMove = 0;
                _timeSinceStartedToMove = 0;
                _wasMoving = false;
            }
        }
        private void ClampToCurrentHectometer()
        {
            // Both ends are inclusive. Column c allows X from c * BREADTH to (c + 1) * BREADTH,
            // and the same rule applies to row and Z.
            float horizontalMin = EditorContext.CurrentHectometerColumn * Hectometer.BREADTH;
            float horizontalMax = ( EditorContext.CurrentHectometerColumn + 1 ) * Hectometer.BREADTH;
            _translationDamper.TargetValue.X = MathHelper.Clamp( _translationDamper.TargetValue.X, horizontalMin, horizontalMax );

            float verticalMin = EditorContext.CurrentHectometerRow * Hectometer.BREADTH;
            float verticalMax = ( EditorContext.CurrentHectometerRow + 1 ) * Hectometer.BREADTH;
            _translationDamper.TargetValue.Z = MathHelper.Clamp( _translationDamper.TargetValue.Z, verticalMin, verticalMax );
        }
        private Vector3 GetMovementOffset( Vector2 input )
        {
            Vector3 movementOffset = Vector3.Zero;
            eDirection tractorBeamDirection = GetDirection( input );

            if ( tractorBeamDirection != eDirection.Neutral )
            {
                // A Move event is posted for every non-neutral step. The same args object is
                // reused each time.
                _tractorBeamEventArgs.Setup( eTractorBeamEventType.Move, Vector3.Zero );
                TractorBeamEvents.Post( this, _tractorBeamEventArgs );

                int speed = 1;
                if ( GlobalAccess.TheInputManager.GetPressedDownState( eInput.TractorBeamAccelerate ) )
                {
                    // Speed is the squared hold time times 2, clamped to 4 to 15 and then
                    // truncated. A hold of 0.5 seconds gives 0.5, raised to 4; 2 seconds gives 8;
                    // 3 seconds gives 18, lowered to 15. Without accelerate the speed stays at 1.
                    speed = (int)MathHelper.Clamp( _timeSinceStartedToMove * _timeSinceStartedToMove * SPEED_MULTIPLIER, MINIMUM_ACCELERATED_MOVEMENT_SPEED, MAXIMUM_ACCELERATED_MOVEMENT_SPEED );
                }
                switch ( tractorBeamDirection )
                {
                    case eDirection.Neutral:   movementOffset = new Vector3(     0, 0,      0 ); break;
                    // North is +Z and East is +X. Diagonal steps move by the full speed on both
                    // axes.
                    case eDirection.North:     movementOffset = new Vector3(     0, 0,  speed ); break;
                    case eDirection.NorthWest: movementOffset = new Vector3( -speed, 0,  speed ); break;
                    case eDirection.West:      movementOffset = new Vector3( -speed, 0,      0 ); break;
                    case eDirection.SouthWest: movementOffset = new Vector3( -speed, 0, -speed ); break;
                    case eDirection.South:     movementOffset = new Vector3(     0, 0, -speed ); break;
                    case eDirection.SouthEast: movementOffset = new Vector3(  speed, 0, -speed ); break;
                    case eDirection.East:      movementOffset = new Vector3(  speed, 0,      0 ); break;
                    case eDirection.NorthEast: movementOffset = new Vector3(  speed, 0,  speed ); break;
                }
            }

            return movementOffset;
        }
        private eDirection GetDirection( Vector2 input )
        {
            // This is only reached after the dead-zone check, so the input is never zero-length
            // here. Acos gives the angle from stick-up as 0 to pi, and the sign is flipped for
            // leftward input. For example, (1,0) gives pi/2 and (-1,0) gives -pi/2.
            Vector2 normalizedInput = Vector2.Normalize( input );
            float dotProduct = Vector2.Dot( normalizedInput, new Vector2( 0, 1 ) );
            float angle = (float)Math.Acos( dotProduct );
            
            if ( input.X < 0 )
            {
                angle *= -1;
            }

            // This turns the stick angle by the camera's yaw so that up on the stick means away
            // from the camera. At the camera's start yaw of pi, the offset is zero.
            float cameraYawOffsetFromTractorBeamYaw = MathHelper.Pi - GlobalAccess.TheCamera.GetData().Yaw;
            angle += cameraYawOffsetFromTractorBeamYaw;

            eDirection direction = MoreMathHelper.GetDirection( angle );
            
            return direction;
        }
        private void PlaceInSky()
        {
            Vector3 newPosition = _translationDamper.CurrentValue;
            newPosition.Y = Y_RESET_POSITION;
            _translationDamper.CurrentValue = newPosition;
        }
        private void SnapToGrid()
        {
            _translationDamper.TargetValue.X = (int)_translationDamper.TargetValue.X;
            _translationDamper.TargetValue.Z = (int)_translationDamper.TargetValue.Z;
        }
        private void UpdateBeamMatrix( BaseTractorBeam tractorBeam, Vector3 boundingBoxSize )
        {
            Vector3 position = _translationDamper.CurrentValue;
            // Height is the current Y plus FloatingObjectAltitude, then -50 when selecting, or the
            // wobble height plus the carried box's height otherwise. For example, 50 + 0 + 0.1 + 2
            // gives 52.1, and when selecting it gives 0. Only yaw is applied to the beam's
            // rotation.
            position.Y += FloatingObjectAltitude;
            if ( tractorBeam.IsSelecting )
            {
                position.Y += SELECTING_ALTITUE_OFFSET;
            }
            else
            {
                position.Y += _floater.AdditionalAltitude + boundingBoxSize.Y;
            }

            _beamMatrix = Matrix.CreateRotationY( _yaw.CurrentValue );
            _beamMatrix.Translation = position;
        }
        private void UpdateFloatingObjectMatrix( BaseTractorBeam tractorBeam )
        {
            Vector3 position = _translationDamper.CurrentValue;
            // When selecting, only the translation changes, so the previous rotation is kept, and
            // the height is the current Y minus 50 plus the wobble. Otherwise the height also adds
            // FloatingObjectAltitude, and the rotation combines the Floater's wobble with the
            // beam's yaw.
            if ( tractorBeam.IsSelecting )
            {
                position.Y += _floater.AdditionalAltitude - Y_POSITION;
                _floatingObjectMatrix.Translation = position;
            }
            else
            {
                position.Y += SELECTING_ALTITUE_OFFSET + _floater.AdditionalAltitude + FloatingObjectAltitude;
                _floatingObjectMatrix = Matrix.CreateFromYawPitchRoll( _floater.PitchYawRoll.Y + _yaw.CurrentValue, _floater.PitchYawRoll.X, _floater.PitchYawRoll.Z );
                _floatingObjectMatrix.Translation = position;
            }
        }
    }
}
