/*
 * Names the interaction events, from pickups and searches to talking and resuming.
 */
namespace Belmerio
{
    public enum eInteractEventType
    {
        PickupAmmo,
        PickupWeapon,
        SpawnPickup,
        SearchStarted,
        SearchCompleted,
        TalkWith,
        InteractResume
    }
}
