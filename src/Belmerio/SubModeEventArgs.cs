/*
 * Carries only a sub-mode event type, filled in place through Setup.
 */
using System;

namespace Belmerio
{
	public class SubModeEventArgs : EventArgs
	{
		#region Fields

		public eSubModeEventType Type;
		#endregion

		#region EventArgs Facade
		public void Setup(eSubModeEventType type)
		{
			this.Type = type;
		}
		#endregion
	}
}
