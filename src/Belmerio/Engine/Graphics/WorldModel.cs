/*
 * Stores a model type, orientation and position, with a world matrix built from pitch X, yaw Y and
 * roll Z, then translated.
 */
using Belmerio.Core;
using Microsoft.Xna.Framework;


namespace Belmerio.Engine.Graphics {
	public struct WorldModel {
		public eModelType type;

		public Vector3 pitchYawRoll;
		public Vector3 position;
		public Matrix matrix;




		public WorldModel(eModelType type, Vector3 pitchYawRoll, Vector3 position) {
			this.type = type;
			this.pitchYawRoll = pitchYawRoll;
			this.position = position;

			this.matrix = Matrix.CreateFromYawPitchRoll(pitchYawRoll.Y, pitchYawRoll.X, pitchYawRoll.Z);
			matrix.Translation = position;
		}



	}
}
