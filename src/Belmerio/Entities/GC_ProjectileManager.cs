/*
 * Runs a fixed pool of projectile slots: AllocateProjectiles creates every body once and lists
 * every slot as available, Launch moves a slot to the in-use list and sets its type, owner, damage
 * and body, and Recycle parks the body outside the world and returns the slot. Each unpaused
 * update ages every in-use projectile, sweeps a ray along the path flown since the previous
 * update, then applies the per-type fuse, mine trigger or flight time limit. Hits and detonations
 * post events through one shared args object and deal damage through OnHit, with blasts reaching
 * only the scene's hostiles.
 */
namespace Belmerio.Entities
{
    using System;
    using System.Collections.Generic;
    using BEPUphysics;
    using BEPUphysics.BroadPhaseEntries;
    using BEPUphysics.Entities.Prefabs;
    using Belmerio.Core;
    using Belmerio.Engine.Physics;
    using Belmerio.Settings;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// Every projectile in flight: bullets, shrapnel, bolts, rounds, rockets, grenades and mines.
    /// The bodies are allocated once, kept in the physics space and parked outside the world
    /// while unused. Each update sweeps a ray along the distance a projectile moved, so fast
    /// bullets cannot pass through what they hit; hits damage through OnHit, explosives damage
    /// every hostile within their radius, and both post KineticEnergyEvents.
    /// </summary>
    public class GC_ProjectileManager : GameComponent
    {
        /// <summary>
        /// Size of the pool; Launch reuses the oldest in-use slot once all are taken.
        /// </summary>
        public const int MAXIMUM_PROJECTILES = 96;
        /// <summary>
        /// Seconds after which projectiles other than hand grenades and land mines detonate if they
        /// have an explosion radius, and otherwise vanish.
        /// </summary>
        public const float MAXIMUM_FLIGHT_TIME = 4.0f;
        /// <summary>
        /// Seconds from launch, counted through bounces and rest, before a hand grenade detonates.
        /// </summary>
        public const float HAND_GRENADE_FUSE = 2.5f;
        /// <summary>
        /// Seconds before a land mine starts checking for hostiles; the trigger radius is measured
        /// from the mine's centre to a hostile's surface.
        /// </summary>
        public const float LAND_MINE_ARMING_TIME = 1.0f;
        public const float LAND_MINE_TRIGGER_RADIUS = 2.0f;
        /// <summary>
        /// Blast radii returned by GetExplosionRadius; a type missing from that switch gets 0 and
        /// only hits what it touches.
        /// </summary>
        public const float GRENADE_LAUNCHER_ROUND_EXPLOSION_RADIUS = 4.0f;
        public const float ROCKET_LAUNCHER_ROUND_EXPLOSION_RADIUS = 5.0f;
        public const float HAND_GRENADE_EXPLOSION_RADIUS = 5.0f;
        public const float LAND_MINE_EXPLOSION_RADIUS = 4.0f;
        public const float PLASMA_PISTOL_ALPHA_EXPLOSION_RADIUS = 1.0f;
        public const float PLASMA_PISTOL_BETA_EXPLOSION_RADIUS = 2.0f;
        public const float PLASMA_PISTOL_OMEGA_EXPLOSION_RADIUS = 3.0f;
        /// <summary>
        /// Bounces slower than this are not heard.
        /// </summary>
        const float MINIMUM_BOUNCE_SPEED = 1.0f;

        /// <summary>
        /// One pool slot; the object and its body last for the whole game and are reset by each
        /// Launch.
        /// </summary>
        class Projectile
        {
            public Sphere Body;
            public eDamageType Type;
            public IBaseEntityInterface Owner;
            public int Damage;
            public float Age;
            /// <summary>
            /// Position and velocity at the end of the previous update, or at launch;
            /// SweepForImpact casts from these.
            /// </summary>
            public Vector3 PreviousPosition;
            public Vector3 PreviousVelocity;
            /// <summary>
            /// False for recycled slots and for grenades and mines that came to rest, which then
            /// skip the sweep.
            /// </summary>
            public bool IsInFlight;
        }

        /// <summary>
        /// Set by the constructor, so it refers to the most recently constructed manager.
        /// </summary>
        public static GC_ProjectileManager Instance { get; private set; }

