/*
 * Two intermission kinds: start of mission and name of location.
 */
namespace Belmerio
{
    public enum eIntermissionType
    {
        StartOfMission,
        NameOfLocation
    }
}
