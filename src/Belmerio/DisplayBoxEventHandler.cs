/*
 * Delegate signature for handlers of display box events, taking the sender and
 * DisplayBoxEventArgs.
 */
namespace Belmerio
{
    public delegate void DisplayBoxEventHandler(object sender, DisplayBoxEventArgs eventArgs);
}
