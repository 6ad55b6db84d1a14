namespace Belmerio.Core
{
    /// <summary>
    /// A weapon that fires from a clip and has to be reloaded.
    /// </summary>
    public interface IGunInterface : IWeaponInterface
    {
        bool IsReloading { get; }
    }
}
