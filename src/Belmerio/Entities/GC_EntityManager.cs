/*
 * Loads the chapter's humanoid, creature and object metadata and builds the deployed team,
 * citizens, mobs of creatures and searchables from it, filing them into the lists and dictionaries
 * other systems read. Each frame only the team and the mobs are advanced here. Restart, respawn
 * and save beacon calls fan out in one order: non-officer entities, then the team, the mobs and
 * the searchables. Restart and beacon placement then copy the kept states into the global game
 * save data, while respawn reads those states back first so everything respawns from them.
 */
namespace Belmerio.Entities
{
    using System.Collections.Generic;
    using System.Text;
    using Belmerio.Core;
    using Belmerio.Core.Debugging;
    using Belmerio.Settings;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// Creates every entity of the chapter from the entity metadata (the deployed team, the
    /// talkative characters, the mobs of creatures and the searchable containers), keeps the lists
    /// the rest of the game reads, and passes restart, respawn and save beacon calls on to them.
    /// The states kept at a save beacon are also written into the game save data.
    /// </summary>
    public class GC_EntityManager : GameComponent, IEntityManagerInterface
    {
        /// <summary>
        /// Names of the characters the objectives and conversations single out, compared through
        /// GetID with the entities' names.
        /// </summary>
        public const string SGT_MURATOV = "Sgt. Muratov";
        public const string PILOT_TARKOWSKI = "Pilot Tarkowski";
        public const string ROSTOV = "Rostov";

        /// <summary>
        /// Asset names appended to the chapter 01 metadata directories in PostLoadContent.
        /// </summary>
        public const string HUMANOIDS_FILENAME = "Humanoids";
        public const string MOBS_FILENAME = "Mobs";
        public const string SEARCHABLES_FILENAME = "Searchables";

        public GC_EntityManager(Game game)
            : base(game)
        {
            // Collections start empty so Update and the restart, respawn and beacon calls can run
            // before PostLoadContent; DeployedTeam stays null until Populate, which is why those
            // calls check it.
            AllEntities = new List<IBaseEntityInterface>();
            AllSearchables = new List<ISearchableInterface>();
            VulnerableEntities = new Dictionary<int, IBaseEntityInterface>();
            TalkativeEntities = new Dictionary<int, IBaseEntityInterface>();
            Mobs = new List<IMobInterface>();
        }

        public List<IBaseEntityInterface> AllEntities { get; private set; }
        public List<ISearchableInterface> AllSearchables { get; private set; }
        public IDeployedTeamInterface DeployedTeam { get; private set; }
        /// <summary>
        /// Keyed by an entity's index in AllEntities at the time it was added, so keys skip numbers
        /// wherever an entity has no health.
        /// </summary>
        public Dictionary<int, IBaseEntityInterface> VulnerableEntities { get; private set; }
        /// <summary>
        /// Keyed by the GetID value of a citizen's name; only citizens are placed here.
        /// </summary>
        public Dictionary<int, IBaseEntityInterface> TalkativeEntities { get; private set; }
        public List<IMobInterface> Mobs { get; private set; }
        /// <summary>
        /// Raised once per creature created by CreateMob; nothing in this class lowers it.
        /// </summary>
        public int TotalHostiles { get; set; }

        public int TotalMobs
        {
            get { return Mobs.Count; }
        }

        /// <summary>
        /// Counts citizens whose speech bubble type is Deserter.
        /// </summary>
        public int TotalDeserters { get; private set; }

        #region Creation

        /// <summary>
        /// Runs on the loading thread, after the world and its collision.
        /// </summary>
        public void PostLoadContent()
        {
            using (new ProfileMarker(SOLLETRO_ProfilerManager.loadEntities))
            {
                var content = GlobalAccess.TheStewContentManager;
                var humanoids = content.Load<HumanoidsMetadata>(RelativePaths.MetadataChapter01EntitiesHumanoidsDirectory + HUMANOIDS_FILENAME);
                var creatures = content.Load<CreaturesMetadata>(RelativePaths.MetadataChapter01EntitiesMobsDirectory + MOBS_FILENAME);
                var objects = content.Load<ObjectsMetadata>(RelativePaths.MetadataChapter01EntitiesObjectsDirectory + SEARCHABLES_FILENAME);

                // Creation runs inside the profile marker, so the measured load time covers
                // building the entities as well as loading the assets.
                Populate(humanoids, creatures, objects);
            }
        }

