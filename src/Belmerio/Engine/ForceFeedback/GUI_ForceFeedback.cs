/*
 * Maps three GUI event types to rumble clips and hands the matching clip to the shared manager
 * when an event arrives. Other GUI event types produce no rumble and leave any running clip
 * playing.
 */
using Core;

namespace Belmerio.Engine.ForceFeedback
{
    public class GUI_ForceFeedback : BaseForceFeedback
    {
        /// <summary>
        /// Handles ForceFeedback for GUI events.
        /// </summary>
        /// <param name="forceFeedbackManager">The <see cref="GC_ForceFeedbackManager">GC_ForceFeedbackManager</see> use to manange communication with XNA_Motor.</param>
        public GUI_ForceFeedback(GC_ForceFeedbackManager forceFeedbackManager) : base(forceFeedbackManager)
        {
            // Each Add method registers its key with Dictionary.Add, which throws on a duplicate,
            // so the three enum values used here must stay distinct.
            AddSelectOfficerClip();
            AddMissionStatisticImpactClip();
            AddMinorStatisticImpactClip();
        }

        public void OnEvents(object sender, GUIEventArgs guiEventArgs)
        {
            PlayClipIfExists((int)guiEventArgs.EventType);
        }

        private void AddSelectOfficerClip()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // Two short pulses with the motor weights swapped, left 0.12 and right 0.2, then 0.2
            // and 0.12, each falling to silence by the next keyframe. ComputeFrom at
            // unitBetweenAmount 0.5 between the first two frames gives left 0.06 and right 0.1.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.12f, 0.2f));
            clip.Add(new ForceFeedbackAnimationFrame(0.15f, 0.0f, 0.0f));
            clip.Add(new ForceFeedbackAnimationFrame(0.30f, 0.2f, 0.12f));
            clip.Add(new ForceFeedbackAnimationFrame(0.45f, 0.0f, 0.0f));
            _animationClips.Add((int)eGUIEventType.SelectOfficer, clip);
        }

        private void AddMissionStatisticImpactClip()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // Both statistic clips share the same timing: a fade over 0.25 s, then a cut to zero
            // by 0.30 s. The mission clip drives both motors at 0.40; the minor clip below drives
            // only the right motor, at 0.50.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.40f, 0.40f));
            clip.Add(new ForceFeedbackAnimationFrame(0.25f, 0.10f, 0.10f));
            clip.Add(new ForceFeedbackAnimationFrame(0.30f, 0.0f, 0.0f));
            _animationClips.Add((int)eGUIEventType.MissionStatisticImpact, clip);
        }

        private void AddMinorStatisticImpactClip()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.0f, 0.50f));
            clip.Add(new ForceFeedbackAnimationFrame(0.25f, 0.0f, 0.10f));
            clip.Add(new ForceFeedbackAnimationFrame(0.30f, 0.0f, 0.0f));
            _animationClips.Add((int)eGUIEventType.MinorStatisticImpact, clip);
        }
    }
}
