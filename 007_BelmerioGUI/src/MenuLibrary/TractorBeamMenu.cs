using Microsoft.Xna.Framework;

namespace Belmerio.GUI.MenuLibrary
{
	/// <summary>
	/// Wraps a root menu with no left-stick input, no position of its own, no submenu indent or push, and no glow.
	/// </summary>
	public class TractorBeamMenu
	{
		private RootMenu _rootMenu;

		public TractorBeamMenu(RootMenu _rootMenu)
		{
			this._rootMenu = _rootMenu;
			this._rootMenu._receivesLeftStickInput = false;
			this._rootMenu.SubMenuIndent = 0f;
			this._rootMenu.SubMenuPush = 0f;
			this._rootMenu.CanDrawGlow = false;
			this._rootMenu.DesiredPosition = Vector2.Zero;
		}

		public void Initialize(Game game)
		{
			_rootMenu.Initialize(game);
			// The menu is shown as soon as it is initialized.
			_rootMenu.Show();
		}

		public void Update(float timeElapsed)
		{
			_rootMenu.Update(timeElapsed);
		}

		public void Draw(Vector2 position, IGUI_LightManagerInterface guiLightManager)
		{
			_rootMenu.Draw(position, guiLightManager);
		}
	}
}
