/*
 * Runs the level editor as one game context: it owns the placed models and lights for the current
 * map tile, two tractor beams, two submodes, a pause menu and an undo history. LoadContent must
 * run before Initialize, because Initialize reads the game stored by LoadContent and hands the
 * beams it created the shared model and light lists. Each frame, Update either drives the pause
 * menu or updates the active beam, reloads the tile when the beam's paste position leaves it, and
 * then updates the current submode and the camera. Menu and beam events arrive through static
 * handlers and mostly become commands run through the history list, after which the light batch
 * and primitive count are rebuilt. Draw calls are forwarded to the current submode, with the light
 * batch and active beam added.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Belmerio.Core;
using Belmerio.Core.Debugging;
using Belmerio.Engine.Graphics;
using Belmerio.GUI.MenuLibrary;
using Belmerio.Settings;

namespace Belmerio.Editor
{
	public class EditorContext : IContextInterface, IBehaviourInterface, IDrawWorldInterface, IDrawSpritesInterface
	{
		public eEnvironmentalStateType EnvironmentalStateType { get; set; }
		public bool AllowOfficerInput { get { return false; } }
		/// <summary>
		/// Static, so other code can read the submode without an instance; only InitializeSubmodes
		/// and OnSpinSubmode set it.
		/// </summary>
		public static eEditorMode CurrentMode { get; private set; }
		/// <summary>
		/// Valid only after CreateTractorBeams has filled _beams; before that the dictionary lookup
		/// throws.
		/// </summary>
		private ModellingTractorBeam ModellingTractorBeam { get { return (ModellingTractorBeam)_beams[eTractorBeamType.Modelling]; } }
		private LightingTractorBeam LightingTractorBeam { get { return (LightingTractorBeam)_beams[eTractorBeamType.Lighting]; } }

		/// <summary>
		/// Sum of the meta-model primitive counts over _worldModels, recomputed by
		/// UpdatePrimitiveCount after every load, cut or paste; PasteModel compares it to the level
		/// budget.
		/// </summary>
		public static int PrimitiveCount { get; private set; }
		/// <summary>
		/// Row follows the beam's Z position and column its X position, clamped to 0..19 and 0..9
		/// by UpdateHectometer.
		/// </summary>
		public static int CurrentHectometerRow { get; set; }
		public static int CurrentHectometerColumn { get; set; }
		public static readonly Color INFO_COLOR = new Color(0.6f, 0.6f, 0.6f, 1.0f);
		public static readonly Color SHADOW_COLOR = new Color(0.0f, 0.0f, 0.0f, 0.5f);
		private readonly Vector2 MENU_PIXEL_POSITION_OFFSET = new Vector2(0.0f, 0.0f);
		/// <summary>
		/// Clamp bounds for the tile grid used by UpdateHectometer, giving 10 columns by 20 rows.
		/// </summary>
		private const int MINIMUM_COLUMN = 0;
		private const int MAXIMUM_COLUMN = 9;
		private const int MINIMUM_ROW = 0;
		private const int MAXIMUM_ROW = 19;
		private const int STARTING_COLUMN = 5;
		private const int STARTING_ROW = 13;
		private const string MENU_PATH_AND_FILENAME = "Metadata\\Menus\\EditorMainMenu";

		private readonly HistoryList _historyList = new HistoryList();
		/// <summary>
		/// The same list instances are handed to the beams, the submodes and every command, so
		/// changes made by one are seen by all.
		/// </summary>
		private readonly List<WorldModel> _worldModels = new List<WorldModel>(512);
		/// <summary>
		/// The initial capacity matches the limit of 100 lights checked in PasteLight.
		/// </summary>
		private readonly List<LightInstance> _lights = new List<LightInstance>(100);
		private readonly PointLightBatch _pointLightBatch = new PointLightBatch();
		/// <summary>
		/// Filled once by InitializeSubmodes; Dictionary.Add throws on a duplicate key, so that
		/// method cannot run twice.
		/// </summary>
		private readonly Dictionary<eEditorMode, IEditorModeInterface> _submodes = new Dictionary<eEditorMode, IEditorModeInterface>();
		private readonly Dictionary<eTractorBeamType, BaseTractorBeam> _beams = new Dictionary<eTractorBeamType, BaseTractorBeam>();
		/// <summary>
		/// One shared args object is reused for every Error post, so each post overwrites the
		/// contents of the previous one.
		/// </summary>
		private readonly TractorBeamEventArgs _tractorBeamEventArgs = new TractorBeamEventArgs();

		private Game _game;
		private RootMenu _rootMenu;
		private BaseTractorBeam _currentBeam;
		private EditorCamera _editorCamera;
		public World World { get; private set; }

		public EditorContext(World world)
		{
			World = world;
		}

		public void LoadContent(Game game)
		{
			_game = game;

			// The marker is disposed at the end of the using block, which bounds the profiled
			// load.
			using (var profilerMarker = new ProfileMarker(SOLLETRO_ProfilerManager.loadEditorContext))
			{
				_rootMenu = GlobalAccess.TheStewContentManager.Load<RootMenu>(MENU_PATH_AND_FILENAME);
				_rootMenu.Initialize(_game);
				_rootMenu.Show();
				// The starting tile is loaded through the history list, so the lights and
				// primitive count are rebuilt right after it.
				LoadStartingHectometer();
				
				UpdateLights();
				UpdatePrimitiveCount();
				CreateTractorBeams(_game);

				foreach (BaseTractorBeam tractorBeam in _beams.Values)
				{
					tractorBeam.LoadContent();
				}
			}
		}

		public void Initialize(Game game)
		{
			foreach (BaseTractorBeam tractorBeam in _beams.Values)
			{
				// Uses _game stored by LoadContent rather than the parameter, so LoadContent must
				// have run first.
				tractorBeam.Initialize(_game, _worldModels, _lights);
			}

			InitializeSubmodes();

			// The camera receives the beam current at this point, which is the modelling beam set
			// in CreateTractorBeams.
			_editorCamera = new EditorCamera(_currentBeam);
			_editorCamera.Initialize(game);
					
			// The handlers check Context.Current, so events posted while another context is active
			// are ignored.
			MenuEvents.Handlers += OnMenuEvents;
			TractorBeamEvents.Handlers += OnTractorBeamEvents;
		}
		
		public void PostLoadContent()
		{
		}

		public void Update(float timeElapsed)
		{
			// The toggle is checked first, so in the frame the menu opens, the menu is updated
			// instead of the beam and submode.
			UpdatePauseMenuState();
			if (SettingsSingleton.Instance.Editor.IsInPauseMenu)
			{
				_rootMenu.Update(timeElapsed);
			}
			else
			{
				UpdateTractorBeam(timeElapsed);
				UpdateCurrentHectometer();
				// The submode is given the current beam each frame, so a beam switch in
				// UpdateTractorBeam takes effect in the same update.
				_submodes[CurrentMode].Update(_currentBeam, timeElapsed);
				_editorCamera.Update(timeElapsed);
			}
		}

		public void DrawSingleSidedUberModels() { _submodes[CurrentMode].DrawSingleSidedUberModels(); }
		public void QueueModelInstances() { _submodes[CurrentMode].QueueModelInstances(); }
		public void DrawModels() { _submodes[CurrentMode].DrawModels(); }
		public void QueueAdditiveLighting() { _pointLightBatch.Queue(); }
		public void QueueNegativeLighting() { }
		public void DrawParticles() { _submodes[CurrentMode].DrawParticles(); }
		public void QueueAlphaBlendedModelInstances() { }

		public void QueueAdditiveModelInstances()
		{
			GlobalAccess.TheScene.QueueAdditiveModelInstances();
			// The active beam's own models are drawn in the additive pass, after the scene's
			// additive instances are queued.
			_currentBeam.DrawModels(_game.GraphicsDevice);
		}

		public void DrawSprites(SpriteBatch spriteBatch)
		{
			if (!SettingsSingleton.Instance.Editor.IsInPauseMenu)
			{
				// Adds a debug line naming the submode, but only while the pause menu is closed.
				SOLLETRO_DebugText.RequestNewLine();
				SOLLETRO_DebugText.LastLine.Append("         Submode: ");
				SOLLETRO_DebugText.LastLine.Append(CurrentMode.ToString());

				_submodes[CurrentMode].DrawSprites(spriteBatch);
			}
		}

		public void DrawGUI(IGUI_LightManagerInterface guiLightManager)
		{
			if (SettingsSingleton.Instance.Editor.IsInPauseMenu)
			{
				_rootMenu.Draw(MENU_PIXEL_POSITION_OFFSET, guiLightManager);
			}
			else
			{
				_submodes[CurrentMode].DrawGUI(guiLightManager);
				_currentBeam.DrawGUI(guiLightManager);
			}
		}

		public void Start()
		{
			// Makes the editor camera the global camera, then returns the active beam to its sky
			// position before the global members are refreshed.
			GlobalAccess.TheCamera = _editorCamera;
			_submodes[CurrentMode].Start();
			_currentBeam.ResetToSky();
			GlobalAccess.UpdateMembers(_game);
		}

		public void Stop()
		{
			_submodes[CurrentMode].Stop();
		}

		private void CreateTractorBeams(Game game)
		{
			_beams.Add(eTractorBeamType.Modelling, new ModellingTractorBeam());
			_beams.Add(eTractorBeamType.Lighting, new LightingTractorBeam());
			// The modelling beam is active by default.
			_currentBeam = _beams[eTractorBeamType.Modelling];
		}
		private void InitializeSubmodes()
		{
			_submodes.Add(eEditorMode.World, new WorldEditorMode());
			_submodes.Add(eEditorMode.PerformanceGrid, new PerformanceGridEditorMode());

			foreach (IEditorModeInterface submode in _submodes.Values)
			{
				submode.Initialize(_game, World, _worldModels);
			}

			CurrentMode = eEditorMode.World;
		}
		
		private void UpdatePauseMenuState()
		{
			// Each press of the toggle input flips the pause flag and shows or hides the menu to
			// match.
			if (GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.TogglePauseMenu))
			{
				if (SettingsSingleton.Instance.Editor.IsInPauseMenu)
				{
					SettingsSingleton.Instance.Editor.IsInPauseMenu = false;
					_rootMenu.Hide();
				}
				else
				{
					SettingsSingleton.Instance.Editor.IsInPauseMenu = true;
					_rootMenu.Show();
				}
			}
		}

		private void OnMenuEvents(object sender, MenuEventArgs menuEventArgs)
		{	
			if (Context.Current == eContext.EDITOR)
			{
				// The test uses exact type equality, so a subclass of MenuSpinner is not treated
				// as a spinner and falls into the switch below.
				bool isSpinnerEvent = sender.GetType() == typeof(MenuSpinner) && menuEventArgs.Type == eMenuEventType.Spin;
				if (isSpinnerEvent)
				{
					OnSpinnerEvents(sender, menuEventArgs);
					return;
				}

				switch (menuEventArgs.Type)
				{
					case eMenuEventType.Editor_LoadHectometer:
						// The model and light lists may have changed, so the light batch and
						// primitive count are rebuilt after the load.
						_historyList.Execute(new LoadHectometerCommand(GetCurrentHectometerPathAndFilename(), _worldModels, _lights, this));
						UpdateLights();
						UpdatePrimitiveCount();
						return;

					case eMenuEventType.Editor_SaveHectometer:
						_historyList.Execute(new SaveHectometerCommand(GetCurrentHectometerPathAndFilename(), _worldModels, _lights, this));
						return;

					case eMenuEventType.Editor_GenerateHeatmap:
						_historyList.Execute(new GenerateHeatmapCommand(this));
						return;

					case eMenuEventType.Editor_ApplyAutomaticAltitude:
						_historyList.Execute(new AutoAltitudeCommand(World, _worldModels, _lights, this));
						// After the altitude pass, the tile at the beam's paste position is
						// reloaded and the lights and count are rebuilt.
						UpdateHectometer();
						return;

					case eMenuEventType.Editor_PrintStatistics:
						_historyList.Execute(new PrintStatisticsCommand(this));
						return;

					// Only CloseRootMenu reaches the code below that closes the pause menu. Every
					// other handled case returns and leaves the menu open.
					case eMenuEventType.CloseRootMenu:
						// Posted by a command or the root menu's outro; the menu closes below.
						break;

					default:
						return;
				}

				// Closes the menu only if it is open, so a close event with the menu already
				// hidden does nothing.
				if (SettingsSingleton.Instance.Editor.IsInPauseMenu)
				{
					SettingsSingleton.Instance.Editor.IsInPauseMenu = false;
					_rootMenu.Hide();
				}
			}
		}

		private void OnSpinnerEvents(object sender, MenuEventArgs menuEventArgs)
		{
			MenuSpinner spinner = (MenuSpinner)sender;
			string title = spinner.Text.ToString();

			// The spinner is identified by its displayed text; any title not listed here is
			// ignored.
			switch (title)
			{
				case "Mode":
					OnSpinSubmode(spinner);
					break;

				case "Saturation":
				case "Hue":
				case "Power":
				case "Shape":
					break;
			}
		}

		private void OnSpinSubmode(MenuSpinner spinner)
		{
			// Stop runs on the old submode before CurrentMode changes, because both calls look the
			// submode up by CurrentMode. Choosing World while already in World stops and restarts
			// it.
			switch (spinner.SelectedItem.Text)
			{
				case "World":
					_submodes[CurrentMode].Stop();
					CurrentMode = eEditorMode.World;
					_submodes[CurrentMode].Start();
					break;

				case "Grid":
					_submodes[CurrentMode].Stop();
					CurrentMode = eEditorMode.PerformanceGrid;
					_submodes[CurrentMode].Start();
					foreach (BaseTractorBeam tractorBeam in _beams.Values)
					{
						// Every beam, not only the active one, is moved to the grid centre on
						// entering the grid submode.
						tractorBeam.SetPositionOnGroundPlane(InstanceGrid.CENTER);
					}
					break;

				case "Visual Effects":
					break;
			}
		}

		public string GetCurrentHectometerPathAndFilename()
		{
			// The name comes from the column and the folder from the row; backslashes are swapped
			// for the platform separator, and the result is rooted at AppContext.BaseDirectory.
			string filename = FileNames.GetHectometerFilenameWithoutExtension(CurrentHectometerColumn) + ".xml";
			string relativePathAndFilename = "MetadataContent\\Content\\" + FileNames.GetHectometerPath(CurrentHectometerRow) + filename;
			// The tiles are kept in the game's own folder, where the editor may write them.
			return System.IO.Path.Combine(AppContext.BaseDirectory, relativePathAndFilename.Replace('\\', System.IO.Path.DirectorySeparatorChar));
		}

		private void OnTractorBeamEvents(object sender, TractorBeamEventArgs tractorBeamEventArgs)
		{
			if (Context.Current == eContext.EDITOR)
			{
				switch (tractorBeamEventArgs.Type)
				{
					case eTractorBeamEventType.CutLight:
						CutLight();
						break;

					case eTractorBeamEventType.PasteLight:
						PasteLight();
						break;

					case eTractorBeamEventType.IncreaseLightDiameter:
						_historyList.Execute(new IncreaseLightDiameterCommand(LightingTractorBeam));
						break;

					case eTractorBeamEventType.DecreaseLightDiameter:
						_historyList.Execute(new DecreaseLightDiameterCommand(LightingTractorBeam));
						break;

					case eTractorBeamEventType.CutModel:
						CutModel();
						break;

					case eTractorBeamEventType.PasteModel:
						PasteModel();
						break;

					case eTractorBeamEventType.WiggleModel:
						WiggleModel();
						break;

					case eTractorBeamEventType.RotateClockwise:
						_historyList.Execute(new RotateModelClockwiseCommand(ModellingTractorBeam));
						break;

					case eTractorBeamEventType.RotateAnticlockwise:
						_historyList.Execute(new RotateModelAnticlockwiseCommand(ModellingTractorBeam));
						break;

					case eTractorBeamEventType.Lower:
						_historyList.Execute(new LowerCommand(_currentBeam));
						break;

					case eTractorBeamEventType.Raise:
						_historyList.Execute(new RaiseCommand(_currentBeam));
						break;
				}
			}
		}

		private void CutLight()
		{
			// Cutting with no lights placed posts an Error event at the floating object's position
			// instead.
			if (_lights.Count > 0)
			{
				var command = new CutLightCommand(LightingTractorBeam, _lights);
				_historyList.Execute(command);
				UpdateLights();
			}
			else
			{
				_tractorBeamEventArgs.Setup(eTractorBeamEventType.Error, _currentBeam.FloatingObjectPosition);
				TractorBeamEvents.Post(this, _tractorBeamEventArgs);
			}
		}

		private void PasteLight()
		{
			// A paste is refused once 100 lights exist; the refusal posts an Error event.
			if (_lights.Count < 100)
			{
				var command = new PasteLightCommand(LightingTractorBeam, _lights);
				_historyList.Execute(command);
				UpdateLights();
			}
			else
			{
				_tractorBeamEventArgs.Setup(eTractorBeamEventType.Error, _currentBeam.FloatingObjectPosition);
				TractorBeamEvents.Post(this, _tractorBeamEventArgs);
			}
		}

		private void CutModel()
		{
			if (_worldModels.Count > 0)
			{
				var command = new CutModelCommand(ModellingTractorBeam, _worldModels);
				_historyList.Execute(command);
				UpdatePrimitiveCount();
			}
			else
			{
				_tractorBeamEventArgs.Setup(eTractorBeamEventType.Error, _currentBeam.FloatingObjectPosition);
				TractorBeamEvents.Post(this, _tractorBeamEventArgs);
			}
		}

		private void PasteModel()
		{
			// The cap is checked against the count before the paste, so one paste can push the
			// total above the budget.
			if (PrimitiveCount < GameConstants.MAX_TRIS_PER_LEVEL)
			{
				var command = new PasteModelCommand(ModellingTractorBeam, _worldModels, ModellingTractorBeam.HeldModel, ModellingTractorBeam.PastePosition);
				_historyList.Execute(command);
				UpdatePrimitiveCount();

				// The flag is read for the model just pasted; the held model is then advanced and
				// rotated, adding a second history entry.
				if (ModelManager.theMetaModels[(int)ModellingTractorBeam.HeldModel].PasteWiggles == true)
				{
					ModellingTractorBeam.IncrementHeldModel();
					_historyList.Execute(new RotateModelClockwiseCommand(ModellingTractorBeam));
				}
			}
			else
			{
				_tractorBeamEventArgs.Setup(eTractorBeamEventType.Error, _currentBeam.FloatingObjectPosition);
				TractorBeamEvents.Post(this, _tractorBeamEventArgs);
			}
		}

		private void WiggleModel()
		{
			if (_worldModels.Count > 0)
			{
				var command = new WiggleModelCommand(ModellingTractorBeam, _worldModels);
				_historyList.Execute(command);
			}
			else
			{
				_tractorBeamEventArgs.Setup(eTractorBeamEventType.Error, _currentBeam.FloatingObjectPosition);
				TractorBeamEvents.Post(this, _tractorBeamEventArgs);
			}
		}

		private void UpdateLights()
		{
			// Rebuilds the batch's array from the current light list, so it must run after any
			// change to _lights.
			_pointLightBatch.ConstuctArray(_lights);
		}

		private void UpdateTractorBeam(float timeElapsed)
		{
			// The beam cannot be switched mid-selection, but it is still updated every frame.
			if (!_currentBeam.IsSelecting)
			{
				if (GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.TractorBeamCycleThroughStates))
				{
					if (_currentBeam.GetType().Equals(typeof(ModellingTractorBeam)))
					{
						_currentBeam = _beams[eTractorBeamType.Lighting];
					}
					else if (_currentBeam.GetType().Equals(typeof(LightingTractorBeam)))
					{
						_currentBeam = _beams[eTractorBeamType.Modelling];
					}

					// The newly active beam starts again from its sky position.
					_currentBeam.ResetToSky();
				}
			}

			_currentBeam.Update(timeElapsed);
		}

		private void UpdateCurrentHectometer()
		{
			if (HaveChangedHectometer())
			{
				UpdateHectometer();
			}
		}

		private void UpdateHectometer()
		{
			// Example: with X / BREADTH = 3.7, the clamp keeps 3.7 and the cast truncates it to
			// column 3; a negative X gives column 0, and Z / BREADTH = 25 gives row 19.
			CurrentHectometerColumn = (int)MathHelper.Clamp(_currentBeam.PastePosition.X / Hectometer.BREADTH, MINIMUM_COLUMN, MAXIMUM_COLUMN);
			CurrentHectometerRow = (int)MathHelper.Clamp(_currentBeam.PastePosition.Z / Hectometer.BREADTH, MINIMUM_ROW, MAXIMUM_ROW);

			var command = new LoadHectometerCommand(GetCurrentHectometerPathAndFilename(), _worldModels, _lights, this);
			// Executed directly, bypassing _historyList, so an automatic tile change is not added
			// to the history.
			command.Execute();

			UpdateLights();
			UpdatePrimitiveCount();
		}

		private void UpdatePrimitiveCount()
		{
			PrimitiveCount = 0;
			foreach (WorldModel worldModel in _worldModels)
			{
				PrimitiveCount += ModelManager.theMetaModels[(int)worldModel.type].PrimitiveCount;
			}
		}

		private bool HaveChangedHectometer()
		{
			// Only the World submode follows the beam across tiles; in the grid submode the tile
			// never changes.
			if (CurrentMode == eEditorMode.World)
			{
				if (HaveMovedToBeyond(CurrentHectometerColumn, _currentBeam.PastePosition.X) ||
					HaveMovedToBeyond(CurrentHectometerRow, _currentBeam.PastePosition.Z))
				{
					return true;
				}
			}
			return false;
		}

		private static bool HaveMovedToBeyond(int hectometerUnit, float worldUnit)
		{
			// Both bounds are inclusive. With hectometerUnit 2, a position anywhere from 2 to 3
			// times BREADTH counts as inside, so a position exactly on an edge lies in both tiles.
			float minimum = hectometerUnit * Hectometer.BREADTH; 
			float maximum = (hectometerUnit + 1) * Hectometer.BREADTH;
			if (worldUnit < minimum || worldUnit > maximum)
			{
				return true;
			}
			return false;
		}

		private void LoadStartingHectometer()
		{
			// The editor opens on column 5, row 13.
			CurrentHectometerColumn = STARTING_COLUMN;
			CurrentHectometerRow = STARTING_ROW;
			_historyList.Execute(new LoadHectometerCommand(GetCurrentHectometerPathAndFilename(), _worldModels, _lights, this));
		}
	}
}
