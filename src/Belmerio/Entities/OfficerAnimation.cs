/*
 * Driven once per frame by Update, which advances the footstep timer before choosing the clip, so
 * both read the officer's state at the same moment. The chosen clip name is kept even when there
 * is no animation player. When there is a player, StartClip is called every frame with whichever
 * clip by that name the skinning data holds.
 */
namespace Belmerio.Entities
{
    using Belmerio.Core;
    using Belmerio.Engine.Graphics;

    /// <summary>
    /// Picks the officer's animation clip from what it is doing (clips the model does not carry
    /// are skipped, leaving the previous one playing) and posts a footstep at each step while it
    /// moves on the ground; steps come quicker with speed, at most one per
    /// MINIMUM_INTERVAL_BETWEEN_FOOTSTEPS when sprinting.
    /// </summary>
    public class OfficerAnimation
    {
        /// <summary>
        /// Seconds between footsteps at sprinting speed.
        /// </summary>
        public const float MINIMUM_INTERVAL_BETWEEN_FOOTSTEPS = 0.3f;
        /// <summary>
        /// Keys looked up in the model's animation clips; a name the model lacks is never started.
        /// </summary>
        public const string IDLE_CLIP = "Idle";
        public const string RUN_CLIP = "Run";
        public const string SPRINT_CLIP = "Sprint";
        public const string AIM_CLIP = "Aim";
        public const string RELOAD_CLIP = "Reload";
        public const string THROW_CLIP = "Throw";
        public const string KICK_CLIP = "Kick";
        public const string JUMP_CLIP = "Jump";
        public const string DEATH_CLIP = "Death";
        /// <summary>
        /// Slower than this counts as standing.
        /// </summary>
        const float MINIMUM_MOVING_SPEED = 0.5f;

        readonly Officer _officer;
        readonly KineticEnergyEventArgs _kineticEnergyEventArgs = new KineticEnergyEventArgs();
        /// <summary>
        /// Counts down only while the officer moves on the ground; standing, airborne or dead, it
        /// keeps its remainder, so stepping resumes where it paused.
        /// </summary>
        float _timeUntilFootstep;

        public OfficerAnimation(Officer officer)
        {
            _officer = officer;
        }

        /// <summary>
        /// Set on every Update, even without an animation player, so callers can read the chosen
        /// clip name.
        /// </summary>
        public string CurrentClipName { get; private set; }

        public void Update(float timeElapsed, AnimationPlayer animationPlayer, SkinningData skinningData)
        {
            UpdateFootsteps(timeElapsed);

            CurrentClipName = ChooseClipName();
            // With no player only the name is tracked, and skinningData is not read, so it may be
            // null in that case.
            if (animationPlayer == null)
                return;

            AnimationClip clip;
            // A name missing from the model leaves whatever the player was already playing.
            if (skinningData.AnimationClips.TryGetValue(CurrentClipName, out clip))
                animationPlayer.StartClip(clip, AnimationPlaybackStyle.Loop, 0, 0);
        }

        void UpdateFootsteps(float timeElapsed)
        {
            float speed = _officer.LocomotionSpeed;
            // No steps while dead, at or below the moving threshold, or without ground under the
            // officer.
            if (!_officer.IsAlive || speed <= MINIMUM_MOVING_SPEED || !_officer.HasSupport())
                return;

            _timeUntilFootstep -= timeElapsed;
            if (_timeUntilFootstep > 0)
                return;
            // The interval scales inversely with speed: at sprint speed it is 0.3 s, at half
            // sprint speed 0.6 s. Speed is above 0.5 here, so the divisor is never zero.
            _timeUntilFootstep = MINIMUM_INTERVAL_BETWEEN_FOOTSTEPS * OfficerLocomotion.SPRINT_METERS_PER_SECOND / speed;

            var feet = _officer.Position;
            // The event sits one radius below the centre, at the feet.
            feet.Y -= _officer.Radius;
            // The same args object serves every footstep, so each field is set again before each
            // post; the substance is always gravel, whatever lies underneath.
            _kineticEnergyEventArgs.Setup(eKineticEnergyEventType.Footstep, feet, _officer.CurrentVelocity, speed);
            _kineticEnergyEventArgs.Substance = eSubstance.Gravel;
            _kineticEnergyEventArgs.BaseEntityAttachedTo = _officer;
            KineticEnergyEvents.Post(_officer, _kineticEnergyEventArgs);
        }

        /// <summary>
        /// Priority order is death, airborne, kick, throw or mine drop, reload, aim, sprint, run,
        /// then idle, and the first match wins; for example, aiming while reloading plays Reload.
        /// </summary>
        string ChooseClipName()
        {
            var actionQueue = _officer.ActionQueue;
            if (!_officer.IsAlive)
                return DEATH_CLIP;
            if (!_officer.HasSupport())
                return JUMP_CLIP;
            if (actionQueue.Contains(eOfficerActionType.Kick))
                return KICK_CLIP;
            if (actionQueue.Contains(eOfficerActionType.ThrowGrenade) || actionQueue.Contains(eOfficerActionType.DropLandMine))
                return THROW_CLIP;
            if (_officer.IsReloading())
                return RELOAD_CLIP;
            if (_officer.IsAiming())
                return AIM_CLIP;
            if (_officer.IsSprinting())
                return SPRINT_CLIP;
            if (_officer.LocomotionSpeed > MINIMUM_MOVING_SPEED)
                return RUN_CLIP;
            return IDLE_CLIP;
        }
    }
}
