/*
 * Levels of model browsing, from root category down to models. TOTAL equals 3, the number of real
 * entries.
 */
namespace Belmerio.Editor
{
    public enum eModelsModeSelection
    {
        RootCategory,
        Subcategory,
        Models,
        TOTAL
    }
}
