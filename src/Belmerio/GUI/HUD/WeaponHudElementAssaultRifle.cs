/*
 * Draws the ammo HUD for the active gun. It shows one bullet sprite per round left in the clip,
 * laid out in rows that grow leftward and upward from a fixed anchor, plus a weapon icon, the
 * inherited crosshair and a total-ammo text line. The constructor fixes every rectangle from the
 * safe frame, and Initialize builds the sprites and crosshair from those rectangles, so it must
 * run before DrawImages. Each draw reads the deployed team's current officer afresh.
 */
using Belmerio.Core;
using Belmerio.Entities;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.GUI.HUD
{
    /// <summary>
    /// Inherit the support of crosshair
    /// 
    /// Also support bullet animation
    /// </summary>
    public class WeaponHudElementAssaultRifle : WeaponHudElementBase
    {
        #region Instance Fields
        
        /// <summary>
        /// Layout steps in pixels: each further bullet in a row sits 6 to the left, each new row
        /// sits 24 higher, and a row holds 42 bullets before it wraps.
        /// </summary>
        private static int ASSAULT_RIFLE_BULLET_HORIZONTAL_GAP = 6;
        private static int ASSAULT_RIFLE_BULLET_VERTICAL_GAP = 24;
        private static int ASSAULT_RIFLE_BULLET_ROW_SIZE = 42;
        private readonly Rectangle BULLET_TEXTURE_REGION;
        private readonly Rectangle BULLET_FIRST_SCREEN_REGION;
        private readonly Vector2 ASSAULT_RIFLE_AMMO_TEXT_POSITION;
        private readonly Rectangle ASSAULT_RIFLE_ICON_TEXTURE_REGION;
        private readonly Rectangle ASSAULT_RIFLE_ICON_SCREEN_REGION;
        /// <summary>
        /// A single sprite is reused for every bullet: DrawImages rewrites its screenRegion before
        /// each Draw, so the sprite keeps the position of the last bullet drawn.
        /// </summary>
        private RegionedSprite _assaultRifleBullet;
        private RegionedSprite _assaultRifleIcon;

        #endregion

        public override void Initialize(Microsoft.Xna.Framework.Game game, float fireInterval)
        {
            _assaultRifleBullet = new RegionedSprite(BULLET_TEXTURE_REGION, BULLET_FIRST_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
            _assaultRifleIcon = new RegionedSprite(ASSAULT_RIFLE_ICON_TEXTURE_REGION, ASSAULT_RIFLE_ICON_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
            _crosshair = new CrosshairAssaultRifle();
            _crosshair.Initialize(fireInterval);
        }

        public override void DrawImages(SpriteBatch spriteBatch, Color color, bool ammoCounterIsVisible)
        {
            IOfficerInterface officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
            IWeaponInterface currentWeapon = officer.Weapons.Active;
            // When the active weapon is not a gun, or the counter is hidden, only the crosshair is
            // drawn.
            if (currentWeapon.IsAGun)
            {
                if (ammoCounterIsVisible)
                {
                    // The cast depends on IsAGun being true only for weapons that implement
                    // IGunInterface; any other type throws InvalidCastException here.
                    IGunInterface assaultRifle = (IGunInterface)currentWeapon;
                    // While reloading, the bullet rows disappear but the icon below still shows.
                    if (!assaultRifle.IsReloading)
                    {
                        int ammo = officer.Weapons.RemainingAmmoInCurrentClip();
                        for (int i = 0; i < ammo; i++)
                        {
                            // Example with 50 rounds: i = 0 to 41 fill the bottom row at X offsets
                            // 0, -6, … -246; i = 42 starts row 1, 24 pixels higher, back at offset
                            // 0; i = 49 lands at offset -42.
                            _assaultRifleBullet.screenRegion.X = BULLET_FIRST_SCREEN_REGION.X - 
                                (i % ASSAULT_RIFLE_BULLET_ROW_SIZE) * ASSAULT_RIFLE_BULLET_HORIZONTAL_GAP;
                            int row = i / ASSAULT_RIFLE_BULLET_ROW_SIZE;
                            _assaultRifleBullet.screenRegion.Y = BULLET_FIRST_SCREEN_REGION.Y - 
                                row * ASSAULT_RIFLE_BULLET_VERTICAL_GAP;
                            _assaultRifleBullet.Draw(spriteBatch, color);
                        }

                    }
                    _assaultRifleIcon.Draw(spriteBatch, color);
                }
            }
            _crosshair.Draw(spriteBatch);
        }

        public override void DrawText(float opacity)
        {
            DrawAmmoText(ASSAULT_RIFLE_AMMO_TEXT_POSITION, GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Weapons.TotalAmmoForCurrentWeapon(), opacity);
        }

        public WeaponHudElementAssaultRifle()
        {
            BULLET_TEXTURE_REGION = new Rectangle(424, 480, 8, 32);
            BULLET_FIRST_SCREEN_REGION = new Rectangle(GUIDimensions.SAFE_FRAME.Right - 4, GUIDimensions.SAFE_FRAME.Bottom - 58, 6, 24);
            ASSAULT_RIFLE_AMMO_TEXT_POSITION = new Vector2(GUIDimensions.SAFE_FRAME.Right, AMMO_TEXT_Y);
            ASSAULT_RIFLE_ICON_TEXTURE_REGION = new Rectangle(0, 320, 128, 32);
            ASSAULT_RIFLE_ICON_SCREEN_REGION = new Rectangle(GUIDimensions.SAFE_FRAME.Right - 176, GUIDimensions.SAFE_FRAME.Bottom - 32, 128, 32);
        }
    }
}
