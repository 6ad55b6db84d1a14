/*
 * Draws the held-grenade slot of the weapon HUD: a 48 by 48 icon 54 pixels in from the safe
 * frame's right edge and 128 up from its bottom, with the grenade count beside it.
 */
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.Entities;
using Belmerio.Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.GUI.HUD
{
	public class WeaponHudElementHeldGrenade : WeaponHudElementBase
	{
		private readonly Rectangle HELD_GRENADE_TEXTURE_REGION = new Rectangle(256, 320, 64, 64);

		private static readonly Rectangle HELD_GRENADE_SCREEN_REGION =
			new Rectangle(GUIDimensions.SAFE_FRAME.Right - 54, GUIDimensions.SAFE_FRAME.Bottom - 128, 48, 48);

		private readonly Vector2 HELD_GRENADE_TEXT_POSITION = 
			new Vector2(GUIDimensions.SAFE_FRAME.Right, GUIDimensions.SAFE_FRAME.Bottom - 120);

		private const int VERTICAL_OFFSET = 94;

		RegionedSprite _grenadeSprite;


		public override void Initialize(Game game, float fireInterval)
		{
			// The sprite is created only here, so DrawImages needs Initialize to have run first.
			_grenadeSprite = new RegionedSprite(HELD_GRENADE_TEXTURE_REGION,
				HELD_GRENADE_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
		}


		public override void DrawImages(SpriteBatch spriteBatch, Color color, bool ammoCounterIsVisible)
		{
			_grenadeSprite.Draw(spriteBatch, color);
		}


		public override void DrawText(float unitOpacity)
		{
			// The cast throws if the officer's secondary weapon is not a WeaponHeldGrenade.
			WeaponHeldGrenade heldGrenade = (WeaponHeldGrenade)GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Weapons.Secondary;
			DrawAmmoText(HELD_GRENADE_TEXT_POSITION, heldGrenade.TotalAmmo, unitOpacity);
		}
	}
}
