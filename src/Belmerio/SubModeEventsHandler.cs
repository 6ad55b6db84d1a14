/*
 * Delegate signature for sub-mode event handlers, taking the sender and SubModeEventArgs.
 */
namespace Belmerio
{
    public delegate void SubModeEventsHandler(object sender, SubModeEventArgs subModeEventArgs);
}
