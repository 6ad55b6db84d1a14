namespace Belmerio.GUI.HUD
{
    #region Using Directives

    using Belmerio.Core;
    using Belmerio.Engine.Graphics;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    #endregion

    /// <summary>
    /// This class represents the 'rocket launcher' HUD element.
    /// </summary>
    public class WeaponHudElementRocketLauncher : WeaponHudElementBase
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WeaponHudElementRocketLauncher" /> class.
        /// </summary>
        public WeaponHudElementRocketLauncher()
        {
            // The regions are assigned in the constructor because instance readonly fields can
            // only be set at declaration or here.
            this.ROCKET_LAUNCHER_ICON_TEXTURE_REGION = new Rectangle(0, 288, 128, 32);

            // The icon is 128 wide and ends 20 pixels inside the right edge of the safe frame.
            this.ROCKET_LAUNCHER_ICON_SCREEN_REGION = new Rectangle(
                GUIDimensions.SAFE_FRAME.Right - 148,
                WeaponHudElementRocketLauncher.ICON_Y_POSITION,
                128,
                32);

            // The ammo text is anchored on the right edge of the safe frame at the shared ammo
            // text height.
            this.ROCKET_LAUNCHER_AMMO_TEXT_POSITION = new Vector2(
                GUIDimensions.SAFE_FRAME.Right, 
                WeaponHudElementBase.AMMO_TEXT_Y);
        }

        #endregion 

        #region Public Methods

        /// <summary>
        /// Used to initialize the rocket launcher icon.
        /// </summary>
        /// <param name="game">
        /// The <see cref="Game"/>.
        /// </param>
        /// <param name="fireInterval">
        /// The fire interval.
        /// </param>
        public override void Initialize(Game game, float fireInterval)
        {
            // The icon texture is taken from the material manager, so materials must be loaded
            // before Initialize is called.
            this._rocketLauncherIcon = new RegionedSprite(
                this.ROCKET_LAUNCHER_ICON_TEXTURE_REGION,
                this.ROCKET_LAUNCHER_ICON_SCREEN_REGION,
                MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);

            this._crosshair = new CrosshairRocketLauncher();
            // The crosshair receives the fire interval, which it is given for its animation.
            this._crosshair.Initialize(fireInterval);
        }

        /// <summary>
        /// Used to draw the images.
        /// </summary>
        /// <param name="spriteBatch">
        /// The <see cref="SpriteBatch"/>.
        /// </param>
        /// <param name="color">
        /// The color.
        /// </param>
        /// <param name="ammoCounterIsVisible">
        /// A value indicating whether the ammo counter is visible.
        /// </param>
        public override void DrawImages(SpriteBatch spriteBatch, Color color, bool ammoCounterIsVisible)
        {
            // Only the icon is hidden with the ammo counter; the crosshair is always drawn.
            if (ammoCounterIsVisible)
            {
                this._rocketLauncherIcon.Draw(spriteBatch, color);
            }

            this._crosshair.Draw(spriteBatch);
        }

        /// <summary>
        /// Draws the text.
        /// </summary>
        /// <param name="opacity">
        /// The opacity.
        /// </param>
        public override void DrawText(float opacity)
        {
            // The count shown is the total ammo for the deployed team's current officer's active
            // weapon.
            this.DrawAmmoText(
                this.ROCKET_LAUNCHER_AMMO_TEXT_POSITION,
                GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Weapons.TotalAmmoForCurrentWeapon(), 
                opacity);
        }

        #endregion

        #region Fields

        /// <summary>
        /// The ICON y position.
        /// </summary>
        private static readonly int ICON_Y_POSITION = GUIDimensions.SAFE_FRAME.Bottom - 26 - 6;

        /// <summary>
        /// The rocket launcher icon texture region.
        /// </summary>
        private readonly Rectangle ROCKET_LAUNCHER_ICON_TEXTURE_REGION;

        /// <summary>
        /// The rocket launcher icon screen region.
        /// </summary>
        private readonly Rectangle ROCKET_LAUNCHER_ICON_SCREEN_REGION;

        /// <summary>
        /// The rocket launcher ammo text position.
        /// </summary>
        private readonly Vector2 ROCKET_LAUNCHER_AMMO_TEXT_POSITION;

        /// <summary>
        /// The rocket launcher icon.
        /// </summary>
        private RegionedSprite _rocketLauncherIcon;

        #endregion
    }
}
