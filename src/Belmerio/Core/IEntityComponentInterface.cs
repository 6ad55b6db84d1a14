namespace Belmerio.Core
{
    /// <summary>
    /// A component attached to one owner entity, named by its eECType.
    /// </summary>
    public interface IEntityComponentInterface
    {
        eECType ECType { get; }

        /// <summary>
        /// The owner is set here, before the first Update.
        /// </summary>
        void Initialize(IBaseEntityInterface owner);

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
    }
}
