namespace Belmerio.GUI.ModelViewController
{
    #region Using Directives


    using Belmerio.Core;
    using Belmerio.Engine.Graphics;
    using Belmerio.Settings;

    using Microsoft.Xna.Framework;

    #endregion

    /// <summary>
    /// This class represents the controller layout page.
    /// </summary>
    public class ViewControllerLayoutPage : ViewBasePage
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewControllerLayoutPage"/> class.
        /// </summary>
        public ViewControllerLayoutPage()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Used to initialize the controller layout page.
        /// </summary>
        /// <param name="game">
        /// The <see cref="Game"/>.
        /// </param>
        public void Initialize(Game game)
        {
            // This page shows no A button; the B slot is given the text for the Exclamation tag.
            base.Initialize(null, LocalizationHelper.GetStringBuilder(eTextTag.ButtonBack));

            // The controller picture comes from the menu sprite sheet and needs its own batch,
            // separate from the text batches.
            this._controllerSpriteBatch = new GUI_SpriteSheetBatch(
                game.GraphicsDevice,
                GlobalAccess.TheStewContentManager,
                eSpriteMaterial.Menu01);

            // The background region is set here because the base page's shaded areas are drawn
            // from this sprite.
            this._backgroundSprite.screenRegion = this.BACKGROUND_SCREEN_REGION;

            // The layout-dependent labels are set up for both layouts so DrawGUI can choose
            // between them each frame without further setup.
            this._defaultAimLabel.Setup(
                eTextTag.LabelAim, this.DEFAULT_AIM_TEXT_POSITION, eFont.Labels, this.AIM_COLOR);

            this._defaultSideArmLabel.Setup(
                eTextTag.LabelSideArm, this.DEFAULT_SIDE_ARM_LABEL_TEXT_POSITION, eFont.Labels,GUIHelper.WHITE_ADDITIVE_COLOR);

            this._defaultMoveLabel.Setup(
                eTextTag.LabelMove, this.DEFAULT_MOVE_LABEL_TEXT_POSITION, eFont.Labels, GUIHelper.WHITE_ADDITIVE_COLOR);

            // Southpaw labels reuse the same screen spots as the default ones, with different text
            // and slightly shifted x positions.
            this._southpawFireWeaponLabel.Setup(
                eTextTag.LabelFireWeapon, this.SOUTHPAW_FIRE_WEAPON_LABEL_TEXT_POSITION, eFont.Labels, this.AIM_COLOR);

            this._southpawThrowGrenadeLabel.Setup(
                eTextTag.LabelThrowGrenade,
                this.SOUTHPAW_THROW_GRENADE_LABEL_TEXT_POSITION,
                eFont.Labels,
                this.AIM_COLOR);

            this._southpawLookAndZoomLabel.Setup(
                eTextTag.LabelLookAndZoom,
                this.SOUTHPAW_LOOK_AND_ZOOM_LABEL_TEXT_POSITION,
                eFont.Labels,
                GUIHelper.WHITE_ADDITIVE_COLOR);

            this._defaultFireWeaponLabel.Setup(
                eTextTag.LabelFireWeapon, this.DEFAULT_FIRE_WEAPON_LABEL_TEXT_POSITION, eFont.Labels, this.AIM_COLOR);

            this._defaultThrowGrenadeLabel.Setup(
                eTextTag.LabelThrowGrenade,
                this.DEFAULT_THROW_GRENADE_LABEL_TEXT_POSITION,
                eFont.Labels,
                this.AIM_COLOR);

            this._defaultLookAndZoomLabel.Setup(
                eTextTag.LabelLookAndZoom,
                this.DEFAULT_LOOK_AND_ZOOM_LABEL_TEXT_POSITION,
                eFont.Labels,
                GUIHelper.WHITE_ADDITIVE_COLOR);

            this._southpawAimLabel.Setup(
                eTextTag.LabelAim, this.SOUTHPAW_AIM_TEXT_POSITION, eFont.Labels, this.AIM_COLOR);

            this._southpawSideArmLabel.Setup(
                eTextTag.LabelSideArm,
                this.SOUTHPAW_SIDE_ARM_LABEL_TEXT_POSITION,
                eFont.Labels,
                GUIHelper.WHITE_ADDITIVE_COLOR);

            this._southpawMoveLabel.Setup(
                eTextTag.LabelMove, this.SOUTHPAW_MOVE_LABEL_TEXT_POSITION, eFont.Labels, GUIHelper.WHITE_ADDITIVE_COLOR);

            // The labels from here on are the same in both layouts and are always drawn.
            this._swapWeaponsLabel.Setup(
                eTextTag.LabelSwitchWeapons,
                this.SWAP_WEAPONS_LABEL_TEXT_POSITION,
                eFont.Labels,
                GUIHelper.WHITE_ADDITIVE_COLOR);

            this._KickLabel.Setup(
                eTextTag.LabelKick,
                this.KICK_LABEL_TEXT_POSITION,
                eFont.Labels,
                GUIHelper.WHITE_ADDITIVE_COLOR);

            this._jumpLabel.Setup(
                eTextTag.LabelJump,
                this.JUMP_LABEL_TEXT_POSITION,
                eFont.Labels,
                GUIHelper.WHITE_ADDITIVE_COLOR);

            this._reloadLabel.Setup(
                eTextTag.LabelReload,
                this.RELOAD_LABEL_TEXT_POSITION,
                eFont.Labels,
                GUIHelper.WHITE_ADDITIVE_COLOR);

            this._pauseMenuLabel.Setup(
                eTextTag.LabelPauseMenu,
                this.PAUSE_MENU_LABEL_TEXT_POSITION,
                eFont.Labels,
                GUIHelper.WHITE_ADDITIVE_COLOR);

            this._saveBeaconLabel.Setup(
                eTextTag.LabelSaveBeacon,
                this.SAVE_BEACON_LABEL_TEXT_POSITION,
                eFont.Labels,
                GUIHelper.WHITE_ADDITIVE_COLOR);
        }

