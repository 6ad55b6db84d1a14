using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.Entities;
namespace Belmerio.GUI.HUD
{
    /// <summary>
    /// This HUD element displays information for the Plasma Pistol. 
    /// </summary>
    public class WeaponHudElementPlasmaPistol : WeaponHudElementBase
    {
        #region Fields

        private readonly Rectangle FRAME_TEXTURE_REGION;
        private readonly Rectangle FRAME_SCREEN_REGION;

        private readonly Rectangle BAR_FULL_TEXTURE_REGION;
        private readonly Rectangle BAR_FULL_SCREEN_REGION;

        private readonly Rectangle ICON_TEXTURE_REGION;
        private readonly Rectangle ICON_SCREEN_REGION;

        private RegionedSprite _frame;
        private RegionedSprite _chargeBar;
        private RegionedSprite _icon;

        private Pulser _barPulser = null;

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the Plasma Pistol's HUD element.
        /// </summary>
        /// <param name="game"> The game to which this HUD element belongs. </param>
        public override void Initialize(Game game, float fireInterval)
        {
            _frame = new RegionedSprite(FRAME_TEXTURE_REGION, FRAME_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
            _chargeBar = new RegionedSprite(BAR_FULL_TEXTURE_REGION, BAR_FULL_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
            _icon = new RegionedSprite(ICON_TEXTURE_REGION, ICON_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
            _crosshair = new CrosshairPlasmaPistol();
            _crosshair.Initialize(fireInterval);
            // The pulser is only advanced while the plasma pistol is active.
            _barPulser = new Pulser(240, 30, 0.1f);
        }

        /// <summary>
        /// Updates the HUD element.
        /// </summary>
        /// <param name="timeElapsed"> Time, in seconds, since the last update. </param>
        public override void Update(float timeElapsed)
        {
            base.Update(timeElapsed);
            var weapon = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Weapons.Active;
            // The bar is resized only when the plasma pistol is the active weapon; otherwise it
            // keeps its last width.
            if (weapon.WeaponType == eWeaponType.IMC_PlasmaPistol)
            {
                var plasmaPistol = (GunPlasmaPistol)weapon;
                // Texture and screen widths scale by the same unit charge, so the bar crops rather
                // than stretches: at 0.5 charge it shows 48 of 96 texture pixels over 64 of 128
                // screen pixels. Casting to int truncates, so small charges can give width 0.
                int curWidth = (int)(BAR_FULL_TEXTURE_REGION.Width * plasmaPistol.UnitChargeAmount);
                int curScreenWidth = (int)(BAR_FULL_SCREEN_REGION.Width * plasmaPistol.UnitChargeAmount);
                _chargeBar.textureRegion.Width = curWidth;
                _chargeBar.screenRegion.Width = curScreenWidth;

                _barPulser.Update(timeElapsed);
            }
        }


        /// <summary>
        /// Draws all of the images represented by the HUD element.
        /// </summary>
        /// <param name="spriteBatch"> Draws a collection of sprites with a batch of calls. </param>
        /// <param name="color"> Color of all elements. </param>
        /// <param name="ammoCounterIsVisible"> Flag that determines if the ammo counter is visible. </param>
        public override void DrawImages(SpriteBatch spriteBatch, Color color, bool ammoCounterIsVisible)
        {
            if (ammoCounterIsVisible)
            {
                // Order matters: the frame is drawn first, the charge bar over it, then the icon
                // on top.
                _frame.Draw(spriteBatch, color);
                _chargeBar.Draw(spriteBatch, color);
                _icon.Draw(spriteBatch, color);
            }
            _crosshair.Draw(spriteBatch);
        }

        /// <summary>
        /// Draws all text that is associated with the HUD element.
        /// </summary>
        /// <param name="opacity"> Opacity of all elements. </param>
        public override void DrawText(float opacity)
        {
        }
        #endregion

        public WeaponHudElementPlasmaPistol()
        {
            FRAME_TEXTURE_REGION = new Rectangle(288, 480, 96, 32);
            // Frame and full bar share the same screen region, so the bar fills the frame from its
            // left edge.
            FRAME_SCREEN_REGION = new Rectangle(GUIDimensions.SAFE_FRAME.Right - 128, GUIDimensions.SAFE_FRAME.Bottom - 58, 128, 32);

            BAR_FULL_TEXTURE_REGION = new Rectangle(288, 448, 96, 32);
            BAR_FULL_SCREEN_REGION = new Rectangle(GUIDimensions.SAFE_FRAME.Right - 128, GUIDimensions.SAFE_FRAME.Bottom - 58, 128, 32);

            ICON_TEXTURE_REGION = new Rectangle(0, 352, 128, 32);
            ICON_SCREEN_REGION = new Rectangle(GUIDimensions.SAFE_FRAME.Right - 128, GUIDimensions.SAFE_FRAME.Bottom - 28, 128, 32);
        }
    }
}
