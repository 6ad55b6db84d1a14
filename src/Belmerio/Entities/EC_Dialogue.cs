namespace Belmerio.Entities
{
    using Belmerio.Core;

    /// <summary>
    /// What a talkative character says (its cut scene), how its speech bubble looks and what it
    /// drops once the conversation ends. A restart makes the conversation new again.
    /// </summary>
    public class EC_Dialogue : IEntityComponentInterface
    {
        public EC_Dialogue(eSpeechBubbleType type, string cutSceneFilename, eDropType dropType)
        {
            Type = type;
            CutSceneFilename = cutSceneFilename;
            DropType = dropType;
        }

        public eECType ECType
        {
            get { return eECType.Dialogue; }
        }

        public eSpeechBubbleType Type { get; private set; }

        public string CutSceneFilename { get; private set; }

        public eDropType DropType { get; private set; }

        public bool ConversationComplete { get; set; }

        public void Initialize(IBaseEntityInterface owner)
        {
        }

        public void OnPlayerRestart()
        {
            ConversationComplete = false;
        }

        public void OnPlayerRespawn()
        {
        }

        public void Update(float timeElapsed)
        {
        }
    }
}
