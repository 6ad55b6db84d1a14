/*
 * Two locations. TOTAL equals 2, which gives the number of locations.
 */
namespace Belmerio
{
    public enum eLocation
    {
        Desert,
        IMC_Base,
        TOTAL
    }
}
