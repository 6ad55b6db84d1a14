/*
 * Delegate signature for interaction event handlers, taking the sender and InteractEventArgs.
 */
namespace Belmerio
{
    public delegate void InteractEventHandler(object sender, InteractEventArgs interactEventArgs);
}
