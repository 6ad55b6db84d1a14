/*
 * Pools animation players for one set of skinning data. The constructor creates size players up
 * front. Allocate takes the last available player and creates a new one when none is left, so it
 * never fails. Deallocate returns a player to the available list only if this pool handed it out.
 */
using System.Collections.Generic;


namespace Belmerio.Engine.Graphics {
	public class LocalAnimationPlayerPool {
		readonly List<LocalAnimationPlayer> _availablePlayers;
		readonly List<LocalAnimationPlayer> _usedPlayers;
		readonly SkinningData _skinningData;



		public LocalAnimationPlayerPool(int size, SkinningData skinningData) {
			_availablePlayers = new List<LocalAnimationPlayer>(size);
			_usedPlayers = new List<LocalAnimationPlayer>(size);
			_skinningData = skinningData;

			for (int i = 0 ; i < size ; i++) {
				_availablePlayers.Add(new LocalAnimationPlayer(skinningData));
			}
		}



		public LocalAnimationPlayer Allocate() {
			int lastIndex = _availablePlayers.Count - 1;
			// With the pool empty a fresh player is added, so the pool grows past its starting
			// size rather than failing.
			if (lastIndex < 0) {
				_availablePlayers.Add(new LocalAnimationPlayer(_skinningData));
				lastIndex = 0;
			}

			LocalAnimationPlayer player = _availablePlayers[lastIndex];
			_usedPlayers.Add(player);
			_availablePlayers.RemoveAt(lastIndex);
			return player;
		}



		public void Deallocate(LocalAnimationPlayer player) {
			// Players from another pool, or ones already returned, are ignored rather than added
			// twice.
			if (_usedPlayers.Remove(player)) {
				_availablePlayers.Add(player);
			}
		}



	}
}
