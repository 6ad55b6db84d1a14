/*
 * Delegate signature for weapon event handlers, taking the sender and WeaponEventArgs.
 */
namespace Belmerio
{
    public delegate void WeaponEventHandler(object sender, WeaponEventArgs eventArgs);
}
