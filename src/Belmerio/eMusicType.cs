/*
 * Music categories; None is 0, so the default value means no music.
 */
namespace Belmerio
{
    public enum eMusicType
    {
        None,
        Ambient,
        CombatMusic,
        Conversation,
        Heroic,
        Idle,
        TitleScreen,
        MissionComplete
    }
}
