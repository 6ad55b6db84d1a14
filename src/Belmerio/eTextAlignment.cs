/*
 * Nine alignments in a three-by-three grid, read row by row: Centre is 4, so it is row 1, column
 * 1.
 */
namespace Belmerio
{
    public enum eTextAlignment
    {
        UpperLeft,
        Upper,
        UpperRight,
        Left,
        Centre,
        Right,
        LowerLeft,
        Lower,
        LowerRight,
    }
}
