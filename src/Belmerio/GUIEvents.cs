/*
 * Static hook for GUI events: Post calls the attached handler, if any, with the given sender and
 * arguments.
 */
namespace Belmerio
{
    public static class GUIEvents
    {
        public static GUIEventHandler Handlers
        {
            get;
            set;
        }

        public static void Post(object sender, GUIEventArgs eventArgs)
        {
            if (Handlers != null)
            {
                Handlers(sender, eventArgs);
            }
        }
    }
}
