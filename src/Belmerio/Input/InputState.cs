/*
 * Polls the keyboard and one gamepad on each Update and stores the results in public fields that
 * GC_InputManager reads. Update takes one keyboard snapshot and two gamepad snapshots of the same
 * player, one with a circular and one with an independent-axes stick dead zone. It then runs its
 * helpers in a fixed order, with the keyboard modifiers first, because face buttons and bumpers
 * count their keyboard keys only while Ctrl is held. The controller layout setting can swap
 * bumpers, stick roles, stick clicks and triggers. The sticks are then reshaped by an extra dead
 * zone and power curves.
 */
using System;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Belmerio.Core;
using Belmerio.Settings;
using Belmerio;

namespace Belmerio.Input
{
    /// <summary>
    /// A per-frame snapshot whose fields are overwritten on every Update and keep no history; edge
    /// detection is done by GC_InputManager.
    /// </summary>
    internal class InputState
    {
        /*
        * Buttons
        */
        public bool IsControllerConnected;
        public bool IsPushingCtrl;
        public bool IsPushingAlt;

        public bool IsPushingA;
        public bool IsPushingB;
        public bool IsPushingX;
        public bool IsPushingY;
        public bool IsPushingLeftBumper;
        public bool IsPushingRightBumper;

        /*
        * Thumb Sticks
        */
        private static float LEFT_TRIGGER_THRESHHOLD = 0.4F;
        /// <summary>
        /// Analog triggers must exceed these to count: left above 0.4, right above 0.8. The
        /// threshold belongs to the physical trigger, so in a swapped layout aiming needs the
        /// firmer 0.8 pull.
        /// </summary>
        private static float RIGHT_TRIGGER_THRESHHOLD = 0.8F;
        /// <summary>
        /// Stick magnitudes at or below 0.01 become zero, on top of the dead zone the gamepad read
        /// already applies.
        /// </summary>
        private static float ADDITIONAL_DEADZONE = 0.01F;
        private static float AIM_MINIMUM_INPUT_FACTOR = 0.02f;

        /// <summary>
        /// Exponent passed to ComputePowerCurvedValue: 2 for movement, 3 for aiming.
        /// </summary>
        private float _movementPowerCurve = 2f;
        public Vector2 GuiThumbStick;
        public Vector2 MovementThumbStick;
        private float _aimingPowerCurve = 3f;
        public Vector2 AimingThumbStick;
        /// <summary>
        /// Applied to each curved aiming magnitude, built from 0, 1, AIM_MINIMUM_INPUT_FACTOR
        /// (0.02) and 1.
        /// </summary>
        private readonly Remapper _aimingUnitRemapper = new Remapper(0f, 1f, AIM_MINIMUM_INPUT_FACTOR, 1f);
        public bool IsPushingMovementThumbstickIn;
        public bool IsPushingAimingThumbstickIn;
        public bool IsAiming;
        public bool IsFiring;

        /*
        * D-Pad
        */
        public bool IsPushingUp;
        public bool IsPushingDown;
        public bool IsPushingLeft;
        public bool IsPushingRight;
        public bool HorizontalInput;

        /*
        * Miscellaneous
        */
        public bool IsPushingBack;
        public bool IsPushingStart;

        public void Update()
        {
            KeyboardState keyState = Keyboard.GetState();
            // The circular read supplies buttons, triggers, D-pad and normal movement. The
            // independent-axes read supplies the GUI stick, aiming and editor movement.
            GamePadState gamePadStateCircular = GamePad.GetState(GlobalAccess.ThePlayerIndex, GamePadDeadZone.Circular);
            GamePadState gamePadStateIndependent = GamePad.GetState(GlobalAccess.ThePlayerIndex, GamePadDeadZone.IndependentAxes);

            IsControllerConnected = gamePadStateCircular.IsConnected;

            // Must run before the face buttons and bumpers, which read IsPushingCtrl.
            UpdateKeyboard(ref keyState);
            UpdateFaceButtons(ref keyState, ref gamePadStateCircular);
            UpdateBumpers(ref keyState, ref gamePadStateCircular);
            UpdateThumbsticks(ref keyState, ref gamePadStateCircular, ref gamePadStateIndependent);
            UpdateTriggers(ref gamePadStateCircular);
            UpdateDPad(ref keyState, ref gamePadStateCircular);
            UpdateMiscellaneous(ref keyState, ref gamePadStateCircular);
        }