        /// <summary>
        /// Used to draw the controller layout page.
        /// </summary>
        /// <param name="guiLightManager">
        /// The <see cref="IGUI_LightManagerInterface"/>.
        /// </param>
        public override void DrawGUI(IGUI_LightManagerInterface guiLightManager)
        {
            // draw in the fast text pass
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Begin();
            // The shaded areas must be drawn before the controller image so the image appears on
            // top of them.
            this.DrawShadedAreas();
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.End();

            // The lights come from the manager passed in, so it must provide at least three
            // lights.
            this._controllerSpriteBatch.Light1 = guiLightManager.Lights[0];
            this._controllerSpriteBatch.Light2 = guiLightManager.Lights[1];
            this._controllerSpriteBatch.Light3 = guiLightManager.Lights[2];
            this._controllerSpriteBatch.Begin();
            // Color.White draws the sprite with its own colours unchanged.
            this._controllerSpriteBatch.Draw(this._controllerSprite, Color.White);
            this._controllerSpriteBatch.End();

            // draw the labels in the fast text pass
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Begin();

            // The layout is read from the settings on every draw, so a changed setting shows on
            // the next frame.
            if (SettingsSingleton.Instance.gameplay.ControllerLayout == eControllerLayout.Default)
            {
                this._defaultAimLabel.Draw();
                this._defaultSideArmLabel.Draw();
                this._defaultMoveLabel.Draw();
            }
            else
            {
                this._southpawAimLabel.Draw();
                this._southpawSideArmLabel.Draw();
                this._southpawMoveLabel.Draw();
            }

            // The same layout test is repeated for the second group of labels, so both groups
            // always follow one layout.
            if (SettingsSingleton.Instance.gameplay.ControllerLayout == eControllerLayout.Default)
            {
                this._defaultFireWeaponLabel.Draw();
                this._defaultThrowGrenadeLabel.Draw();
                this._defaultLookAndZoomLabel.Draw();
            }
            else
            {
                this._southpawFireWeaponLabel.Draw();
                this._southpawThrowGrenadeLabel.Draw();
                this._southpawLookAndZoomLabel.Draw();
            }

            this._swapWeaponsLabel.Draw();
            this._KickLabel.Draw();
            this._jumpLabel.Draw();
            this._reloadLabel.Draw();
            this._pauseMenuLabel.Draw();
            this._saveBeaconLabel.Draw();

            // The website and buttons are drawn in the same fast pass as the labels, before it
            // ends.
            this.DrawWebsite();
            this.DrawButtons();

            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.End();

            FontManager.TheTextSpriteBatch.Begin();
            // The title goes in the normal text pass, last, so it is drawn over everything else on
            // the page.
            this.DrawTitle();
            FontManager.TheTextSpriteBatch.End();
        }

