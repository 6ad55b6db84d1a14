namespace Belmerio
{
    /// <summary>
    /// Encapsulates all data about an animation.
    /// </summary>
    public class AnimationProperties
    {
        // All data related to the animation.
        public AnimationClip Clip;
        /// <summary>
        /// The layer and upper-body flag are stored as given; this class does not check them.
        /// </summary>
        public int Layer;
        public bool UpperBodyOnly;
        public bool IsLocomotion;
        public bool IsPlaying;

        // Constructor.
        public AnimationProperties(AnimationClip clip, int layer, bool upperBodyOnly)
        {
            this.Clip = clip;
            this.Layer = layer;
            this.UpperBodyOnly = upperBodyOnly;
            // Every animation starts out as not playing; whatever drives playback must set this
            // flag.
            this.IsPlaying = false;
        }

        // Constructor with playback speed.
        public AnimationProperties(AnimationClip clip, int layer, bool upperBodyOnly, float playbackSpeed)
        {
            this.Clip = clip;
            // Writes the speed into the clip passed in, so other holders of the same clip object
            // can see the change.
            this.Clip.PlaybackSpeed = playbackSpeed;
            this.Layer = layer;
            this.UpperBodyOnly = upperBodyOnly;
            this.IsPlaying = false;
        }

    }
}