        private void UpdateMiscellaneous(ref KeyboardState keyboardState, ref GamePadState gamePadState)
        {
            IsPushingBack = keyboardState.IsKeyDown(Keys.Escape) || (ButtonState.Pressed == gamePadState.Buttons.Back);
            IsPushingStart = (ButtonState.Pressed == gamePadState.Buttons.Start);
        }

        private void UpdateKeyboard(ref KeyboardState keyState)
        {
            IsPushingCtrl = keyState.IsKeyDown(Keys.LeftControl) || keyState.IsKeyDown(Keys.RightControl);
            IsPushingAlt = keyState.IsKeyDown(Keys.LeftAlt) || keyState.IsKeyDown(Keys.RightAlt);
        }

        private void UpdateFaceButtons(ref KeyboardState keyState, ref GamePadState gamePadState)
        {
            // The keyboard stands in for a face button only with Ctrl held: Ctrl+A counts as A,
            // but a bare A does not.
            IsPushingA = (IsPushingCtrl && keyState.IsKeyDown(Keys.A)) || ButtonState.Pressed == gamePadState.Buttons.A;
            IsPushingB = (IsPushingCtrl && keyState.IsKeyDown(Keys.B))|| ButtonState.Pressed == gamePadState.Buttons.B;
            IsPushingX = (IsPushingCtrl && keyState.IsKeyDown(Keys.X)) || ButtonState.Pressed == gamePadState.Buttons.X;
            IsPushingY = (IsPushingCtrl && keyState.IsKeyDown(Keys.Y)) || ButtonState.Pressed == gamePadState.Buttons.Y;
        }

        private void UpdateBumpers(ref KeyboardState keyState, ref GamePadState gamePadState)
        {
            bool leftBumper = (ButtonState.Pressed == gamePadState.Buttons.LeftShoulder);
            bool rightBumper = (ButtonState.Pressed == gamePadState.Buttons.RightShoulder);

            // Only Southpaw swaps the bumpers. The swap is applied to the pad before the
            // Ctrl+Shift and Ctrl+L/R keys are added, so the keyboard bumpers never swap.
            if (SettingsSingleton.Instance.Gameplay.ControllerLayout == eControllerLayout.Southpaw)
            {
                Swap(ref leftBumper, ref rightBumper);
            }

            IsPushingLeftBumper = (IsPushingCtrl && keyState.IsKeyDown(Keys.LeftShift)) || (IsPushingCtrl && keyState.IsKeyDown(Keys.L)) || leftBumper;
            IsPushingRightBumper = (IsPushingCtrl && keyState.IsKeyDown(Keys.RightShift)) || (IsPushingCtrl && keyState.IsKeyDown(Keys.R)) || rightBumper;
        }

        private void UpdateThumbsticks(ref KeyboardState keyState, ref GamePadState gamePadStateCircular, ref GamePadState gamePadStateIndependent)
        {
            IsPushingMovementThumbstickIn = (ButtonState.Pressed == gamePadStateCircular.Buttons.LeftStick);
            IsPushingAimingThumbstickIn = (ButtonState.Pressed == gamePadStateCircular.Buttons.RightStick);

            // The GUI stick is always the physical left stick, whatever the layout.
            GuiThumbStick = gamePadStateIndependent.ThumbSticks.Left;

            // Any layout other than Default swaps the stick roles and their clicks, so movement
            // comes from the right stick and aiming from the left.
            if (SettingsSingleton.Instance.Gameplay.ControllerLayout == eControllerLayout.Default)
            {
                MovementThumbStick = gamePadStateCircular.ThumbSticks.Left;
                AimingThumbStick = gamePadStateIndependent.ThumbSticks.Right;
            }
            else
            {
                MovementThumbStick = gamePadStateCircular.ThumbSticks.Right;
                AimingThumbStick = gamePadStateIndependent.ThumbSticks.Left;

                Swap(ref IsPushingMovementThumbstickIn, ref IsPushingAimingThumbstickIn);
            }

            // In the editor, movement uses the independent-axes read of the same stick, so each
            // axis is dead-zoned separately.
            if (Context.Current == eContext.EDITOR)
            {
                if (SettingsSingleton.Instance.Gameplay.ControllerLayout == eControllerLayout.Default)
                {
                    MovementThumbStick = gamePadStateIndependent.ThumbSticks.Left;
                }
                else
                {
                    MovementThumbStick = gamePadStateIndependent.ThumbSticks.Right;
                }
            }

            MovementThumbStick = ComputeMovementThumbstick(MovementThumbStick);
            AimingThumbStick = ComputeAimingThumbstick(AimingThumbStick);
        }