        #endregion

        #region Fields

        /// <summary>
        /// The background screen region.
        /// </summary>
        private readonly Rectangle BACKGROUND_SCREEN_REGION = new Rectangle(568, 232, 632, 376);

        /// <summary>
        /// The controller texture region.
        /// </summary>
        private static readonly Rectangle CONTROLLER_TEXTURE_REGION = new Rectangle(0, 0, 416, 256);

        /// <summary>
        /// The controller screen region.
        /// </summary>
        private static readonly Rectangle CONTROLLER_SCREEN_REGION = new Rectangle(654, 264, 416, 256);

        /// <summary>
        /// The default aim text position.
        /// </summary>
        private readonly Vector2 DEFAULT_AIM_TEXT_POSITION = new Vector2(644, 268);

        /// <summary>
        /// The default side arm label text position.
        /// </summary>
        private readonly Vector2 DEFAULT_SIDE_ARM_LABEL_TEXT_POSITION = new Vector2(616, 300);

        /// <summary>
        /// The default move label text position.
        /// </summary>
        private readonly Vector2 DEFAULT_MOVE_LABEL_TEXT_POSITION = new Vector2(610, 376);

        /// <summary>
        /// The southpaw fire weapon label text position.
        /// </summary>
        private readonly Vector2 SOUTHPAW_FIRE_WEAPON_LABEL_TEXT_POSITION = new Vector2(642, 268);

        /// <summary>
        /// The southpaw throw grenade label text position.
        /// </summary>
        private readonly Vector2 SOUTHPAW_THROW_GRENADE_LABEL_TEXT_POSITION = new Vector2(588, 300);

        /// <summary>
        /// The southpaw look and zoom label text position.
        /// </summary>
        private readonly Vector2 SOUTHPAW_LOOK_AND_ZOOM_LABEL_TEXT_POSITION = new Vector2(616, 376);

        /// <summary>
        /// The default fire weapon label text position.
        /// </summary>
        private readonly Vector2 DEFAULT_FIRE_WEAPON_LABEL_TEXT_POSITION = new Vector2(1035, 268);

        /// <summary>
        /// The default throw grenade label text position.
        /// </summary>
        private readonly Vector2 DEFAULT_THROW_GRENADE_LABEL_TEXT_POSITION = new Vector2(1035, 300);

        /// <summary>
        /// The default look and zoom label text position.
        /// </summary>
        private readonly Vector2 DEFAULT_LOOK_AND_ZOOM_LABEL_TEXT_POSITION = new Vector2(890, 516);

        /// <summary>
        /// The southpaw aim text position.
        /// </summary>
        private readonly Vector2 SOUTHPAW_AIM_TEXT_POSITION = new Vector2(1035, 268);

        /// <summary>
        /// The southpaw side arm label text position.
        /// </summary>
        private readonly Vector2 SOUTHPAW_SIDE_ARM_LABEL_TEXT_POSITION = new Vector2(1035, 300);

        /// <summary>
        /// The southpaw move label text position.
        /// </summary>
        private readonly Vector2 SOUTHPAW_MOVE_LABEL_TEXT_POSITION = new Vector2(884, 516);

