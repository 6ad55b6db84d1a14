/*
 * Holds the rumble clips for explosions and for melee or kick impacts, keyed by the int value of
 * the kinetic-energy event type. When an event arrives, the matching clip is started through the
 * shared manager. The table is filled once in the constructor, so the set of types that can rumble
 * is fixed after construction. An unlisted type does nothing and leaves any playing clip
 * untouched, while a listed type replaces it.
 */
using System;
using Core;
using Belmerio.Core;

namespace Belmerio.Engine.ForceFeedback
{
    /// <summary>
    /// Handles ForceFeedback for <see cref="KineticEnergyEventArgs">KineticEnergyEvents</see>.
    /// </summary>
    public class KineticEnergyForceFeedback : BaseForceFeedback
    {
        public KineticEnergyForceFeedback(GC_ForceFeedbackManager forceFeedbackManager) : base(forceFeedbackManager)
        {
            AddGrenadeLauncherRoundExplosion();
            AddHandGrenadeExplosion();
            AddLandMineExplosion();
            AddRocketLauncherRoundExplosion();
            AddImpactFromUrchinMelee();
            AddImpactFromEchinodMelee();
            AddImpactFromKickHit();
        }

        public void OnEvents(Object sender, KineticEnergyEventArgs kineticEnergyEventArgs)
        {
            // This event exposes its kind as Type, not EventType as the interact and GUI arguments
            // do. The int cast must yield the same enum values used as keys below.
            PlayClipIfExists((int)kineticEnergyEventArgs.Type);
        }

        private void AddGrenadeLauncherRoundExplosion()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // Both grenade clips start at full power on both motors and end with the left motor
            // still at 1.0. The motors return to zero only when the clip stops playing and the
            // manager's Update takes its zero branch. ComputeFrom at halfway gives left 1.0 and
            // right 0.5.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 1.0f, 1.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.10f, 1.0f, 0.0f)); 
            _animationClips.Add((int)eKineticEnergyEventType.GrenadeLauncherRoundExplosion, clip);
        }

        private void AddHandGrenadeExplosion()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 1.0f, 1.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.10f, 1.0f, 0.0f)); 
            _animationClips.Add((int)eKineticEnergyEventType.HandGrenadeExplosion, clip);
        }

        private void AddLandMineExplosion()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // The land mine and rocket clips run 0.12 s and keep 0.2 on the right motor at the
            // end. ComputeFrom at halfway gives right 0.6.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 1.0f, 1.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.12f, 1.0f, 0.2f)); 
            _animationClips.Add((int)eKineticEnergyEventType.LandMineExplosion, clip);
        }

        private void AddRocketLauncherRoundExplosion()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 1.0f, 1.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.12f, 1.0f, 0.2f)); 
            _animationClips.Add((int)eKineticEnergyEventType.RocketLauncherRoundExplosion, clip);
        }

        private void AddImpactFromUrchinMelee()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // The melee clips decay to half their starting strength over 0.25 s rather than to
            // zero: this one goes from 0.6/0.4 to 0.3/0.2, and the next from 1.0/0.5 to 0.5/0.25.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.6f, 0.4f));
            clip.Add(new ForceFeedbackAnimationFrame(0.25f, 0.3f, 0.2f));
            _animationClips.Add((int)eKineticEnergyEventType.ImpactFromUrchinMelee, clip);
        }

        private void AddImpactFromEchinodMelee()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 1.0f, 0.5f));
            clip.Add(new ForceFeedbackAnimationFrame(0.25f, 0.5f, 0.25f));
            _animationClips.Add((int)eKineticEnergyEventType.ImpactFromEchinodMelee, clip);
        }

        private void AddImpactFromKickHit()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // The kick clip uses only the left motor, falling from 1.0 to 0.5.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 1.0f, 0.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.25f, 0.5f, 0.0f));
            _animationClips.Add((int)eKineticEnergyEventType.ImpactFromKickHit, clip);
        }
    }
}
