/*
 * Static hook for cinematic events: Post calls the attached handler, if any, and does nothing
 * while none is set.
 */
namespace Belmerio
{
    public static class CinematicEvents
    {
        public static CinematicEventsHandler Handlers
        {
            get;
            set;
        }

        public static void Post(object sender, CinematicEventArgs eventArgs)
        {
            if (Handlers != null)
            {
                Handlers(sender, eventArgs);
            }
        }
    }
}
