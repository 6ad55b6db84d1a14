/*
 * Turns raw controller and keyboard state into per-action held flags and one-shot edge flags, and
 * tracks how long the player has gone without input. Each Update first advances the idle timer
 * from the previous frame's flags and then clears every edge flag. Unless the system guide is
 * showing, it then has InputState poll the devices. The buttons, sticks and triggers are mapped
 * onto eInput slots, and each slot is compared with its last value to raise press or release
 * edges. The four bool arrays are shared state indexed by eInput: callers read held state directly
 * and consume edges, which last only until the next Update.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Belmerio.Core;
using Belmerio.Settings;
using Belmerio;

namespace Belmerio.Input
{
    /// <summary>
    /// Registers itself as a game service in its constructor so other code can fetch it through
    /// IInputManagerInterface. It owns one InputState and rebuilds every action flag from it each
    /// frame.
    /// </summary>
    public class GC_InputManager : GameComponent, IInputManagerInterface
    {
        /// <summary>
        /// Seconds without any pressed slot, stick movement, aim or fire before PlayerIsIdle
        /// becomes true; 180 seconds is three minutes.
        /// </summary>
        private const float SECONDS_UNTIL_PLAYER_CONSIDERED_IDLE = 180F;
        /// <summary>
        /// Once the player is idle, input is not checked again until one more second has passed.
        /// </summary>
        private const float SECONDS_UNTIL_TEST_IDLE_PLAYER_FOR_INPUT = SECONDS_UNTIL_PLAYER_CONSIDERED_IDLE + 1F;
        /// <summary>
        /// Thresholds for GUI scrolling on the independent-axes left stick. Horizontal scrolling
        /// needs a deflection above 0.8 and vertical only above 0.4, so sideways scrolling needs a
        /// firmer push.
        /// </summary>
        private const float HORIZONTAL_SCROLL_THRESHOLD = 0.8F;
        private const float VERTICAL_SCROLL_THRESHOLD = 0.4F;

        /// <summary>
        /// Device snapshot that every mapper below reads, so its Update must run before any
        /// mapping.
        /// </summary>
        private readonly InputState _inputState = new InputState();
        /// <summary>
        /// All four arrays are indexed by eInput and sized by eInput.Total. Every enum value
        /// before Length must therefore be a valid index.
        /// </summary>
        private readonly bool[] _isPressedDown = new bool[(int)eInput.Total];
        /// <summary>
        /// Press edge: set on the frame a slot goes from released to pressed. It is cleared by the
        /// next Update, by FlushAll, by Flush, or by the first caller that reads it as true.
        /// </summary>
        private readonly bool[] _wasReleasedThenPressedDown = new bool[(int)eInput.Total];
        /// <summary>
        /// Release edge: set on the frame a slot goes from pressed to released, with the same
        /// lifetime as the press edge.
        /// </summary>
        private readonly bool[] _wasPressedDownThenReleased = new bool[(int)eInput.Total];
        /// <summary>
        /// The pressed value seen at the last edge check, so an edge is raised once per change
        /// rather than on every held frame.
        /// </summary>
        private readonly bool[] _lastPressedDownState = new bool[(int)eInput.Total];

        public GC_InputManager(Game game)
            : base(game)
        {
            game.Services.AddService(typeof(IInputManagerInterface), this);
        }

        //-------------------------------------------------------------------//
        public override void Initialize()
        {
            // Resets all four arrays, so the component starts with nothing held and no pending
            // edges. A key already held at start-up raises a press edge on the first polled frame,
            // because its last state is false.
            for (int i = 0; i < (int)eInput.Total; ++i)
            {
                _isPressedDown[i] = false;
                _wasReleasedThenPressedDown[i] = false;
                _wasPressedDownThenReleased[i] = false;
                _lastPressedDownState[i] = false;
            }
        }

        //-------------------------------------------------------------------//
        public override void Update(GameTime gameTime)
        {
            // Runs before polling, so the idle timer judges the flags and sticks from the previous
            // frame's poll.
            UpdateTimeSinceInput(GUIHelper.GetTimeElapsed(gameTime));

            // Edges from the previous frame are dropped whether or not anyone read them, so each
            // edge is visible for one Update cycle.
            FlushReleasedAndPressedStates();

            // While the guide overlay is visible, held flags and last states are frozen. A button
            // that changed during the overlay therefore raises its edge on the first frame after
            // the overlay closes.
            if (!Guide.IsVisible)
            {
                UpdateStates();
            }
        }

        public bool IsControllerConnected
        {
            get
            {
                return _inputState.IsControllerConnected;
            }
        }

        public Vector2 MovementThumbStick
        {
            get
            {
                return _inputState.MovementThumbStick;
            }
        }

        public Vector2 AimingThumbStick
        {
            get
            {
                return _inputState.AimingThumbStick;
            }
        }

        /// <summary>
        /// Grows by each frame's elapsed time and is reset to 0 by UpdateTimeSinceInput, or by
        /// setting PlayerIsIdle to false.
        /// </summary>
        public float TimeSinceInput { get; private set; }

        public bool PlayerIsIdle
        {
            get
            {
                // With frame-rate profiling on, the player is never reported idle.
                // UpdateTimeSinceInput then never takes its early return and checks input every
                // frame.
                if (SettingsSingleton.Instance.Dev.ProfileFrameRate)
                {
                    return false;
                }

                return (TimeSinceInput >= SECONDS_UNTIL_PLAYER_CONSIDERED_IDLE);
            }

            set
            {
                // Setting true jumps the timer straight to 180. The next Update adds the elapsed
                // time and ignores input until the timer passes 181.
                TimeSinceInput = (value ? SECONDS_UNTIL_PLAYER_CONSIDERED_IDLE : 0F);
            }
        }

        /// <summary>
        /// Held state from the latest poll. It consumes nothing, so any number of callers can read
        /// it.
        /// </summary>
        public bool GetPressedDownState(eInput input)
        {
            return _isPressedDown[(int)input];
        }

        /// <summary>
        /// Consuming read: the first caller in a frame that sees the press gets true and clears it,
        /// so a later caller asking in the same frame gets false. Actions that share a physical
        /// button, such as GUI_Select and RunAndGunJump, have separate slots and are consumed
        /// separately.
        /// </summary>
        public bool WasReleasedThenPressedDown(eInput input)
        {
            if (_wasReleasedThenPressedDown[(int)input])
            {
                _wasReleasedThenPressedDown[(int)input] = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Consuming read of the release edge, working the same way as WasReleasedThenPressedDown.
        /// </summary>
        public bool WasPressedDownThenReleased(eInput input)
        {
            if (_wasPressedDownThenReleased[(int)input])
            {
                _wasPressedDownThenReleased[(int)input] = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Drops pending edges for one action but keeps its held and last state. A button still
        /// held will not raise a new press until it is released and pressed again.
        /// </summary>
        public void Flush(eInput input)
        {
            _wasReleasedThenPressedDown[(int)input] = false;
            _wasPressedDownThenReleased[(int)input] = false;
        }

        /// <summary>
        /// This can be used when menus lose focus and there are extra
        /// mouse events to account for, but it shouldn't replace calls
        /// to Flush(eInput)!
        /// </summary>
        public void FlushAll()
        {
            // Polls first so the last-state array matches the buttons as they are now, then clears
            // the edges that poll produced. A button already down therefore raises no press on the
            // next frame. Unlike Update, this polls even while the guide is visible.
            UpdateStates();

            FlushReleasedAndPressedStates();
        }

        //-------------------------------------------------------------------//
        private void FlushReleasedAndPressedStates()
        {
            for (int i = 0; i < (int)eInput.Total; ++i)
            {
                _wasReleasedThenPressedDown[i] = false;
                _wasPressedDownThenReleased[i] = false;
            }
        }

        //-------------------------------------------------------------------//
        private void UpdateStates()
        {
            _inputState.Update();

            UpdatePushedStatesKeysAndButtons();

            // Edge detection runs after all mappers, so a slot written more than once in a frame
            // is compared only by its final value.
            for (int i = 0; i < (int)eInput.Total; ++i)
            {
                UpdatePressedAndReleased((eInput)i);
            }
        }

        //-------------------------------------------------------------------//
        /// <summary>
        /// Updates the input states for the current inputs being made.
        /// </summary>
        private void UpdatePushedStatesKeysAndButtons()
        {
            KeyboardState keyState = Keyboard.GetState();

            // Several actions share the same button, for example GUI_Select, TractorBeamPaste and
            // RunAndGunJump all come from A. Callers are expected to poll only the actions that fit
            // the current context.
            UpdateGuiInput();

            UpdateTractorBeamInput();

            UpdateEditorInput();

            // While the player is dead, the slots in this block are not written and keep their
            // values from the last frame before death. The GUI, tractor beam, editor and death
            // slots are still updated.
            if (!SettingsSingleton.Instance.Gameplay.PlayerIsDead)
            {
                UpdateMiscellaneous(ref keyState);

                UpdateDisplayBoxInput();

                UpdateCutsceneInput();

                UpdateDebugInput();

                UpdateRunAndGunSubmodeInput();

                UpdateConversationInput();

                UpdateUnitSelectionInput();

                UpdateVisualEffectsInput();
            }

            // Runs last and outside the dead check, so respawn and restart are readable in every
            // state.
            UpdateDeathInput();
        }

        //-------------------------------------------------------------------//
        private void UpdateGuiInput()
        {
            // Scroll slots combine the D-pad with the GUI stick. For example, a stick at Y = 0.5
            // gives GUI_ScrollUp because 0.5 > 0.4, while X = 0.7 gives no horizontal scroll
            // because 0.7 is not above 0.8.
            _isPressedDown[(int)eInput.GUI_ScrollUp] = (_inputState.IsPushingUp) ||
                (_inputState.GuiThumbStick.Y > VERTICAL_SCROLL_THRESHOLD);
            _isPressedDown[(int)eInput.GUI_ScrollDown] = (_inputState.IsPushingDown) ||
                (_inputState.GuiThumbStick.Y < -(VERTICAL_SCROLL_THRESHOLD));
            _isPressedDown[(int)eInput.GUI_ScrollLeft] = (_inputState.IsPushingLeft) ||
                (_inputState.GuiThumbStick.X < -(HORIZONTAL_SCROLL_THRESHOLD));
            _isPressedDown[(int)eInput.GUI_ScrollRight] = (_inputState.IsPushingRight) ||
                (_inputState.GuiThumbStick.X > HORIZONTAL_SCROLL_THRESHOLD);

            // Vertical wins over horizontal. A stick at (0.9, 0.5) first sets both ScrollUp and
            // ScrollRight, then ScrollRight is cleared, so a diagonal scrolls on one axis only.
            if (_isPressedDown[(int)eInput.GUI_ScrollUp] || _isPressedDown[(int)eInput.GUI_ScrollDown])
            {
                _isPressedDown[(int)eInput.GUI_ScrollLeft] = false;
                _isPressedDown[(int)eInput.GUI_ScrollRight] = false;
            }

            // During a horizontal press, GUI_DPadUp and GUI_DPadDown are not updated and keep
            // their previous value. They are not cleared.
            if (!_inputState.HorizontalInput)
            {
                _isPressedDown[(int)eInput.GUI_DPadUp] = _inputState.IsPushingUp;
                _isPressedDown[(int)eInput.GUI_DPadDown] = _inputState.IsPushingDown;
            }
            _isPressedDown[(int)eInput.GUI_DPadLeft] = _inputState.IsPushingLeft;
            _isPressedDown[(int)eInput.GUI_DPadRight] = _inputState.IsPushingRight;
            _isPressedDown[(int)eInput.GUI_Select] = _inputState.IsPushingA;
            _isPressedDown[(int)eInput.GUI_Cancel] = _inputState.IsPushingB;
            _isPressedDown[(int)eInput.GUI_BuyGame] = _inputState.IsPushingY;
        }

        private void UpdateTractorBeamInput()
        {
            // The modifier is held, so the aim trigger keeps the beam selecting while it is down.
            _isPressedDown[(int)eInput.TractorBeamCutModeModifier] = _inputState.IsAiming;
            _isPressedDown[(int)eInput.TractorBeamAccelerate] = _inputState.IsFiring;
            _isPressedDown[(int)eInput.TractorBeamPaste] = _inputState.IsPushingA;
            _isPressedDown[(int)eInput.TractorBeamCut] = _inputState.IsPushingB;
            _isPressedDown[(int)eInput.TractorBeamWiggleModel] = _inputState.IsPushingX;
            _isPressedDown[(int)eInput.TractorBeamCycleThroughStates] = _inputState.IsPushingY;
            // Each bumper sets both a rotation slot and a diameter slot; which action happens
            // depends on which slot the caller polls.
            _isPressedDown[(int)eInput.TractorBeamRotateAnticlockwise] = _inputState.IsPushingLeftBumper;
            _isPressedDown[(int)eInput.TractorBeamRotateClockwise] = _inputState.IsPushingRightBumper;
            _isPressedDown[(int)eInput.TractorBeamDecreaseDiameter] = _inputState.IsPushingLeftBumper;
            _isPressedDown[(int)eInput.TractorBeamIncreaseDiameter] = _inputState.IsPushingRightBumper;
            _isPressedDown[(int)eInput.TractorBeamLower] = _inputState.IsPushingMovementThumbstickIn;
            _isPressedDown[(int)eInput.TractorBeamRaise] = _inputState.IsPushingAimingThumbstickIn;
        }

        private void UpdateEditorInput()
        {
            _isPressedDown[(int)eInput.PerformanceGridPreviousModel] = _inputState.IsPushingLeftBumper;
            _isPressedDown[(int)eInput.PerformanceGridNextModel] = _inputState.IsPushingRightBumper;
            // Uses the same horizontal-press rule as the GUI D-pad: EditorMenuUp and
            // EditorMenuDown keep their previous values while left or right is held.
            if (!_inputState.HorizontalInput)
            {
                _isPressedDown[(int)eInput.EditorMenuUp] = _inputState.IsPushingUp;
                _isPressedDown[(int)eInput.EditorMenuDown] = _inputState.IsPushingDown;
            }
            _isPressedDown[(int)eInput.EditorMenuLeft] = _inputState.IsPushingLeft;
            _isPressedDown[(int)eInput.EditorMenuRight] = _inputState.IsPushingRight;
        }

        private void UpdateMiscellaneous(ref KeyboardState keyboardState)
        {
            // The P key pauses without Ctrl, unlike the keyboard face buttons in InputState, which
            // need Ctrl.
            _isPressedDown[(int)eInput.TogglePauseMenu] = keyboardState.IsKeyDown(Keys.P) ||
                _inputState.IsPushingStart;
            _isPressedDown[(int)eInput.StartGame] = _inputState.IsPushingA ||
                _inputState.IsPushingStart;
        }

        private void UpdateDisplayBoxInput()
        {
            _isPressedDown[(int)eInput.GoToNextDisplayBox] = _inputState.IsPushingB;
            _isPressedDown[(int)eInput.EndConversation] = _inputState.IsPushingB;
        }

        private void UpdateCutsceneInput()
        {
            _isPressedDown[(int)eInput.GoToNextCutScene] = _inputState.IsPushingLeftBumper;
            _isPressedDown[(int)eInput.GoToPreviousCutScene] = _inputState.IsPushingRightBumper;
        }

        private void UpdateDebugInput()
        {
            _isPressedDown[(int)eInput.ToggleDevMenu] = _inputState.IsPushingBack;
        }

        private void UpdateDeathInput()
        {
            _isPressedDown[(int)eInput.DeathRespawnPlayer] = _inputState.IsPushingA;
            _isPressedDown[(int)eInput.DeathRestartChapter] = _inputState.IsPushingY;
        }

        private void UpdateRunAndGunSubmodeInput()
        {
            // While a menu is open none of the run-and-gun slots are written, so they hold their
            // last values until the menu closes.
            if (!SettingsSingleton.Instance.Gameplay.IsInMenu)
            {
                // The chain from the entity manager to the current officer is dereferenced every
                // frame outside menus, so it must be set whenever gameplay input is polled.
                bool isInWater = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.IsInDeepWater();

                if (isInWater)
                {
                    // In deep water all run-and-gun actions are forced off except
                    // RunAndGunPlaceSaveBeacon, which keeps its last value. Weapon swaps and
                    // weapon collection below still work.
                    _isPressedDown[(int)eInput.RunAndGunReload] = false;
                    _isPressedDown[(int)eInput.RunAndGunJump] = false;
                    _isPressedDown[(int)eInput.RunAndGunInteract] = false;
                    _isPressedDown[(int)eInput.RunAndGunSearch] = false;
                    _isPressedDown[(int)eInput.RunAndGunAim] = false;
                    _isPressedDown[(int)eInput.RunAndGunSprint] = false;
                    _isPressedDown[(int)eInput.RunAndGunUseSecondaryWeapon] = false;
                    _isPressedDown[(int)eInput.RunAndGunUseSecondaryWeaponBlind] = false;
                    _isPressedDown[(int)eInput.RunAndGunFireBlind] = false;
                    _isPressedDown[(int)eInput.RunAndGunFire] = false;
                    _isPressedDown[(int)eInput.RunAndGunZoom] = false;
                    _isPressedDown[(int)eInput.RunAndGunKick] = false;
                }
                else
                {
                    _isPressedDown[(int)eInput.RunAndGunReload] = _inputState.IsPushingX;
                    _isPressedDown[(int)eInput.RunAndGunAim] = _inputState.IsAiming;

                    // Clicking the movement stick sprints only while not aiming; with the aim
                    // trigger held, the same click leaves sprint false.
                    _isPressedDown[(int)eInput.RunAndGunSprint] = (!_inputState.IsAiming && _inputState.IsPushingMovementThumbstickIn);

                    // Aiming picks the aimed or the blind variant. At most one of RunAndGunFire
                    // and RunAndGunFireBlind, and one of the two secondary-weapon slots, is true
                    // in a frame, because the other is forced false.
                    if (_inputState.IsAiming)
                    {
                        _isPressedDown[(int)eInput.RunAndGunFire] = _inputState.IsFiring;
                        _isPressedDown[(int)eInput.RunAndGunUseSecondaryWeapon] = _inputState.IsPushingRightBumper;

                        _isPressedDown[(int)eInput.RunAndGunFireBlind] = false;
                        _isPressedDown[(int)eInput.RunAndGunUseSecondaryWeaponBlind] = false;
                    }
                    else
                    {
                        _isPressedDown[(int)eInput.RunAndGunFireBlind] = _inputState.IsFiring;
                        _isPressedDown[(int)eInput.RunAndGunUseSecondaryWeaponBlind] = _inputState.IsPushingRightBumper;

                        _isPressedDown[(int)eInput.RunAndGunFire] = false;
                        _isPressedDown[(int)eInput.RunAndGunUseSecondaryWeapon] = false;
                    }
                    _isPressedDown[(int)eInput.RunAndGunZoom] = _inputState.IsPushingAimingThumbstickIn;
                    _isPressedDown[(int)eInput.RunAndGunKick] = _inputState.IsPushingB;
                    _isPressedDown[(int)eInput.RunAndGunJump] = _inputState.IsPushingA;
                    _isPressedDown[(int)eInput.RunAndGunInteract] = _inputState.IsPushingA;
                    _isPressedDown[(int)eInput.RunAndGunSearch] = _inputState.IsPushingA;
                    _isPressedDown[(int)eInput.RunAndGunPlaceSaveBeacon] = _inputState.IsPushingUp || _inputState.IsPushingDown || _inputState.IsPushingLeft || _inputState.IsPushingRight;
                }

                // These three slots are written both in and out of deep water, and Y drives both
                // swap and collect.
                _isPressedDown[(int)eInput.RunAndGunSwapWeapons] = _inputState.IsPushingY;
                _isPressedDown[(int)eInput.RunAndGunCollectWeapon] = _inputState.IsPushingY;
                _isPressedDown[(int)eInput.RunAndGunSwapToSideArm] = _inputState.IsPushingLeftBumper;
            }
        }

        private void UpdateConversationInput()
        {
            _isPressedDown[(int)eInput.ConversationExit] = _inputState.IsPushingB;
        }

        private void UpdateUnitSelectionInput()
        {
            _isPressedDown[(int)eInput.UnitSelectionPreviousOfficer] = _inputState.IsPushingLeft;
            _isPressedDown[(int)eInput.UnitSelectionNextOfficer] = _inputState.IsPushingRight;
            _isPressedDown[(int)eInput.UnitSelectionConfirmSelection] = _inputState.IsPushingA;
        }

        private void UpdateVisualEffectsInput()
        {
            _isPressedDown[(int)eInput.EditorPreviousVisualEffect] = _inputState.IsPushingLeftBumper;
            _isPressedDown[(int)eInput.EditorNextVisualEffect] = _inputState.IsPushingRightBumper;
        }

        /// <summary>
        /// Seperate the pressed states from a state and define isReleased and
        /// pressedDown functionality.
        /// </summary>
        /// <param name="inputButton"></param>
        private void UpdatePressedAndReleased(eInput inputButton)
        {
            int button = (int)inputButton;
            
            if (StateHasChanged(button))
            {
                // The last state is written only when a change is found, which keeps it equal to
                // the held flag after every check.
                _lastPressedDownState[button] = _isPressedDown[button];

                // Example: a button held on frames 1 to 3 raises a press on frame 1, because true
                // differs from false. Frames 2 and 3 match and do nothing, and frame 4 reads false
                // and raises a release.
                if (_isPressedDown[button])
                {
                    _wasReleasedThenPressedDown[button] = true;
                }
                else
                {
                    _wasPressedDownThenReleased[button] = true;
                }
            }
        }

        private bool StateHasChanged(int button)
        {
            return (_isPressedDown[button] != _lastPressedDownState[button]);
        }

        /// <summary>
        /// Resets the TimeSinceInput to 0 or increments it by the 
        /// given time value based on the input the player is pressing.
        /// </summary>
        /// <param name="timeElapsed">
        /// The time to increment the TimeSinceInput by (only if no input
        /// is available).
        /// </param>
        private void UpdateTimeSinceInput(float timeElapsed)
        {
            // Time is added first, so a frame with input still counts its time before a reset
            // below sets the timer to zero.
            TimeSinceInput += timeElapsed;

            // Once idle, input is ignored until the timer is one second past the threshold. With
            // idle forced on, 180 grows to 180.5 and returns early; only at 181 or more can input
            // reset it.
            if (PlayerIsIdle && (TimeSinceInput < SECONDS_UNTIL_TEST_IDLE_PLAYER_FOR_INPUT))
            {
                return;
            }

            // Any slot left pressed by the previous poll resets the timer.
            foreach (bool button in _isPressedDown)
            {
                if (button)
                {
                    TimeSinceInput = 0F;
                    return;
                }
            }

            // Sticks and triggers are checked directly. The movement stick value is exactly zero
            // inside the 0.01 dead zone, so a resting stick does not count as input.
            if ((_inputState.MovementThumbStick != Vector2.Zero) ||
                (_inputState.AimingThumbStick != Vector2.Zero) ||
                _inputState.IsAiming || _inputState.IsFiring)
            {
                TimeSinceInput = 0F;
            }
        }
    }
}
