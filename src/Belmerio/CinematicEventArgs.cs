/*
 * Carries the data for a cinematic event, filled in place through the Setup overloads. Each
 * overload sets the event type and resets every field it does not take to None or Vector3.Zero, so
 * an instance that is reused keeps no values from an earlier event.
 */
using System;
using Microsoft.Xna.Framework;

namespace Belmerio
{
	public class CinematicEventArgs : EventArgs
	{
		#region Fields
		public eCinematicEventType EventType;

		public Vector3 Position;

		public eMusicType MusicType;

		public eDropType DropType;
		#endregion

		#region EventArgs Facade
		public void Setup(eCinematicEventType eventType, Vector3 position, eMusicType musicType)
		{
			EventType = eventType;
			Position = position;
			MusicType = musicType;
			DropType = eDropType.None;
		}

		public void Setup(eCinematicEventType eventType, Vector3 position, eDropType dropType)
		{
			EventType = eventType;
			Position = position;
			MusicType = eMusicType.None;
			DropType = dropType;
		}

		public void Setup(eCinematicEventType eventType, Vector3 position)
		{
			EventType = eventType;
			Position = position;
			MusicType = eMusicType.None;
			DropType = eDropType.None;
		}

		public void Setup(eCinematicEventType eventType)
		{
			EventType = eventType;
			Position = Vector3.Zero;
			MusicType = eMusicType.None;
			DropType = eDropType.None;
		}

		#endregion
	}
}
