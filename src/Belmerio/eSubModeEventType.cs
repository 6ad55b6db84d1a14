/*
 * Events that request a switch to each eSubmode, one per submode, in the same order.
 */
namespace Belmerio
{
    public enum eSubModeEventType
    {
        SwitchToConversation,
        SwitchToDeath,
        SwitchToIdle,
        SwitchToMissionComplete,
        SwitchToMissionInformation,
        SwitchToRunAndGun,
    }
}
