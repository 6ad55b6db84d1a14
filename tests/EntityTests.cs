/*
 * Checks creature health and death, mob destruction, closest-mob choice and the respawn and
 * restart rollbacks of the entity manager. Each test gets its own fresh physics space from the
 * constructor. CreateCreature builds single creatures for mobs. CreateManager fills a global
 * entity manager from metadata built by MobAt, with one ammo crate and an officer start. Handlers
 * added to the static HealthEvents and CinematicEvents lists are removed in finally blocks, so
 * later tests never receive posts from earlier ones.
 */
using System.Collections.Generic;
using System.Text;
using BEPUphysics;
using Belmerio.Core;
using Belmerio.Entities;
using Microsoft.Xna.Framework;
using Xunit;

namespace Belmerio.Tests
{
    /// <summary>
    /// The entity rules, run in a physics space of their own without a graphics device.
    /// </summary>
    public class EntityTests
    {
        /// <summary>
        /// xUnit constructs the class again for every test, so each test replaces the global
        /// physics space with an empty one before creating any entity.
        /// </summary>
        public EntityTests()
        {
            GlobalAccess.ThePhysicsSpace = new Space();
        }

        /// <summary>
        /// Builds a hostile urchin with the given health and adds it to the mob before Initialize;
        /// the starting position is applied last.
        /// </summary>
        static BaseMacropus CreateCreature(Mob mob, Vector3 position, int health)
        {
            var creature = new BaseMacropus();
            creature.AddEntityComponent(new EC_Hostile());
            creature.AddEntityComponent(new EC_Health(health));
            mob.AddMember(creature);
            creature.Initialize(new StringBuilder("Urchin"), eModelType.MacropusUrchin01);
            creature.SetStartingPosition(position);
            return creature;
        }

        [Fact]
        public void HitsTakeHealthAndTheLastOneKills()
        {
            // With 100 health and two 60-point hits, the first hit leaves 40 and the second
            // exceeds what is left.
            var creature = CreateCreature(new Mob(eObjective.ProtectMuratov, Vector3.Zero, false), new Vector3(0, 5, 0), 100);
            var health = (EC_Health)creature.GetEntityComponent(typeof(EC_Health));
            var posted = new List<eHealthEventType>();
            // Only posts sent by this creature are recorded, so entities from other tests cannot
            // add entries.
            HealthEventHandler handler = (sender, e) => { if (sender == creature) posted.Add(e.Type); };
            HealthEvents.Handlers += handler;
            try
            {
                creature.OnHit(null, eDamageType.IMC_AssaultRifleBullet, 60);
                Assert.True(creature.IsAlive);
                // Unit health is the current health over the maximum: 40 / 100 = 0.4, compared to
                // three decimal places.
                Assert.Equal(0.4f, health.UnitCurrentHealth, 3);

                creature.OnHit(null, eDamageType.IMC_AssaultRifleBullet, 60);
                Assert.False(creature.IsAlive);
                // The pain post from the first hit must come before the death post from the
                // second, and nothing else is posted.
                Assert.Equal(new[] { eHealthEventType.MacropusUrchinPain, eHealthEventType.MacropusAlphaUrchinDeath }, posted);

                // Three seconds after death, the dead creature has been taken out of the world.
                creature.Update(3.0f);
                Assert.False(creature.IsInWorld());
            }
            finally
            {
                HealthEvents.Handlers -= handler;
            }
        }

        [Fact]
        public void MobPostsItsDestructionWhenTheLastMemberDies()
        {
            // Two members of 50 health each, so a 50-point hit kills exactly one of them.
            var mob = new Mob(eObjective.SecurePipeline, new Vector3(10, 0, 10), true);
            var alpha = CreateCreature(mob, new Vector3(10, 5, 10), 50);
            var other = CreateCreature(mob, new Vector3(12, 5, 10), 50);
            var posted = new List<eCinematicEventType>();
            CinematicEventsHandler handler = (sender, e) => { if (sender == mob) posted.Add(e.EventType); };
            CinematicEvents.Handlers += handler;
            try
            {
                // Killing the first member leaves the mob alive but already posts the pre-death
                // cinematic.
                alpha.OnHit(null, eDamageType.IMC_ShotgunShrapnel, 50);
                Assert.True(mob.IsAlive());
                Assert.Equal(new[] { eCinematicEventType.AlphaUrchinPreDeath }, posted);

                // The last member's death makes the mob dead and appends MobDestroyed after the
                // earlier post.
                other.OnHit(null, eDamageType.IMC_ShotgunShrapnel, 50);
                Assert.False(mob.IsAlive());
                Assert.Equal(new[] { eCinematicEventType.AlphaUrchinPreDeath, eCinematicEventType.MobDestroyed }, posted);
            }
            finally
            {
                CinematicEvents.Handlers -= handler;
            }
        }

