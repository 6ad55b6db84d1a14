/*
 * Records a disturbance strength at a point, keeping only the X and Z of its position.
 */
using Microsoft.Xna.Framework;


namespace Belmerio.Engine.Graphics {
	public struct WaterDisturbance {
		public Vector2 Position2D;
		public float Strength;



		public WaterDisturbance(Vector3 position, float strength) {
			Position2D = new Vector2(position.X, position.Z);
			Strength = strength;
		}



	}
}
