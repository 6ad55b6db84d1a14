/*
 * Loads a spinner entry, reusing any existing instance and reading its Text and then its Value as
 * two strings, which must match the order they were written in.
 */
using Microsoft.Xna.Framework.Content;

namespace Belmerio.GUI.MenuLibrary
{
	public class SpinnerItemReader : ContentTypeReader<SpinnerItem>
	{
		protected override SpinnerItem Read(ContentReader input, SpinnerItem existingInstance)
		{
			if (existingInstance == null)
			{
				// New object being requested...
				existingInstance = new SpinnerItem();
			}
			existingInstance.Text = input.ReadString();
			existingInstance.Value = input.ReadString();
			
			return existingInstance;
		}
	}		
}
