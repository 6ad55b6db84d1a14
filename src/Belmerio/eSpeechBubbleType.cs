/*
 * Three speech bubble kinds; Conversation is the default value.
 */
namespace Belmerio
{
    public enum eSpeechBubbleType
    {
        Conversation,
        Deserter,
        PrimaryMission
    }
}