        readonly Projectile[] _projectiles = new Projectile[MAXIMUM_PROJECTILES];
        /// <summary>
        /// Slots in launch order, so index 0 is the oldest in use; _availableIndices holds the
        /// rest, and together the two lists cover every slot once.
        /// </summary>
        readonly List<int> _inUseIndices = new List<int>(MAXIMUM_PROJECTILES);
        readonly List<int> _availableIndices = new List<int>(MAXIMUM_PROJECTILES);
        /// <summary>
        /// Scratch buffer reused by QueueModels for every model type.
        /// </summary>
        readonly CountedArray<ModelInstance> _modelInstances = new CountedArray<ModelInstance>(MAXIMUM_PROJECTILES);
        /// <summary>
        /// One args object serves every post, so each post sets Substance and BaseEntityAttachedTo
        /// again after Setup instead of relying on earlier values.
        /// </summary>
        readonly KineticEnergyEventArgs _kineticEnergyEventArgs = new KineticEnergyEventArgs();
        /// <summary>
        /// The method group is converted to a delegate once here instead of on every ray cast.
        /// </summary>
        readonly Func<BroadPhaseEntry, bool> _rayCastFilter = RayCastFilter;

        public GC_ProjectileManager(Game game)
            : base(game)
        {
            Instance = this;
        }

        /// <summary>
        /// Creates the bodies; the physics space must exist.
        /// </summary>
        public void AllocateProjectiles()
        {
            // Launch depends on this having run: with both index lists empty, its fallback would
            // read _inUseIndices[0] from an empty list.
            for (int i = 0; i < MAXIMUM_PROJECTILES; i++)
            {
                var projectile = new Projectile();
                // Launch overwrites the radius and mass each time a slot is used.
                projectile.Body = new Sphere(Vector3.Zero, 0.1f, 1.0f);
                projectile.Body.CollisionInformation.CollisionRules.Group = BepuCollisionRules.PROJECTILE_GROUP;
                _projectiles[i] = projectile;
                GlobalAccess.ThePhysicsSpace.Add(projectile.Body);
                // Each body starts parked outside the world under its slot index and stays in the
                // physics space while idle.
                GlobalAccess.ThePhysicsSpace.PlaceProjectileOutsideWorld(i, projectile.Body);
                _availableIndices.Add(i);
            }
        }

        /// <summary>
        /// Sends a projectile of the given type from position; when all are in use the oldest is
        /// taken.
        /// </summary>
        public void Launch(eDamageType type, IBaseEntityInterface owner, Vector3 position, Vector3 velocity, int damage, float mass, float radius)
        {
            // With every slot taken, the oldest in-use projectile is recycled without detonating,
            // which frees a slot.
            if (_availableIndices.Count == 0)
                Recycle(_inUseIndices[0]);

            // Taking from the front while Recycle appends at the back hands out the longest-idle
            // slot first.
            int index = _availableIndices[0];
            _availableIndices.RemoveAt(0);
            // Appending keeps _inUseIndices in launch order for the oldest-first fallback.
            _inUseIndices.Add(index);

            var projectile = _projectiles[index];
            projectile.Type = type;
            projectile.Owner = owner;
            projectile.Damage = damage;
            projectile.Age = 0;
            projectile.IsInFlight = true;
            // Previous position and velocity start at the launch values so the first sweep covers
            // the first frame's travel.
            projectile.PreviousPosition = position;
            projectile.PreviousVelocity = velocity;
            projectile.Body.Radius = radius;
            projectile.Body.Mass = mass;
            projectile.Body.Position = position;
            projectile.Body.LinearVelocity = velocity;
            // Only launcher rounds, hand grenades and mines fall; bullets, bolts and rockets fly
            // straight.
            projectile.Body.IsAffectedByGravity = FallsUnderGravity(type);
        }

        public int ProjectilesInUse
        {
            get { return _inUseIndices.Count; }
        }

        public override void Update(GameTime gameTime)
        {
            // While paused nothing ages, so fuses, arming and flight limits stand still.
            if (SettingsSingleton.Instance.Gameplay.IsPaused)
                return;
            Update((float)gameTime.ElapsedGameTime.TotalSeconds);
        }

