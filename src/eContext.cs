/// <summary>
/// Application contexts. TOTAL equals 6, the count of real contexts.
/// </summary>
public enum eContext
{
    GAMEPLAY,
    EDITOR,
    FRONT_END,
    TRIAL_ENDED,
    Server,
    QuestScreen,
    TOTAL
}
