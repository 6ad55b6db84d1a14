using Microsoft.Xna.Framework;

namespace Belmerio.Core
{
    /// <summary>
    /// Saves rendering stats for the current level.
    /// </summary>
    public class LoadedAssetStatistics
    {
        /// <summary>
        /// Every category is created up front, so a new instance has no null members.
        /// </summary>
        public ModelStatistics Models = new ModelStatistics();
        public TextureStatistics Textures = new TextureStatistics();
        public PhysicsStatistics Physics = new PhysicsStatistics();
        public AnimationStatistics Animations = new AnimationStatistics();
    }
}
