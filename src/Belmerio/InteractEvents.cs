/*
 * Static hub for interact events: Post forwards the sender and arguments to the subscribed
 * handlers, and does nothing when none are registered.
 */
using System;
using Microsoft.Xna.Framework.GamerServices;

namespace Belmerio
{
    public static class InteractEvents
    {
        public static InteractEventHandler Handlers { get; set; }

        public static void Post(Object sender, InteractEventArgs eventArgs)
        {
            if (Handlers != null)
                Handlers(sender, eventArgs);
        }
    }
}
