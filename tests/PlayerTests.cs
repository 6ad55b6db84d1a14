/*
 * Exercises the officer's weapons, ammo pickups, projectile hits, explosion radius, grenade
 * bounces and score multiplier. The constructor gives every test a fresh physics space, a
 * projectile manager with its projectiles allocated, and an officer initialized at (0,5,0).
 * Hostiles are built by CreateHostile without a mob. The bounce test listens on the static
 * KineticEnergyEvents list and removes its handler before asserting.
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
    /// The officer's weapons, projectiles and score, in a physics space of their own without a
    /// graphics device.
    /// </summary>
    public class PlayerTests
    {
        /// <summary>
        /// A new officer for each test, so ammo, action queue and score start at their initial
        /// values.
        /// </summary>
        readonly Officer _officer;
        /// <summary>
        /// Each test gets its own manager, so ProjectilesInUse counts only that test's launches.
        /// </summary>
        readonly GC_ProjectileManager _projectiles;

        public PlayerTests()
        {
            GlobalAccess.ThePhysicsSpace = new Space();
            _projectiles = new GC_ProjectileManager(null);
            // The pool is allocated before any test calls Launch.
            _projectiles.AllocateProjectiles();
            _officer = new Officer();
            _officer.Initialize(new StringBuilder("Commissar"), eModelType.IMC_Commissar01);
            _officer.SetStartingPosition(new Vector3(0, 5, 0));
        }

        /// <summary>
        /// Same setup as the entity tests' creature builder, but the creature belongs to no mob.
        /// </summary>
        static BaseMacropus CreateHostile(Vector3 position, int health)
        {
            var creature = new BaseMacropus();
            creature.AddEntityComponent(new EC_Hostile());
            creature.AddEntityComponent(new EC_Health(health));
            creature.Initialize(new StringBuilder("Urchin"), eModelType.MacropusUrchin01);
            creature.SetStartingPosition(position);
            return creature;
        }

        [Fact]
        public void ShotsEmptyTheClipAndAReloadRefillsItFromTheSpareAmmo()
        {
            var rifle = (GunAssaultRifle)_officer.Weapons.Active;
            // Ammo is one full clip plus 3 spare rounds.
            rifle.SetAmmo(rifle.ClipSize + 3);

            for (int i = 0; i < rifle.ClipSize; i++)
            {
                rifle.Use();
                // Each shot is followed by an update of FireInterval, so the next Use is allowed
                // to fire.
                rifle.Update(false, rifle.FireInterval);
            }
            Assert.Equal(0, _officer.Weapons.RemainingAmmoInCurrentClip());
            // After ClipSize shots, the clip is empty and the 3 spare rounds remain.
            Assert.Equal(3, _officer.Weapons.TotalAmmoForCurrentWeapon());

            rifle.Use();
            // Using an empty weapon queues a Reload action for the officer instead of firing.
            Assert.True(_officer.ActionQueue.Contains(eOfficerActionType.Reload));
            Assert.True(rifle.Reload());
            // A Use during the reload does not spend ammo, so TotalAmmo stays at 3.
            rifle.Use();
            Assert.Equal(3, rifle.TotalAmmo);

            // After ReloadDuration, the reload ends and the 3 spare rounds fill the clip.
            rifle.Update(false, rifle.ReloadDuration);
            Assert.False(rifle.IsReloading);
            Assert.Equal(3, _officer.Weapons.RemainingAmmoInCurrentClip());
        }

        [Fact]
        public void AmmoPickupsStopAtTheMaximumAndGoToAGunWithRoom()
        {
            var weapons = _officer.Weapons;
            var rifle = (GunBase)weapons.Active;
            Assert.Equal(eWeaponType.IMC_AssaultRifle, weapons.GetPickupType());

            // Twice the maximum is offered, but the total is capped at MaximumAmmo.
            weapons.PickupAmmo(eWeaponType.IMC_AssaultRifle, rifle.MaximumAmmo * 2);
            Assert.Equal(rifle.MaximumAmmo, rifle.TotalAmmo);
            // Once the active rifle is full, the pickup type switches to the weapon stored on the
            // back.
            Assert.Equal(weapons.StoredOnBack.WeaponType, weapons.GetPickupType());

            var grenades = (WeaponHeldGrenade)weapons.Secondary;
            // Grenade pickups are capped the same way: MaximumAmmo + 5 leaves exactly MaximumAmmo.
            weapons.PickupAmmo(eWeaponType.IMC_HeldGrenade, grenades.MaximumAmmo + 5);
            Assert.Equal(grenades.MaximumAmmo, grenades.TotalAmmo);
        }

        [Fact]
        public void AProjectileDamagesTheHostileItHits()
        {
            var hostile = CreateHostile(new Vector3(0, 5, -3), 100);
            var health = (EC_Health)hostile.GetEntityComponent(typeof(EC_Health));

            // Fired from the officer's position straight along -z toward the hostile 3 units away;
            // after one 1/60 s update, health falls from 100 to 70 and the projectile has gone
            // back to the pool.
            _projectiles.Launch(eDamageType.IMC_AssaultRifleBullet, _officer, new Vector3(0, 5, 0), new Vector3(0, 0, -150), 30, 1, 0.15f);
            _projectiles.Update(1 / 60.0f);

            Assert.Equal(70, health.CurrentHealth);
            Assert.Equal(0, _projectiles.ProjectilesInUse);
        }

        [Fact]
        public void AnExplosionHurtsOnlyWhatIsWithinItsRadius()
        {
            var near = CreateHostile(new Vector3(2, 5, 0), 1000);
            var far = CreateHostile(new Vector3(10, 5, 0), 1000);
            var candidates = new List<IBaseEntityInterface> { near, far };

            // The near hostile is 2 units from the blast centre and the far one 10 units away;
            // only the near one is counted and damaged.
            int hits = GC_ProjectileManager.DamageWithinRadius(_officer, eDamageType.IMC_HandGrenade, 100,
                new Vector3(0, 5, 0), GC_ProjectileManager.HAND_GRENADE_EXPLOSION_RADIUS, candidates);

            Assert.Equal(1, hits);
            int nearHealth = ((EC_Health)near.GetEntityComponent(typeof(EC_Health))).CurrentHealth;
            // Its health ends between 901 and 999, so it lost some but not all of the 100 damage.
            Assert.InRange(nearHealth, 901, 999);
            Assert.Equal(1000, ((EC_Health)far.GetEntityComponent(typeof(EC_Health))).CurrentHealth);
        }

        [Fact]
        public void AGrenadeSkimmingDownOntoTheGroundBouncesOffIt()
        {
            var space = GlobalAccess.ThePhysicsSpace;
            // A flat heightfield of 100 by 100 zero heights, shifted by -50 on x and z so the
            // origin lies inside it.
            var ground = new BEPUphysics.BroadPhaseEntries.Terrain(new float[100, 100], new BEPUutilities.AffineTransform { Translation = new Vector3(-50, 0, -50) });
            space.Add(ground);
            bool bounced = false;
            // The flag stays set once any HandGrenadeBounce comes from this projectile manager.
            KineticEnergyEventHandler onKineticEnergy = (sender, e) => bounced |= sender == _projectiles && e.Type == eKineticEnergyEventType.HandGrenadeBounce;
            KineticEnergyEvents.Handlers += onKineticEnergy;

            // The grenade starts 0.5 above the ground and moves 10 along x while sinking at 1 per
            // second.
            _projectiles.Launch(eDamageType.IMC_HandGrenade, _officer, new Vector3(0, 0.5f, 0), new Vector3(10, -1, 0), 10, 1, 0.1f);
            for (int i = 0; i < 30; i++)
            {
                // The space steps before the projectiles each frame; 30 frames of 1/60 s cover
                // half a second.
                space.Update(1 / 60.0f);
                _projectiles.Update(1 / 60.0f);
            }
            KineticEnergyEvents.Handlers -= onKineticEnergy;

            Assert.True(bounced);
        }

        [Fact]
        public void KillsRaiseTheMultiplierUntilTheOfficerIsHurt()
        {
            var score = _officer.Score;
            // KILLS_PER_MULTIPLIER_INCREASE kills at multiplier 1 earn one kill's points each and
            // raise the multiplier to 2.
            for (int i = 0; i < ScoreManager.KILLS_PER_MULTIPLIER_INCREASE; i++)
                score.AddFromDamage(eDamageType.IMC_AssaultRifleBullet);
            Assert.Equal(2, score.Multiplier);
            Assert.Equal(ScoreManager.KILLS_PER_MULTIPLIER_INCREASE * ScoreManager.POINTS_FROM_URCHIN_KILL, score.Points);

            score.AddFromDamage(eDamageType.IMC_AssaultRifleBullet);
            // The next kill counts double, so the total becomes (K + 2) kill-points, where K is
            // KILLS_PER_MULTIPLIER_INCREASE.
            Assert.Equal((ScoreManager.KILLS_PER_MULTIPLIER_INCREASE + 2) * ScoreManager.POINTS_FROM_URCHIN_KILL, score.Points);

            // Any hit on the officer drops the multiplier back to 1.
            _officer.OnHit(null, eDamageType.UrchinMelee, 10);
            Assert.Equal(1, score.Multiplier);
        }
    }
}
