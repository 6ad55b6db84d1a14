/*
 * Drives the gamepad rumble motors from short keyframed clips. The constructor builds one handler
 * per event family and passes this manager, so each handler can call PlayAnimationClip. Initialize
 * then subscribes those handlers to the static event lists, so events raised before Initialize
 * reach no handler. Only one clip is held at a time. Each Update advances it and writes its
 * current left and right motor values to the player's gamepad, or sets both motors to zero when it
 * is not playing.
 */
using Core;
using Belmerio.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Belmerio.Engine.ForceFeedback
{
    public class GC_ForceFeedbackManager : GameComponent
    {
        private readonly GUI_ForceFeedback _guiForceFeedback;
        private readonly InteractForceFeedback _interactForceFeedback;
        private readonly KineticEnergyForceFeedback _kineticEnergyForceFeedback;
        private readonly MenuForceFeedback _menuForceFeedback;
        private readonly WeaponForceFeedback _weaponForceFeedback;
        private readonly TractorBeamForceFeedback _tractorBeamForceFeedback;

        /// <summary>
        /// Starts as an empty clip so that Update has a non-null clip to query before any event has
        /// played one.
        /// </summary>
        private NodeAnimationClip<ForceFeedbackAnimationFrame> _currentAnimationClip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();

        public GC_ForceFeedbackManager(Game game) : base(game)
        {
            _guiForceFeedback = new GUI_ForceFeedback(this);
            _interactForceFeedback = new InteractForceFeedback(this);
            _kineticEnergyForceFeedback = new KineticEnergyForceFeedback(this);
            _menuForceFeedback = new MenuForceFeedback(this);
            _weaponForceFeedback = new WeaponForceFeedback(this);
            _tractorBeamForceFeedback = new TractorBeamForceFeedback(this);
        }

        public override void Initialize()
        {
            AddEventHandlers();
        }

        public override void Update(GameTime gameTime)
        {
            if (_currentAnimationClip.IsPlaying)
            {
                _currentAnimationClip.Update(GUIHelper.GetTimeElapsed(gameTime));
                ForceFeedbackAnimationFrame forceFeedbackFrame = _currentAnimationClip.GetCurrent();
                // GetCurrent is read after Update so the motors reflect this frame's advanced
                // position.
                GamePad.SetVibration(GlobalAccess.ThePlayerIndex, forceFeedbackFrame.UnitLeftMotor, forceFeedbackFrame.UnitRightMotor);
            }
            else
            {
                // This is written on every idle update, and it is what stops the motors after a
                // clip ends or before any clip has started.
                GamePad.SetVibration(GlobalAccess.ThePlayerIndex, 0.0f, 0.0f);
            }
        }

        public void PlayAnimationClip(NodeAnimationClip<ForceFeedbackAnimationFrame> animationClip)
        {
            // A new request replaces whatever clip was running and cuts it off part-way. The clip
            // passed in is the same instance kept in the handler's table, so it is reused across
            // plays, and RewindToStart is called before Play on every request.
            _currentAnimationClip = animationClip;
            _currentAnimationClip.RewindToStart();
            _currentAnimationClip.Play();
        }

        private void AddEventHandlers()
        {
            GUIEvents.Handlers += _guiForceFeedback.OnEvents;
            InteractEvents.Handlers += _interactForceFeedback.OnEvents;
            KineticEnergyEvents.Handlers += _kineticEnergyForceFeedback.OnEvents;
            MenuEvents.Handlers += _menuForceFeedback.OnEvents;
            WeaponEvents.Handlers += _weaponForceFeedback.OnEvents;
            TractorBeamEvents.Handlers += _tractorBeamForceFeedback.OnEvents;
        }
    }
}
