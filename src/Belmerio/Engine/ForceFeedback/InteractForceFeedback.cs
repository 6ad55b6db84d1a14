/*
 * Builds rumble clips for pickup and search interactions and plays the one keyed by an interact
 * event's type through the shared manager. Event types without an entry are ignored.
 */
using Core;

namespace Belmerio.Engine.ForceFeedback
{
    public class InteractForceFeedback : BaseForceFeedback
    {
        public InteractForceFeedback(GC_ForceFeedbackManager forceFeedbackManager) : base(forceFeedbackManager)
        {
            AddPickupAmmoClip();
            AddPickupWeaponClip();
            AddSearchClip();
        }

        public void OnEvents(object sender, InteractEventArgs interactEventArgs)
        {
            PlayClipIfExists((int)interactEventArgs.EventType);
        }

        private void AddPickupAmmoClip()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.0f, 0.33f));
            clip.Add(new ForceFeedbackAnimationFrame(0.30f, 0.0f, 0.0f));
            _animationClips.Add((int)eInteractEventType.PickupAmmo, clip);
        }

        private void AddPickupWeaponClip()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // Crossfades from the right motor at 0.34 to the left motor at 0.20 over 0.30 s.
            // ComputeFrom at halfway gives left 0.10 and right 0.17.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.0f, 0.34f));
            clip.Add(new ForceFeedbackAnimationFrame(0.30f, 0.20f, 0.0f));
            _animationClips.Add((int)eInteractEventType.PickupWeapon, clip);
        }

        private void AddSearchClip()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // Alternates right and left pulses at 0, 0.15, 0.30 and 0.40 s. The last keyframe
            // leaves the left motor at 0.1 rather than zero.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.0f, 0.25f));
            clip.Add(new ForceFeedbackAnimationFrame(0.15f, 0.1f, 0.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.30f, 0.0f, 0.25f));
            clip.Add(new ForceFeedbackAnimationFrame(0.40f, 0.1f, 0.0f));
            // The key is SearchStarted, so only the start of a search rumbles.
            _animationClips.Add((int)eInteractEventType.SearchStarted, clip);
        }
    }
}
