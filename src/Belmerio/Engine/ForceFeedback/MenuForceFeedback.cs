/*
 * Supplies short menu rumble clips and plays the one keyed by a menu event's type through the
 * shared manager. The dictionary is declared in the base class, but each handler instance owns its
 * own, so int keys here cannot clash with those of other event families.
 */
using Core;

namespace Belmerio.Engine.ForceFeedback
{
    /// <summary>
    /// Handles ForceFeedback for all aspects of a menu interface.
    /// </summary>
    public class MenuForceFeedback : BaseForceFeedback
    {
        /// <summary>
        /// Handles ForceFeedback for all aspects of a menu interface.
        /// </summary>
        /// <param name="forceFeedbackManager">The <see cref="GC_ForceFeedbackManager">GC_ForceFeedbackManager</see> use to manange communication with XNA_Motor.</param>
        public MenuForceFeedback(GC_ForceFeedbackManager forceFeedbackManager) : base(forceFeedbackManager)
        {
            AddNavigateClip();
            AddPressClip();
            AddCancelClip();
        }

        public void OnEvents(object sender, MenuEventArgs menuEventArgs)
        {
            // A menu event whose type has no clip does not interrupt a clip that is already
            // playing.
            PlayClipIfExists((int)menuEventArgs.Type);
        }

        private void AddNavigateClip()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // Navigate is the only menu clip that uses both motors, and it runs 0.18 s.
            // ComputeFrom at halfway gives left 0.075 and right 0.125.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.15f, 0.25f));
            clip.Add(new ForceFeedbackAnimationFrame(0.18f, 0.0f, 0.0f));
            _animationClips.Add((int)eMenuEventType.Navigate, clip);
        }

        private void AddPressClip()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // Press and cancel differ only in right-motor strength, 0.4 against 0.35, over the
            // same 0.14 s fade to zero.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.0f, 0.4f));
            clip.Add(new ForceFeedbackAnimationFrame(0.14f, 0.0f, 0.0f));
            _animationClips.Add((int)eMenuEventType.Press, clip);
        }

        private void AddCancelClip()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.0f, 0.35f));
            clip.Add(new ForceFeedbackAnimationFrame(0.14f, 0.0f, 0.0f));
            _animationClips.Add((int)eMenuEventType.Cancel, clip);
        }
    }
}
