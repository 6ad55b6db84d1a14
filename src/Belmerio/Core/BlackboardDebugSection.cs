/*
 * Sets up a debug section on the given blackboard when constructed, adding two boolean entries
 * that both start as true.
 */
namespace Belmerio.Core
{
    public class BlackboardDebugSection
    {
        /// <summary>
        /// Instance fields, so every instance recomputes these hashed keys from the fixed strings.
        /// </summary>
        public int SECTION_ID = "DebugSectionID".GetPlatformSafeHashCode();

        public int SOLLETRO_DEBUG_TEXT_ON = "SOLLETRO_PostProcessingOn".GetPlatformSafeHashCode();
        public int SOLLETRO_POST_PROCESSING_ON = "SOLLETRO_PostProcessingOff".GetPlatformSafeHashCode();

        public BlackboardDebugSection(Blackboard blackboard)
        {
            blackboard.MakeSection(SECTION_ID);

            blackboard.MakeEntry(SECTION_ID, this.SOLLETRO_DEBUG_TEXT_ON, true);
            blackboard.MakeEntry(SECTION_ID, this.SOLLETRO_POST_PROCESSING_ON, true);
        }
    }
}
