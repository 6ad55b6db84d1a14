/*
 * Static broadcast point: Post invokes the subscribed handlers and does nothing when none are
 * attached.
 */
namespace Belmerio
{
    public static class FileEvents
    {
        public static FileEventHandler Handlers { get; set; }

        public static void Post(object sender, FileEventArgs eventArgs)
        {
            if (Handlers != null)
            {
                Handlers(sender, eventArgs);
            }
        }
    }
}
