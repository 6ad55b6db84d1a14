/*
 * Delegate signature for health event handlers, taking the sender and HealthEventArgs.
 */
namespace Belmerio
{
    public delegate void HealthEventHandler(object sender, HealthEventArgs healthEventArgs);
}
