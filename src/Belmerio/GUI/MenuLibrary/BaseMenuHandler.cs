/*
 * Base for menu screens. It holds a root menu, shared settings submenus (audio and video,
 * controller) and a dictionary of description pages keyed by the platform-safe hash of menu item
 * text. Show copies stored settings into the sliders and spinners, and Hide saves options.
 * OnMenuEvents writes spinner and slider changes back into the settings singleton by matching item
 * text hashes, and it handles the purchase, close and restart events. Draw shows the page
 * registered for the selected item. InitializeSharedPages may run only once per handler, because
 * AddPageToDictionary throws on a repeated key.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Text;
using Belmerio.Settings;
using Belmerio.Core;
using Belmerio.GUI.HUD;
using Belmerio.Entities;
using Belmerio.GUI.ModelViewController;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
#endregion

namespace Belmerio.GUI.MenuLibrary
{
	public abstract class BaseMenuHandler
	{
		#region GUI Text

			//-- Submenus
			private const string SUBMENU_AUDIO_AND_VIDEO = "Audio and Video";
			//-- Sliders
			protected const string SLIDER_MUSIC = "Music Volume";
			/// <summary>
			/// These labels are compared by hash against the text of menu items, so each must equal
			/// the text its item shows exactly.
			/// </summary>
			private const string SLIDER_BRIGHTNESS = "Brightness";
			//-- Spinners
			private const string SPINNER_FILM_GRAIN = "Film Grain";
			private const string SPINNER_VIGNETTE = "Vignette";
			//-- Submenus
			private const string SUBMENU_CONTROLLER = "Controller";
			//-- Spinners
			private const string SPINNER_LAYOUT = "Layout";
				//-- Spinner values
				private const string DEFAULT_LAYOUT_TEXT = "        Default";
				private const string SOUTHPAW_LAYOUT_TEXT = "Left Handed";
			private const string SPINNER_LOOK_INVERSION = "Look Inversion";
			//-- Sliders
			private const string SLIDER_LOOK_SENSITIVITY = "Look Sensitivity";
			//-- Buttons
			protected const string MENU_BUTTON_BUY = "Buy Full Game";

		#endregion
		#region FIELDS
		//=====================================================================================
		protected Game	_game;

		/// <summary>
		/// Starts as an empty menu. A subclass may replace it, as the front-end handler does when
		/// it loads its menu.
		/// </summary>
		protected RootMenu _rootMenu = new RootMenu();
		protected readonly Vector2 DESCRIPTION_POSITION = new Vector2(692, 302);

		/// <summary>
		/// Show sets the minimum item Y to the root menu's Y minus this. For example, a desired Y
		/// of 240 gives 216.
		/// </summary>
		private static int MENU_ITEM_MINIMUM_Y_OFFSET = 24;
		/// <summary>
		/// The keys are hashes of item text, and 16 is only the initial capacity. Two labels with
		/// equal hashes would collide, and Add throws on the second one.
		/// </summary>
		protected readonly Dictionary<int, ViewBasePage> _pages = new Dictionary<int, ViewBasePage>(16);

		private readonly ViewDescriptionPage _audioAndVideoPage = new ViewDescriptionPage();

		private readonly ViewDescriptionPage _musicPage = new ViewDescriptionPage();
		private readonly ViewDescriptionPage _brightnessPage = new ViewDescriptionPage();
		private readonly ViewDescriptionPage _filmGrainPage = new ViewDescriptionPage();
		private readonly ViewDescriptionPage _vignettePage = new ViewDescriptionPage();
		
		private readonly ViewDescriptionPage _controllerPage = new ViewDescriptionPage();
		private readonly ViewControllerLayoutPage _controllerLayoutPage = new ViewControllerLayoutPage();
		private readonly ViewDescriptionPage _lookInversionPage = new ViewDescriptionPage();
		private readonly ViewDescriptionPage _lookSensitivityPage = new ViewDescriptionPage();

		private readonly ViewBuyGamePage _buyGamePage = new ViewBuyGamePage();

		/// <summary>
		/// This single Ok button is passed to the sign-in message box.
		/// </summary>
		private static readonly string[] OK_MESSAGE_BOX_BUTTON = { "Ok" };

		/// <summary>
		/// Unused.
		/// </summary>
		private static MenuEventArgs _restartMenuEventArgs = new MenuEventArgs(eMenuEventType.RestartMenu); 
		//=====================================================================================
		#endregion


		#region INITIALIZE
		//=====================================================================================
		public abstract void LoadAndInitialize(Game game);
		//=====================================================================================
		#endregion


		#region INITIALIZE
		//=====================================================================================
		public abstract void Start();
		//=====================================================================================
		#endregion


		#region STOP
		//=====================================================================================
		public abstract void Stop();
		//=====================================================================================
		#endregion


		#region HIDE
		//=====================================================================================
		public virtual void Hide()
		{
			// Hiding also saves options, so every close or Stop persists any settings changed in
			// the menu.
			_rootMenu.Hide();
			GlobalAccess.TheSaveLoadHelper.SaveOptions();
			// Forces a full garbage collection each time the menu hides.
			GC.Collect();
		}
		//=====================================================================================
		#endregion


		#region SHOW
		//=====================================================================================
		public virtual void Show()
		{
			// Runs before Show so the root menu is shown with the new limit already in place.
			BaseMenuItem.MinimumY = _rootMenu.DesiredPosition.Y - MENU_ITEM_MINIMUM_Y_OFFSET;

			_rootMenu.Show();

			// Runs on every Show, so the sliders and spinners always reflect current settings
			// rather than values from a previous visit.
			ApplyAudioAndVideoSettings();
			ApplyControllerSettings();
		}
		//=====================================================================================
		#endregion


		#region RESTART
		//=====================================================================================
		public void Restart()
		{
			// In the front-end handler, Stop unsubscribes the event handler and Start subscribes
			// it again, so a restart leaves exactly one subscription.
			Stop();
			Start();
		}
		//=====================================================================================
		#endregion


		#region UPDATE
		//=====================================================================================
		public virtual void Update(float timeElapsed)
		{
			_rootMenu.Update(timeElapsed);

			// The buy page is updated every frame, even when it is not the page on screen.
			_buyGamePage.Update(timeElapsed);
		}
		//=====================================================================================
		#endregion


		#region DRAW
		//=====================================================================================
		public virtual void Draw(Vector2 position, IGUI_LightManagerInterface guiLightManager)
		{
			_rootMenu.Draw(position, guiLightManager);

			// Looks up the page by the hash of the selected item's text. If no page is registered
			// for that item, only the menu itself is drawn.
			StringBuilder selectedMenuItemText = _rootMenu.GetSelectedMenuItem(true).Text;
			int key = selectedMenuItemText.GetPlatformSafeHashCode();

			if (_pages.ContainsKey(key))
			{
				ViewBasePage selectedViewPage = _pages[key];
				selectedViewPage.DrawGUI(guiLightManager);
			}
		}
		//=====================================================================================
		#endregion

		
		#region IS SWITCHING CONTEXT
		//=====================================================================================
		public static bool IsSwitchingContext(MenuEventArgs menuEventArgs)
		{
			eMenuEventType eventType = menuEventArgs.Type;

			// Returns true for continue, starting at any difficulty, the editor switch to
			// gameplay, and returning to the front end.
			if (eventType == eMenuEventType.FrontEnd_ContinueGame ||
				eventType == eMenuEventType.Editor_SwitchToGameplayContext ||
				eventType == eMenuEventType.FrontEnd_StartGameEasy ||
				eventType == eMenuEventType.FrontEnd_StartGameNormal ||
				eventType == eMenuEventType.FrontEnd_StartGameHardcore ||
				eventType == eMenuEventType.FrontEnd_StartGameCommissar ||
				eventType == eMenuEventType.Gameplay_ReturnToFrontEnd ||
				eventType == eMenuEventType.Gameplay_ReturnToFrontEnd)
			{
				return true;
			}

			return false;
		}
		//=====================================================================================
		#endregion


		#region CHECK FOR PRESSING BUY BUTTON
		//=====================================================================================
		public static void CheckForPressingBuyButton(object sender)
		{
			// The buy action happens only in trial status, and only on a fresh press of the buy
			// input.
			if (SettingsSingleton.Instance.Gameplay.ProductStatus == eProductStatus.Trial &&
				GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.GUI_BuyGame))
			{
				BuyGame(sender);
			}
		}
		//=====================================================================================
		#endregion


		#region ON MENU EVENTS
		//=====================================================================================

		protected virtual void OnMenuEvents(object sender, MenuEventArgs menuEventArgs)
		{
			// This is an exact type comparison, so a subclass of MenuSpinner would not match. A
			// spinner sending any event other than Spin falls through to the button checks below.
			bool senderIsSpinner = sender.GetType() == typeof(MenuSpinner) &&
				menuEventArgs.Type == eMenuEventType.Spin;
			if (senderIsSpinner)
			{
				OnSpinnerEvents((MenuSpinner)sender);
				return;
			}

			bool senderIsSlider = sender.GetType() == typeof(MenuSlider) &&
				menuEventArgs.Type == eMenuEventType.Slide;
			if (senderIsSlider)
			{
				OnSliderEvents((MenuSlider)sender);
				return;
			}

			// Every event that is not a spin or slide reaches the button checks. A RestartMenu
			// event then restarts the handler.
			CheckForButtonEvents(menuEventArgs);

			if (menuEventArgs.Type == eMenuEventType.RestartMenu)
				Restart();
		}


		protected void ApplyAudioAndVideoSettings()
		{
			// GetSubmenu can return null when this menu has no such submenu, and then nothing is
			// set.
			SubMenu subMenu = _rootMenu.GetSubmenu(SUBMENU_AUDIO_AND_VIDEO);
			if (subMenu != null)
			{
				subMenu.SetSlider(SLIDER_MUSIC, SettingsSingleton.Instance.Gameplay.MusicVolume);
				subMenu.SetSlider(SLIDER_BRIGHTNESS, SettingsSingleton.Instance.graphics.Brightness);
				subMenu.SetSpinner(SPINNER_FILM_GRAIN, SettingsSingleton.Instance.gameplay.ApplyFilmGrain);
				subMenu.SetSpinner(SPINNER_VIGNETTE, SettingsSingleton.Instance.gameplay.ApplyVignette);
			}
		}


		protected void ApplyControllerSettings()
		{
			SubMenu controllerSubMenu = _rootMenu.GetSubmenu(SUBMENU_CONTROLLER);
			if (controllerSubMenu != null)
			{
				// Default maps to spinner index 0 and Southpaw to 1. Any other layout leaves the
				// spinner where it was.
				if (SettingsSingleton.Instance.gameplay.ControllerLayout == eControllerLayout.Default)
				{
					controllerSubMenu.SetSpinner(SPINNER_LAYOUT, 0);
				}
				else if (SettingsSingleton.Instance.gameplay.ControllerLayout == eControllerLayout.Southpaw)
				{
					controllerSubMenu.SetSpinner(SPINNER_LAYOUT, 1);
				}
				controllerSubMenu.SetSpinner(SPINNER_LOOK_INVERSION, SettingsSingleton.Instance.Gameplay.LookInversion);
				controllerSubMenu.SetSlider(SLIDER_LOOK_SENSITIVITY, SettingsSingleton.Instance.gameplay.LookSensitivity);
			}
		}


		#region ON SHARED MENU EVENTS
		//=====================================================================================
		protected void InitializeSharedPages(Game game, bool forFrontEnd)
		{
			// Called title but holds the localized Select text, passed as the first button text of
			// the pages.
			StringBuilder title = LocalizationHelper.GetStringBuilder(eTextTag.ButtonSelect);
			StringBuilder no = LocalizationHelper.GetStringBuilder(eTextTag.ButtonBack);
			// Front-end pages for submenus get no second button; in-game ones get Back.
			StringBuilder trueNo = forFrontEnd ? null : no;

			// Topic pages get Select plus, in game, Back. The per-item pages below get no first
			// button and always get Back.
			_audioAndVideoPage.Initialize(eTextTag.PageAudioAndVideoDescription, DESCRIPTION_POSITION, title, trueNo);

			_musicPage.Initialize(eTextTag.PageMusicDescription, DESCRIPTION_POSITION, null, no);
			_brightnessPage.Initialize(eTextTag.PageBrightnessDescription, DESCRIPTION_POSITION, null, no);
			_filmGrainPage.Initialize(eTextTag.PageFilmGrainDescription, DESCRIPTION_POSITION, null, no);
			_vignettePage.Initialize(eTextTag.PageVignetteDescription, DESCRIPTION_POSITION, null, no);

			_controllerPage.Initialize(eTextTag.PageControllerDescription, DESCRIPTION_POSITION, title, trueNo);
			// The layout page takes only the game and no description or button texts.
			_controllerLayoutPage.Initialize(game);
			_lookInversionPage.Initialize(eTextTag.PageLookInversionDescription, DESCRIPTION_POSITION, null, no);
			_lookSensitivityPage.Initialize(eTextTag.PageLookSensitivityDescription, DESCRIPTION_POSITION, null, no);

			_buyGamePage.Initialize(game, title, trueNo);

			// Each page is registered under the label of the item that shows it. Draw finds the
			// page by that same text hash.
			AddPageToDictionary(SUBMENU_AUDIO_AND_VIDEO, _audioAndVideoPage);

			AddPageToDictionary(SLIDER_MUSIC, _musicPage);
			AddPageToDictionary(SLIDER_BRIGHTNESS, _brightnessPage);
			AddPageToDictionary(SPINNER_FILM_GRAIN, _filmGrainPage);
			AddPageToDictionary(SPINNER_VIGNETTE, _vignettePage);

			AddPageToDictionary(SUBMENU_CONTROLLER, _controllerPage);
			AddPageToDictionary(SPINNER_LAYOUT, _controllerLayoutPage);
			AddPageToDictionary(SPINNER_LOOK_INVERSION, _lookInversionPage);
			AddPageToDictionary(SLIDER_LOOK_SENSITIVITY, _lookSensitivityPage);

			AddPageToDictionary(MENU_BUTTON_BUY, _buyGamePage);
		}
		//=====================================================================================
		#endregion


		protected void AddPageToDictionary(string associatedMenuItem, ViewBasePage page)
		{
			// Dictionary.Add throws ArgumentException on a duplicate key, so registering the same
			// label twice fails.
			_pages.Add(associatedMenuItem.GetPlatformSafeHashCode(), page);
		}


		#region ON SPINNER EVENTS
		//=====================================================================================
		private static void OnSpinnerEvents(MenuSpinner spinner)
		{
			// A spinner whose text matches none of the labels below changes no setting.
			int textHashCode = spinner.Text.GetPlatformSafeHashCode();

			if (textHashCode == SPINNER_FILM_GRAIN.GetPlatformSafeHashCode())
			{
				SettingsSingleton.Instance.gameplay.ApplyFilmGrain = spinner.IsSetToOn();
			}
			else if (textHashCode == SPINNER_VIGNETTE.GetPlatformSafeHashCode())
			{
				SettingsSingleton.Instance.gameplay.ApplyVignette = spinner.IsSetToOn();
			}
			else if (textHashCode == SPINNER_LAYOUT.GetPlatformSafeHashCode())
			{
				// The layout is decided by the selected entry's text. Text matching neither
				// constant keeps the current layout.
				int selectedTextHashCode = spinner.SelectedItem.Text.GetPlatformSafeHashCode();
				if (selectedTextHashCode == DEFAULT_LAYOUT_TEXT.GetPlatformSafeHashCode())
				{
					SettingsSingleton.Instance.gameplay.ControllerLayout = eControllerLayout.Default;
				}
				else if (selectedTextHashCode == SOUTHPAW_LAYOUT_TEXT.GetPlatformSafeHashCode())
				{
					SettingsSingleton.Instance.gameplay.ControllerLayout = eControllerLayout.Southpaw;
				}
			}
			else if (textHashCode == SPINNER_LOOK_INVERSION.GetPlatformSafeHashCode())
			{
				SettingsSingleton.Instance.gameplay.LookInversion = spinner.IsSetToOn();
			}
		}
		//=====================================================================================
		#endregion


		#region ON SLIDER EVENTS
		//=====================================================================================
		private static void OnSliderEvents(MenuSlider slider)
		{
			// The slider's Selection is stored unchanged. A slider matching none of the labels is
			// ignored.
			int textHashCode = slider.Text.GetPlatformSafeHashCode();

			if (textHashCode == SLIDER_MUSIC.GetPlatformSafeHashCode())
			{
				SettingsSingleton.Instance.gameplay.MusicVolume = slider.Selection;
			}
			else if (textHashCode == SLIDER_BRIGHTNESS.GetPlatformSafeHashCode())
			{
				SettingsSingleton.Instance.graphics.Brightness = slider.Selection;
			}
			else if (textHashCode == SLIDER_LOOK_SENSITIVITY.GetPlatformSafeHashCode())
			{
				SettingsSingleton.Instance.gameplay.LookSensitivity = slider.Selection;
			}
		}
		//=====================================================================================
		#endregion


		#region ON BUTTON EVENTS
		//=====================================================================================
		private void CheckForButtonEvents(MenuEventArgs menuEventArgs)
		{
			switch (menuEventArgs.Type)
			{
				case eMenuEventType.PurchaseTheGame:
					BuyGame(this);
					return;
				case eMenuEventType.CloseRootMenu:
					// Hiding saves options first, then pause flags are cleared; closing the menu is
					// player input, so the idle timer starts again, and flushing input stops the
					// resume press from also acting in the game.
					Hide();
					SettingsSingleton.Instance.Gameplay.IsInPauseMenu = false;
					SettingsSingleton.Instance.Gameplay.IsPaused = false;
					GlobalAccess.TheInputManager.PlayerIsIdle = false;
					GlobalAccess.TheInputManager.FlushAll();
					return;
			}
		}
		//=====================================================================================
		#endregion


		#region BUY GAME
		//=====================================================================================
		private static void BuyGame(object sender)
		{
			// Outside trial mode, nothing happens.
			if (Guide.IsTrialMode)
			{
				// Opens the marketplace only when a signed-in gamer at the current player index
				// may purchase content. Otherwise the player is asked to sign in.
				if (CanPurchase(GlobalAccess.ThePlayerIndex))
				{
					Guide.ShowMarketplace(GlobalAccess.ThePlayerIndex);
					return;
				}

				// The prompt is skipped while the Guide is already on screen.
				if (!Guide.IsVisible)
				{
					Guide.BeginShowMessageBox(
						GlobalAccess.ThePlayerIndex,
						"Please sign in first", 
						"You must be signed into an account that can purchase content",
						OK_MESSAGE_BOX_BUTTON,
						0,
						MessageBoxIcon.Error,
						MustSignInPromptCallback, 
						null);
				}
			}
		}
		//=====================================================================================
		#endregion


		#region CAN PURCHASE
		//=====================================================================================
		private static bool CanPurchase(PlayerIndex playerIndex)
		{
			// Scans every signed-in gamer and returns false when none match the index with
			// purchase rights.
			foreach (SignedInGamer gamer in Gamer.SignedInGamers)
			{
				if ((gamer.PlayerIndex == playerIndex) && gamer.Privileges.AllowPurchaseContent)
				{
					return true;
				}
			}

			return false;
		}
		//=====================================================================================
		#endregion


		private static void MustSignInPromptCallback(IAsyncResult result)
		{
			// Completes the asynchronous message box. The chosen button is not read.
			Guide.EndShowMessageBox(result);
		}
		#endregion
	}
}
