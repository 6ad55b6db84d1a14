/*
 * Eight compass directions running clockwise from North at 0 to NorthWest at 7. Neutral is -1,
 * outside that range.
 */
namespace Belmerio
{
    public enum eDirection
    {
        Neutral = -1,
        North,
        NorthEast,
        East,
        SouthEast,
        South,
        SouthWest,
        West,
        NorthWest
    }
}
