/*
 * Keeps the game's shared services, physics space and tuning constants in static fields so any
 * code can reach them. UpdateMembers fetches the input and font managers from the game's service
 * container and creates the content manager once. Setup calls it, stores the passed-in managers,
 * builds a physics model drawer and a blackboard for the game, then fills the per-model instancing
 * table once. Static tests classify a point as inside the base, inside the dam area, outdoors or
 * in water, and two reflection helpers read and write non-public instance fields by name.
 */
using System;
using System.Reflection;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

using BEPUphysics;
using BEPUphysicsDrawer.Models;

namespace Belmerio.Core
{
	public class GlobalAccess
	{
		#region Public Members

		public const int INVALID_HANDLE = -1;
		public const float ONE_OVER_SIXTY = 1.0f / 60.0f;
		/// <summary>
		/// The -1000 here lies below the -500 floor given by MINIMUM_IN_WORLD_POSITION_Y, so a
		/// position parked at this height is beneath that minimum.
		/// </summary>
		public const float UNDERGROUND_POSITION_Y = -1000.0f;
		public const float MINIMUM_IN_WORLD_POSITION_Y = -500.0f;

		/// <summary>
		/// Unlike the constants above, these thresholds are mutable static fields and can be
		/// changed at run time; IsInsideBase reads the X and Z ones.
		/// </summary>
		public static float BASE_INDOOR_X_THRESHOLD = 420.0f;
		public static float BASE_INDOOR_Z_THRESHOLD = 300.0f;
		public static float BASE_INDOOR_OUTDOOR_TRANSITION_RANGE = 10.0f;

		/// <summary>
		/// Read by IsInsideDamArea, which tests the far side of these limits rather than the near
		/// side as the base test does.
		/// </summary>
		public static float DAM_AREA_INDOOR_X_THRESHOLD = 986.5f;
		public static float DAM_AREA_INDOOR_Z_THRESHOLD = 980.0f;
		public static float DAM_INDOOR_OUTDOOR_TRANSITION_RANGE = 2.0f;

		/// <summary>
		/// Evaluates to (0, -1000, 0); as a plain static field it can be reassigned.
		/// </summary>
		public static Vector3 OUT_OF_WORLD_POSITION = new Vector3(0, UNDERGROUND_POSITION_Y, 0);

		/// <summary>
		/// These stay null until Setup or UpdateMembers assigns them, so reading them earlier gives
		/// null.
		/// </summary>
		public static Game TheGame;
		public static IContextInterface TheContext;
		public static ICameraInterface TheCamera;
		public static IInputManagerInterface TheInputManager;
		public static IFontManagerInterface TheFontManager;
		public static IMaterialManagerInterface TheMaterialManager;
		public static IObjectiveManagerInterface TheObjectiveManager;
		public static StewContentManager TheStewContentManager;
		public static IEntityManagerInterface TheEntityManager;
		public static IInstancingHelperInterface TheInstancingHelper;

		public static Space ThePhysicsSpace;
		public static ModelDrawer ThePhysicsModelDrawer;

		public static IDeferredRendererInterface TheRenderer;
		public static IVisualEffectsManager TheVisualEffectsManager;
		public static ISceneInterface TheScene;
		public static Blackboard TheBlackBoard;
		public static IEventLoggerInterface TheEventLogger;
		public static ISaveLoadHelperInterface TheSaveLoadHelper;
		public static ISaveBeaconInterface TheSaveBeacon;

		/// <summary>
		/// Unlike the fields above, these two are created when the class is first used, so they
		/// exist before Setup runs.
		/// </summary>
		public static StatisticsManager TheStatisticsManager = new StatisticsManager();
		public static GameSaveData TheGameSaveData = new GameSaveData();

		public static PlayerIndex ThePlayerIndex = PlayerIndex.One;

		#endregion

		#region Initialization

		/// <summary>
		/// Creates the content manager from the game's service provider on the first call only;
		/// later calls, including each UpdateMembers, keep the existing instance.
		/// </summary>
		public static void InitializeTheStewContentManager(Game game)
		{
			if (TheStewContentManager == null)
			{
				TheStewContentManager = new StewContentManager(game.Services);
			}
		}

