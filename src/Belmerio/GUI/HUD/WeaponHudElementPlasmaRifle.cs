/*
 * Draws the plasma rifle HUD: a fixed icon while the ammo counter is visible, the inherited
 * crosshair on every call, and a number read from the current officer's clip. Initialize creates
 * the icon and crosshair, so it must run before DrawImages.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.Entities;

namespace Belmerio.GUI.HUD
{
    /// <summary>
    /// Inherit the support of crosshair
    /// </summary>
    public class WeaponHudElementPlasmaRifle : WeaponHudElementBase
    {
        #region Instance Fields

        private readonly Vector2 TOTAL_AMMO_TEXT_POSITION; 
        private readonly Rectangle ICON_TEXTURE_REGION;
        private readonly Rectangle ICON_SCREEN_REGION;
        private RegionedSprite _plasmaRifleIcon;

        #endregion

        public override void Initialize(Microsoft.Xna.Framework.Game game, float fireInterval)
        {
            // The icon samples the HUD meta material, so the texture region must match that atlas
            // layout.
            _plasmaRifleIcon = new RegionedSprite(ICON_TEXTURE_REGION, ICON_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
              // The crosshair goes into the base-class field and is primed with the fire interval
              // passed to Initialize.
              _crosshair = new CrosshairPlasmaRifle();
            _crosshair.Initialize(fireInterval);
        }

        public override void DrawImages(SpriteBatch spriteBatch, Color color, bool ammoCounterIsVisible)
        {
            // The active weapon is not checked here, so the icon shows whenever the counter is
            // visible.
            if (ammoCounterIsVisible)
            {
                _plasmaRifleIcon.Draw(spriteBatch, color);
            }
            _crosshair.Draw(spriteBatch);
        }

        public override void DrawText(float opacity)
        {
            // The figure shown is the number of rounds left in the current clip, read fresh on
            // each call.
            DrawAmmoText(TOTAL_AMMO_TEXT_POSITION, GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Weapons.RemainingAmmoInCurrentClip(), opacity);

        }

        public WeaponHudElementPlasmaRifle()
        {
            TOTAL_AMMO_TEXT_POSITION = new Vector2(GUIDimensions.SAFE_FRAME.Right, AMMO_TEXT_Y);
            
            ICON_TEXTURE_REGION = new Rectangle(0, 480, 128, 32);
            ICON_SCREEN_REGION = new Rectangle(GUIDimensions.SAFE_FRAME.Right - 156, GUIDimensions.SAFE_FRAME.Bottom - 32, 128, 32);
        }
    }
}
