/*
 * Delegate signature for kinetic energy event handlers, taking the sender and
 * KineticEnergyEventArgs.
 */
namespace Belmerio
{
    public delegate void KineticEnergyEventHandler(object sender, KineticEnergyEventArgs eventArgs);
}
