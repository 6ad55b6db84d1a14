/*
 * Draws the grenade launcher HUD: one shell image per round left in the current clip, a weapon
 * icon, the crosshair and the total ammo text. Initialize must run before either draw method,
 * because it builds both sprites and the crosshair that DrawImages uses. The shell sprite is a
 * single object whose screen X is rewritten for each shell drawn. Every shell position is measured
 * from a static origin near the bottom-right of the safe frame, and each further shell steps left.
 */
#region Using Statements
using Belmerio.Engine.Graphics;
using Belmerio.Entities;
using Belmerio.Core;
using Belmerio.Core.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Belmerio.GUI.HUD
{
	public class WeaponHudElementGrenadeLauncher : WeaponHudElementBase
	{
		#region FIELDS
		//=====================================================================================
		private const int GRENADE_LAUNCHER_SHELL_HORIZONTAL_GAP = 28;
	
		private readonly Rectangle GRENADE_LAUNCHER_SHELL_TEXTURE_REGION = new Rectangle(384, 480, 32, 32);
		/// <summary>
		/// Assigned in the static constructor. Its X is the position of the rightmost shell, and
		/// each further shell's X is computed from it.
		/// </summary>
		private static readonly Rectangle GRENADE_LAUNCHER_SHELL_SCREEN_REGION;
		private readonly Rectangle GRENADE_LAUNCHER_ICON_TEXTURE_REGION = new Rectangle(0, 416, 128, 32);
		private readonly Rectangle GRENADE_LAUNCHER_ICON_SCREEN_REGION = new Rectangle(GUIDimensions.SAFE_FRAME.Right - 158, GUIDimensions.SAFE_FRAME.Bottom - 32, 128, 32);

		private readonly Vector2 GRENADE_LAUNCHER_AMMO_TEXT_POSITION = new Vector2(GUIDimensions.SAFE_FRAME.Right, AMMO_TEXT_Y);

		private RegionedSprite _grenadeLauncherShell;
		private RegionedSprite _grenadeLauncherIcon;
		//=====================================================================================
		#endregion
		//=====================================================================================
		public override void Initialize(Game game, float fireInterval)
		{
			_grenadeLauncherShell = new RegionedSprite(GRENADE_LAUNCHER_SHELL_TEXTURE_REGION, GRENADE_LAUNCHER_SHELL_SCREEN_REGION, 
				MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
			_grenadeLauncherIcon = new RegionedSprite(GRENADE_LAUNCHER_ICON_TEXTURE_REGION, GRENADE_LAUNCHER_ICON_SCREEN_REGION,
				MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
			// Fills the crosshair field inherited from the base class. DrawImages draws this
			// crosshair whether or not the ammo counter is visible.
			_crosshair = new CrosshairGrenadeLauncher();

			_crosshair.Initialize(fireInterval);
		}
		//=====================================================================================
		public override void DrawImages(SpriteBatch spriteBatch, Color color, bool ammoCounterIsVisible)
		{
			// When the counter is hidden, only the crosshair is drawn.
			if (ammoCounterIsVisible)
			{
				// A count of zero draws no shells, but the icon is still drawn.
				int numberOfSpotsFilled = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Weapons.RemainingAmmoInCurrentClip();
				for (int i = 0; i < numberOfSpotsFilled; i++)
				{
					// X is reset from the static origin on every pass, so the mutated sprite does
					// not drift between frames. For example, i = 0 gives Right - 28, and i = 2
					// gives Right - 28 - 56 = Right - 84.
					_grenadeLauncherShell.screenRegion.X = GRENADE_LAUNCHER_SHELL_SCREEN_REGION.X - (i * GRENADE_LAUNCHER_SHELL_HORIZONTAL_GAP);
					_grenadeLauncherShell.Draw(spriteBatch, color);
				}

				_grenadeLauncherIcon.Draw(spriteBatch, color);
			}

			_crosshair.Draw(spriteBatch);
		}
		//=====================================================================================
		public override void DrawText(float opacity)
		{
			DrawAmmoText(GRENADE_LAUNCHER_AMMO_TEXT_POSITION, GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Weapons.TotalAmmoForCurrentWeapon(),
				opacity);
	}
		//=====================================================================================

		static WeaponHudElementGrenadeLauncher()
		{
			// The first shell sits 28 left of the safe frame's right edge and 58 above its bottom,
			// which is above the icon at Bottom - 32. Shells are 32 wide but step 28, so
			// neighbours overlap by 4 pixels.
			GRENADE_LAUNCHER_SHELL_SCREEN_REGION = new Rectangle(
				GUIDimensions.SAFE_FRAME.Right - GRENADE_LAUNCHER_SHELL_HORIZONTAL_GAP,
				GUIDimensions.SAFE_FRAME.Bottom - 58, 32, 32);
		}
	}
}
