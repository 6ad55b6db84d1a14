/*
 * Delegate signature for file event handlers, which take the sender and a FileEventArgs.
 */
namespace Belmerio
{
    public delegate void FileEventHandler(object sender, FileEventArgs eventArgs);
}