        void CreateDeployedTeam(Vector3 officerStartingPosition)
        {
            // The officers are the player layer's: the team creates them. The scene updates and
            // draws the current officer itself, so officers stay out of AllEntities.
            DeployedTeam = Entities.DeployedTeam.Create(Game, officerStartingPosition);
        }

        /// <summary>
        /// Creates the deployed team, citizens, mobs and searchables the metadata names.
        /// </summary>
        public void Populate(HumanoidsMetadata humanoids, CreaturesMetadata creatures, ObjectsMetadata objects)
        {
            // The team is built first from the officers' starting position; citizens, mobs and
            // searchables follow in metadata order, which fixes their indices in AllEntities and
            // AllSearchables and so the order of the save data records.
            CreateDeployedTeam(humanoids.OfficerStartingPosition);

            foreach (var citizenMetadata in humanoids.Citizens)
                CreateCitizen(citizenMetadata);

            foreach (var mobMetadata in creatures.Mobs)
                CreateMob(mobMetadata);

            foreach (var searchableMetadata in objects.Searchables)
                AllSearchables.Add(new Searchable(searchableMetadata.Name, searchableMetadata.Position, searchableMetadata.DropType));
        }

        void CreateCitizen(CitizenMetadata citizenMetadata)
        {
            var citizen = new Citizen();
            // Components are added before Initialize runs; the health component also makes
            // AddEntity file the citizen under VulnerableEntities.
            citizen.AddEntityComponent(new EC_Dialogue(citizenMetadata.SpeechBubbleType, citizenMetadata.CutSceneFilename, citizenMetadata.DropType));
            citizen.AddEntityComponent(new EC_Health(SettingsSingleton.Instance.Entity.humanoid.citizenHealth));
            citizen.SetRemainsAboveGround(citizenMetadata.RemainsAboveGround);
            citizen.PitchYawRoll = new Vector3(0.0f, citizenMetadata.Yaw, 0.0f);
            citizen.Initialize(new StringBuilder(citizenMetadata.Name), citizenMetadata.ModelType);
            citizen.SetStartingPosition(citizenMetadata.Position);

            AddEntity(citizen);
            // Dictionary.Add throws ArgumentException when two citizens' names give the same ID,
            // so citizen names must stay distinct under GetID.
            TalkativeEntities.Add(citizenMetadata.Name.GetID(), citizen);
            if (citizenMetadata.SpeechBubbleType == eSpeechBubbleType.Deserter)
                TotalDeserters++;
        }

        void CreateMob(MobMetadata mobMetadata)
        {
            var mob = new Mob(mobMetadata.RelatedObjective, mobMetadata.RallyPosition, mobMetadata.HasNest);
            foreach (var creatureMetadata in mobMetadata.Members)
            {
                // Only the MacropusEchinod01 model type gets a MacropusEchinod; any other model
                // type becomes a BaseMacropus.
                var creature = creatureMetadata.ModelType == eModelType.MacropusEchinod01 ? new MacropusEchinod() : new BaseMacropus();
                creature.AddEntityComponent(new EC_Hostile());
                creature.AddEntityComponent(new EC_Health(creatureMetadata.Health));
                creature.SetMeleeDamage(creatureMetadata.MeleeDamage);
                creature.PitchYawRoll = new Vector3(0.0f, creatureMetadata.Yaw, 0.0f);
                mob.AddMember(creature);
                // Creatures are named after their model type, so several share a name; they never
                // enter TalkativeEntities, so the shared names cause no key clash.
                creature.Initialize(new StringBuilder(creatureMetadata.ModelType.ToString()), creatureMetadata.ModelType);
                creature.SetStartingPosition(creatureMetadata.Position);

                AddEntity(creature);
                TotalHostiles++;
            }
            Mobs.Add(mob);
        }

