using System.Collections.Generic;
using Core;

namespace Belmerio.Engine.ForceFeedback
{
    public class BaseForceFeedback
    {
        /// <summary>
        /// Every handler built by the manager passes the manager itself, so all handlers play
        /// through the one manager.
        /// </summary>
        private readonly GC_ForceFeedbackManager _forceFeedbackManager;
        /// <summary>
        /// Keys are event enum values cast to int, so a duplicate key makes Dictionary.Add throw
        /// during construction.
        /// </summary>
        protected readonly Dictionary<int, NodeAnimationClip<ForceFeedbackAnimationFrame>> _animationClips = new Dictionary<int, NodeAnimationClip<ForceFeedbackAnimationFrame>>();

        /// <summary>
        /// Base for handlers that play ForceFeedback clips keyed by event type.
        /// </summary>
        /// <param name="forceFeedbackManager">The <see cref="GC_ForceFeedbackManager">GC_ForceFeedbackManager</see> use to manange communication with XNA_Motor.</param>
        public BaseForceFeedback(GC_ForceFeedbackManager forceFeedbackManager)
        {
            _forceFeedbackManager = forceFeedbackManager;
        }

        /// <summary>
        /// Event types with no registered clip are ignored, leaving any clip that is already
        /// playing untouched.
        /// </summary>
        protected void PlayClipIfExists(int key)
        {
            if (_animationClips.ContainsKey(key))
            {
                // Playing a clip replaces whatever clip the manager was running, so only one
                // pattern is heard at a time.
                _forceFeedbackManager.PlayAnimationClip(_animationClips[key]);
            }
        }
    }
}
