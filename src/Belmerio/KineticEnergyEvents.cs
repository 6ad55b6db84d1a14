namespace Belmerio
{
    /// <summary>
    /// Contains an event and signals that a KineticEnergyEvent is to happen.
    /// </summary>
    public static class KineticEnergyEvents
    {
        /// <summary>
        /// Assigning this replaces every current subscriber. It stays null until something
        /// subscribes.
        /// </summary>
        public static KineticEnergyEventHandler Handlers { get; set; }

        /// <summary>
        /// Posts the kinetic energy event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="Belmerio.KineticEnergyEventArgs"/> instance containing the event data.</param>
        public static void Post(object sender, KineticEnergyEventArgs eventArgs)
        {
            // With no subscribers the delegate is null, and calling Invoke on null would throw.
            if (Handlers != null)
                Handlers.Invoke(sender, eventArgs);
        }
    }
}
