/*
 * Runs the in-game pause menu. It loads the root menu from content, watches for the pause toggle,
 * a lost controller or a visible system guide, and flips the shared Gameplay pause flags on
 * entering or leaving. Start picks which item list to show and attaches the menu event handler;
 * Stop detaches it and closes any open pause menu. While paused, Update passes input to the base
 * handler and records whether the music slider is selected.
 */
using System.Text;
using Belmerio.Core;
using Belmerio.Settings;
using Belmerio.GUI.ModelViewController;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace Belmerio.GUI.MenuLibrary
{
	public class GameplayMainMenuHandler : BaseMenuHandler
	{
		private readonly ViewPauseMenuRootPage _pauseMenuRootPage = new ViewPauseMenuRootPage();
		private readonly ViewDescriptionPage _exitToFrontEndPage = new ViewDescriptionPage();
		
		private MenuItemCollection _withBuyMenuItems;
		private MenuItemCollection _withoutBuyMenuItems;
		
		private const string PAUSE_MENU_ROOT_BUTTON = "Pause Menu";
		private static readonly Vector2 POSITION = new Vector2(108, 224);
		private const string MENU_BUTTON_EXIT_TO_FRONT_END = "End Game";

		public override void LoadAndInitialize(Game game)
		{
			_game = game;

			// Load must come first, because InitializeMenu and InitializeMenuItemCollections both
			// use the _rootMenu it assigns.
			Load();
			InitializeMenu();
			InitializeMenuItemCollections();

			AddPageToDictionary(PAUSE_MENU_ROOT_BUTTON, _pauseMenuRootPage);
			AddPageToDictionary(MENU_BUTTON_EXIT_TO_FRONT_END, _exitToFrontEndPage);
		}

		public override void Show()
		{
			base.Show();
			_pauseMenuRootPage.Setup();
		}

		public override void Start()
		{
			ChooseMenuItemCollection();
			Show();
			MenuEvents.Handlers += OnMenuEvents;
		}

		public override void Stop()
		{
			if(SettingsSingleton.Instance.Gameplay.IsInPauseMenu)
			{
				LeavePauseMenu();
			}
			
			MenuEvents.Handlers -= OnMenuEvents;
		}
		
		public override void Update(float timeElapsed)
		{
			CheckForPauseToggling();
			CheckForControllorBecomingDisconnected();
			CheckForGuideBeingPresent();
			if (SettingsSingleton.Instance.Gameplay.IsInPauseMenu)
			{
				base.Update(timeElapsed);
				
				int selectedMenuItemHashCode = _rootMenu.GetSelectedMenuItem(true).Text.GetPlatformSafeHashCode();
				// The flag is true only while the selected item's text hashes the same as the
				// music slider label, and it is recomputed every paused frame.
				SettingsSingleton.Instance.Gameplay.MusicVolumeIsBeingAdjusted = selectedMenuItemHashCode == SLIDER_MUSIC.GetPlatformSafeHashCode();
			}
		}

		protected override void OnMenuEvents(object sender, MenuEventArgs menuEventArgs)
		{
			base.OnMenuEvents(sender, menuEventArgs);

			// RootMenu fires CloseRootMenu on the frame after its outro transition ends, so this
			// clears the pause flags only once the menu has finished closing.
			const eMenuEventType OUTRO_HAS_FINISHED = eMenuEventType.CloseRootMenu;
			if (IsSwitchingContext(menuEventArgs) || menuEventArgs.Type == OUTRO_HAS_FINISHED)
			{
				if (SettingsSingleton.Instance.Gameplay.IsInPauseMenu)
				{
					SettingsSingleton.Instance.Gameplay.IsInPauseMenu = false;
					SettingsSingleton.Instance.Gameplay.IsPaused = false;
					Hide();
				}
			}
		}

		private void Load()
		{
			var menuPath = @"Metadata\Menus\GameplayMainMenu";
			_rootMenu = GlobalAccess.TheStewContentManager.Load<RootMenu>(menuPath);
		}

		private void InitializeMenu()
		{
			_rootMenu.Initialize(_game);
			_rootMenu.DesiredPosition = POSITION;
			_rootMenu.Show();
			InitializeSharedPages(_game, false);

			_pauseMenuRootPage.Initialize();
			_exitToFrontEndPage.Initialize(
				eTextTag.PageExitToFrontEndDescription, DESCRIPTION_POSITION, 
				LocalizationHelper.GetStringBuilder(eTextTag.ButtonContinue),
				LocalizationHelper.GetStringBuilder(eTextTag.ButtonBack));
		}
		
		private void InitializeMenuItemCollections()
		{
			_withBuyMenuItems = new MenuItemCollection(_rootMenu);
			_withoutBuyMenuItems = new MenuItemCollection(_rootMenu);
			
			foreach(BaseMenuItem baseMenuItem in _rootMenu.MenuItems)
			{
				_withBuyMenuItems.Add(baseMenuItem);
				_withoutBuyMenuItems.Add(baseMenuItem);
			}
			// Both collections start with every loaded item; only the second then drops the buy
			// entry.
			_withoutBuyMenuItems.Remove(new StringBuilder(MENU_BUTTON_BUY));
		}
		
		private void ChooseMenuItemCollection()
		{
			switch(SettingsSingleton.Instance.Gameplay.ProductStatus)
			{
				// Only the trial status shows the buy entry; every other product status uses the
				// list without it.
				case eProductStatus.Trial:
					_rootMenu.MenuItems = _withBuyMenuItems;
					break;
				default:
					_rootMenu.MenuItems = _withoutBuyMenuItems;
					break;
			}
		}

		private void CheckForPauseToggling()
		{
			if(GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.TogglePauseMenu))
			{
				if(SettingsSingleton.Instance.Gameplay.IsInPauseMenu)
				{
					LeavePauseMenu();
				}
				else
				{
					AttemptToEnterPauseMenu();
				}
			}
		}

		private void AttemptToEnterPauseMenu()
		{
			// Pausing is refused while the dev menu is open, and this also stops the disconnect
			// and guide checks from pausing.
			bool devMenuIsClosed = !SettingsSingleton.Instance.Gameplay.IsInMainDevMenu;
			if(devMenuIsClosed)
			{
				SettingsSingleton.Instance.Gameplay.IsInPauseMenu = true;
				SettingsSingleton.Instance.Gameplay.IsPaused = true;
				Show();
			}
		}

		private void LeavePauseMenu()
		{
			SettingsSingleton.Instance.Gameplay.IsInPauseMenu = false;
			SettingsSingleton.Instance.Gameplay.IsPaused = false;
			// Leaving here also clears the music adjustment flag, so it does not stay set after
			// the menu closes.
			SettingsSingleton.Instance.Gameplay.MusicVolumeIsBeingAdjusted = false;
			Hide();
		}

		private void CheckForControllorBecomingDisconnected()
		{
			// The IsPaused test stops this from reopening the menu every frame; frame-rate
			// profiling also turns off the automatic pause.
			if (!GlobalAccess.TheInputManager.IsControllerConnected &&
			    !SettingsSingleton.Instance.Gameplay.IsPaused &&
			    !SettingsSingleton.Instance.Dev.ProfileFrameRate)
			{
				AttemptToEnterPauseMenu();
			}
		}

		private void CheckForGuideBeingPresent()
		{
			if(Guide.IsVisible && !SettingsSingleton.Instance.Gameplay.IsPaused)
			{
				AttemptToEnterPauseMenu();
			}
		}
	}
}
