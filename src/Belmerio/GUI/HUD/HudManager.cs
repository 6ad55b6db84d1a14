/*
 * Runs the player's head-up display: it owns a weapon HUD, a minimap and a score counter, passes
 * per-frame updates and draw calls to them and to the shared event logger, and tints the camera
 * image as the current officer loses health. Initialize must run first, because it stores the
 * game, initializes each part and attaches a HUD element to every weapon of every deployed
 * officer. Drawing of each part is decided on every call from the pause and dev-menu flags and
 * from the submode pushed in through GameplaySubmode. Only RunAndGun lets parts draw. Updating is
 * mostly not gated this way.
 */
namespace Belmerio.GUI.HUD
{
    using Belmerio.Core;
    using Belmerio.Engine.Graphics;
    using Belmerio.Entities;
    using Belmerio.Settings;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using System.Text;

    /// <summary>
    /// This HUD class draws a variety of different GUIHUD-devices onto the Head-Up-Display of the player
    /// It also displays the filter that is applied to the scene after damage was taken
    /// </summary>
    public class HudManager : IBehaviourInterface,
                              IDrawSpritesInterface
    {
        /// <summary>
        /// Fixed fire intervals for the two plasma weapons' HUD elements. The other weapons take
        /// theirs from weapon settings, from the weapon itself or from officer action durations.
        /// </summary>
        private const float PLASMA_PISTOL_CROSSHAIR_FIRE_INTERVAL = 0.15f;
        private const float PLASMA_RIFLE_CROSSHAIR_FIRE_INTERVAL = 0.25f;

        public static float MAXIMUM_OPACITY = 1.0f;

        #region colors
        public static readonly Color MINIMAP_OBJECTIVE_COLOR = GUIHelper.WHITE_ADDITIVE_COLOR;
        public static readonly Color MINIMAP_NEAR_TEXT_COLOR = GUIHelper.DARK_ADDITIVE_COLOR;
        public static readonly Color MINIMAP_MEDIUM_PROXIMITY_TEXT_COLOR = GUIHelper.DARK_ADDITIVE_COLOR;
        public static readonly Vector4 MINIMAP_IMAGE_COLOR = GUIHelper.DEFAULT_COLOR.ToVector4();
        public static readonly Color OBJECTIVE_COLOR = GUIHelper.COMBAT_ADDITIVE_COLOR;
        public static readonly Color MAJOR_EVENT_COLOR = GUIHelper.COMBAT_ADDITIVE_COLOR;
        public static readonly Color JUDGMENT_COLOR = new Color(192, 192, 192, 192);
        public static readonly Color RECONNAISSANCE_COLOR = GUIHelper.DARK_ADDITIVE_COLOR;
        public static readonly Color MESSAGE_QUEUE_SCORE_COLOR = GUIHelper.BRIGHT_ADDITIVE_COLOR;
        public static readonly Color MESSAGE_QUEUE_PICKUPS_COLOR = GUIHelper.DEFAULT_ADDITIVE_COLOR;
        public static readonly Color WEAPONS_TEXT_COLOR = GUIHelper.DEFAULT_ADDITIVE_COLOR;
        public static readonly Vector4 WEAPONS_IMAGE_COLOR = GUIHelper.DEFAULT_ADDITIVE_COLOR.ToVector4();
        public static readonly Vector4 SCORE_MULTIPLIER_COLOR = GUIHelper.BRIGHT_ADDITIVE_COLOR.ToVector4();
        public static readonly Vector4 SCORE_MULTIPLIER_INCREASED_COLOR = GUIHelper.COMBAT_ADDITIVE_COLOR.ToVector4();
        public static readonly Vector4 SCORE_MULTIPLIER_DECREASED_COLOR = GUIHelper.DANGER_COLOR.ToVector4();
        public static readonly Color SCORE_COLOR = GUIHelper.BRIGHT_ADDITIVE_COLOR;
        public static readonly Color SCORE_LAST_COLOR = GUIHelper.COMBAT_ADDITIVE_COLOR;
        public static readonly Color CROSSHAIR_TARGETED_COLOR = new Color(1.0f, 0.0f, 0.0f, 0.8f);
        public static readonly Color CROSSHAIR_UNTARGETED_COLOR = Color.White;
        public static readonly Color WEAPON_SWAP_PROMPT_COLOR = GUIHelper.PAGE_COLOR;
        /// <summary>
        /// Shifts the swap prompt 88 pixels left of its clamped on-screen label position; it is
        /// added in DrawGUI after clamping, so the final position can still reach past the clamp.
        /// </summary>
        public static readonly Vector2 WEAPON_SWAP_PROMPT_OFFSET = new Vector2(-88.0f, 0);
        public static readonly Color SAVE_BEACON_URGENT_TEXT_COLOR = new Color(128, 128, 128, 255);
        public static readonly Color SAVE_BEACON_TEXT_COLOR = new Color(160, 160, 160, 255);
        public static readonly Color SAVE_BEACON_COLOR_ICON_COLOR = new Color(192, 192, 192, 255);
        public static readonly Color SAVE_BEACON_NOT_YET_READY_COLOR = GUIHelper.COMBAT_COLOR;
        public static readonly Color SAVE_BEACON_DANGER_COLOR = GUIHelper.DANGER_COLOR;
        #endregion

        /// <summary>
        /// Tint at zero power-curved health. It is lerped toward the environment's own tint as
        /// health rises. Its red channel of 2.0 is above the usual 0..1 range.
        /// </summary>
        private readonly Vector3 DAMAGE_TINT_COLOR = new Vector3(2.0f, 0.0f, 0.0f);
        /// <summary>
        /// Saturation factor at zero power-curved health, lerped toward the environment's
        /// saturation as health rises.
        /// </summary>
        private static float DAMAGE_SATURATION = 0.6f;

        /// <summary>
        /// World-space anchor of the weapon swap prompt. This class only reads it, converting it to
        /// a clamped screen position each DrawGUI.
        /// </summary>
        public static Vector3 WeaponSwapPromptPosition;
        /// <summary>
        /// Prompt text; leaving it empty hides the prompt, since WeaponSwapPromptIsPresent checks
        /// Length &gt; 0. It starts with capacity for 128 characters.
        /// </summary>
        public static readonly StringBuilder WeaponSwapPrompt = new StringBuilder(128);
        public static readonly StringBuilder WeaponSwapAmmoPrompt = new StringBuilder(128);

        private readonly WeaponHud _weaponHud = new WeaponHud();
        private readonly Minimap _minimap = new Minimap();

        private readonly ScoreCounter _scoreCounter = new ScoreCounter();

        private Game _game;

        #region Submode
        /// <summary>
        /// Read on every presence check. Until the setter is called it holds the enum's default
        /// value.
        /// </summary>
        private eSubmode _gameplaySubmode;
        public eSubmode GameplaySubmode 
        {
            // Write-only, so the HUD never reports its submode back; a new value takes effect on
            // the next Update or draw call.
            set { this._gameplaySubmode = value; } 
        }
        #endregion

        /// <summary>
        /// Initializes the HUD
        /// </summary>
        /// <param name="game">
        /// Microsoft.XNA.Game
        /// This class enables a default Gameloop to be included to the creation of new game instances
        /// </param>
        public void Initialize(Game game)
        {
            // Must be stored before CreateAllWeaponHudElements, which passes _game to every
            // element's Initialize.
            this._game = game;

            _weaponHud.Initialize(game);
            _minimap.Initialize(game);

            // Needs the deployed team and its officers' weapons to exist already. Weapons added
            // after this call get no HUD element from here.
            CreateAllWeaponHudElements();

            // The event logger is a global instance, so its initialization, update and drawing are
            // driven from this class.
            GlobalAccess.TheEventLogger.Initialize(game);
            _scoreCounter.Initialize(game);
        }

        /// <summary>
        /// Triggers when player restarts.
        /// </summary>
        public void OnPlayerRestart()
        {
            _scoreCounter.OnPlayerRestart();
        }

        /// <summary>
        /// Triggers when player respawns
        /// </summary>
        public void OnPlayerRespawn()
        {
            _scoreCounter.OnPlayerRespawn();
        }

        /// <summary>
        /// Overrides the update function of the main behaviour and updates the weapon HUD
        /// </summary>
        /// <param name="timeElapsed">
        /// A <see cref="System.Single"/>
        /// Passes the time elapsed in seconds between the current and the last call of this function
        /// </param>
        public void Update(float timeElapsed)
        {
            // The weapon HUD updates every frame, even in menus or non-gameplay submodes; only its
            // drawing is gated.
            _weaponHud.Update(timeElapsed);

            if(IsMinimapPresent())
            {
                _minimap.Update(timeElapsed);
            }

            // Like the weapon HUD, the event logger is updated whatever the menu state or submode.
            GlobalAccess.TheEventLogger.Update(timeElapsed);

            if(IsScoreCounterPresent())
            {
                _scoreCounter.Update(timeElapsed);
            }

            // Runs every frame, so the damage vignette and saturation stay applied behind menus
            // too.
            UpdateScreenEffects();
        }

        /// <summary>
        /// Draws the sprites on the head up display
        /// </summary>
        public virtual void DrawSprites(SpriteBatch spriteBatch)
        {
            // Each part here is gated by the same checks DrawGUI uses, so its sprites and text
            // show and hide together.
            if(IsMinimapPresent())
            {
                _minimap.DrawSprites(spriteBatch);
            }
            if(IsAmmoCounterPresent())
            {
                _weaponHud.DrawSprites(spriteBatch);
            }
            if(IsScoreCounterPresent())
            {
                _scoreCounter.DrawSprites(spriteBatch);
            }
        }

        /// <summary>
        /// Draws the GUI elements
        /// </summary>
        /// <param name="guiLightManager">
        /// IGUI_LightManagerInterface
        /// This interface declares the functionality that can be used to calculate lights in the GUI
        /// </param>
        public void DrawGUI(IGUI_LightManagerInterface guiLightManager)
        {
            // Opens the fast text batch once for every part below, and End at the bottom closes
            // it. An early return between the two would leave the batch open.
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Begin();

            if(IsMinimapPresent())
            {
                _minimap.DrawGUI();
            }                                

            if(IsAmmoCounterPresent())
                _weaponHud.DrawGUI();

            // Shown exactly when the score counter is, since IsEventLoggerPresent defers to
            // IsScoreCounterPresent.
            if (IsEventLoggerPresent())
            {
                GlobalAccess.TheEventLogger.DrawGUI();
            }

            if(IsScoreCounterPresent())
            {
                _scoreCounter.DrawGUI();
            }

            if (WeaponSwapPromptIsPresent())
            {
                // Projects the world anchor to the screen and clamps it, then applies the fixed
                // left offset.
                Vector2 position = GUIHelper.ComputeClampedLabelScreenPosition(WeaponSwapPromptPosition);
                position += WEAPON_SWAP_PROMPT_OFFSET;

                // Draws a Y-button pickup label with both the weapon text and the ammo text at the
                // computed position.
                ButtonLabelHelper.DrawPickupButton(eButtonType.YButton, WeaponSwapPrompt, WeaponSwapAmmoPrompt, position);
            }

            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.End();
        }

        /// <summary>
        /// The minimap hides in the pause or dev menu, while the active weapon is a gun that is
        /// zoomed in, and in every submode other than RunAndGun.
        /// </summary>
        private bool IsMinimapPresent()
        {
            if( SettingsSingleton.Instance.Gameplay.IsInPauseMenu || 
                SettingsSingleton.Instance.Gameplay.IsInMainDevMenu)
            {
                return false;
            }
            {
                // Assumes the deployed team has a current officer with an active weapon. The cast
                // below is only reached when IsAGun says the weapon is a gun.
                var weapon = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Weapons.Active;
                if(weapon.IsAGun)
                {
                    var gun = (GunBase)weapon;
                    if(gun.IsZoomedIn)
                    {
                        return false;
                    }
                }
            }
            // The listed submodes return the same as default; they are spelled out, but only
            // RunAndGun differs.
            switch(_gameplaySubmode)
            {
                case eSubmode.Idle:
                case eSubmode.MissionInformation:
                case eSubmode.Death:
                case eSubmode.MissionComplete:
                case eSubmode.Conversation:
                {
                    return false;
                }
                #region Gameplay
                case eSubmode.RunAndGun:
                {
                    return true;
                }
                #endregion
                default:
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The same rule as the minimap but without the zoom check, so the ammo counter stays
        /// visible while zoomed in.
        /// </summary>
        private bool IsAmmoCounterPresent()
        {
            if( SettingsSingleton.Instance.Gameplay.IsInPauseMenu || 
                SettingsSingleton.Instance.Gameplay.IsInMainDevMenu)
            {
                return false;
            }
            switch(_gameplaySubmode)
            {
                case eSubmode.Idle:
                case eSubmode.MissionInformation:
                case eSubmode.Death:
                case eSubmode.MissionComplete:
                case eSubmode.Conversation:
                {
                    return false;
                }
                #region Gameplay
                case eSubmode.RunAndGun:
                {
                    return true;
                }
                #endregion
                default:
                {
                    return false;
                }
            }
        }

        private bool IsEventLoggerPresent()
        {
            return IsScoreCounterPresent();
        }

        /// <summary>
        /// True only when the score counter is visible and the prompt text is non-empty. Drawing
        /// uses both this and WeaponSwapPromptPosition.
        /// </summary>
        private bool WeaponSwapPromptIsPresent()
        {
            // If the score counter is present...
            if (IsScoreCounterPresent() && 
                // ...and a weapon swap prompt exists...
                WeaponSwapPrompt.Length > 0)
            {
                // Draw it.
                return true;
            }
            return false;
        }

        /// <summary>
        /// The other presence checks build on this one: the event logger uses it directly and the
        /// swap prompt adds a text check to it.
        /// </summary>
        private bool IsScoreCounterPresent()
        {
            if( SettingsSingleton.Instance.Gameplay.IsInPauseMenu || 
                SettingsSingleton.Instance.Gameplay.IsInMainDevMenu)
            {
                return false;
            }
            switch(_gameplaySubmode)
            {
                case eSubmode.Idle:
                case eSubmode.MissionInformation:
                case eSubmode.Death:
                case eSubmode.MissionComplete:
                case eSubmode.Conversation:
                {
                    return false;
                }
                #region Gameplay
                case eSubmode.RunAndGun:
                {
                    return true;
                }
                #endregion
                default:
                {
                    return false;
                }
            }
        }

        #region weapon HUD
        
        /// <summary>
        /// Walks every officer of the deployed team and every weapon each one carries. Each weapon
        /// instance gets its own element, so two officers with the same weapon type get separate
        /// elements.
        /// </summary>
        private void CreateAllWeaponHudElements()
        {
            foreach(IOfficerInterface officer in GlobalAccess.TheEntityManager.DeployedTeam.Officers.Values)
            {
                foreach(var kvp in officer.Weapons.GetDictionary())
                {
                    CreateWeaponHudElements(kvp.Value);
                }
            }
        }

        /// <summary>
        /// Picks an element class from the weapon type and initializes it with a fire or action
        /// interval. Assigning HudElement replaces any element the weapon already had.
        /// </summary>
        private void CreateWeaponHudElements(IWeaponInterface weapon)
        {
            switch(weapon.WeaponType)
            {
                case eWeaponType.IMC_AssaultRifle:
                {
                    IHudWeaponInterface hudElement;
                    hudElement = new WeaponHudElementAssaultRifle();
                    // The assault rifle supplies its own FireInterval. The cast throws
                    // InvalidCastException if a weapon of this type is not a GunAssaultRifle.
                    hudElement.Initialize(_game, ((GunAssaultRifle)weapon).FireInterval);
                    weapon.HudElement = hudElement;
                    break;
                }
                case eWeaponType.IMC_GrenadeLauncher:
                {
                    IHudWeaponInterface hudElement;
                    hudElement = new WeaponHudElementGrenadeLauncher();
                    hudElement.Initialize(_game, SettingsSingleton.Instance.Weapon.grenadeLauncher.fireInterval);
                    weapon.HudElement = hudElement;
                    break;
                }
                case eWeaponType.IMC_HeldGrenade:
                {
                    IHudWeaponInterface hudElement;
                    hudElement = new WeaponHudElementHeldGrenade();
                    // Grenades and land mines use the officer's throw and drop durations as their
                    // interval.
                    hudElement.Initialize(_game, OfficerCombat.THROW_GRENADE_DURATION);
                    weapon.HudElement = hudElement;
                    break;
                }
                case eWeaponType.IMC_HeldLandMine:
                {
                    IHudWeaponInterface hudElement;
                    hudElement = new WeaponHudElementHeldLandMine();
                    hudElement.Initialize(_game, OfficerCombat.DROP_LAND_MINE_DURATION);
                    weapon.HudElement = hudElement;
                    break;
                }
                case eWeaponType.IMC_PlasmaPistol:
                {
                    IHudWeaponInterface hudElement;
                    hudElement = new WeaponHudElementPlasmaPistol();
                    hudElement.Initialize(_game, PLASMA_PISTOL_CROSSHAIR_FIRE_INTERVAL);
                    weapon.HudElement = hudElement;
                    break;
                }
                case eWeaponType.IMC_PlasmaRifle:
                {
                    IHudWeaponInterface hudElement;
                    hudElement = new WeaponHudElementPlasmaRifle();
                    hudElement.Initialize(_game, PLASMA_RIFLE_CROSSHAIR_FIRE_INTERVAL);
                    weapon.HudElement = hudElement;
                    break;
                }
                case eWeaponType.IMC_RocketLauncher:
                {
                    IHudWeaponInterface hudElement;
                    hudElement = new WeaponHudElementRocketLauncher();
                    hudElement.Initialize(_game, SettingsSingleton.Instance.Weapon.rocketLauncher.fireInterval);
                    weapon.HudElement = hudElement;
                    break;
                }
                case eWeaponType.IMC_Shotgun:
                {
                    IHudWeaponInterface hudElement;
                    hudElement = new WeaponHudElementShotgun();
                    hudElement.Initialize(_game, SettingsSingleton.Instance.Weapon.shotgun.fireInterval);
                    weapon.HudElement = hudElement;
                    break;
                }
                case eWeaponType.IMC_SniperRifle:
                {
                    IHudWeaponInterface hudElement;
                    hudElement = new WeaponHudElementSniperRifle();
                    hudElement.Initialize(_game, SettingsSingleton.Instance.Weapon.sniperRifle.fireInterval);
                    weapon.HudElement = hudElement;
                    break;
                }
                default:
                    // Any weapon type without a case stops Initialize with this exception, so a
                    // new weapon type needs a case here before it can be deployed.
                    throw new System.InvalidProgramException("Unknown eWeaponType( " + weapon.WeaponType + ")");
            }
        }

        #endregion


        private void UpdateScreenEffects()
        {
            IOfficerInterface player = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
            // Assumes the current officer has an EC_Health component; the cast fails otherwise.
            EC_Health playerHealth = (EC_Health)player.GetEntityComponent(typeof(EC_Health));

            // Raises the health value to the configured curve. For example 0.5 with a curve of 2
            // gives 0.25, so effects stay strong until health is high. A value of 0 with any
            // positive curve gives 0, the full damage look. A curve of 0 gives 1 for any positive
            // health, which turns the effects off.
            float powerCurvedHealth = (float)Math.Pow(playerHealth.UnitCurrentHealth, SettingsSingleton.Instance.Hud.HealthPowerCurve);

            // The vignette colour below is VignetteColorMaximum at zero curved health and drops by
            // VignetteColorRange at a curved value of 1.
            CameraData data = GlobalAccess.TheCamera.GetData();

            // +Vignette.
            data.VignetteColor = SettingsSingleton.Instance.Graphics.VignetteColorMaximum - (powerCurvedHealth * SettingsSingleton.Instance.Graphics.VignetteColorRange);

            // The environment's saturation and tint are the values reached at full curved health.
            EnvironmentalEffects envEffects = data.EnvironmentalState.Effects;

            // +Saturation.
            data.SaturationFactor = MathHelper.Lerp(DAMAGE_SATURATION, envEffects.SaturationFactor, powerCurvedHealth);
            // At curved health 0 the tint is (2,0,0), and at 1 it is the environment tint. With
            // curved health 0.25 and an environment saturation of 1.0, the factor on the line
            // above is 0.6 + 0.4 × 0.25 = 0.7.
            data.SaturationTintColor = Vector3.Lerp(DAMAGE_TINT_COLOR, envEffects.SaturationTintColor, powerCurvedHealth);
        }
    }
}
