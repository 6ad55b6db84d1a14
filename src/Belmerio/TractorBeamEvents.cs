/*
 * Static hook for tractor beam events: Post forwards sender and arguments to the attached handler
 * and skips the call when none is set.
 */
namespace Belmerio
{
    public static class TractorBeamEvents
    {
        public static TractorBeamEventHandler Handlers
        {
            get;
            set;
        }

        public static void Post(object sender, TractorBeamEventArgs eventArgs)
        {
            if (Handlers != null)
            {
                Handlers(sender, eventArgs);
            }
        }
    }
}
