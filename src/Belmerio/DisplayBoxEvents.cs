namespace Belmerio
{
    /// <summary>
    /// Controls any event related to the DisplayBox.
    /// </summary>
    public static class DisplayBoxEvents
    {
        /// <summary>
        /// The handlers that receive display box events.
        /// </summary>
        public static DisplayBoxEventHandler Handlers { get; set; }

        /// <summary>
		/// Post a display box event with the args to the handlers
        /// </summary>
        /// <param name="eventArgs">The DisplayBoxEventArgs </param>
        public static void Post(object sender, DisplayBoxEventArgs eventArgs)
        {
            // Handlers is null with no subscribers. Assigning the property replaces every
            // subscriber, and each remaining one is invoked.
            if( Handlers != null )
                Handlers( sender, eventArgs );
        }
    }
}