        public void Update(float timeElapsed)
        {
            // Walk backwards, since detonating or recycling removes from the in-use list.
            for (int i = _inUseIndices.Count - 1; i >= 0; i--)
            {
                int index = _inUseIndices[i];
                var projectile = _projectiles[index];
                projectile.Age += timeElapsed;

                // Resting grenades and mines skip the sweep; when the sweep used the projectile
                // up, its slot is already recycled and nothing more is done with it this update.
                if (projectile.IsInFlight && SweepForImpact(index, projectile, timeElapsed))
                    continue;

                // Recorded only after a sweep that left the projectile in play, so the next sweep
                // starts where this update ended.
                projectile.PreviousPosition = projectile.Body.Position;
                projectile.PreviousVelocity = projectile.Body.LinearVelocity;

                switch (projectile.Type)
                {
                    case eDamageType.IMC_HandGrenade:
                        // Counted from launch, so bounces and rest do not extend the fuse.
                        if (projectile.Age >= HAND_GRENADE_FUSE)
                            Detonate(index, projectile.Body.Position);
                        break;
                    case eDamageType.IMC_LandMine:
                        // An unarmed mine keeps resting; once armed, the first living hostile
                        // within reach sets it off.
                        if (projectile.Age >= LAND_MINE_ARMING_TIME && IsHostileWithin(projectile.Body.Position, LAND_MINE_TRIGGER_RADIUS))
                            Detonate(index, projectile.Body.Position);
                        break;
                    default:
                        if (projectile.Age >= MAXIMUM_FLIGHT_TIME)
                        {
                            // Example: a rocket round (radius 5) still flying after 4 seconds
                            // explodes where it is, while an assault rifle bullet (radius 0) just
                            // returns to the pool.
                            if (GetExplosionRadius(projectile.Type) > 0)
                                Detonate(index, projectile.Body.Position);
                            else
                                Recycle(index);
                        }
                        break;
                }
            }
        }

        public void OnPlayerRestart()
        {
            // Restart and respawn both empty the pool without detonations, so no projectile
            // outlives the reset.
            RecycleAll();
        }

        public void OnPlayerRespawn()
        {
            RecycleAll();
        }

        public void QueueModelInstances()
        {
            // Opaque pass: launcher rounds, grenades and mines. The rocket round is queued here as
            // a body and again in the additive pass as flames.
            QueueModels(eDamageType.IMC_GrenadeLauncherRound, eModelType.GrenadeLauncherRound01);
            QueueModels(eDamageType.IMC_RocketLauncherRound, eModelType.RocketLauncherRound01);
            QueueModels(eDamageType.IMC_HandGrenade, eModelType.Grenade01);
            QueueModels(eDamageType.IMC_LandMine, eModelType.LandMine01);
        }

        public void QueueAlphaBlendedModelInstances()
        {
            QueueModels(eDamageType.IMC_AssaultRifleBullet, eModelType.AssaultRifleBullet01);
            QueueModels(eDamageType.IMC_SniperRifleBullet, eModelType.SniperRifleBullet01);
            QueueModels(eDamageType.IMC_ShotgunShrapnel, eModelType.ShotgunShrapnel01);
        }

        public void QueueAdditiveModelInstances()
        {
            QueueModels(eDamageType.IMC_PlasmaPistolBoltAlphaPower, eModelType.PlasmaPistolBolt01);
            QueueModels(eDamageType.IMC_PlasmaPistolBoltBetaPower, eModelType.PlasmaPistolBolt01);
            QueueModels(eDamageType.IMC_PlasmaPistolBoltOmegaPower, eModelType.PlasmaPistolBolt01);
            QueueModels(eDamageType.IMC_PlasmaRifleBolt, eModelType.PlasmaRifleBolt01);
            QueueModels(eDamageType.IMC_RocketLauncherRound, eModelType.RocketLauncherFlames01);
        }

        /// <summary>
        /// Damages every candidate within radius of the centre, less with distance: full damage at
        /// the centre, none at the edge. Returns how many were hit.
        /// </summary>
        public static int DamageWithinRadius(IBaseEntityInterface attacker, eDamageType damageType, int damage,
            Vector3 centre, float radius, List<IBaseEntityInterface> candidates)
        {
            int hits = 0;
            foreach (var entity in candidates)
            {
                if (!entity.IsAlive)
                    continue;
                // Distance is measured to the entity's surface: with damage 100, radius 5, a
                // centre 3 away and entity radius 1, distance is 2, falloff 0.6 and OnHit gets 60.
                // An entity overlapping the centre has negative distance and is clamped to full
                // damage.
                float distance = Vector3.Distance(centre, entity.Position) - entity.Radius;
                if (distance > radius)
                    continue;
                float unitFalloff = MathHelper.Clamp(1.0f - distance / radius, 0, 1);
                // Ceiling rounds up, so damage 7 at falloff 0.5 becomes 4, and an entity exactly
                // at the edge still gets OnHit with 0 and counts as a hit.
                entity.OnHit(attacker, damageType, (int)Math.Ceiling(damage * unitFalloff));
                hits++;
            }
            return hits;
        }

