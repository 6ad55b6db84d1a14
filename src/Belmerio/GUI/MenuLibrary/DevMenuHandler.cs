/*
 * Runs an in-game developer menu that is loaded from content. It copies the current dev settings
 * onto the menu's spinners and writes spinner changes back to SettingsSingleton. LoadAndInitialize
 * must come first: it loads the RootMenu, seeds the spinners, then initializes and shows the menu.
 * Start and Stop attach and detach the handler on the global MenuEvents. Update opens or closes
 * the menu on the ToggleDevMenu input and updates it only while it is open. Opening and closing
 * always set IsInMainDevMenu and IsPaused together, and spin events are routed by the spinner's
 * label to setters for the matching settings.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Belmerio.Core;
using Belmerio.Core.Debugging;
using Belmerio.Engine.Graphics;
using Belmerio.Settings;

namespace Belmerio.GUI.MenuLibrary
{
    public class DevMenuHandler
    {
        #region Properties

        /// <summary>
        /// Starts as an empty RootMenu, so the field is never null. Load replaces it with the menu
        /// read from content.
        /// </summary>
        private RootMenu _rootMenu = new RootMenu();
        
        private const string VIZUALIZATION_SUBMENU_TEXT = "Visualization";
        
        /// <summary>
        /// Spinner labels. SetSpinner finds spinners by these strings, and OnSpinnerEvents compares
        /// spinner.Text with them, so they must match the labels in the loaded menu data exactly.
        /// </summary>
        private const string FRAME_RATE_SPINNER = "Frame Rate";
        /// <summary>
        /// The one spinner with several values rather than on/off; its selection index maps to
        /// eDrawBuffer.
        /// </summary>
        private const string RENDER_BUFFER_SPINNER = "Channels";
        private const string VERTICAL_SYNC_SPINNER = "Vertical Sync";
        private const string TIME_RULER_SPINNER = "Time Ruler";
        private const string DEBUG_INFO_SPINNER = "Debug Info";
        private const string DRAW_PHYSICS_SPINNER = "Draw Physics";

        private const string PERFORMANCE_IN_3D_SUBMENU_TEXT = "3D Performance";
        
        private const string UBER_MODELS_SPINNER = "UberModels";
        private const string LIGHTING_SPINNER = "Lighting";
        private const string VISUAL_EFFECTS_SPINNER = "Visual Effects";
        private const string WATER_SPINNER = "Water";
        private const string ENTITIES_SPINNER = "Entities";
        private const string INSTANCING_SPINNER = "Instancing";
        
        private const string PERFORMANCE_IN_2D_SUBMENU_TEXT = "2D Performance";
        
        private const string SSAO_SPINNER = "SSAO";
        private const string POST_PROCESSING_SPINNER = "Post Processing";
        private const string MINIMAP_SPINNER = "Minimap";
        private const string SPRITES_SPINNER = "Sprites";
        private const string GUI_SPRITES_SPINNER = "HUD GUI Sprites";

        /// <summary>
        /// The cheat spinners sit on the root menu itself, not in a submenu.
        /// </summary>
        private const string GOD_MODE_SPINNER = "God Mode";
        private const string INFINITE_AMMO_SPINNER = "Infinite Ammo";
        private const string DUMB_AI_SPINNER = "Dumb AI";

        /// <summary>
        /// Kept only so OnSpinTimeRuler can look up the time ruler among the game's services.
        /// </summary>
        private Game _game;

        #endregion

        #region Loading and Initialization

        public void LoadAndInitialize(Game game)
        {
            _game = game;
            // Load must come before Initialize, because Load replaces _rootMenu and the seeding
            // and Show must act on the loaded menu.
            Load(game);
            Initialize(game);
        }
        #endregion

        #region Operations

        public void Start()
        {
            // Each += adds another subscription, so calling Start twice without Stop handles each
            // event twice.
            MenuEvents.Handlers += OnMenuEvents;
        }

        public void Stop()
        {
            MenuEvents.Handlers -= OnMenuEvents;

            // If the menu is open when handling stops, both flags are cleared and the menu is
            // hidden. Otherwise the game would stay paused with no handler left to close it.
            if (SettingsSingleton.Instance.Gameplay.IsInMainDevMenu)
            {
                SettingsSingleton.Instance.Gameplay.IsInMainDevMenu = false;
                SettingsSingleton.Instance.Gameplay.IsPaused = false;

                _rootMenu.Hide();
            }
        }
        
        public void Update(float timeElapsed)
        {
            // Everything below is gated on the DevMenu setting. When it is off, the toggle input
            // is ignored and an open menu is no longer updated.
            if (SettingsSingleton.Instance.Dev.DevMenu)
            {
                if (GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.ToggleDevMenu))
                {
                    if (SettingsSingleton.Instance.Gameplay.IsInMainDevMenu)
                    {
                        SettingsSingleton.Instance.Gameplay.IsInMainDevMenu = false;
                        SettingsSingleton.Instance.Gameplay.IsPaused = false;

                        _rootMenu.Hide();
                    }
                    else
                    {
                        // The dev menu won't open over the pause menu. The press is dropped and
                        // nothing changes.
                        bool IsContextOK = SettingsSingleton.Instance.Gameplay.IsInPauseMenu == false;

                        if (IsContextOK)
                        {
                            SettingsSingleton.Instance.Gameplay.IsInMainDevMenu = true;
                            SettingsSingleton.Instance.Gameplay.IsPaused = true;

                            _rootMenu.Show();
                        }
                    }
                }

                // This is checked after the toggle, so the menu gets its first update on the same
                // frame it opens.
                if (SettingsSingleton.Instance.Gameplay.IsInMainDevMenu)
                {
                    _rootMenu.Update(timeElapsed);
                }
            }
        }

        public virtual void Draw(Vector2 position, IGUI_LightManagerInterface guiLightManager)
        {
            _rootMenu.Draw(position, guiLightManager);
        }
        #endregion

        #region Event Handling

        private void OnMenuEvents(object sender, MenuEventArgs menuEventArgs)
        {
            // Runs for every event type before the switch, so a context switch or a root-menu
            // close shuts the dev menu whatever else the event does.
            UpdateDevMenusPresence(menuEventArgs);

            switch (menuEventArgs.Type)
            {
                // Menu
                case eMenuEventType.Expand:
                    // These event types need no extra work here beyond UpdateDevMenusPresence.
                    break;

                // Menu
                case eMenuEventType.DISABLE:
                    break;

                // Menu
                case eMenuEventType.ENABLE:
                    break;

                // Menu
                case eMenuEventType.CloseRootMenu:
                    break;

                // Menu
                case eMenuEventType.RestartMenu:
                    break;

                // Menu
                case eMenuEventType.Spin:
                    // Spinner changes take effect only in the gameplay context; elsewhere they
                    // are ignored.
                    if (Context.Current == eContext.GAMEPLAY)
                    {
                        // This is an exact type test, so a sender whose type derives from
                        // MenuSpinner is not routed.
                        bool senderIsSpinner = sender.GetType() == typeof(MenuSpinner);
                        bool isSpinEvent = menuEventArgs.Type == eMenuEventType.Spin;

                        if (senderIsSpinner && isSpinEvent)
                        {
                            MenuSpinner spinner = ((MenuSpinner)sender);
                            OnSpinnerEvents(spinner);
                        }
                    }

                    break;
            }
        }
        #endregion

        #region Loading and Building

        private void Load(Game game)
        {
            // A content path relative to the content root, loaded through the game's shared
            // content manager.
            string filepath = "Metadata\\Menus\\Dev\\MainDevMenu";
            _rootMenu = GlobalAccess.TheStewContentManager.Load<RootMenu>(filepath);
        }

        private void Initialize(Game game)
        {
            // Spinners are seeded from the current settings before the menu is initialized and
            // shown, so it opens showing the live values.
            ApplyVizualizationSettings();
            ApplyPerformanceSettings();
            ApplyCheatSettings();

            _rootMenu.Initialize(game);
            _rootMenu.Show();
        }
        #endregion

        #region Helpers

        private void UpdateDevMenusPresence(MenuEventArgs menuEventArgs)
        {
            // Closes the dev menu when the event switches context or closes the root menu.
            if (BaseMenuHandler.IsSwitchingContext(menuEventArgs) || (menuEventArgs.Type == eMenuEventType.CloseRootMenu))
                TurnOffDevMenus();
        }

        private void TurnOffDevMenus()
        {
            // Guarded, so an event arriving while the menu is already closed leaves IsPaused
            // untouched.
            if (SettingsSingleton.Instance.Gameplay.IsInMainDevMenu)
            {
                SettingsSingleton.Instance.Gameplay.IsInMainDevMenu = false;
                SettingsSingleton.Instance.Gameplay.IsPaused = false;

                _rootMenu.Hide();
            }
        }

        private void ApplyVizualizationSettings()
        {
            SubMenu subMenu = null;

            // GetSubmenu may return null. Seeding is then skipped for this submenu, but the other
            // groups are still seeded.
            subMenu = _rootMenu.GetSubmenu(VIZUALIZATION_SUBMENU_TEXT);

            if (subMenu != null)
            {
                subMenu.SetSpinner(FRAME_RATE_SPINNER, SettingsSingleton.Instance.Dev.DrawFrameRate);
                // The enum is passed as its integer value, so spinner entry N shows eDrawBuffer
                // value N. OnSpinChannels casts the selection back the same way.
                subMenu.SetSpinner(RENDER_BUFFER_SPINNER, (int)SettingsSingleton.Instance.Dev.DrawBuffer);
                subMenu.SetSpinner(VERTICAL_SYNC_SPINNER, SettingsSingleton.Instance.Dev.SynchronizeWithVerticalRetrace);
                subMenu.SetSpinner(TIME_RULER_SPINNER, SettingsSingleton.Instance.Dev.DrawTimeRuler);
                subMenu.SetSpinner(DEBUG_INFO_SPINNER, SettingsSingleton.Instance.Dev.DrawDebugInfo);
                subMenu.SetSpinner(DRAW_PHYSICS_SPINNER, SettingsSingleton.Instance.Dev.DrawPhysics);
            }
        }

        private void ApplyPerformanceSettings()
        {
            Apply3dPerformanceSettings();
            Apply2dPerformanceSettings();
        }

        private void ApplyCheatSettings()
        {
            // Set on the root menu directly, because these spinners aren't inside a submenu.
            _rootMenu.SetSpinner(GOD_MODE_SPINNER, SettingsSingleton.Instance.Dev.GodMode);
            _rootMenu.SetSpinner(INFINITE_AMMO_SPINNER, SettingsSingleton.Instance.Dev.InfiniteAmmo);
            _rootMenu.SetSpinner(DUMB_AI_SPINNER, SettingsSingleton.Instance.Dev.DumbAI);
        }

        private void Apply3dPerformanceSettings()
        {
            SubMenu subMenu = null;

            subMenu = _rootMenu.GetSubmenu(PERFORMANCE_IN_3D_SUBMENU_TEXT);

            if (subMenu != null)
            {
                subMenu.SetSpinner(UBER_MODELS_SPINNER, SettingsSingleton.Instance.Dev.DrawUberModels);
                subMenu.SetSpinner(LIGHTING_SPINNER, SettingsSingleton.Instance.Dev.DrawAdditiveLighting);
                subMenu.SetSpinner(VISUAL_EFFECTS_SPINNER, SettingsSingleton.Instance.Dev.DrawVisualEffects);
                subMenu.SetSpinner(WATER_SPINNER, SettingsSingleton.Instance.Dev.DrawWater);
                subMenu.SetSpinner(ENTITIES_SPINNER, SettingsSingleton.Instance.Dev.DrawEntities);
                subMenu.SetSpinner(INSTANCING_SPINNER, SettingsSingleton.Instance.Dev.DrawModelInstances);
            }
        }

        private void Apply2dPerformanceSettings()
        {
            SubMenu subMenu = null;

            subMenu = _rootMenu.GetSubmenu(PERFORMANCE_IN_2D_SUBMENU_TEXT);

            if (subMenu != null)
            {
                subMenu.SetSpinner(POST_PROCESSING_SPINNER, SettingsSingleton.Instance.Dev.PostProcessing);
                subMenu.SetSpinner(MINIMAP_SPINNER, SettingsSingleton.Instance.Dev.DrawMinimap);
                subMenu.SetSpinner(SPRITES_SPINNER, SettingsSingleton.Instance.Dev.DrawSprites);
                subMenu.SetSpinner(GUI_SPRITES_SPINNER, SettingsSingleton.Instance.Dev.DrawHUD_GUI_Sprites);
            }
        }

        private void OnSpinnerEvents(MenuSpinner spinner)
        {
            // A spinner whose label matches none of the cases is ignored.
            switch (spinner.Text.ToString())
            {
                case FRAME_RATE_SPINNER:
                    OnSpinFrameRate(spinner);
                    break;
                case RENDER_BUFFER_SPINNER:
                    OnSpinChannels(spinner);
                    break;
                case VERTICAL_SYNC_SPINNER:
                    OnSpinVerticalSync(spinner);
                    break;
                case TIME_RULER_SPINNER:
                    OnSpinTimeRuler(spinner);
                    break;
                case DEBUG_INFO_SPINNER:
                    OnSpinDebugInfo(spinner);
                    break;
                case DRAW_PHYSICS_SPINNER:
                    OnSpinDrawPhysics(spinner);
                    break;

                case UBER_MODELS_SPINNER:
                    OnSpinUberModels(spinner);
                    break;
                case LIGHTING_SPINNER:
                    OnSpinLighting(spinner);
                    break;
                case VISUAL_EFFECTS_SPINNER:
                    OnSpinVisualEffects(spinner);
                    break;
                case WATER_SPINNER:
                    OnSpinWater(spinner);
                    break;
                case ENTITIES_SPINNER:
                    OnSpinEntities(spinner);
                    break;
                case INSTANCING_SPINNER:
                    OnSpinInstancing(spinner);
                    break;

                case SSAO_SPINNER:
                    OnSpinSSAO(spinner);
                    break;
                case POST_PROCESSING_SPINNER:
                    OnSpinPostProcessing(spinner);
                    break;
                case MINIMAP_SPINNER:
                    OnSpinMinimap(spinner);
                    break;
                case SPRITES_SPINNER:
                    OnSpinSprites(spinner);
                    break;
                case GUI_SPRITES_SPINNER:
                    OnSpinGUI_Sprites(spinner);
                    break;

                case GOD_MODE_SPINNER:
                    OnSpinGodMode(spinner);
                    break;
                case INFINITE_AMMO_SPINNER:
                    OnSpinInfiniteAmmo(spinner);
                    break;
                case DUMB_AI_SPINNER:
                    OnSpinDumbAI(spinner);
                    break;
            }
        }

        //
        // ON SPIN
        //

        #region On Spin
        
        // Vizualize
        private static void OnSpinFrameRate(MenuSpinner spinner)
        {
            // Most handlers copy the spinner's on/off state into a single dev setting.
            SettingsSingleton.Instance.Dev.DrawFrameRate = spinner.IsSetToOn();
        }

        private static void OnSpinVerticalSync(MenuSpinner spinner)
        {
            SettingsSingleton.Instance.Dev.SynchronizeWithVerticalRetrace = spinner.IsSetToOn();
        }
        
        private void OnSpinTimeRuler(MenuSpinner spinner)
        {
            SettingsSingleton.Instance.Dev.DrawTimeRuler = spinner.IsSetToOn();

            // The time ruler must be registered in the game's services under its own type. The
            // cast is applied to whatever GetService returns.
            SOLLETRO_TimeRuler timeRuler = (SOLLETRO_TimeRuler)_game.Services.GetService(typeof(SOLLETRO_TimeRuler));

            // Enabled and Visible both follow the one setting.
            timeRuler.Enabled = SettingsSingleton.Instance.Dev.DrawTimeRuler;
            timeRuler.Visible = SettingsSingleton.Instance.Dev.DrawTimeRuler;
        }

        private static void OnSpinDebugInfo(MenuSpinner spinner)
        {
            SettingsSingleton.Instance.Dev.DrawDebugInfo = spinner.IsSetToOn();
        }

        private static void OnSpinDrawPhysics(MenuSpinner spinner)
        {
            SettingsSingleton.Instance.Dev.DrawPhysics = spinner.IsSetToOn();
        }

        private static void OnSpinChannels(MenuSpinner spinner)
        {
            // The selection index is cast straight to eDrawBuffer, so the spinner's entries must
            // be listed in enum order.
            SettingsSingleton.Instance.Dev.DrawBuffer = (eDrawBuffer)spinner.Selection;
        }

        // 3D Performance
        private static void OnSpinUberModels(MenuSpinner spinner)
        {
            SettingsSingleton.Instance.Dev.DrawUberModels = spinner.IsSetToOn();
        }

        private static void OnSpinLighting(MenuSpinner spinner)
        {
            // One spinner controls both the additive and the negative lighting flags.
            SettingsSingleton.Instance.Dev.DrawAdditiveLighting = spinner.IsSetToOn();
            SettingsSingleton.Instance.Dev.DrawNegativeLighting = spinner.IsSetToOn();
        }

        private static void OnSpinVisualEffects(MenuSpinner spinner)
        {
            // One spinner switches visual effects' update and draw together.
            SettingsSingleton.Instance.Dev.UpdateVisualEffects = spinner.IsSetToOn();
            SettingsSingleton.Instance.Dev.DrawVisualEffects = spinner.IsSetToOn();
        }
        
        private static void OnSpinWater(MenuSpinner spinner)
        {
            SettingsSingleton.Instance.Dev.DrawWater = spinner.IsSetToOn();
        }

        private static void OnSpinEntities(MenuSpinner spinner)
        {
            SettingsSingleton.Instance.Dev.DrawEntities = spinner.IsSetToOn();
        }

        private static void OnSpinInstancing(MenuSpinner spinner)
        {
            SettingsSingleton.Instance.Dev.DrawModelInstances = spinner.IsSetToOn();
        }

        // 2D Performance
        private static void OnSpinSSAO(MenuSpinner spinner)
        {
            SettingsSingleton.Instance.Dev.DrawSSAO = spinner.IsSetToOn();
        }

        private static void OnSpinPostProcessing(MenuSpinner spinner)
        {
            SettingsSingleton.Instance.Dev.PostProcessing = spinner.IsSetToOn();
        }

        private static void OnSpinMinimap(MenuSpinner spinner)
        {
            SettingsSingleton.Instance.Dev.DrawMinimap = spinner.IsSetToOn();
        }

        private static void OnSpinSprites(MenuSpinner spinner)
        {
            SettingsSingleton.Instance.Dev.DrawSprites = spinner.IsSetToOn();
        }

        private static void OnSpinGUI_Sprites(MenuSpinner spinner)
        {
            SettingsSingleton.Instance.Dev.DrawHUD_GUI_Sprites = spinner.IsSetToOn();
        }

        // Cheats
        private static void OnSpinGodMode(MenuSpinner spinner)
        {
            SettingsSingleton.Instance.Dev.GodMode = spinner.IsSetToOn();
        }

        private static void OnSpinInfiniteAmmo(MenuSpinner spinner)
        {
            SettingsSingleton.Instance.Dev.InfiniteAmmo = spinner.IsSetToOn();
        }

        private static void OnSpinDumbAI(MenuSpinner spinner)
        {
            SettingsSingleton.Instance.Dev.DumbAI = spinner.IsSetToOn();
        }
        #endregion

        #endregion
    }
}
