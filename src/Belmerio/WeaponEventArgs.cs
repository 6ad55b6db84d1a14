using System;
using Microsoft.Xna.Framework;

namespace Belmerio
{
	/// <summary>
	/// Used for weapon event handling: constructing a new one of these for every event would
	/// generate too much heap trash, so one will be used in the static class WeaponEvents.
	/// </summary>
	public class WeaponEventArgs : EventArgs
	{
		/// <summary>
		/// One instance is reused across events. Each overload therefore rewrites every field it
		/// handles, so earlier events' values don't carry over.
		/// </summary>
		public void Setup(eWeaponEventType type, Vector3 position, float yaw)
		{
			Orientation = Matrix.CreateRotationY(yaw);
			Type = type;
			Position = position;
			Velocity = Vector3.Zero;
			SentFromCurrentOfficer = false;
			// Every overload zeroes KineticEnergy, so any energy value must be assigned after
			// Setup.
			KineticEnergy = 0.0f;
		}

		/// <summary>
		/// This is the only overload that can mark the event as coming from the current officer.
		/// All others force that flag to false.
		/// </summary>
		public void Setup(eWeaponEventType type, Vector3 position, Vector3 velocity, float yaw, bool sentFromCurrentOfficer)
		{
			Type = type;
			Position = position;
			Velocity = velocity;
			this.SentFromCurrentOfficer = sentFromCurrentOfficer;
			Orientation = Matrix.CreateRotationY(yaw);
			KineticEnergy = 0.0f;
		}

		public void Setup(eWeaponEventType type, Vector3 position, Vector3 velocity, float yaw)
		{
			Orientation = Matrix.CreateRotationY(yaw);
			Type = type;
			Position = position;
			Velocity = velocity;
			SentFromCurrentOfficer = false;
			KineticEnergy = 0.0f;
		}

		/// <summary>
		/// Position-only form: velocity is zeroed, which suits events that carry no motion.
		/// </summary>
		public void Setup(eWeaponEventType type, Vector3 position)
		{
			Type = type;
			Position = position;
			Velocity = Vector3.Zero;
			SentFromCurrentOfficer = false;
			KineticEnergy = 0.0f;
		}

		/// <summary>
		/// The type of action this event describes.
		/// </summary>
		public eWeaponEventType Type;
		/// <summary>
		/// Where did this event occur?
		/// </summary>
		public Vector3 Position;
		/// <summary>
		/// Only used for projectile event types, because they usually need a starting direction.
		/// </summary>
		public Matrix Orientation;
		/// <summary>
		/// Only used for projectile event types, because they need a starting velocity.
		/// </summary>
		public Vector3 Velocity;
		/// <summary>
		/// Indicates whether to ignore this event because its source is the user, and they're playing a round
		/// and they've already been notified about this event by their weapon firing its crime callback.
		/// </summary>
		public bool SentFromCurrentOfficer;
		/// <summary>
		/// Only applicable for non-bullet projectiles at the moment; for gauging impact damage.
		/// </summary>
		public float KineticEnergy;
	}
}
