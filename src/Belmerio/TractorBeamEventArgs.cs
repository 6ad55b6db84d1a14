using System;

using Microsoft.Xna.Framework;

namespace Belmerio
{
	/// <summary>
	/// Specifies data for a tractor beam event.
	/// </summary>
	public class TractorBeamEventArgs : EventArgs
	{
        /// <summary>
		/// Specifies the event type.
		/// </summary>
        public eTractorBeamEventType Type;
		
		public Vector3 Position;
		
        /// <summary>
        /// Overwrites both fields, so one instance can be filled again and posted more than once.
        /// </summary>
        public void Setup(eTractorBeamEventType type, 
						     Vector3 position
						     )
        {
            this.Type = type;
			
			this.Position = position;
        }
    } //end TractorBeamEventArgs.
} //end Belmerio.
