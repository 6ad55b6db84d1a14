namespace Belmerio
{
	/// <summary>
	/// The content to be displayed within a dialog box.
	/// </summary>
	public class DialogBoxContent
	{
		/// <summary>
		/// No defaults are assigned, so Text stays null until set.
		/// </summary>
		public eSpeaker Speaker { get; set; }
		public eExpression Expression { get; set; }
		public string Text { get; set; }
	}
}
