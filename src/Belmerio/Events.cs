/*
 * Belmerio
 * 
 * Belmerio Core / Cross-Class Events
 * 
 * In order to establish dependency independence this class
 * acts as a go-between. This is useful for a "sender" class to
 * send events without knowing what listener class will get the event.
 * 
 * The sender just sends an event with its appropriate arguments to this class
 * and the listener class handles it.
 **/
using Microsoft.Xna.Framework;

namespace Belmerio
{
    /// <summary>
    /// Senders post here without knowing the listeners; Handlers is a multicast delegate that
    /// anyone can subscribe to.
    /// </summary>
    public static class SubModeEvents
    {
        public static SubModeEventsHandler Handlers
        {
            get;
            set;
        }
        public static void Post(object sender, SubModeEventArgs eventArgs)
        {
            // With no subscribers, posting does nothing.
            if (Handlers != null)
            {
                Handlers(sender, eventArgs);
            }
        }
    }
}
