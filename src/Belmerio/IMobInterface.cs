/*
 * Contract for a mob: a group of member entities with a rally position, an optional nest and a
 * related objective. It receives the same restart, respawn and save-beacon hooks as the entity
 * manager, and reports whether it is still alive.
 */
using Belmerio.Core;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace Belmerio
{
    public interface IMobInterface
    {
        List<IBaseEntityInterface> Members { get; }
        bool HasNest { get; }
        Vector3 RallyPosition { get; }
        eObjective RelatedObjective { get; }

        void OnPlayerRestart();
        void OnPlayerRespawn();
        void Update(float timeElapsed);
        void OnSaveBeaconPlaced();
        bool IsAlive();
        /// <summary>
        /// This method sits alongside the RallyPosition property, and both return a Vector3.
        /// </summary>
        Vector3 GetRallyPosition();
    }
}
