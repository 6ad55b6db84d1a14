namespace Belmerio.Core
{
    using Microsoft.Xna.Framework;
    using System.Text;

    /// <summary>
    /// Mission progress. It tracks conversation flags, checks completion and builds the current
    /// objective text.
    /// </summary>
    public interface IObjectiveManagerInterface
    {
        /// <summary>
        /// Index of the current stage of progress.
        /// </summary>
        int MobIndex { get; }

        /// <summary>
        /// These flags are settable so they can be restored from a save.
        /// </summary>
        bool HaveSpokenWithMuratov { get; set; }
        bool HaveSpokenWithTarkowski { get; set; }
        bool HaveTeleportedPlayerToTarkowski { get; set; }

        /// <summary>
        /// Optionally override this method to ensure correct conditions before
        /// a player restart action.
        /// </summary>
        void OnPlayerRestart();

        /// <summary>
        /// Optionally override this method to ensure correct conditions before
        /// a player respawn.
        /// </summary>
        void OnPlayerRespawn();

        void Update(float timeElapsed);

        bool MissionIsComplete();

        /// <summary>
        /// Returns text built for the current objective each time it is called.
        /// </summary>
        StringBuilder ComputeCurrentObjectiveText();
    }
}
