namespace Belmerio.Core
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// The team of officers in play, and which one the player currently controls.
    /// </summary>
    public interface IDeployedTeamInterface
    {
        bool HasBeenInitialized { get; }

        IOfficerInterface CurrentOfficer { get; }
        eOfficerID CurrentOfficerID { get; }

        /// <summary>
        /// Officers are keyed by int here but passed into Initialize keyed by string.
        /// </summary>
        Dictionary<int, IOfficerInterface> Officers { get; }

        /// <summary>
        /// Typically used when entering Gameplay manager in which gameplay actually occurs.
        /// </summary>
        void Initialize(Game game, Dictionary<string, IOfficerInterface> members);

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

        void OnSaveBeaconPlaced();

        void Update(float timeElapsed);
        void DrawModels();

        void QueueAlphaBlendedModelInstances();
        void QueueAdditiveModelInstances();
        /// <summary>
        /// These cycle through Officers and change CurrentOfficer.
        /// </summary>
        void CycleToPreviousOfficer();
        void CycleToNextOfficer();
        void Deactivate();
    }
}