        #region Implementation

        /// <summary>
        /// Casts along the path the projectile was flying since the last update (a body stopped by
        /// a surface in between has already lost that velocity), from the bottom of the body, which
        /// the ground stops first. Returns true when the projectile hit something and was used up.
        /// </summary>
        bool SweepForImpact(int index, Projectile projectile, float timeElapsed)
        {
            // A projectile with no velocity casts nothing.
            float speed = projectile.PreviousVelocity.Length();
            if (speed <= 0)
                return false;

            // The longer of the planned travel and the actual displacement, so neither a slowed
            // body nor one moved further than its speed suggests escapes the ray. Example: at 200
            // units per second and 1/60 second the ray covers at least 3.33 units.
            float distance = Math.Max(speed * timeElapsed, Vector3.Distance(projectile.Body.Position, projectile.PreviousPosition));
            // The extra radius added to the cast length lets the ray reach one body radius past
            // the distance travelled.
            var ray = new Ray(projectile.PreviousPosition - new Vector3(0, projectile.Body.Radius, 0), projectile.PreviousVelocity / speed);
            RayCastResult result;
            if (!GlobalAccess.ThePhysicsSpace.RayCast(ray, distance + projectile.Body.Radius, _rayCastFilter, out result))
                return false;

            // The hit object's Tag gives an entity when one was struck; world geometry leaves
            // entity null.
            var entity = result.HitObject.Tag as IBaseEntityInterface;
            var location = result.HitData.Location;

            switch (projectile.Type)
            {
                // Grenades and mines never end in the sweep: they bounce off world geometry, keep
                // going past entities, and the regular update then handles their fuse or trigger.
                case eDamageType.IMC_HandGrenade:
                case eDamageType.IMC_LandMine:
                    if (entity == null)
                        Bounce(projectile, location, result.HitData.Normal);
                    return false;
            }

            // Explosive types, plasma pistol bolts included, detonate at the hit point whether it
            // is an entity or the world.
            if (GetExplosionRadius(projectile.Type) > 0)
            {
                Detonate(index, location);
                return true;
            }

            PostImpact(projectile, location, entity);
            // Owner is copied because Recycle clears it; Type and Damage survive Recycle and are
            // read afterwards.
            var owner = projectile.Owner;
            // The slot is freed before OnHit runs.
            Recycle(index);
            if (entity != null)
                entity.OnHit(owner, projectile.Type, projectile.Damage);
            return true;
        }

        /// <summary>
        /// Grenades and mines bounce off the world with the velocity they struck it with, losing
        /// most of their speed, and come to rest.
        /// </summary>
        void Bounce(Projectile projectile, Vector3 location, Vector3 normal)
        {
            // Uses the velocity from before this frame, since the physics step may already have
            // stopped the body at the surface. Example: striking flat ground at (0,-10,0) with
            // normal (0,1,0) posts a bounce with energy 50 times the mass, and the body leaves at
            // (0,3,0).
            var velocity = projectile.PreviousVelocity;
            if (velocity.Length() >= MINIMUM_BOUNCE_SPEED)
            {
                var type = projectile.Type == eDamageType.IMC_HandGrenade
                    ? eKineticEnergyEventType.HandGrenadeBounce
                    : eKineticEnergyEventType.LandMineBounce;
                _kineticEnergyEventArgs.Setup(type, location, velocity, projectile.Body.Mass * velocity.LengthSquared() * 0.5f);
                _kineticEnergyEventArgs.Substance = eSubstance.Gravel;
                _kineticEnergyEventArgs.BaseEntityAttachedTo = null;
                KineticEnergyEvents.Post(this, _kineticEnergyEventArgs);
            }
            // Keeps flying only when it was moving into the surface at speed 1 or more; otherwise
            // it stops one radius above the hit point with gravity off, so it stays put.
            projectile.IsInFlight = Vector3.Dot(velocity, normal) < 0 && velocity.Length() >= MINIMUM_BOUNCE_SPEED;
            projectile.Body.LinearVelocity = projectile.IsInFlight ? Vector3.Reflect(velocity, normal) * 0.3f : Vector3.Zero;
            projectile.Body.Position = location + normal * projectile.Body.Radius;
            if (!projectile.IsInFlight)
                projectile.Body.IsAffectedByGravity = false;
        }

