/*
 * Top-level model categories; TOTAL, at 5, counts the five real categories.
 */
namespace Belmerio
{
    public enum eModelRootCategory
    {
        Constructed,
        Ecology,
        Entities,
        Themes,
        Engine,
        TOTAL
    }
}
