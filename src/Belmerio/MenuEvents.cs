namespace Belmerio
{
	/// <summary>
	/// Centralizes event handling and distribution for the UI.
	/// </summary>
	public static class MenuEvents
	{
		/// <summary>
		/// The delegate that will be passed all of the event arguments. These will lead to subscribed methods.
		/// </summary>
		public static MenuEventHandler Handlers { get; set; }

		/// <summary>
		/// Distributes/handles event callbacks.
		/// </summary>
		public static void Post(object sender, MenuEventArgs eventArgs)
		{
			if (Handlers != null)
			{
				// Subscribers run in subscription order on the posting thread. If one throws, the
				// rest are skipped.
				Handlers(sender, eventArgs);
			}
		}
	}
}
