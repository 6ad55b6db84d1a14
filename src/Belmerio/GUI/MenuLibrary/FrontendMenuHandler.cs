/*
 * Front-end menu. It loads its root menu from content, fixes it at a set position and makes it
 * non-exitable. It then builds three item lists that differ only in the Continue and Buy entries.
 * Each Start picks one list by product status, subscribes to menu events and preselects the
 * difficulty last used. Stop hides the menu and unsubscribes. Events are ignored outside the
 * front-end context. Starting at any difficulty and continuing both flush input and switch to
 * gameplay, and they differ in the continued-from-save flag they set. LoadAndInitialize must run
 * before Start.
 */
#region Using Statements
using System;
using System.Text;
using Belmerio.Settings;
using Belmerio.Core;
using Belmerio.GUI.HUD;
using Belmerio.Entities;
using Belmerio.GUI.ModelViewController;
using Microsoft.Xna.Framework;
#endregion

namespace Belmerio.GUI.MenuLibrary
{
	public class FrontendMenuHandler : BaseMenuHandler
	{
		#region GUI Text

			//-- Buttons
			private const string MENU_BUTTON_CONTINUE = "Continue";
			//-- Submenus
			private const string SUBMENU_NEW_GAME = "Begin a New Game";
			//-- Buttons
			private const string MENU_BUTTON_EASY = "Easy";
			private const string MENU_BUTTON_NORMAL = "Normal";
			private const string MENU_BUTTON_HARDCORE = "Hardcore";
			private const string MENU_BUTTON_COMMISSAR = "Commissar";
			private const string MENU_BUTTON_EXIT_GAME = "Exit";

		#endregion


		public FrontendMenuHandler()
		{

		}


		#region FIELDS
		//=====================================================================================
		// Game
		//-------------------------------------------------------------------------------------
		private static readonly Vector2 POSITION = new Vector2(108, 240);

		// MenuItems
		//-------------------------------------------------------------------------------------
		private MenuItemCollection _withBuyMenuItems;
		private MenuItemCollection _withContinueMenuItems;
		private MenuItemCollection _withoutContinueMenuItems;

		// Views
		//-------------------------------------------------------------------------------------
		private readonly ViewContinuePage _continuePage = new ViewContinuePage();
		private readonly ViewBeginGamePage _beginGamePage = new ViewBeginGamePage();
		private readonly ViewDifficultyEasyPage _difficultyEasyPage = new ViewDifficultyEasyPage();
		private readonly ViewDifficultyNormalPage _difficultyNormalPage = new ViewDifficultyNormalPage();
		private readonly ViewDifficultyHardcorePage _difficultyHardcorePage = new ViewDifficultyHardcorePage();
		private readonly ViewDifficultyCommissarPage _difficultyCommissarPage = new ViewDifficultyCommissarPage();
		private readonly ViewExitGamePage _exitGamePage = new ViewExitGamePage();
		//=====================================================================================
		#endregion


		#region LOAD AND INITIALIZE
		//=====================================================================================
		public override void LoadAndInitialize(Game game)
		{
			_game = game;

			// Order matters: Load replaces the root menu before it is initialised, and the item
			// lists copy its items before the pages are registered.
			Load();
			InitializeMenu();
			InitializeMenuItemCollections();
			InitializePages();
		}


		private void Load()
		{
			_rootMenu = GlobalAccess.TheStewContentManager.Load<RootMenu>("Metadata\\Menus\\FrontEndMenu");
		}


		private void InitializeMenu()
		{
			_rootMenu.Initialize(_game);
			_rootMenu.DesiredPosition = POSITION;
			// The front-end menu cannot be closed, so there is no menu behind it to return to.
			_rootMenu.Exitable = false;
		}


		private void InitializeMenuItemCollections()
		{
			// All three lists first receive every item. The removals below leave Buy but not
			// Continue for trial, Continue but not Buy for a full game with a save, and neither
			// for a full game without a save.
			_withBuyMenuItems = new MenuItemCollection(_rootMenu);
			_withContinueMenuItems = new MenuItemCollection(_rootMenu);
			_withoutContinueMenuItems = new MenuItemCollection(_rootMenu);

			foreach (BaseMenuItem menuItem in _rootMenu.MenuItems)
			{
				_withBuyMenuItems.Add(menuItem);
				_withContinueMenuItems.Add(menuItem);
				_withoutContinueMenuItems.Add(menuItem);
			}

			_withBuyMenuItems.Remove(new StringBuilder(MENU_BUTTON_CONTINUE));
			_withContinueMenuItems.Remove(new StringBuilder(MENU_BUTTON_BUY));
			_withoutContinueMenuItems.Remove(new StringBuilder(MENU_BUTTON_CONTINUE));
			_withoutContinueMenuItems.Remove(new StringBuilder(MENU_BUTTON_BUY));
		}


		private void InitializePages()
		{
			// Passing true gives the shared front-end topic pages no Back button.
			InitializeSharedPages(_game, true);

			// The continue page gets only a Select button.
			_continuePage.Initialize(eTextTag.PageContinueDescription, DESCRIPTION_POSITION, LocalizationHelper.GetStringBuilder(eTextTag.ButtonSelect), null);
			_beginGamePage.Initialize();
			_difficultyEasyPage.Initialize(_game);
			_difficultyNormalPage.Initialize(_game);
			_difficultyHardcorePage.Initialize(_game);
			_difficultyCommissarPage.Initialize(_game);
			_exitGamePage.Initialize(_game);

			AddPageToDictionary(MENU_BUTTON_CONTINUE, _continuePage);
			AddPageToDictionary(SUBMENU_NEW_GAME, _beginGamePage);
			AddPageToDictionary(MENU_BUTTON_EASY, _difficultyEasyPage);
			AddPageToDictionary(MENU_BUTTON_NORMAL, _difficultyNormalPage);
			AddPageToDictionary(MENU_BUTTON_HARDCORE, _difficultyHardcorePage);
			AddPageToDictionary(MENU_BUTTON_COMMISSAR, _difficultyCommissarPage);
			AddPageToDictionary(MENU_BUTTON_EXIT_GAME, _exitGamePage);
		}
		//=====================================================================================
		#endregion


