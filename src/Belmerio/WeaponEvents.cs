namespace Belmerio
{
	/// <summary>
	/// Centralizes event handling and distribution for weapons.
	/// </summary>
	public static class WeaponEvents
	{
		/// <summary>
		/// The delegate that will be passed all of the event arguments. These will lead to subscribed methods.
		/// </summary>
		public static WeaponEventHandler Handlers { get; set; }

		/// <summary>
		/// Distributes/handles event callbacks.
		/// </summary>
		public static void Post(object sender, WeaponEventArgs eventArgs)
		{
			// With no subscribers Handlers is null, so the post is dropped instead of throwing.
			if (Handlers != null)
			{
				Handlers(sender, eventArgs);
			}
		}
	}
}
