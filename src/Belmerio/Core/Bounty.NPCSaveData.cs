/*
 * Saved state for one named character; both constructors start with the conversation marked
 * incomplete, and the parameterless one uses the name Unknown.
 */
namespace Belmerio.Core
{
    public class NPCSaveData
    {
        public string Name;
        public bool ConversationComplete;

        public NPCSaveData()
        {
            Name = "Unknown";
            ConversationComplete = false;
        }

        public NPCSaveData(string name)
        {
            Name = name;
            ConversationComplete = false;
        }
    }
}
