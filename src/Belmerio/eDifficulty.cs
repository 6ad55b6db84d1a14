/*
 * Four difficulty levels numbered 0 to 3; Easy is the default.
 */
namespace Belmerio
{
    public enum eDifficulty
    {
        Easy,
        Normal,
        Hardcore,
        Commissar
    }
}