        /// <summary>
        /// Vulnerable entities (those with health) are keyed by their place among all entities.
        /// </summary>
        void AddEntity(CharacterEntity entity)
        {
            // The key is the count before the entity is appended, which equals its index once
            // appended: with two entities already added, the next one with health gets key 2 and
            // sits at AllEntities[2]. Nothing here removes entities, so the keys stay valid.
            if (entity.HasEntityComponent(typeof(EC_Health)))
                VulnerableEntities.Add(AllEntities.Count, entity);
            AllEntities.Add(entity);
        }

        #endregion

        #region Update

        public override void Update(GameTime gameTime)
        {
            // Citizens and creatures are not updated one by one here; only the team and each mob
            // get the frame's elapsed time.
            var timeElapsed = GUIHelper.GetTimeElapsed(gameTime);
            if (DeployedTeam != null)
                DeployedTeam.Update(timeElapsed);
            foreach (var mob in Mobs)
                mob.Update(timeElapsed);
        }

        public void RebuildModels()
        {
            foreach (var entity in AllEntities)
                entity.RebuildModels();
        }

        #endregion

        #region Restart, respawn and save beacon

        /// <summary>
        /// Officers are passed these calls by their team, so they are skipped among the entities.
        /// </summary>
        public void OnPlayerRestart()
        {
            // Entities, team, mobs and searchables restart first, and the write comes last so the
            // save data holds the restarted states.
            foreach (var entity in AllEntities)
            {
                if (!entity.HasEntityComponent(typeof(EC_Officer)))
                    entity.OnPlayerRestart();
            }
            if (DeployedTeam != null)
                DeployedTeam.OnPlayerRestart();
            foreach (var mob in Mobs)
                mob.OnPlayerRestart();
            foreach (Searchable searchable in AllSearchables)
                searchable.OnPlayerRestart();
            WriteGameSaveData();
        }

        /// <summary>
        /// A game loaded from storage brings its own states, which replace those kept here.
        /// </summary>
        public void OnPlayerRespawn()
        {
            // Reading comes first so entities, the team, the mobs and the searchables all respawn
            // from the states just taken back.
            ReadGameSaveData();
            foreach (var entity in AllEntities)
            {
                if (!entity.HasEntityComponent(typeof(EC_Officer)))
                    entity.OnPlayerRespawn();
            }
            if (DeployedTeam != null)
                DeployedTeam.OnPlayerRespawn();
            foreach (var mob in Mobs)
                mob.OnPlayerRespawn();
            foreach (Searchable searchable in AllSearchables)
                searchable.OnPlayerRespawn();
        }

        public void OnSaveBeaconPlaced()
        {
            // Each part records its state at the beacon before WriteGameSaveData copies those
            // records out.
            foreach (var entity in AllEntities)
            {
                if (!entity.HasEntityComponent(typeof(EC_Officer)))
                    entity.OnSaveBeaconPlaced();
            }
            if (DeployedTeam != null)
                DeployedTeam.OnSaveBeaconPlaced();
            foreach (var mob in Mobs)
                mob.OnSaveBeaconPlaced();
            foreach (Searchable searchable in AllSearchables)
                searchable.OnSaveBeaconPlaced();
            WriteGameSaveData();
        }

        /// <summary>
        /// Copies the kept states of mobs, talkative characters and searchables into the game save
        /// data, in list order.
        /// </summary>
        void WriteGameSaveData()
        {
            // New save objects are filled field by field rather than storing the live SaveData
            // objects, and each list is cleared first so no record from an earlier write remains.
            // The foreach casts need every mob to be a Mob, every talkative entity a Citizen and
            // every searchable a Searchable, or they throw InvalidCastException.
            var gameSaveData = GlobalAccess.TheGameSaveData;
            gameSaveData.Mobs.Clear();
            foreach (Mob mob in Mobs)
            {
                var mobSaveData = new MobSaveData();
                mobSaveData.WasAliveWhenSaveBeaconPlaced = mob.SaveData.WasAliveWhenSaveBeaconPlaced;
                foreach (var member in mob.SaveData.Members)
                    mobSaveData.Members.Add(new EntitySaveData { Position = member.Position, Yaw = member.Yaw, IsAlive = member.IsAlive });
                gameSaveData.Mobs.Add(mobSaveData);
            }

            gameSaveData.TalkativeNPCS.Clear();
            // Walks TalkativeEntities.Values, the same sequence ReadGameSaveData walks, so records
            // pair up by position.
            foreach (Citizen citizen in TalkativeEntities.Values)
            {
                var npcSaveData = new NPCSaveData(citizen.NPCSaveData.Name);
                npcSaveData.ConversationComplete = citizen.NPCSaveData.ConversationComplete;
                gameSaveData.TalkativeNPCS.Add(npcSaveData);
            }

            gameSaveData.Searchables.Clear();
            foreach (Searchable searchable in AllSearchables)
            {
                var searchableSaveData = new SearchableSaveData(searchable.SaveData.Name);
                searchableSaveData.Full = searchable.SaveData.Full;
                gameSaveData.Searchables.Add(searchableSaveData);
            }
        }