        /// <summary>
        /// Members are placed 2 units apart along x and 2 above the rally point; for example, 2
        /// members at rally (10,0,0) stand at (10,2,0) and (12,2,0), each with 50 health.
        /// </summary>
        static MobMetadata MobAt(eObjective objective, Vector3 rallyPosition, int members)
        {
            var mob = new MobMetadata { RelatedObjective = objective, RallyPosition = rallyPosition };
            for (var i = 0; i < members; i++)
                mob.Members.Add(new CreatureMetadata { ModelType = eModelType.MacropusUrchin01, Position = rallyPosition + new Vector3(i * 2, 2, 0), Health = 50, MeleeDamage = 10 });
            return mob;
        }

        /// <summary>
        /// The manager is registered globally before Populate, so entities created during
        /// population can reach it through GlobalAccess.
        /// </summary>
        static GC_EntityManager CreateManager(params MobMetadata[] mobs)
        {
            var manager = new GC_EntityManager(null);
            GlobalAccess.TheEntityManager = manager;
            var creatures = new CreaturesMetadata();
            creatures.Mobs.AddRange(mobs);
            var objects = new ObjectsMetadata();
            objects.Searchables.Add(new SearchableMetadata { Name = "Crate", Position = new Vector3(3, 1, 3), DropType = eDropType.Ammo });
            manager.Populate(new HumanoidsMetadata { OfficerStartingPosition = new Vector3(0, 2, 0) }, creatures, objects);
            return manager;
        }

        /// <summary>
        /// 1000 damage is far above the 50 health MobAt gives, so every member dies from one hit.
        /// </summary>
        static void Kill(IMobInterface mob)
        {
            foreach (var member in mob.Members)
                member.OnHit(null, eDamageType.IMC_SniperRifleBullet, 1000);
        }

        [Fact]
        public void ClosestMobIsTheNearestOneStillAlive()
        {
            // The officer starts at (0,2,0), so the mob at x = 10 is nearer than the one at x =
            // 50; once it is dead, the far mob is the closest one still alive.
            var manager = CreateManager(MobAt(eObjective.ProtectMuratov, new Vector3(50, 0, 0), 2), MobAt(eObjective.EstablishPerimeter, new Vector3(10, 0, 0), 2));

            Assert.Same(manager.Mobs[1], manager.GetClosestMobToCurrentOfficer());
            Kill(manager.Mobs[1]);
            Assert.Same(manager.Mobs[0], manager.GetClosestMobToCurrentOfficer());
        }

        [Fact]
        public void RespawnRestoresTheSaveBeaconAndRestartRestoresTheStart()
        {
            var manager = CreateManager(MobAt(eObjective.ProtectMuratov, new Vector3(10, 0, 0), 2));
            var mob = manager.Mobs[0];
            var searchable = manager.AllSearchables[0];
            // Opening the crate and updating past SEARCH_DURATION completes the search, so the
            // crate is no longer Full.
            searchable.Open();
            searchable.Update(Searchable.SEARCH_DURATION + 0.1f);
            mob.Members[0].OnHit(null, eDamageType.IMC_SniperRifleBullet, 1000);
            // The beacon is placed after member 0 dies and the crate is searched, but before
            // member 1 dies; respawn must return to exactly this state.
            manager.OnSaveBeaconPlaced();
            mob.Members[1].OnHit(null, eDamageType.IMC_SniperRifleBullet, 1000);
            Assert.False(mob.IsAlive());

            // Respawn restores the beacon state: member 0 stays dead, member 1 is alive again, and
            // the crate stays searched.
            manager.OnPlayerRespawn();
            Assert.False(mob.Members[0].IsAlive);
            Assert.True(mob.Members[1].IsAlive);
            Assert.False(searchable.Full);

            // Restart goes back to the populated start instead: both members are alive at full
            // health and the crate is refilled.
            manager.OnPlayerRestart();
            Assert.True(mob.Members[0].IsAlive && mob.Members[1].IsAlive);
            Assert.True(searchable.Full);
            Assert.Equal(1.0f, ((EC_Health)mob.Members[0].GetEntityComponent(typeof(EC_Health))).UnitCurrentHealth);
        }
    }
}