        /// <summary>
        /// The hit itself, then the sound of what was struck: the player, a hostile or the world.
        /// </summary>
        void PostImpact(Projectile projectile, Vector3 location, IBaseEntityInterface entity)
        {
            var velocity = projectile.PreviousVelocity;
            // The first event carries the weapon's hit type with damage as its value; the second
            // reuses the args, keeping the substance and attached entity just set, and changes
            // only the type to say whether an officer, another entity or the world was struck.
            _kineticEnergyEventArgs.Setup(GetImpactEventType(projectile.Type), location, velocity, projectile.Damage);
            _kineticEnergyEventArgs.Substance = entity != null ? entity.Substance : eSubstance.Gravel;
            _kineticEnergyEventArgs.BaseEntityAttachedTo = entity;
            KineticEnergyEvents.Post(this, _kineticEnergyEventArgs);

            eKineticEnergyEventType substanceHitType = eKineticEnergyEventType.ImpactSubstanceHitSolid;
            if (entity != null)
                substanceHitType = entity is IOfficerInterface
                    ? eKineticEnergyEventType.ImpactSubstanceHitPlayer
                    : eKineticEnergyEventType.ImpactSubstanceHitEnemy;
            _kineticEnergyEventArgs.Setup(substanceHitType, location, velocity, projectile.Damage);
            KineticEnergyEvents.Post(this, _kineticEnergyEventArgs);
        }

        void Detonate(int index, Vector3 position)
        {
            var projectile = _projectiles[index];
            float radius = GetExplosionRadius(projectile.Type);

            // Posted with zero velocity and the blast radius as its value.
            _kineticEnergyEventArgs.Setup(GetExplosionEventType(projectile.Type), position, Vector3.Zero, radius);
            _kineticEnergyEventArgs.Substance = eSubstance.None;
            _kineticEnergyEventArgs.BaseEntityAttachedTo = null;
            KineticEnergyEvents.Post(this, _kineticEnergyEventArgs);

            // Owner is read before Recycle clears it; damage reaches only
            // GlobalAccess.TheScene.Hostiles, so officers and citizens are not hurt by blasts.
            var owner = projectile.Owner;
            Recycle(index);
            DamageWithinRadius(owner, projectile.Type, projectile.Damage, position, radius, GlobalAccess.TheScene.Hostiles);
        }

        bool IsHostileWithin(Vector3 position, float radius)
        {
            foreach (var hostile in GlobalAccess.TheScene.Hostiles)
            {
                // Measures to the hostile's surface as DamageWithinRadius does, so a larger
                // hostile triggers the mine from farther away.
                if (hostile.IsAlive && Vector3.Distance(position, hostile.Position) - hostile.Radius <= radius)
                    return true;
            }
            return false;
        }

        void Recycle(int index)
        {
            var projectile = _projectiles[index];
            projectile.IsInFlight = false;
            projectile.Owner = null;
            GlobalAccess.ThePhysicsSpace.PlaceProjectileOutsideWorld(index, projectile.Body);
            // List.Remove finds the index by value, so a slot at any position in _inUseIndices can
            // be recycled.
            _inUseIndices.Remove(index);
            _availableIndices.Add(index);
        }

        void RecycleAll()
        {
            // Always takes the front entry, so the loop ends once the list is empty.
            while (_inUseIndices.Count > 0)
                Recycle(_inUseIndices[0]);
        }

        void QueueModels(eDamageType type, eModelType modelType)
        {
            // Count is reset so each type starts with an empty buffer.
            _modelInstances.Count = 0;
            foreach (int index in _inUseIndices)
            {
                var projectile = _projectiles[index];
                if (projectile.Type != type)
                    continue;
                var velocity = projectile.Body.LinearVelocity;
                // Turns the model about the vertical axis so its negative Z faces the horizontal
                // direction of travel; vertical motion does not tilt it. A velocity of (0,0,-5)
                // gives yaw 0.
                float yaw = (float)Math.Atan2(-velocity.X, -velocity.Z);
                var worldTransform = Matrix.CreateRotationY(yaw);
                worldTransform.Translation = projectile.Body.Position;
                _modelInstances.PlaceAtEnd(new ModelInstance(worldTransform));
            }
            // A type with nothing in use queues nothing.
            if (_modelInstances.Count > 0)
                GlobalAccess.TheInstancingHelper.QueueModels(modelType, _modelInstances);
        }