        private void UpdateTriggers(ref GamePadState gamePadState)
        {
            if (SettingsSingleton.Instance.Gameplay.ControllerLayout == eControllerLayout.Default)
            {
                IsAiming = gamePadState.Triggers.Left > LEFT_TRIGGER_THRESHHOLD;
                IsFiring = gamePadState.Triggers.Right > RIGHT_TRIGGER_THRESHHOLD;
            }
            else
            {
                IsAiming = gamePadState.Triggers.Right > RIGHT_TRIGGER_THRESHHOLD;
                IsFiring = gamePadState.Triggers.Left > LEFT_TRIGGER_THRESHHOLD;
            }
        }

        private void UpdateDPad(ref KeyboardState keyState, ref GamePadState gamePadState)
        {
            IsPushingUp = keyState.IsKeyDown(Keys.Up) || (ButtonState.Pressed == gamePadState.DPad.Up);
            IsPushingDown = keyState.IsKeyDown(Keys.Down) || (ButtonState.Pressed == gamePadState.DPad.Down);
            IsPushingLeft = keyState.IsKeyDown(Keys.Left) || (ButtonState.Pressed == gamePadState.DPad.Left);
            IsPushingRight = keyState.IsKeyDown(Keys.Right) || (ButtonState.Pressed == gamePadState.DPad.Right);
            // Only left and right count. GC_InputManager uses this to keep up and down menu slots
            // unchanged during a sideways press.
            HorizontalInput = (IsPushingLeft || IsPushingRight);
        }
        
        /*
        * Thumbstick Computations
        */
        private Vector2 ComputeMovementThumbstick(Vector2 thumbStick)
        {
            float length = thumbStick.Length();

            // Example: a stick of length 0.008 returns zero, while a stick of length 1.2 is first
            // scaled to length 1.
            if (!IsBeyondDeadzone(length))
            {
                return Vector2.Zero;
            }
            else
            {
                if (length > 1F)
                {
                    thumbStick.Normalize();
                }

                float lengthAfterNormalization = thumbStick.Length();
                float powerCurvedLength = MoreMathHelper.ComputePowerCurvedValue(lengthAfterNormalization, _movementPowerCurve);

                // Scales the stick by its curved length, so the direction stays the same and only
                // the magnitude is reshaped.
                Vector2 result = thumbStick * powerCurvedLength;

                return result;
            }
        }

        private static bool IsBeyondDeadzone(float length)
        {
            return length > ADDITIONAL_DEADZONE;
        }

        private Vector2 ComputeAimingThumbstick(Vector2 thumbStick)
        {
            // Each axis is shaped on its own, unlike movement, which works on the whole vector
            // length.
            thumbStick.X = ComputeAimingAxisValue(thumbStick.X);
            thumbStick.Y = ComputeAimingAxisValue(thumbStick.Y);

            return thumbStick;
        }

        private float ComputeAimingAxisValue(float value)
        {
            MoreMathHelper.ClampToSignedUnitRange(ref value);

            float magnitude = Math.Abs(value);

            // Per-axis dead zone: 0.005 becomes 0, while -0.5 has its magnitude curved and
            // remapped and then gets its minus sign back.
            if (magnitude > ADDITIONAL_DEADZONE)
            {
                magnitude = MoreMathHelper.ComputePowerCurvedValue(magnitude, _aimingPowerCurve);
                magnitude = _aimingUnitRemapper.Map(magnitude);

                if (value > 0F)
                {
                    return magnitude;
                }

                return -magnitude;
            }
            else
            {
                return 0F;
            }
        }

        private static void Swap(ref bool first, ref bool second)
        {
            bool temp = first;
            first = second;
            second = temp;
        }
    }
}
