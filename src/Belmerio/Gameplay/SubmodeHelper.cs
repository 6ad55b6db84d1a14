/*
 * When the death restart input is pressed and then released, notifies the entity and statistics
 * managers of the restart and then switches the gameplay submode to MissionComplete.
 */
using Microsoft.Xna.Framework; // for common variable types and functions


using Belmerio.Core;
using Belmerio.Gameplay;
namespace Belmerio.Gameplay {
	public static class SubmodeHelper {
		public static void CheckForRestart() {
			if( GlobalAccess.TheInputManager.WasPressedDownThenReleased( eInput.DeathRestartChapter ) ) {
				GlobalAccess.TheEntityManager.OnPlayerRestart();
				GlobalAccess.TheStatisticsManager.Gameplay.OnPlayerRestart();
				GameplayContext.SwitchToSubmode( eSubmode.MissionComplete );
			}
		}
	}
}
