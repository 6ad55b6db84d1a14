namespace Belmerio
{
    public static class HealthEvents
    {
        public static HealthEventHandler Handlers { get; set; }

        /// <summary>
        /// Does nothing when no handler is subscribed; otherwise handlers run synchronously on the
        /// caller's thread.
        /// </summary>
        public static void Post(object sender, HealthEventArgs eventArgs)
        {
            if (Handlers != null)
            {
                Handlers(sender, eventArgs);
            }
        }
    }
}
