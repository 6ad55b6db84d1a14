/*
 * Content pipeline readers that fill in menu items as they load. The generic reader reuses the
 * instance the content manager passes in, or creates a new one, and leaves the field reading to
 * the item's own Read method. The empty subclasses give each menu item type its own concrete
 * reader class.
 */
using Microsoft.Xna.Framework.Content;

namespace Belmerio.GUI.MenuLibrary
{
	public class BaseMenuItemReader<T> : ContentTypeReader<T> where T : BaseMenuItem, new()
	{
		protected override T Read(ContentReader input, T existingInstance)
		{
			T baseMenuItem = existingInstance;
			if (baseMenuItem == null)
			{
				// New object being requested...
				baseMenuItem = new T();
			}
			
			baseMenuItem.Read(input);
			
			return baseMenuItem;
		}
	}

	public class BaseMenuReader : BaseMenuItemReader<BaseMenuItem> {}
	public class SubMenuReader : BaseMenuItemReader<SubMenu> {}
	public class RootMenuReader : BaseMenuItemReader<RootMenu> {}
	public class MenuButtonReader : BaseMenuItemReader<MenuButton> {}
	public class MenuSliderReader : BaseMenuItemReader<MenuSlider> {}
	public class MenuSpinnerReader : BaseMenuItemReader<MenuSpinner> {}
	public class RootButtonReader : BaseMenuItemReader<RootButton> {}
}
