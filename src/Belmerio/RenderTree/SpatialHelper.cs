using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;

namespace Belmerio.RenderTree
{
	/// <summary>
	/// Quarter of a 100-unit tile: Left means local X below 50, Upper means local Z below 50.
	/// </summary>
	public enum Quadrant
	{
		UpperLeft,
		UpperRight,
		LowerRight,
		LowerLeft
	}

	/// <summary>
	/// Used to retrieve the visible (current) hectometers based on camera position.
	/// </summary>
	public static class SpatialHelper
	{
		/// <summary>
		/// World units per tile; tile index = (int)(coordinate / 100).
		/// </summary>
		private const int HECTOMETER_WIDTH = 100;
		private const float HALF_HECTOMETER_WIDTH = 50;
		
		//fixed for current game, will be dynamically determined when footstep system/metadata system is implemented
		private const float MINIMUM_HECTOMETER_X = 0;
		/// <summary>
		/// Inclusive bounds: 10 tiles on X (0 to 9) and 20 on Z (0 to 19).
		/// </summary>
		private const float MAXIMUM_HECTOMETER_X = 9;
		private const float MINIMUM_HECTOMETER_Z = 0;
		private const float MAXIMUM_HECTOMETER_Z = 19;

		/// <summary>
		/// Visible = the valid visible hectometers (1 or more).
		/// All = reference to the full collection of world hectometers.
		/// </summary>
		public static void ComputeVisibleHectometers(Hectometer[] visibleHectometers, Hectometer[,] allHectometers)
		{
			// The array must have at least 4 slots; slots whose tile is out of bounds stay null,
			// so callers must skip nulls.
			ClearVisibleHectometers(visibleHectometers);
			if(allHectometers != null)
			{
				Vector3 cullFromPosition = GlobalAccess.TheCamera.GetData().PositionForCulling;
				// Example: culling position X = 230 gives tile 2; its local offset 30 is under 50,
				// so the X neighbour is tile 1.
				int x = (int)(cullFromPosition.X / HECTOMETER_WIDTH);
				int z = (int)(cullFromPosition.Z / HECTOMETER_WIDTH);

				//add hectometer that player is physically in
				AddClosestHectometer(visibleHectometers, allHectometers, x, z);

				//add hectometer that is in the quadrant we are looking at
				int secondClosestX = AddSecondClosestHectometerOnXAxis(visibleHectometers, allHectometers, ref cullFromPosition, x, z);
				// The returned neighbour indices are reused to pick the diagonal tile, even when
				// the neighbour itself was out of bounds.
				int secondClosestZ = AddSecondClosestHectometerOnZAxis(visibleHectometers, allHectometers, ref cullFromPosition, x, z);

				//add hectometer that is adjacent on the horizontal and vertical plane to the second closest hectometers
				AddFurthestVisibleHectometer(visibleHectometers, allHectometers,
					secondClosestX , secondClosestZ );
			}
		}

		/// <summary>
		/// Example: look-at (130, 170) lies in LowerLeft (offsets 30, 70), giving indices (0, 1),
		/// so the block covers X tiles 0-1 and Z tiles 1-2.
		/// </summary>
		public static void ComputeUpperLeftHectomerIndices(out int xIndex, out int zIndex)
		{
			int xOffset = 0;
			int zOffset = 0;
			switch(GetCurrentQuadrant())
			{
				case Quadrant.UpperLeft:
					xOffset = -1;
					zOffset = -1;
					break;
				case Quadrant.UpperRight:
					xOffset = 0;
					zOffset = -1;
					break;
				case Quadrant.LowerRight:
					xOffset = 0;
					zOffset = 0;
					break;
				case Quadrant.LowerLeft:
					xOffset = -1;
					zOffset = 0;
					break;
			}

			Vector3 lookAt = GlobalAccess.TheCamera.GetData().LookAtPosition;
			xIndex = (int)(lookAt.X / HECTOMETER_WIDTH) + xOffset;
			zIndex = (int)(lookAt.Z / HECTOMETER_WIDTH) + zOffset;
		}

