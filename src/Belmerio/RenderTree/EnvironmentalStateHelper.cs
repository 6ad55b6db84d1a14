/*
 * Derives water state for the camera's look-at point. It samples the four hectometers around that
 * point and marks water visible unless the camera is indoors. It then blends the four water flags
 * bilinearly into UnitWaterVolume on the shared EnvironmentalState.
 */
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;

namespace Belmerio.RenderTree
{
	public static class EnvironmentalStateHelper
	{
		public static void UpdateWater(World world)
		{
			int xIndex;
			int zIndex;
			// The 2x2 block's upper-left cell shifts by -1 on an axis when the look-at lies in
			// that axis's lower half of its cell.
			SpatialHelper.ComputeUpperLeftHectomerIndices(out xIndex, out zIndex);

			bool ul = world.HasWaterAt(xIndex, zIndex);
			bool ur = world.HasWaterAt(xIndex + 1, zIndex);
			bool lr = world.HasWaterAt(xIndex + 1, zIndex + 1);
			bool ll = world.HasWaterAt(xIndex, zIndex + 1);

			bool isWaterVisible = (ul || ur || lr || ll);

			CameraData cameraData = GlobalAccess.TheCamera.GetData();
			EnvironmentalState state = cameraData.EnvironmentalState;
			if(state.IndoorOutdoorState == eIndoorOutdoorState.Indoors)
			{
				state.WaterIsVisible = false;
			}
			else
			{
				state.WaterIsVisible = isWaterVisible;
			}

			Vector3 lookAt  = cameraData.LookAtPosition;
			// Fraction of a breadth past the half-breadth line; 0 weights the left (upper) cells
			// fully, near 1 the right (lower) ones.
			float dx = (lookAt.X - Hectometer.BREADTH / 2) % Hectometer.BREADTH / Hectometer.BREADTH;
			float dz = (lookAt.Z - Hectometer.BREADTH / 2) % Hectometer.BREADTH / Hectometer.BREADTH;

			// y(x,z) = (1-dx) * (1-dz) * H(ul)  + dx * (1-dz) * H(ur)  + dx * dz * H(lr)  + (1-dx) * dz * H(ll)

			float H_ul = (ul == true) ? 1f : 0f;
			float H_ur = (ur == true) ? 1f : 0f;
			float upper = H_ur * dx + H_ul * (1 - dx);

			float H_ll = (ll == true) ? 1f : 0f;
			float H_lr = (lr == true) ? 1f : 0f;
			float lower = H_lr * dx + H_ll * (1 - dx);

			// With only ul wet and dx = dz = 0.5, upper = 0.5, lower = 0, giving 0.25.
			state.UnitWaterVolume = lower * dz + upper * (1 - dz);
		}
	}
}
