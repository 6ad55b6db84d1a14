/*
 * A HUD element that draws a held land mine icon near the bottom-right of the safe frame and,
 * beside it, the spare ammo count of the current officer's secondary weapon. Initialize builds the
 * sprite from the HUD texture and ignores fireInterval; it must run before DrawImages.
 */
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.GUI.HUD
{
	public class WeaponHudElementHeldLandMine : WeaponHudElementBase
	{
		private RegionedSprite _heldLandMine;

		private readonly Rectangle HELD_LAND_MINE_TEXTURE_REGION;

		private const int VERTICAL_OFFSET = 94;

		private static readonly Rectangle HELD_LAND_MINE_SCREEN_REGION;

		private readonly Vector2 HELD_LAND_MINE_SPARE_AMMO_TEXT_POSITION;

		public WeaponHudElementHeldLandMine()
		{
			HELD_LAND_MINE_TEXTURE_REGION = new Rectangle(256, 384, 64, 64);
			// The text anchor is at the safe-frame right edge, 120 pixels above the bottom, which
			// is within the icon's vertical span.
			HELD_LAND_MINE_SPARE_AMMO_TEXT_POSITION = new Vector2(GUIDimensions.SAFE_FRAME.Right, GUIDimensions.SAFE_FRAME.Bottom - 120);
		}

		static WeaponHudElementHeldLandMine()
		{
			// The icon is 64 by 64, with its left edge 80 pixels in from the safe-frame right and
			// its top 136 above the safe-frame bottom, so its bottom edge sits 72 above that
			// bottom.
			HELD_LAND_MINE_SCREEN_REGION = new Rectangle(GUIDimensions.SAFE_FRAME.Right - 80, GUIDimensions.SAFE_FRAME.Bottom - 136, 64, 64);
		}

		public override void Initialize(Game game, float fireInterval)
		{
			_heldLandMine = new RegionedSprite(HELD_LAND_MINE_TEXTURE_REGION, HELD_LAND_MINE_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
		}

		public override void DrawImages(SpriteBatch spriteBatch, Color color, bool ammoCounterIsVisible)
		{
			_heldLandMine.Draw(spriteBatch, color);
		}

		public override void DrawText(float unitOpacity)
		{
			// The cast throws unless the current officer's secondary weapon is a
			// WeaponHeldLandMine, so this element must only be drawn while it is.
			WeaponHeldLandMine weaponHeldLandMine = (WeaponHeldLandMine)GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Weapons.Secondary;
			DrawAmmoText(HELD_LAND_MINE_SPARE_AMMO_TEXT_POSITION, weaponHeldLandMine.TotalAmmo, unitOpacity);
		}
	}
}