        /// <summary>
        /// Takes the states back from the game save data when it holds one for every mob,
        /// talkative character and searchable.
        /// </summary>
        void ReadGameSaveData()
        {
            var gameSaveData = GlobalAccess.TheGameSaveData;
            // A count mismatch leaves that whole kind untouched: with 4 mobs here and 3 saved, no
            // mob state is read back. Matching mobs pair by index.
            if (gameSaveData.Mobs.Count == Mobs.Count)
            {
                for (var i = 0; i < Mobs.Count; i++)
                {
                    var mob = (Mob)Mobs[i];
                    var saved = gameSaveData.Mobs[i];
                    // A mob whose saved member count differs from its own keeps its current state,
                    // while the other mobs are still restored.
                    if (saved.Members.Count != mob.SaveData.Members.Count) continue;
                    mob.SaveData.WasAliveWhenSaveBeaconPlaced = saved.WasAliveWhenSaveBeaconPlaced;
                    for (var j = 0; j < saved.Members.Count; j++)
                    {
                        mob.SaveData.Members[j].Position = saved.Members[j].Position;
                        mob.SaveData.Members[j].Yaw = saved.Members[j].Yaw;
                        mob.SaveData.Members[j].IsAlive = saved.Members[j].IsAlive;
                    }
                }
            }

            if (gameSaveData.TalkativeNPCS.Count == TalkativeEntities.Count)
            {
                var i = 0;
                // Records are assigned by position in the order TalkativeEntities.Values yields
                // the citizens; the name stored in each record is not consulted.
                foreach (Citizen citizen in TalkativeEntities.Values)
                    citizen.NPCSaveData.ConversationComplete = gameSaveData.TalkativeNPCS[i++].ConversationComplete;
            }

            if (gameSaveData.Searchables.Count == AllSearchables.Count)
            {
                for (var i = 0; i < AllSearchables.Count; i++)
                    ((Searchable)AllSearchables[i]).SaveData.Full = gameSaveData.Searchables[i].Full;
            }
        }

        #endregion

        #region Closest mobs

        public IMobInterface GetClosestMobToCurrentOfficer()
        {
            return GetClosestLivingMob(false);
        }

        public IMobInterface GetClosestMobWithNestToCurrentOfficer()
        {
            return GetClosestLivingMob(true);
        }

        IMobInterface GetClosestLivingMob(bool mustHaveNest)
        {
            // Needs DeployedTeam and its CurrentOfficer to exist; before Populate DeployedTeam is
            // null.
            var officerPosition = DeployedTeam.CurrentOfficer.Position;
            IMobInterface closestMob = null;
            var closestDistanceSquared = float.MaxValue;
            // Squared distances keep the comparison free of square roots, and the rally position
            // stands for the whole mob rather than its members. Dead mobs, and mobs without a nest
            // when mustHaveNest is set, are skipped; null comes back when none qualify.
            foreach (var mob in Mobs)
            {
                if (!mob.IsAlive() || (mustHaveNest && !mob.HasNest)) continue;
                var distanceSquared = (mob.GetRallyPosition() - officerPosition).LengthSquared();
                // Strict less-than keeps the earlier mob in Mobs on a tie.
                if (distanceSquared < closestDistanceSquared)
                {
                    closestDistanceSquared = distanceSquared;
                    closestMob = mob;
                }
            }
            return closestMob;
        }

        #endregion
    }
}
