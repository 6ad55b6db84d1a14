using Microsoft.Xna.Framework;

namespace Belmerio.GUI.MenuLibrary
{
	/// <summary>
	/// Wraps a root menu with no left-stick input, no position of its own, no submenu indent or push, and no glow.
	/// It stays on screen: Cancel shares its button with the beam's cut, so the root menu is not exitable.
	/// </summary>
	public class TractorBeamMenu
	{
		private RootMenu _rootMenu;

		public TractorBeamMenu(RootMenu rootMenu)
		{
			_rootMenu = rootMenu;
			this._rootMenu._receivesLeftStickInput = false;
			this._rootMenu.SubMenuIndent = 0f;
			this._rootMenu.SubMenuPush = 0f;
			this._rootMenu.CanDrawGlow = false;
			this._rootMenu.DesiredPosition = Vector2.Zero;
			this._rootMenu.Exitable = false;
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