		/// <summary>
		/// Returns true if the hectometer indices point to a valid hectometer.
		/// For example, there is an invalid hectometer to the left of 0 hecto space and below 19 hecto space,
		/// since these are the minimum bounds of the current level (no need for footsteps to the south/west if
		/// there isn't any more space to walk).  Thus, there's no point wasting cycles processing invalid
		/// hectometers.
		/// </summary>
		public static bool IsValidHectometer(int hectometerX, int hectometerZ)
		{
			// Checks bounds only; it does not check the size of the array being indexed.
			bool isValidX = (hectometerX >= MINIMUM_HECTOMETER_X && hectometerX <= MAXIMUM_HECTOMETER_X);
			bool isValidZ = (hectometerZ >= MINIMUM_HECTOMETER_Z && hectometerZ <= MAXIMUM_HECTOMETER_Z);
			return (isValidX && isValidZ);
		}

		private static void ClearVisibleHectometers(Hectometer[] visibleHectometers)
		{
			//visibleHectometers should always have a capacity of 4
			visibleHectometers[0] = null;
			visibleHectometers[1] = null;
			visibleHectometers[2] = null;
			visibleHectometers[3] = null;
		}

		private static void AddClosestHectometer(Hectometer[] visibleHectometers, Hectometer[,] allHectometers, int x, int z)
		{
			//add the hectometer that we're physically standing in
			if(IsValidHectometer(x, z))
			{
				// Slot 0 is the tile containing the culling position.
				visibleHectometers[0] = allHectometers[x, z];
			}
		}

		private static int AddSecondClosestHectometerOnXAxis(Hectometer[] visibleHectometers, Hectometer[,] allHectometers, ref Vector3 cullFromPosition, int x, int z)
		{
			//determine the quadrant we are facing and add the appropriate adjacent hectometer
			float xOffset = cullFromPosition.X % HECTOMETER_WIDTH;
			int secondClosestX = x;

			if(xOffset < HALF_HECTOMETER_WIDTH)
			{
				--secondClosestX;
			}
			else
			{
				++secondClosestX;
			}

			//add second closest hectometer on the x-axis
			if(IsValidHectometer(secondClosestX, z))
			{
				// Slot 1 holds the neighbour along X, on the side nearer the position.
				visibleHectometers[1] = allHectometers[secondClosestX, z];
			}

			return secondClosestX;
		}

		private static int AddSecondClosestHectometerOnZAxis(Hectometer[] visibleHectometers, Hectometer[,] allHectometers, ref Vector3 cullFromPosition, int x, int z)
		{
			//determine the quadrant we are facing and add the appropriate adjacent hectometer
			float zOffset = cullFromPosition.Z % HECTOMETER_WIDTH;
			int secondClosestZ = z;

			if(zOffset < HALF_HECTOMETER_WIDTH)
			{
				--secondClosestZ;
			}
			else
			{
				++secondClosestZ;
			}

			//add second closest hectometer on the z-axis
			if(IsValidHectometer(x, secondClosestZ))
			{
				// Slot 2 holds the neighbour along Z, on the side nearer the position.
				visibleHectometers[2] = allHectometers[x, secondClosestZ];
			}

			return secondClosestZ;
		}

		private static void AddFurthestVisibleHectometer(Hectometer[] visibleHectometers, Hectometer[,] allHectometers, int hectometerX, int hectometerZ)
		{
			if(IsValidHectometer(hectometerX, hectometerZ))
			{
				// Slot 3 is the diagonal tile formed from both neighbour indices.
				visibleHectometers[3] = allHectometers[hectometerX, hectometerZ];
			}
		}

		private static Quadrant GetCurrentQuadrant()
		{
			Quadrant result;
			Vector3 lookAt = GlobalAccess.TheCamera.GetData().LookAtPosition;
			// Truncated to int before the remainder, so 149.9 gives offset 49 and counts as Left.
			int xOffset = ((int)lookAt.X) % HECTOMETER_WIDTH;
			int zOffset = ((int)lookAt.Z) % HECTOMETER_WIDTH;

			if(xOffset < HALF_HECTOMETER_WIDTH)
			{
				if(zOffset < HALF_HECTOMETER_WIDTH)
				{
					result = Quadrant.UpperLeft;
				}
				else
				{
					result = Quadrant.LowerLeft;
				}
			}
			else
			{
				if(zOffset < HALF_HECTOMETER_WIDTH)
				{
					result = Quadrant.UpperRight;
				}
				else
				{
					result = Quadrant.LowerRight;
				}
			}

			return result;
		}
	}
}
