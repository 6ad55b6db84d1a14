/*
 * Submodes, listed in the same order as the switch events in eSubModeEventType.
 */
namespace Belmerio
{
    public enum eSubmode
    {
        Conversation,
        Death,
        Idle,
        MissionComplete,
        MissionInformation,
        RunAndGun,
    }
}