		public static void Setup(
			Game game,
			IEntityManagerInterface entityManager,
			IInstancingHelperInterface instancingHelper,
			IMaterialManagerInterface materialManager,
			IObjectiveManagerInterface objectiveManager,
			Space physicsSpace,
			IDeferredRendererInterface renderer,
			IVisualEffectsManager visualEffectsManager,
			IEventLoggerInterface eventLogger,
			ISaveLoadHelperInterface saveLoadHelper,
			ISaveBeaconInterface saveBeacon)
		{
			// Refreshes the service-container lookups and makes sure the content manager exists
			// before the other references are stored.
			UpdateMembers(game);

			TheGame = game;
			TheEntityManager = entityManager;
			TheInstancingHelper = instancingHelper;
			TheMaterialManager = materialManager;
			TheObjectiveManager = objectiveManager;
			ThePhysicsSpace = physicsSpace;
			// A new drawer and a new blackboard are made on every Setup call, replacing any
			// earlier ones.
			ThePhysicsModelDrawer = new BEPUphysicsDrawer.Models.InstancedModelDrawer(game);
			TheRenderer = renderer;
            TheVisualEffectsManager = visualEffectsManager;
			TheBlackBoard = new Blackboard(game);
			TheEventLogger = eventLogger;
			TheSaveLoadHelper = saveLoadHelper;
			TheSaveBeacon = saveBeacon;

			// Fills the table only the first time; later Setup calls skip it because of the flag
			// below.
			SetupInstancedModelTypes();
		}

		/// <summary>
		/// Set once SetupInstancedModelTypes has run, so the table entries are configured one time
		/// for the life of the class.
		/// </summary>
		private static bool _haveSetupInstancedModelTypes = false;

		/// <summary>
		/// Can be called on its own to re-read the input and font managers from game.Services; a
		/// lookup yields null when no service of that type is registered.
		/// </summary>
		public static void UpdateMembers(Game game)
		{
			TheInputManager = (IInputManagerInterface)game.Services.GetService(typeof(IInputManagerInterface));
			TheFontManager = (IFontManagerInterface)game.Services.GetService(typeof(IFontManagerInterface));
			InitializeTheStewContentManager(game);
		}

		public static void SetupInstancedModelTypes()
		{
			if (_haveSetupInstancedModelTypes)
			{
				return;
			}

			// The flag is set before the entries are written, so a second call returns at once.
			_haveSetupInstancedModelTypes = true;

			// Cliffs, cliff entrances, large rocks and nests get Setup(true, false, false), and
			// the vegetation types get Setup(true, true, true); model types not listed keep
			// whatever the array held at creation.
			_instancedModelTypes[(int)eModelType.Cliff01].Setup(true, false, false);
			_instancedModelTypes[(int)eModelType.Cliff02].Setup(true, false, false);

			_instancedModelTypes[(int)eModelType.Bracken01].Setup(true, true, true);
			_instancedModelTypes[(int)eModelType.Bracken02].Setup(true, true, true);
			_instancedModelTypes[(int)eModelType.BuddleiaBush01].Setup(true, true, true);
			_instancedModelTypes[(int)eModelType.BuddleiaBush02].Setup(true, true, true);

			_instancedModelTypes[(int)eModelType.CliffEntrance01].Setup(true, false, false);
			_instancedModelTypes[(int)eModelType.CliffEntrance02].Setup(true, false, false);

			_instancedModelTypes[(int)eModelType.CornReeds01].Setup(true, true, true);
			_instancedModelTypes[(int)eModelType.CornReeds02].Setup(true, true, true);
			_instancedModelTypes[(int)eModelType.Ferns01].Setup(true, true, true);
			_instancedModelTypes[(int)eModelType.Ferns02].Setup(true, true, true);
			_instancedModelTypes[(int)eModelType.Maize01].Setup(true, true, true);
			_instancedModelTypes[(int)eModelType.Maize02].Setup(true, true, true);
			_instancedModelTypes[(int)eModelType.Reeds01].Setup(true, true, true);
			_instancedModelTypes[(int)eModelType.Reeds02].Setup(true, true, true);
			_instancedModelTypes[(int)eModelType.SpikyCactus01].Setup(true, true, true);
			_instancedModelTypes[(int)eModelType.SpikyCactus02].Setup(true, true, true);
			_instancedModelTypes[(int)eModelType.SpikyCactus03].Setup(true, true, true);
			_instancedModelTypes[(int)eModelType.TurnipTree01].Setup(true, true, true);
			_instancedModelTypes[(int)eModelType.TurnipTree02].Setup(true, true, true);
			_instancedModelTypes[(int)eModelType.WillowTree01].Setup(true, true, true);
			_instancedModelTypes[(int)eModelType.WillowTree02].Setup(true, true, true);

			_instancedModelTypes[(int)eModelType.Rocks01_Large01].Setup(true, false, false);
			_instancedModelTypes[(int)eModelType.Rocks01_Large02].Setup(true, false, false);
			_instancedModelTypes[(int)eModelType.Rocks01_Large03].Setup(true, false, false);
			_instancedModelTypes[(int)eModelType.Rocks01_Large04].Setup(true, false, false);

			_instancedModelTypes[(int)eModelType.Rocks01_Large05].Setup(true, false, false);
			_instancedModelTypes[(int)eModelType.MacropusNest01].Setup(true, false, false);
			_instancedModelTypes[(int)eModelType.MacropusNest02].Setup(true, false, false);
		}

