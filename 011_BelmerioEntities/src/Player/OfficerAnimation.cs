namespace Belmerio.Entities
{
    using Belmerio.Core;
    using Belmerio.Engine.Graphics;

    /// <summary>
    /// Picks the officer's animation clip from what it is doing. Clips the model does not carry
    /// are skipped, leaving the previous one playing.
    /// </summary>
    public class OfficerAnimation
    {
        /// <summary>
        /// Seconds between footsteps at full running speed.
        /// </summary>
        public const float MINIMUM_INTERVAL_BETWEEN_FOOTSTEPS = 0.3f;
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

        public OfficerAnimation(Officer officer)
        {
            _officer = officer;
        }

        public string CurrentClipName { get; private set; }

        public void Update(AnimationPlayer animationPlayer, SkinningData skinningData)
        {
            CurrentClipName = ChooseClipName();
            if (animationPlayer == null)
                return;

            AnimationClip clip;
            if (skinningData.AnimationClips.TryGetValue(CurrentClipName, out clip))
                animationPlayer.StartClip(clip, AnimationPlaybackStyle.Loop, 0, 0);
        }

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
