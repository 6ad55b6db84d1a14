using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Belmerio.Core;
using Belmerio.Entities;
using Belmerio.Engine.Graphics;
namespace Belmerio.GUI.HUD
{
    /// <summary>
    /// This HUD element displays information for the Shotgun. 
    /// </summary>
    public class WeaponHudElementShotgun : WeaponHudElementBase
    {
        #region Fields

        /// <summary>
        /// Shells are laid out in rows of 8, each shell 17 pixels left of the previous and each new
        /// row 29 pixels higher.
        /// </summary>
        private const int SHOTGUN_SHELL_VERTICAL_GAP = 29;
        private const int SHOTGUN_SHELL_ROW_SIZE = 8;

        private readonly Rectangle SHOTGUN_FIRST_TEXTURE_REGION;
        private readonly Rectangle SHOTGUN_FIRST_SCREEN_REGION;
        private readonly Vector2 SHOTGUN_AMMO_TEXT_POSITION;

        private readonly Rectangle SHOTGUN_ICON_TEXTURE_REGION;
        private readonly Rectangle SHOTGUN_ICON_SCREEN_REGION;

        private RegionedSprite _shotgunShell;
        private RegionedSprite _shotgunIcon;

        #endregion

        #region Methods
        /// <summary>
        /// Initializes the Shotgun HUD element.
        /// </summary>
        /// <param name="game"> The game to which this HUD element belongs. </param>
        public override void Initialize(Game game, float fireInterval)
        {
            _shotgunShell = new RegionedSprite(SHOTGUN_FIRST_TEXTURE_REGION, SHOTGUN_FIRST_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
            _shotgunIcon = new RegionedSprite(SHOTGUN_ICON_TEXTURE_REGION, SHOTGUN_ICON_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
            _crosshair = new CrosshairShotgun();
            _crosshair.Initialize(fireInterval);
        }

        /// <summary>
        /// Draws all of the images represented by the HUD element.
        /// </summary>
        /// <param name="spriteBatch"> Draws a collection of sprites with a batch of calls. </param>
        /// <param name="color"> Color of all elements. </param>
        /// <param name="ammoCounterIsVisible"> Flag that determines if the ammo counter is visible. </param>
        public override void DrawImages(SpriteBatch spriteBatch, Color color, bool ammoCounterIsVisible)
        {
            var officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
            var weapon = officer.Weapons.Active;
            // Ammo, shells and icon only apply to guns; the crosshair is drawn regardless.
            if (weapon.IsAGun)
            {
                if (ammoCounterIsVisible)
                {
                    int remainingAmmo = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Weapons.RemainingAmmoInCurrentClip();
                    var gun = (IGunInterface)weapon;
                    // While reloading, no shells are drawn, but the weapon icon stays visible.
                    if (!gun.IsReloading)
                    {
                        for (int i = 0; i < remainingAmmo; i++)
                        {
                            // Shell i goes to column i % 8 and row i / 8: shell 10 sits 2 columns
                            // left (34 pixels) and 1 row up (29 pixels) from the first shell.
                            _shotgunShell.screenRegion.X = SHOTGUN_FIRST_SCREEN_REGION.X - (i % SHOTGUN_SHELL_ROW_SIZE) * SHOTGUN_SHELL_HORIZONTAL_GAP;
                            int j = i / SHOTGUN_SHELL_ROW_SIZE;
                            // The one shell sprite is moved and drawn once per round, so its
                            // screen region ends at the last shell's position.
                            _shotgunShell.screenRegion.Y = SHOTGUN_FIRST_SCREEN_REGION.Y - j * SHOTGUN_SHELL_VERTICAL_GAP;
                            _shotgunShell.Draw(spriteBatch, color);
                        }
                    }
                    _shotgunIcon.Draw(spriteBatch, color);
                }
            }

            _crosshair.Draw(spriteBatch);
        }

        /// <summary>
        /// Draws all text that is associated with the HUD element.
        /// </summary>
        /// <param name="opacity"> Opacity of all elements. </param>
        public override void DrawText(float opacity)
        {
            DrawAmmoText(SHOTGUN_AMMO_TEXT_POSITION, GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Weapons.TotalAmmoForCurrentWeapon(), opacity);
        }
        #endregion

        public WeaponHudElementShotgun()
        {
            SHOTGUN_FIRST_TEXTURE_REGION = new Rectangle(432, 480, 16, 32);
            // Positions are anchored to the safe frame's bottom-right corner so the element stays
            // on-screen across display sizes.
            SHOTGUN_FIRST_SCREEN_REGION = new Rectangle(GUIDimensions.SAFE_FRAME.Right - 12, GUIDimensions.SAFE_FRAME.Bottom - 64, 16, 32);
            SHOTGUN_AMMO_TEXT_POSITION = new Vector2(GUIDimensions.SAFE_FRAME.Right, AMMO_TEXT_Y);

            SHOTGUN_ICON_TEXTURE_REGION = new Rectangle(0, 448, 128, 32);
            SHOTGUN_ICON_SCREEN_REGION = new Rectangle(GUIDimensions.SAFE_FRAME.Right - 158, GUIDimensions.SAFE_FRAME.Bottom - 32, 128, 32);
        }

        private static int SHOTGUN_SHELL_HORIZONTAL_GAP = 17;
    }
}
