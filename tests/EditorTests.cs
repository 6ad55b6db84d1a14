/*
 * Runs the level editor's paste and cut commands, its tractor beam, and its save, load, heat-map
 * and statistics commands against a test meta-model. That meta-model is placed in the Crate01 slot
 * with twelve triangles. xUnit builds a new instance for each test, so the constructor places the
 * meta-model before every test and Dispose removes it afterwards. The beam tests get a game and a
 * graphics device through WithDevice, and Private reaches EditorContext's hidden members by name.
 * Where a test changes the input manager, the current tile or a statistic, it reads the old value
 * first and restores it in a finally block. The Game collection keeps these tests from running at
 * the same time as the other tests in that collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Belmerio.Core;
using Belmerio.Editor;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Belmerio.Tests
{
	/// <summary>
	/// The editor's rules: paste snaps and keeps to the triangle budget, cut takes the nearest model,
	/// a saved tile loads back, and the heat-map and statistics files have their rows.
	/// </summary>
	[Collection("Game")]
	public class EditorTests : IDisposable
	{
		/// <summary>
		/// Any lookup of Crate01 in the editor finds the test meta-model. MODEL_TRIS is that
		/// meta-model's primitive count, and the heat-map expectation reuses it.
		/// </summary>
		const eModelType MODEL = eModelType.Crate01;
		const int MODEL_TRIS = 12;

		public EditorTests()
		{
			// A Structures model, since the modelling beam starts holding the first of those.
			ModelManager.theMetaModels[(int)MODEL] = new MetaModel { Sub = eModelSubcategory.Structures, RotationRange = new Vector3(0, 0.4f, 0), YawIncrement = 90, PrimitiveCount = MODEL_TRIS, bones = new Matrix[0] };
		}

		public void Dispose()
		{
			// The program's own start loads every meta-model, so the test's one is taken out again.
			ModelManager.theMetaModels.Remove((int)MODEL);
		}

		class HeldInput : IInputManagerInterface
		{
			/// <summary>
			/// An input reads as held for as long as it is in the set. Nothing ever reads as newly
			/// pressed or as released.
			/// </summary>
			public readonly HashSet<eInput> Held = new HashSet<eInput>();
			public bool GetPressedDownState(eInput input) { return Held.Contains(input); }
			public bool WasReleasedThenPressedDown(eInput input) { return false; }
			public bool WasPressedDownThenReleased(eInput input) { return false; }
			public void Flush(eInput input) { }
			public void FlushAll() { }
			public bool IsControllerConnected { get { return true; } }
			public Vector2 MovementThumbStick { get { return Vector2.Zero; } }
			public Vector2 AimingThumbStick { get { return Vector2.Zero; } }
			public float TimeSinceInput { get { return 0f; } }
			public bool PlayerIsIdle { get; set; }
		}

		/// <summary>The beams draw their own primitives, so they need a graphics device.</summary>
		static void WithDevice(Action<Game> test)
		{
			var game = KeptGames.New();
			{
				var graphics = new GraphicsDeviceManager(game);
				((IGraphicsDeviceManager)graphics).CreateDevice();
				// The Model needs the device, so it is attached only after the device has been
				// created. It holds no bones and no meshes.
				ModelManager.theMetaModels[(int)MODEL].model = new Model(game.GraphicsDevice, new List<ModelBone>(), new List<ModelMesh>());
				test(game);
			}
		}

		/// <summary>
		/// A non-public method with this name is invoked with args. Otherwise the value of a field
		/// with this name is returned, or, if there is no such field or its value is null, the
		/// value of the property with that name.
		/// </summary>
		static object Private(object target, string name, params object[] args)
		{
			const BindingFlags FLAGS = BindingFlags.NonPublic | BindingFlags.Instance;
			MethodInfo method = typeof(EditorContext).GetMethod(name, FLAGS);
			return method != null ? method.Invoke(target, args) : typeof(EditorContext).GetField(name, FLAGS)?.GetValue(target) ?? typeof(EditorContext).GetProperty(name, FLAGS).GetValue(target);
		}

		[Fact]
		public void PasteSnapsToTheHalfMetreGridWithTheMetaModelsRotation()
		{
			WithDevice(game =>
			{
				var models = new List<WorldModel>();
				var beam = new ModellingTractorBeam();
				beam.Initialize(game, models, new List<LightInstance>());
				beam.Yaw = 0;

				// Both coordinates snap down to the half-metre: 10.3 becomes 10.0 and 20.8 becomes
				// 20.5, although each lies nearer the half-metre above. The height of 2 is kept as
				// given.
				new PasteModelCommand(beam, models, MODEL, new Vector3(10.3f, 2f, 20.8f)).Execute();

				Assert.Equal(new Vector3(10f, 2f, 20.5f), models[0].position);
				// The yaw must lie within 0.2 either side of the beam's yaw of 0, which is half of
				// the meta-model's 0.4 range on each side. The pitch must be exactly 0.
				Assert.InRange(models[0].pitchYawRoll.Y, -0.2f, 0.2f);
				Assert.Equal(0f, models[0].pitchYawRoll.X);
			});
		}

		[Fact]
		public void PasteIsRefusedOnceTheTriangleBudgetIsReached()
		{
			WithDevice(game =>
			{
				var context = new EditorContext(null);
				Private(context, "CreateTractorBeams", game);
				var models = (List<WorldModel>)Private(context, "_worldModels");
				((ModellingTractorBeam)Private(context, "ModellingTractorBeam")).Initialize(game, models, new List<LightInstance>());
				// PrimitiveCount is static, so it is set with a null target; this fills the
				// level's budget without placing any models.
				PropertyInfo primitiveCount = typeof(EditorContext).GetProperty("PrimitiveCount");

				// With the count exactly at the budget, pasting must add nothing. One triangle
				// under the budget, pasting must add one model.
				primitiveCount.SetValue(null, GameConstants.MAX_TRIS_PER_LEVEL);
				Private(context, "PasteModel");
				Assert.Empty(models);

				primitiveCount.SetValue(null, GameConstants.MAX_TRIS_PER_LEVEL - 1);
				Private(context, "PasteModel");
				Assert.Single(models);
				// The count must then be 12, not the value set above plus 12, which shows that
				// pasting recounts the triangles of the placed models.
				Assert.Equal(ModelManager.theMetaModels[(int)models[0].type].PrimitiveCount, EditorContext.PrimitiveCount);
			});
		}

		[Fact]
		public void CutTakesTheModelNearestTheBeam()
		{
			IInputManagerInterface previous = GlobalAccess.TheInputManager;
			var input = new HeldInput();
			GlobalAccess.TheInputManager = input;
			try
			{
				WithDevice(game =>
				{
					// The beam stands at (100, 0, 100). Across the ground the models are 3, 1 and
					// 10 away, and the second one is expected to be cut. Measured in three
					// dimensions, the second lies about 5.1 away, farther than the first at 3, so
					// the cut must go by ground distance.
					var models = new List<WorldModel>
					{
						new WorldModel(MODEL, Vector3.Zero, new Vector3(103, 0, 100)),
						new WorldModel(MODEL, Vector3.Zero, new Vector3(100, 5, 101)),
						new WorldModel(MODEL, Vector3.Zero, new Vector3(90, 0, 100)),
					};
					var beam = new ModellingTractorBeam();
					beam.Initialize(game, models, new List<LightInstance>());
					beam.HeldModel = MODEL;
					beam.SetPositionOnGroundPlane(new Vector3(100, 0, 100));

					// The highlight is picked from where the beam stood at the end of the last frame.
					input.Held.Add(eInput.TractorBeamCutModeModifier);
					beam.Update(0.016f);
					beam.Update(0.016f);
					new CutModelCommand(beam, models).Execute();

					Assert.Equal(new[] { new Vector3(103, 0, 100), new Vector3(90, 0, 100) }, models.ConvertAll(model => model.position));
				});
			}
			finally
			{
				GlobalAccess.TheInputManager = previous;
			}
		}

		[Fact]
		public void SavedHectometerLoadsBackItsModelsAndLights()
		{
			// A new folder for each run keeps the file apart from any other run, and the finally
			// block deletes the whole folder.
			string path = Path.Combine(Path.GetTempPath(), "belmerio-editor-" + Guid.NewGuid().ToString("N"), "hmCol01.xml");
			var models = new List<WorldModel> { new WorldModel(MODEL, new Vector3(0, 1.5f, 0), new Vector3(10, 2, 30)), new WorldModel(MODEL, Vector3.Zero, new Vector3(-4.5f, 0, 7)) };
			var lights = new List<LightInstance> { new LightInstance(new Vector4(1, 2, 3, 5), new Vector4(1, 0.5f, 0.25f, 2.4f), LightInstance.FULL_ALTITUDE_RANGE) };
			try
			{
				new SaveHectometerCommand(path, models, lights, null).Execute();
				// The load target begins with one stray default model. Matching the two saved
				// models afterwards shows that loading replaces the list's contents.
				var loadedModels = new List<WorldModel> { new WorldModel() };
				var loadedLights = new List<LightInstance>();
				new LoadHectometerCommand(path, loadedModels, loadedLights, null).Execute();

				Assert.Equal(models, loadedModels);
				Assert.Equal(lights, loadedLights);
			}
			finally
			{
				Directory.Delete(Path.GetDirectoryName(path), true);
			}
		}

		[Fact]
		public void HeatmapHasARowOfTileTrianglesPerHectometerRow()
		{
			// The current tile is static, so its column and row are kept here and restored in the
			// finally block.
			int column = EditorContext.CurrentHectometerColumn, row = EditorContext.CurrentHectometerRow;
			var context = new EditorContext(null);
			EditorContext.CurrentHectometerColumn = 3;
			EditorContext.CurrentHectometerRow = 7;
			// The file path is the one for column 3, row 7, so the saved tile lands in that cell
			// of the heat map.
			string tile = context.GetCurrentHectometerPathAndFilename();
			try
			{
				new SaveHectometerCommand(tile, new List<WorldModel> { new WorldModel(MODEL, Vector3.Zero, new Vector3(350, 0, 750)), new WorldModel(MODEL, Vector3.Zero, new Vector3(351, 0, 750)) }, new List<LightInstance>(), context).Execute();
				new GenerateHeatmapCommand(context).Execute();

				// The file has one line per hectometre row and one comma-separated value per
				// column. Row 7, column 3 must hold the triangles of both models: 2 × 12 = 24.
				string[] rows = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Assets", "Statistics", FileNames.Heatmap));
				Assert.Equal(World.ROWS, rows.Length);
				Assert.Equal(World.COLUMNS, rows[7].Split(',').Length);
				Assert.Equal((2 * MODEL_TRIS).ToString(), rows[7].Split(',')[3]);
				// Generating the heat map must leave the current tile where the test put it.
				Assert.Equal(3, EditorContext.CurrentHectometerColumn);
			}
			finally
			{
				File.Delete(tile);
				EditorContext.CurrentHectometerColumn = column;
				EditorContext.CurrentHectometerRow = row;
			}
		}

		[Fact]
		public void StatisticsHaveARowPerStatistic()
		{
			int kills = GlobalAccess.TheStatisticsManager.Gameplay.TotalKills;
			// 42 is a marker value, which the statistics file must print as
			// "Gameplay.TotalKills,42".
			GlobalAccess.TheStatisticsManager.Gameplay.TotalKills = 42;
			try
			{
				new PrintStatisticsCommand(new EditorContext(null)).Execute();

				// After the "Statistic,Value" header, each line is a name with its group prefix,
				// such as Gameplay, Editor or LoadedAssets, followed by a comma and the value.
				var rows = new List<string>(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Assets", "Statistics", FileNames.Statistics)));
				Assert.Equal("Statistic,Value", rows[0]);
				Assert.Contains("Gameplay.TotalKills,42", rows);
				Assert.Contains("Editor.PrimitiveCount," + EditorContext.PrimitiveCount, rows);
				Assert.Contains("LoadedAssets.Physics.TotalBoxShapes,0", rows);
			}
			finally
			{
				GlobalAccess.TheStatisticsManager.Gameplay.TotalKills = kills;
			}
		}
	}
}
