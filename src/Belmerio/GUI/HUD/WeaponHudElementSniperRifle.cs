/*
 * Draws the sniper rifle's part of the weapon HUD: one bullet sprite per round left in the clip,
 * the weapon icon, the total ammo text, and a sniper crosshair this element creates and owns.
 * Initialize must run before the draw methods, since it builds the sprites and the crosshair from
 * the shared HUD sheet.
 */
namespace Belmerio.GUI.HUD {
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;

	using Settings;

	using Core;

	using Engine.Graphics;

	public class WeaponHudElementSniperRifle : WeaponHudElementBase {
        
        readonly Rectangle BULLET_TEXTURE_REGION = new Rectangle(384, 464, 64, 16);
        static readonly Rectangle BULLET_SCREEN_REGION = new Rectangle(GUIDimensions.SAFE_FRAME.Right - 48, GUIDimensions.SAFE_FRAME.Bottom - 44, 50, 12);
        static int SNIPER_RIFLE_BULLET_HORIZONTAL_GAP = 48;

        readonly Vector2 SNIPER_RIFLE_AMMO_TEXT_POSITION = new Vector2(GUIDimensions.SAFE_FRAME.Right, GUIDimensions.SAFE_FRAME.Bottom - 28);
        readonly Rectangle SNIPER_RIFLE_ICON_TEXTURE_REGION = new Rectangle(0, 384, 128, 32);
        readonly Rectangle SNIPER_RIFLE_ICON_SCREEN_REGION = new Rectangle(GUIDimensions.SAFE_FRAME.Right - 150, GUIDimensions.SAFE_FRAME.Bottom - 28, 128, 32);

        RegionedSprite _sniperBullet;
        RegionedSprite _sniperIcon;

        #region Public Method Implementations
        public override void Initialize(Game game, float fireInterval) {
            // Bullet and icon share the texture of meta material HUD_01; their texture regions
            // must match that sheet.
            _sniperBullet = new RegionedSprite(BULLET_TEXTURE_REGION, BULLET_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
            _sniperIcon = new RegionedSprite(SNIPER_RIFLE_ICON_TEXTURE_REGION, SNIPER_RIFLE_ICON_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
            // The crosshair gets the same fire interval, so its animation timing follows the
            // weapon's rate of fire.
            _crosshair = new CrosshairSniperRifle();
            _crosshair.Initialize(fireInterval);
        }

        public override void DrawImages(SpriteBatch spriteBatch, Color color, bool ammoCounterIsVisible) {
            int remainingRoundsInClip = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Weapons.RemainingAmmoInCurrentClip();

            // One sprite is reused and its X moved each pass: three rounds draw at offsets 0, -48
            // and -96 from BULLET_SCREEN_REGION.X, so the 50-pixel-wide bullets overlap by 2
            // pixels. The visibility flag in the loop condition skips the bullets when the counter
            // is hidden.
            for (int i = 0; ammoCounterIsVisible && i < remainingRoundsInClip; i++) {
                _sniperBullet.screenRegion.X = BULLET_SCREEN_REGION.X - (i * SNIPER_RIFLE_BULLET_HORIZONTAL_GAP);
                _sniperBullet.Draw(spriteBatch, color);
            }

            if (ammoCounterIsVisible) {
                _sniperIcon.Draw(spriteBatch, color);
            }
            // The crosshair is drawn even when the ammo counter is hidden.
            _crosshair.Draw(spriteBatch);
        }

        public override void DrawText(float opacity) {
            // Shows total ammo for the current weapon, not the rounds left in the clip.
            DrawAmmoText(SNIPER_RIFLE_AMMO_TEXT_POSITION, GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Weapons.TotalAmmoForCurrentWeapon(), opacity);
        }
        #endregion
	}
}
