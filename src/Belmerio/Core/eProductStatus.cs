namespace Belmerio.Core
{
    /// <summary>
    /// Three product states; Trial is zero, so it is the default.
    /// </summary>
    public enum eProductStatus { Trial, FullWithoutSavedGame, FullWithSavedGame }
}
