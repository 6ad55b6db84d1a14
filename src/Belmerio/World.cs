using System.Collections.Generic;
using Microsoft.Xna.Framework;
using BEPUphysics.BroadPhaseEntries;
using BEPUphysics.BroadPhaseEntries.MobileCollidables;
using BEPUutilities;
using Belmerio.Core;
using Belmerio.Core.Debugging;
using Belmerio.Engine.Graphics;
using Belmerio.Engine.Physics;


namespace Belmerio {
	/// <summary>
	/// The level: a grid of COLUMNS (along X) by ROWS (along Z) hectometers, tile [column, row]
	/// covering X from column * 100 and Z from row * 100.
	/// </summary>
	public class World {
		public const int COLUMNS = 10;
		public const int ROWS = 20;

		/// <summary>
		/// Written by the loading thread and read by the main thread for the loading percentage,
		/// so both counters are volatile. Each reaches COLUMNS * ROWS once its step is done.
		/// </summary>
		public static volatile int LoadedHectometers;
		public static volatile int HectometersWithCollision;

		/// <summary>
		/// Indexed [column, row], as SpatialHelper reads it; null until PostLoadContent has run.
		/// </summary>
		public readonly Hectometer[,] SquareHectometers = new Hectometer[COLUMNS, ROWS];



		#region methods
		/// <summary>
		/// Loads every hectometer, moves its models and lights into world space and builds its
		/// instance arrays and light batch. Runs on the loading thread.
		/// </summary>
		public void PostLoadContent() {
			LoadedHectometers = 0;
			for (int row = 0 ; row < ROWS ; row++) {
				for (int column = 0 ; column < COLUMNS ; column++) {
					string pathAndFilename = FileNames.GetHectometerPath(row) + FileNames.GetHectometerFilenameWithoutExtension(column);
					Hectometer hectometer = GlobalAccess.TheStewContentManager.Load<Hectometer>(pathAndFilename);

					hectometer.OffsetIntoWorldSpace(new Vector3(column * Hectometer.BREADTH, 0, row * Hectometer.BREADTH));
					hectometer.ConstructModelInstanceArrays();
					hectometer.ConstructPointLightBatch();

					SquareHectometers[column, row] = hectometer;
					LoadedHectometers++;
				}
			}
		}



		/// <summary>
		/// Adds the terrain built from GroundMiner's heightmap, then the collidables of every loaded
		/// hectometer's model instances as static level geometry, to the physics space. Runs after
		/// PostLoadContent and GroundMiner.PostLoadContent.
		/// </summary>
		public void PrepareCollision() {
			using (new ProfileMarker(SOLLETRO_ProfilerManager.loadConvexHulls)) {
				HectometersWithCollision = 0;
				// The ground: one height a metre, heightmap texel [x, y] at world (x, z = y).
				byte[,] altitudes = GroundMiner.GetAltitudeArray();
				float[,] heights = new float[altitudes.GetLength(0), altitudes.GetLength(1)];
				for (int x = 0 ; x < heights.GetLength(0) ; x++) {
					for (int z = 0 ; z < heights.GetLength(1) ; z++) {
						heights[x, z] = GroundMiner.MINIMUM_ALTITUDE + altitudes[x, z] * GroundMiner.ALTITUDE_SCALE;
					}
				}
				Terrain terrain = new Terrain(heights, AffineTransform.Identity);
				terrain.CollisionRules.Group = BepuCollisionRules.TERRAIN_GROUP;
				GlobalAccess.ThePhysicsSpace.Add(terrain);
				for (int row = 0 ; row < ROWS ; row++) {
					for (int column = 0 ; column < COLUMNS ; column++) {
						foreach (KeyValuePair<int, List<ModelInstance>> pair in SquareHectometers[column, row].ListsOfModelInstances) {
							foreach (ModelInstance instance in pair.Value) {
								// Model types without collision give no collidable.
								ConvexCollidable collidable = ModelManager.CreateCollidable((eModelType)pair.Key, instance);
								if (collidable != null) {
									collidable.CollisionRules.Group = BepuCollisionRules.STATIC_LEVEL_GROUP;
									GlobalAccess.ThePhysicsSpace.Add(collidable);
								}
							}
						}
						HectometersWithCollision++;
					}
				}
			}
		}



		/// <summary>
		/// Water lies along the world's low Z edge, below EnvironmentalState.WaterMaximumLongitude,
		/// so a hectometer holds water when it starts below that longitude. Indices outside the
		/// grid hold none.
		/// </summary>
		public bool HasWaterAt(int xIndex, int zIndex) {
			if (xIndex < 0 || xIndex >= COLUMNS || zIndex < 0 || zIndex >= ROWS) {
				return false;
			}
			return zIndex * Hectometer.BREADTH < EnvironmentalState.WaterMaximumLongitude;
		}
		#endregion



	}
}
