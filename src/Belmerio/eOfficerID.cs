/*
 * A single officer ID at 0; TOTAL equals 1.
 */
namespace Belmerio
{
    public enum eOfficerID
    {
        Commissar,
        TOTAL
    }
}