        /// <summary>
        /// Projectiles pass through friendlies, pickups, movement barriers and each other.
        /// </summary>
        static bool RayCastFilter(BroadPhaseEntry entry)
        {
            return
                entry.CollisionRules.Group != BepuCollisionRules.PROJECTILE_GROUP &&
                entry.CollisionRules.Group != BepuCollisionRules.FRIENDLY_GROUP &&
                entry.CollisionRules.Group != BepuCollisionRules.MOVEMENT_BARRIER_GROUP &&
                entry.CollisionRules.Group != BepuCollisionRules.PICKUPS_GROUP;
        }

        static bool FallsUnderGravity(eDamageType type)
        {
            switch (type)
            {
                case eDamageType.IMC_GrenadeLauncherRound:
                case eDamageType.IMC_HandGrenade:
                case eDamageType.IMC_LandMine:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 0 for projectiles that only hit what they touch.
        /// </summary>
        public static float GetExplosionRadius(eDamageType type)
        {
            switch (type)
            {
                case eDamageType.IMC_GrenadeLauncherRound: return GRENADE_LAUNCHER_ROUND_EXPLOSION_RADIUS;
                case eDamageType.IMC_RocketLauncherRound: return ROCKET_LAUNCHER_ROUND_EXPLOSION_RADIUS;
                case eDamageType.IMC_HandGrenade: return HAND_GRENADE_EXPLOSION_RADIUS;
                case eDamageType.IMC_LandMine: return LAND_MINE_EXPLOSION_RADIUS;
                case eDamageType.IMC_PlasmaPistolBoltAlphaPower: return PLASMA_PISTOL_ALPHA_EXPLOSION_RADIUS;
                case eDamageType.IMC_PlasmaPistolBoltBetaPower: return PLASMA_PISTOL_BETA_EXPLOSION_RADIUS;
                case eDamageType.IMC_PlasmaPistolBoltOmegaPower: return PLASMA_PISTOL_OMEGA_EXPLOSION_RADIUS;
                default: return 0;
            }
        }

        static eKineticEnergyEventType GetExplosionEventType(eDamageType type)
        {
            // Types without their own explosion event, the alpha plasma pistol bolt among them,
            // fall through to the alpha bolt event.
            switch (type)
            {
                case eDamageType.IMC_GrenadeLauncherRound: return eKineticEnergyEventType.GrenadeLauncherRoundExplosion;
                case eDamageType.IMC_RocketLauncherRound: return eKineticEnergyEventType.RocketLauncherRoundExplosion;
                case eDamageType.IMC_HandGrenade: return eKineticEnergyEventType.HandGrenadeExplosion;
                case eDamageType.IMC_LandMine: return eKineticEnergyEventType.LandMineExplosion;
                case eDamageType.IMC_PlasmaPistolBoltBetaPower: return eKineticEnergyEventType.PlasmaPistolBoltExplosionBetaPower;
                case eDamageType.IMC_PlasmaPistolBoltOmegaPower: return eKineticEnergyEventType.PlasmaPistolBoltExplosionOmegaPower;
                default: return eKineticEnergyEventType.PlasmaPistolBoltExplosionAlphaPower;
            }
        }

        static eKineticEnergyEventType GetImpactEventType(eDamageType type)
        {
            // Types not listed, the assault rifle bullet among them, use the assault rifle bullet
            // hit event.
            switch (type)
            {
                case eDamageType.IMC_ShotgunShrapnel: return eKineticEnergyEventType.ShotgunShrapnelHit;
                case eDamageType.IMC_SniperRifleBullet: return eKineticEnergyEventType.SniperRifleBulletHit;
                case eDamageType.IMC_PlasmaRifleBolt: return eKineticEnergyEventType.PlasmaRifleBoltHit;
                default: return eKineticEnergyEventType.AssaultRifleBulletHit;
            }
        }

        #endregion
    }
}
