/*
 * Extends the HUD element contract with a Fire call for weapon displays.
 */
namespace Belmerio.Core
{
    public interface IHudWeaponInterface : Core.IHudElementInterface
    {
        void Fire();
    }
}
