/*
 * Four environmental effects. TOTAL equals 4, which is the count of real entries.
 */
namespace Belmerio
{
    public enum eEnvironmentalEffect
    {
        DesertDust,
        Rain,
        AmbientSound,
        Lighting,
        TOTAL
    }
}
