/*
 * Delegate signature for GUI event handlers; the argument parameter is named hudEventArgs.
 */
namespace Belmerio
{
    public delegate void GUIEventHandler(object sender, GUIEventArgs hudEventArgs);
}