		#region START
		//=====================================================================================
		public override void Start()
		{
			// The item list is chosen before Show so the menu appears with the list that fits the
			// current product status.
			ChooseMenuItemCollection();
			Show();

			// Subscribes once per Start, and Stop removes it, so Start and Stop must stay paired
			// to avoid handling events twice.
			MenuEvents.Handlers += OnMenuEvents;

			// Easy maps to 0, Normal to 1, Hardcore to 2 and Commissar to 3; any other value keeps
			// 0. For example, a last difficulty of Hardcore gives a starting selection of 2.
			int difficultySelection = 0;
			switch (GlobalAccess.TheStatisticsManager.Gameplay.Difficulty)
			{
				case eDifficulty.Easy:
					difficultySelection = 0;
					break;
				case eDifficulty.Normal:
					difficultySelection = 1;
					break;
				case eDifficulty.Hardcore:
					difficultySelection = 2;
					break;
				case eDifficulty.Commissar:
					difficultySelection = 3;
					break;
			}

			_rootMenu.GetSubmenu(SUBMENU_NEW_GAME).StartingSelection = difficultySelection;

			// These pages are refreshed on every Start, so high scores and statistics reflect the
			// latest play.
			_beginGamePage.SetupHighScores();
			_continuePage.SetupStatistics();
		}
		//=====================================================================================
		#endregion


		#region STOP
		//=====================================================================================
		public override void Stop()
		{
			Hide();
			MenuEvents.Handlers -= OnMenuEvents;
		}
		//=====================================================================================
		#endregion


		#region ON MENU EVENTS
		//=====================================================================================
		protected override void OnMenuEvents(object sender, MenuEventArgs menuEventArgs)
		{
			// The handler is attached to a shared event source, so events raised while another
			// context is active are ignored here.
			if (Context.Current != eContext.FRONT_END)
				return;

			// The base handler runs first, so settings, purchase, close and restart events are
			// handled before any context switch below.
			base.OnMenuEvents(sender, menuEventArgs);

			switch (menuEventArgs.Type)
			{
				case eMenuEventType.FrontEnd_StartGameEasy:
					// Every start case records the difficulty, flushes input so the confirming
					// press does not reach gameplay, switches context and marks the run as a new
					// game.
					GlobalAccess.TheStatisticsManager.Gameplay.Difficulty = eDifficulty.Easy;
					GlobalAccess.TheInputManager.FlushAll();
					Context.Current = eContext.GAMEPLAY;
					SettingsSingleton.Instance.Gameplay.ContinuedFromSave = false;
					break;

				case eMenuEventType.FrontEnd_StartGameNormal:
					GlobalAccess.TheStatisticsManager.Gameplay.Difficulty = eDifficulty.Normal;
					GlobalAccess.TheInputManager.FlushAll();
					Context.Current = eContext.GAMEPLAY;
					SettingsSingleton.Instance.Gameplay.ContinuedFromSave = false;
					break;

				case eMenuEventType.FrontEnd_StartGameHardcore:
					GlobalAccess.TheStatisticsManager.Gameplay.Difficulty = eDifficulty.Hardcore;
					GlobalAccess.TheInputManager.FlushAll();
					Context.Current = eContext.GAMEPLAY;
					SettingsSingleton.Instance.Gameplay.ContinuedFromSave = false;
					break;

				case eMenuEventType.FrontEnd_StartGameCommissar:
					GlobalAccess.TheStatisticsManager.Gameplay.Difficulty = eDifficulty.Commissar;
					GlobalAccess.TheInputManager.FlushAll();
					Context.Current = eContext.GAMEPLAY;
					SettingsSingleton.Instance.Gameplay.ContinuedFromSave = false;
					break;

				case eMenuEventType.FrontEnd_ContinueGame:
					// Continue switches context the same way but keeps the stored difficulty and
					// marks the run as continued from a save.
					OnContinueToGame();
					break;

				case eMenuEventType.FrontEnd_QuitToDashboard:
					// Exits the game straight from the menu.
					_game.Exit();
					break;
			}
		}


		private static void OnContinueToGame()
		{
			GlobalAccess.TheInputManager.FlushAll();
			Context.Current = eContext.GAMEPLAY;
			SettingsSingleton.Instance.Gameplay.ContinuedFromSave = true;
		}
		//=====================================================================================
		#endregion


		private void ChooseMenuItemCollection()
		{
			// Any status not listed falls back to the list that includes Continue.
			switch (SettingsSingleton.Instance.Gameplay.ProductStatus)
			{
				case eProductStatus.Trial:
					_rootMenu.MenuItems = _withBuyMenuItems;
					break;

				case eProductStatus.FullWithoutSavedGame:
					_rootMenu.MenuItems = _withoutContinueMenuItems;
					break;

				case eProductStatus.FullWithSavedGame:
					_rootMenu.MenuItems = _withContinueMenuItems;
					break;

				default:
					_rootMenu.MenuItems = _withContinueMenuItems;
					break;
			}
		}
	}
}