        /// <summary>
        /// The swap weapons label text position.
        /// </summary>
        private readonly Vector2 SWAP_WEAPONS_LABEL_TEXT_POSITION = new Vector2(1035, 340);

        /// <summary>
        /// The kick label text position.
        /// </summary>
        private readonly Vector2 KICK_LABEL_TEXT_POSITION = new Vector2(1035, 374);

        /// <summary>
        /// The jump label text position.
        /// </summary>
        private readonly Vector2 JUMP_LABEL_TEXT_POSITION = new Vector2(1035, 408);

        /// <summary>
        /// The reload label text position.
        /// </summary>
        private readonly Vector2 RELOAD_LABEL_TEXT_POSITION = new Vector2(1035, 442);

        /// <summary>
        /// The pause menu label text position.
        /// </summary>
        private readonly Vector2 PAUSE_MENU_LABEL_TEXT_POSITION = new Vector2(872, 267);

        /// <summary>
        /// The save beacon label text position.
        /// </summary>
        private readonly Vector2 SAVE_BEACON_LABEL_TEXT_POSITION = new Vector2(764, 516);

        /// <summary>
        /// The aim color.
        /// </summary>
        private readonly Color AIM_COLOR = new Color(255, 255, 0, 128);

        /// <summary>
        /// The controller sprite.
        /// </summary>
        private readonly RegionedSprite _controllerSprite = new RegionedSprite(CONTROLLER_TEXTURE_REGION, CONTROLLER_SCREEN_REGION);

        /// <summary>
        /// The sprite batch for the controller image.
        /// </summary>
        private GUI_SpriteSheetBatch _controllerSpriteBatch;

        /// <summary>
        /// The default aim label.
        /// </summary>
        private readonly Label _defaultAimLabel = new Label();

        /// <summary>
        /// The default side arm label.
        /// </summary>
        private readonly Label _defaultSideArmLabel = new Label();

        /// <summary>
        /// The default move label.
        /// </summary>
        private readonly Label _defaultMoveLabel = new Label();

        /// <summary>
        /// The southpaw aim label.
        /// </summary>
        private readonly Label _southpawAimLabel = new Label();

        /// <summary>
        /// The southpaw side arm label.
        /// </summary>
        private readonly Label _southpawSideArmLabel = new Label();

        /// <summary>
        /// The southpaw move label.
        /// </summary>
        private readonly Label _southpawMoveLabel = new Label();

        /// <summary>
        /// The default fire weapon label.
        /// </summary>
        private readonly Label _defaultFireWeaponLabel = new Label();

        /// <summary>
        /// The default throw grenade label.
        /// </summary>
        private readonly Label _defaultThrowGrenadeLabel = new Label();

        /// <summary>
        /// The default look and zoom label.
        /// </summary>
        private readonly Label _defaultLookAndZoomLabel = new Label();

        /// <summary>
        /// The southpaw fire weapon label.
        /// </summary>
        private readonly Label _southpawFireWeaponLabel = new Label();

        /// <summary>
        /// The southpaw throw grenade label.
        /// </summary>
        private readonly Label _southpawThrowGrenadeLabel = new Label();

        /// <summary>
        /// The southpaw look and zoom label.
        /// </summary>
        private readonly Label _southpawLookAndZoomLabel = new Label();

        /// <summary>
        /// The swap weapons label.
        /// </summary>
        private readonly Label _swapWeaponsLabel = new Label();

        /// <summary>
        /// The kick label.
        /// </summary>
        private readonly Label _KickLabel = new Label();

        /// <summary>
        /// The jump label.
        /// </summary>
        private readonly Label _jumpLabel = new Label();

        /// <summary>
        /// The reload label.
        /// </summary>
        private readonly Label _reloadLabel = new Label();

        /// <summary>
        /// The pause menu label.
        /// </summary>
        private readonly Label _pauseMenuLabel = new Label();

        /// <summary>
        /// The save beacon label.
        /// </summary>
        private readonly Label _saveBeaconLabel = new Label();

        #endregion
    }
}
