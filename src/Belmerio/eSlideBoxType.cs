/*
 * Two slide box kinds: commissar report and squad inventory.
 */
namespace Belmerio
{
    public enum eSlideBoxType
    {
        CommissarReport,
        SquadInventory
    }
}