		/// <summary>
		/// Indexes the table by the enum's integer value, so the value must be below
		/// eModelType.TOTAL, the array's length, or the lookup is out of range; the two queries
		/// below follow the same rule.
		/// </summary>
		public static bool IsInstanced(eModelType modelType)
		{
			return _instancedModelTypes[(int)modelType].IsInstanced;
		}

		public static bool IsRandomlyScaled(eModelType modelType)
		{
			return _instancedModelTypes[(int)modelType].IsRandomlyScaled;
		}

		public static bool IsRandomlyTinted(eModelType modelType)
		{
			return _instancedModelTypes[(int)modelType].IsRandomlyTinted;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Inclusive on both limits and ignores Y: (420, 0, 300) is inside, while (420.1, 0, 0) is
		/// not.
		/// </summary>
		public static bool IsInsideBase(Vector3 position)
		{
			return
				position.X <= BASE_INDOOR_X_THRESHOLD &&
				position.Z <= BASE_INDOOR_Z_THRESHOLD;
		}

		/// <summary>
		/// Also inclusive and ignores Y: (986.5, 0, 980) is inside, while (986, 0, 2000) is not.
		/// </summary>
		public static bool IsInsideDamArea(Vector3 position)
		{
			return
				position.X >= DAM_AREA_INDOOR_X_THRESHOLD &&
				position.Z >= DAM_AREA_INDOOR_Z_THRESHOLD;
		}

		/// <summary>
		/// True only when both area tests fail; with the default thresholds the two areas cannot
		/// overlap, since one needs X &lt;= 420 and the other X &gt;= 986.5.
		/// </summary>
		public static bool IsOutdoors(Vector3 position)
		{
			return !IsInsideBase(position) && !IsInsideDamArea(position);
		}

		/// <summary>
		/// Both comparisons are strict and use limits held in EnvironmentalState; X plays no part.
		/// </summary>
		public static bool IsInWater(Vector3 position)
		{
			return
				position.Z < EnvironmentalState.WaterMaximumLongitude && 
				position.Y < EnvironmentalState.WaterMaximumAltitude;
		}

		#endregion

		#region Reflection Management
		/// <summary>
		/// Gets the private field.
		/// </summary>
		/// <typeparam name="T">The type of the field.</typeparam>
		/// <param name="obj">The object.</param>
		/// <param name="fieldName">Name of the field.</param>
		/// <returns>The field.</returns>
		public static T GetPrivateField<T>(object obj, string fieldName) where T : class
		{
			// Looks on the object's runtime type, so a private field declared only in a base class
			// is not found; a name that matches nothing leaves field null and GetValue then throws
			// NullReferenceException, and a value that is not a T comes back as null.
			Type type = obj.GetType();
			FieldInfo field = type.GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic);
			return field.GetValue(obj) as T;
		}

		/// <summary>
		/// Sets the private field.
		/// </summary>
		/// <param name="mainObject">The main object.</param>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="value">The value.</param>
		public static void SetPrivateField(object mainObject, string fieldName, object value)
		{
			// Uses the same lookup as GetPrivateField; SetValue throws ArgumentException when
			// value cannot be assigned to the field's type.
			Type type = mainObject.GetType();
			FieldInfo field = type.GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic);
			field.SetValue(mainObject, value);
		}
		#endregion

		#region Private Members

		/// <summary>
		/// One entry per eModelType, sized by its TOTAL member; filled by SetupInstancedModelTypes
		/// and read by the IsInstanced, IsRandomlyScaled and IsRandomlyTinted queries.
		/// </summary>
		private static readonly ModelInstanceProperties[] _instancedModelTypes = new ModelInstanceProperties[(int)eModelType.TOTAL];
		
		#endregion
	}
}
