/*
 * Contract for the object that owns the game's entities. It exposes them as a full list, as
 * searchables, as the deployed team, as int-keyed vulnerable and talkative lookups, and as a list
 * of mobs. It passes the same restart, respawn and save-beacon hooks that IMobInterface declares,
 * and it offers nearest-mob queries relative to the current officer. Update takes a GameTime,
 * while a mob's Update takes a float elapsed time.
 */
using Core;
using Core.Interfaces.Entities;
using Belmerio.Core;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace Belmerio
{
    public interface IEntityManagerInterface
    {
        List<IBaseEntityInterface> AllEntities { get; }
        List<ISearchableInterface> AllSearchables { get; }
        IDeployedTeamInterface DeployedTeam { get; }
        Dictionary<int, IBaseEntityInterface> VulnerableEntities { get; }
        Dictionary<int, IBaseEntityInterface> TalkativeEntities { get; }
        List<IMobInterface> Mobs { get; }
        /// <summary>
        /// The hostile count is the only settable counter. The mob and deserter counts are
        /// read-only.
        /// </summary>
        int TotalHostiles { get; set; }
        int TotalMobs { get; }
        int TotalDeserters { get; }

        void Initialize();
        void Update(GameTime gameTime);
        void OnPlayerRestart();
        void OnPlayerRespawn();
        void OnSaveBeaconPlaced();
        IMobInterface GetClosestMobToCurrentOfficer();
        /// <summary>
        /// This variant only looks at mobs that report HasNest.
        /// </summary>
        IMobInterface GetClosestMobWithNestToCurrentOfficer();
        void RebuildModels();
    }
}
