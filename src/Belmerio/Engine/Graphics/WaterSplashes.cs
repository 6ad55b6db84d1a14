using System;
using Microsoft.Xna.Framework;
using Belmerio.Core;

namespace Belmerio.Engine.Graphics
{
	/// <summary>
	/// Water splashes specialize in illustrating the kinetic
	/// energy of objects that fall in water.
	///
	/// All methods in this class are static because we expect
	/// that the number of world instances running on any
	/// machine will be <= 1.
	/// </summary>
	public class WaterSplashes
	{
		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		public WaterSplashes()
		{
		}

		#endregion

		#region Constants
		
		/// <summary>
		/// Any positive power is raised to at least 0.03, so even a faint impact leaves a visible
		/// ripple.
		/// </summary>
		private static float MINIMUM_POWER = 0.03f;
		private static float MAXIMUM_POWER = 1f;

		#endregion Constants

		#region OnEvents

		/// <summary>
		/// Handle KineticEnergyEvents from the physics engine.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="eventArgs">Event args.</param>
		public static void OnEvents(Object sender, KineticEnergyEventArgs eventArgs)
		{
			// Zero or negative power is ignored, since clamping it would still add a minimum
			// ripple.
			if (eventArgs.Power > 0)
			{
				float power = MathHelper.Clamp(eventArgs.Power, MINIMUM_POWER, MAXIMUM_POWER);
				// Example: power 5 is clamped to 1 and power 0.01 becomes 0.03.
				WaterRenderer.Instance.AddDisturbance(eventArgs.Position, power);
			}
		}

		#endregion
	}
}
