namespace Belmerio.Core
{
    /// <summary>
    /// Manages statistics about the game, such as asset use and gameplay.
    /// </summary>
    public class StatisticsManager
    {
        #region FIELDS
        /// <summary>
        /// Each group is created eagerly, so these fields are never null unless they are
        /// reassigned.
        /// </summary>
        public LoadedAssetStatistics LoadedAssets = new LoadedAssetStatistics();        // Statistics about loaded assets.
        /// <summary>
        /// Kept apart from loaded assets so the two kinds of assets are counted separately.
        /// </summary>
        public ProgrammaticAssetStatistics ProgrammaticAssets = new ProgrammaticAssetStatistics();  // Statistics about programmatic assets.
        public GameplayStatistics Gameplay = new GameplayStatistics();                  // Statistics about the current gameplay session.
        #endregion
    }
}
