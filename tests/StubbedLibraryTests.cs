/*
 * xUnit tests that run game code against a real physics Space and a temporary data folder, with
 * global services replaced by DispatchProxy fakes. They check that the targeting ray skips
 * friendlies, that a dropped pickup settles on a box, that terrain altitude reads the heightmap,
 * and that saves are written only outside trial mode. Each test sets the globals it needs; the
 * heightmap and save tests put back the shared state they change in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using BEPUphysics;
using BEPUphysics.BroadPhaseEntries.MobileCollidables;
using BEPUphysics.CollisionShapes.ConvexShapes;
using BEPUutilities;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.Engine.Physics;
using Belmerio.Gameplay;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace Belmerio.Tests
{
	/// <summary>The game's own code running on the stand-ins of stubs/ (physics, storage, trial).</summary>
	public class StubbedLibraryTests
	{
		/// <summary>Answers every interface call with another fake, a default value, or the value its property was last set to.</summary>
		public class Fake : DispatchProxy
		{
			/// <summary>
			/// One remembered result per method, so repeated calls return the same object and
			/// setters can feed getters.
			/// </summary>
			private readonly Dictionary<MethodInfo, object> _results = new Dictionary<MethodInfo, object>();

			/// <summary>
			/// DispatchProxy.Create builds a proxy of T whose every call goes to Invoke.
			/// </summary>
			public static T Of<T>() { return (T)(object)DispatchProxy.Create(typeof(T), typeof(Fake)); }

			protected override object Invoke(MethodInfo method, object[] args)
			{
				var type = method.ReturnType;
				object result;
				// A setter stores its value under the matching getter, looked up by name on the
				// declaring interface, so a later get returns it.
				if (method.Name.StartsWith("set_"))
				{
					_results[method.DeclaringType.GetMethod("get_" + method.Name.Substring(4))] = args[0];
				}
				// The first call picks the answer: a new fake for an interface type, a default for
				// a value type, otherwise null. The key is the method alone, so calls with
				// different arguments share one answer.
				if (type != typeof(void) && !_results.TryGetValue(method, out result))
				{
					_results[method] = type.IsInterface ? DispatchProxy.Create(type, typeof(Fake))
						: type.IsValueType ? Activator.CreateInstance(type) : null;
				}
				// Void methods return null, as DispatchProxy expects.
				return type == typeof(void) ? null : _results[method];
			}
		}

		/// <summary>
		/// Unit box centred at (x, 0, 0), carrying the given tag.
		/// </summary>
		private static ConvexCollidable AddBox(Space space, float x, object tag)
		{
			var box = new ConvexCollidable<BoxShape>(new BoxShape(1, 1, 1));
			box.WorldTransform = new RigidTransform(new Vector3(x, 0, 0), Quaternion.Identity);
			box.Tag = tag;
			space.Add(box);
			return box;
		}

		[Fact]
		public void TargetingRayReturnsNearestAcceptedCollidable()
		{
			var space = new Space();
			// The helpers under test read the global physics space.
			GlobalAccess.ThePhysicsSpace = space;
			var hostile = Fake.Of<IBaseEntityInterface>();
			// Boxes at x = 2 (friendly), 8 (no group) and 5 (hostile) lie along the ray from the
			// origin toward +X.
			AddBox(space, 2, Fake.Of<IBaseEntityInterface>()).CollisionRules.Group = BepuCollisionRules.FRIENDLY_GROUP;
			AddBox(space, 8, Fake.Of<IBaseEntityInterface>());
			AddBox(space, 5, hostile).CollisionRules.Group = BepuCollisionRules.HOSTILE_GROUP;

			// The friendly box is nearer but the targeting filter skips friendlies.
			Assert.Same(hostile, HitRayHelper.GetTargetedEntity(Vector3.Zero, Vector3.Right));
		}

		[Fact]
		public void DroppedPickupComesToRestOnStaticCollidable()
		{
			var space = new Space();
			space.ForceUpdater.Gravity = new Vector3(0, -9.81f, 0);
			GlobalAccess.ThePhysicsSpace = space;
			AddBox(space, 0, null);
			var pickup = new Pickup();
			space.Add(pickup.CollisionSphere);
			// The pickup starts 5 units above the box's centre.
			space.RestoreToWorld(pickup.CollisionSphere, new Vector3(0, 5, 0));

			// 180 steps of 1/60 s simulate three seconds of falling and settling.
			for (int frame = 0; frame < 180; frame++)
			{
				space.Update(1f / 60f);
			}

			// The unit box's top face is at y = 0.5.
			Assert.True(pickup.IsAlive());
			// Expected centre height is the box top at 0.5 plus the sphere radius, within two
			// decimals.
			Assert.Equal(0.5f + pickup.CollisionSphere.Radius, pickup.CollisionSphere.Position.Y, 2);
			Assert.True(pickup.CollisionSphere.LinearVelocity.Length() < 0.1f);
		}

		[Fact]
		public void TerrainAltitudeIsTheHeightmapTexelUnderThePoint()
		{
			GlobalAccess.ThePhysicsSpace = new Space();
			var world = new World();
			for (int column = 0; column < World.COLUMNS; column++)
			{
				for (int row = 0; row < World.ROWS; row++)
				{
					// Empty tiles, without the effect a constructed hectometer loads.
					world.SquareHectometers[column, row] = (Hectometer)RuntimeHelpers.GetUninitializedObject(typeof(Hectometer));
					world.SquareHectometers[column, row].ListsOfModelInstances = new Dictionary<int, List<ModelInstance>>();
				}
			}
			// One texel of the returned array is changed in place, and its old value is kept to
			// put back in finally.
			byte[,] altitudes = GroundMiner.GetAltitudeArray();
			byte previous = altitudes[482, 134];
			altitudes[482, 134] = 200;
			try
			{
				world.PrepareCollision();
				// Expected altitude is the raw byte scaled and offset: MINIMUM_ALTITUDE + 200 ×
				// ALTITUDE_SCALE. The point's x and z pick column 482 and row 134.
				Assert.Equal(GroundMiner.MINIMUM_ALTITUDE + 200 * GroundMiner.ALTITUDE_SCALE, HitRayHelper.ComputeTerrainAltitude(new Vector3(482, 0, 134)), 3);
			}
			finally
			{
				altitudes[482, 134] = previous;
			}
		}

		[Fact]
		public void SavedGameIsReadBackFromDiskOnlyWhenPaid()
		{
			// A unique temporary folder for each run; XDG_DATA_HOME points there so the save files
			// land in it and can be counted.
			var folder = Path.Combine(Path.GetTempPath(), "belmerio-save-" + Guid.NewGuid().ToString("N"));
			var previousDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
			// These fakes answer the calls the save code makes on the entity and objective
			// managers.
			GlobalAccess.TheEntityManager = Fake.Of<IEntityManagerInterface>();
			GlobalAccess.TheObjectiveManager = Fake.Of<IObjectiveManagerInterface>();
			try
			{
				var game = KeptGames.New();
				{
					var saveLoadHelper = new SaveLoadHelper();
					saveLoadHelper.InitializeStorageDevice(game);
					Assert.True(saveLoadHelper.IsReady());

					// Unpaid: nothing is written.
					saveLoadHelper.SaveGameDataToStorageDevice(true);
					Assert.Empty(Directory.GetFiles(folder, "*", SearchOption.AllDirectories));

					// Leaving trial mode allows the save; finally sets trial mode back.
					Guide.IsTrialMode = false;
					GlobalAccess.TheStatisticsManager.Gameplay.TotalKills = 7;
					saveLoadHelper.SaveGameDataToStorageDevice(true);
					// The save data is replaced with an empty one, so the 7 must come back from
					// disk.
					GlobalAccess.TheGameSaveData = new GameSaveData();
					saveLoadHelper.AttemptToLoadSaveGameData();

					Assert.Single(Directory.GetFiles(folder, "*", SearchOption.AllDirectories));
					Assert.Equal(7, GlobalAccess.TheGameSaveData.TotalKills);

					// Saving again, and ending the mission, with the same score adds it to the table once.
					GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Score.Points = 500;
					saveLoadHelper.SaveGameDataToStorageDevice(true);
					saveLoadHelper.SaveGameDataToStorageDevice(true);
					saveLoadHelper.SaveHighScoreToStorageDevice();
					// Two saves and one high-score save leave exactly one entry of 500.
					Assert.Single(GlobalAccess.TheGameSaveData.TopScores, saved => saved.Score == 500);
				}
			}
			finally
			{
				Guide.IsTrialMode = true;
				GlobalAccess.TheEntityManager = null;
				GlobalAccess.TheObjectiveManager = null;
				Environment.SetEnvironmentVariable("XDG_DATA_HOME", previousDataHome);
				if (Directory.Exists(folder))
				{
					Directory.Delete(folder, true);
				}
			}
		}
	}
}
