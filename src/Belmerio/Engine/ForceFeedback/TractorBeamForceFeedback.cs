/*
 * Builds the rumble clips for tractor beam actions and plays the one matching a tractor beam
 * event's type through the shared manager. The manager holds a single current clip and rewinds it
 * on each play, so rapid events such as repeated rotation restart the rumble each time instead of
 * layering it. Unlisted types leave whatever is already playing untouched.
 */
using Core;

namespace Belmerio.Engine.ForceFeedback
{
    public class TractorBeamForceFeedback : BaseForceFeedback
    {
        /// <summary>
        /// Handles ForceFeedback for tractor beam events.
        /// </summary>
        /// <param name="forceFeedbackManager">The <see cref="GC_ForceFeedbackManager">GC_ForceFeedbackManager</see> use to manange communication with XNA_Motor.</param>
        public TractorBeamForceFeedback(GC_ForceFeedbackManager forceFeedbackManager) : base(forceFeedbackManager)
        {
            // Each Add method registers its own enum value with Dictionary.Add, so giving two of
            // them the same key would throw during construction.
            AddCutClip();
            AddPasteClip();
            AddRotateClockwiseClip();
            AddRotateAnticlockwiseClip();
            AddChangeCategoryClip();
            AddChangeModelClip();
            AddMenuNavigateClip();
        }

        public void OnEvents(object sender, TractorBeamEventArgs tractorBeamEventArgs)
        {
            PlayClipIfExists((int)tractorBeamEventArgs.Type);
        }

        private void AddCutClip()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // Cut and paste end at 0.18 s with the left motor still turning, at 0.15 and 0.2. For
            // cut, ComputeFrom at halfway gives left 0.15 and right 0.175.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.15f, 0.35f));
            clip.Add(new ForceFeedbackAnimationFrame(0.18f, 0.15f, 0.0f));
            _animationClips.Add((int)eTractorBeamEventType.CutModel, clip);
        }

        private void AddPasteClip()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.25f, 0.2f));
            clip.Add(new ForceFeedbackAnimationFrame(0.18f, 0.2f, 0.0f));
            _animationClips.Add((int)eTractorBeamEventType.PasteModel, clip);
        }

        private void AddRotateClockwiseClip()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // Both rotation directions use identical clips under separate keys, so editing one
            // leaves the other unchanged.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.0f, 0.25f));
            clip.Add(new ForceFeedbackAnimationFrame(0.15f, 0.0f, 0.0f));
            _animationClips.Add((int)eTractorBeamEventType.RotateClockwise, clip);
        }

        private void AddRotateAnticlockwiseClip()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.0f, 0.25f));
            clip.Add(new ForceFeedbackAnimationFrame(0.15f, 0.0f, 0.0f));
            _animationClips.Add((int)eTractorBeamEventType.RotateAnticlockwise, clip);
        }

        private void AddChangeCategoryClip()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // Category and model changes share the same 0.35 right-motor fade over 0.15 s.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.0f, 0.35f));
            clip.Add(new ForceFeedbackAnimationFrame(0.15f, 0.0f, 0.0f));
            _animationClips.Add((int)eTractorBeamEventType.ChangeCategory, clip);
        }

        private void AddChangeModelClip()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.0f, 0.35f));
            clip.Add(new ForceFeedbackAnimationFrame(0.15f, 0.0f, 0.0f));
            _animationClips.Add((int)eTractorBeamEventType.ChangeModel, clip);
        }

        private void AddMenuNavigateClip()
        {
            var clip = new NodeAnimationClip<ForceFeedbackAnimationFrame>();
            // This is the weakest and shortest clip here: the right motor at 0.15 fades to zero in
            // 0.10 s, and ComputeFrom at halfway gives 0.075.
            clip.Add(new ForceFeedbackAnimationFrame(0.0f, 0.0f, 0.15f));
            clip.Add(new ForceFeedbackAnimationFrame(0.10f, 0.0f, 0.0f));
            _animationClips.Add((int)eTractorBeamEventType.MenuNavigate, clip);
        }
    }
}
