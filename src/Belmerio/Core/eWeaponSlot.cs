namespace Belmerio.Core
{
    /// <summary>
    /// Four slots numbered from zero, so One is 0 and Four is 3.
    /// </summary>
    public enum eWeaponSlot { One, Two, Three, Four }
}
