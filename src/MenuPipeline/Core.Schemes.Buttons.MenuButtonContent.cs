/*
 * Extends the base menu item content with one string argument, Arg.
 */
using System.Xml.Serialization;

namespace MenuPipeline
{
	public class MenuButtonContent : BaseMenuItemContent
	{
		public string Arg { get; set; }
	}
}
