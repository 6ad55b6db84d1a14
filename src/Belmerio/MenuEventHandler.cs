/*
 * Declares the callback signature for menu events, taking the sender and a MenuEventArgs.
 */
namespace Belmerio
{
    public delegate void MenuEventHandler(object sender, MenuEventArgs menuEventArgs);
}
