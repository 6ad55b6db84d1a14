namespace Belmerio.Core
{
    /// <summary>
    /// Contract for an officer's queue of action types: adding, membership, completion and fullness
    /// checks, plus reload-only and swap-only tests.
    /// </summary>
    public interface IOfficerActionQueueInterface
    {
        bool HasCompleted();
        bool IsFull();
        

        bool IsReloadingOnly();
        bool IsSwappingWeaponsOnly();


        void Add(eOfficerActionType officerActionType);
        bool Contains(eOfficerActionType officerActionType);
    }
}
