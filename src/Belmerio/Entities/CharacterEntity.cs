/*
 * Wraps a BEPU sphere body and one model instance into a game character. Construction parks the
 * body at the out-of-world position. Initialize adds it to the physics space and loads the model,
 * and then SetStartingPosition or BeamDownFromAbove puts it in the world. A state machine of
 * awake, sleeping, dying and dead controls gravity and liveness, and Update turns Dying into Dead
 * after a fixed time. OnHit applies damage through an EC_Health component and posts pain or death
 * events. A save snapshot lets restart, respawn and save beacons bring the character back alive or
 * dead.
 */
namespace Belmerio.Entities
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using BEPUphysics.CollisionRuleManagement;
    using BEPUphysics.Entities.Prefabs;
    using Belmerio.Core;
    using Belmerio.Engine.Graphics;
    using Belmerio.Engine.Physics;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// A character in the world: a sphere body in the physics space, its model and animation, its
    /// entity components and its state (awake, sleeping, dying, dead). The body's centre is the
    /// entity's Position; the feet are one radius below it.
    /// </summary>
    public class CharacterEntity : IBaseEntityInterface
    {
        public const float DEFAULT_RADIUS = 0.5f;
        public const float DEFAULT_HEIGHT = 1.8f;
        public const float DEFAULT_MASS = 80.0f;
        /// <summary>
        /// Seconds between Die and the body being placed below the world.
        /// </summary>
        protected const float DYING_DURATION = 2.0f;
        /// <summary>
        /// Upward velocity that Jump sets, in units per second.
        /// </summary>
        protected const float JUMP_SPEED = 5.0f;
        /// <summary>
        /// Beamed entities appear this far above the destination and drop onto it.
        /// </summary>
        protected const float BEAM_DOWN_HEIGHT = 1.0f;
        /// <summary>
        /// Feet up to this far above the ground still count as supported.
        /// </summary>
        protected const float SUPPORT_TOLERANCE = 0.1f;
        /// <summary>
        /// Feet more than this far below the water surface count as deep water.
        /// </summary>
        protected const float DEEP_WATER_DEPTH = 1.0f;
        /// <summary>
        /// The minimap dot, beside the objective icons on the HUD sheet.
        /// </summary>
        static readonly Rectangle DEFAULT_ICON_TEXTURE_REGION = new Rectangle(272, 480, 16, 16);

        /// <summary>
        /// The body's collision information is tagged with this character, so its collidable leads
        /// back to the entity.
        /// </summary>
        protected readonly Sphere _body;
        /// <summary>
        /// Kept apart from the sphere, which holds only a radius. It bounds IsTouching and places
        /// the draw and bleed points.
        /// </summary>
        protected readonly float _height;
        /// <summary>
        /// Holds a single instance whose world transform DrawModels rewrites before each draw.
        /// </summary>
        protected readonly CountedArray<ModelInstance> _modelInstances = new CountedArray<ModelInstance>(1);
        protected AnimationPlayer _animationPlayer;
        protected SkinningData _skinningData;
        protected global::Core.eEntityState _state = global::Core.eEntityState.Awake;
        /// <summary>
        /// Seconds since the last state change; SetState, Revive and PlaceDead reset it to zero.
        /// </summary>
        protected float _timeInState;
        protected int _meleeDamage;
        protected bool _remainsAboveGround = true;
        /// <summary>
        /// Human defaults; subclasses replace these pain and death events in their Initialize.
        /// </summary>
        protected eHealthEventType _painEventType = eHealthEventType.HumanMalePain;
        protected eHealthEventType _deathEventType = eHealthEventType.HumanMaleDeath;
        /// <summary>
        /// OnHit stores the type of the killing hit so that Die can put it in the death event. Die
        /// then clears it, so a direct call to Die reports None.
        /// </summary>
        eDamageType _lastDamageType = eDamageType.None;
        /// <summary>
        /// Snapshot taken at the last save beacon (or at the start), restored on respawn.
        /// </summary>
        protected readonly EntitySaveData _saveData = new EntitySaveData();
        /// <summary>
        /// Reused for every health event this entity posts. Setup overwrites the contents before
        /// each Post.
        /// </summary>
        protected readonly HealthEventArgs _healthEventArgs = new HealthEventArgs();
        protected readonly KineticEnergyEventArgs _kineticEnergyEventArgs = new KineticEnergyEventArgs();

        public CharacterEntity()
            : this(DEFAULT_RADIUS, DEFAULT_HEIGHT, DEFAULT_MASS)
        {
        }

        public CharacterEntity(float radius, float height, float mass)
        {
            _height = height;
            // The body starts at the out-of-world position and stays there until it is placed, so
            // IsInWorld is false until then.
            _body = new Sphere(GlobalAccess.OUT_OF_WORLD_POSITION, radius, mass);
            _body.CollisionInformation.Tag = this;
            Name = new StringBuilder();
            EntityComponentObjects = new List<object>();
            IconTextureRegion = DEFAULT_ICON_TEXTURE_REGION;
            IsAlive = true;
            // DrawModels always uses Contents[0].
            _modelInstances.PlaceAtEnd(new ModelInstance(Matrix.Identity));
        }

        #region Properties

        public StringBuilder Name { get; set; }

        public Vector3 Position
        {
            get { return _body.Position; }
            set { _body.Position = value; }
        }

        public Vector3 LinearVelocity
        {
            get { return _body.LinearVelocity; }
        }

        public float Radius
        {
            get { return _body.Radius; }
        }

        public float Height
        {
            get { return _height; }
        }

        /// <summary>
        /// X is pitch, Y is yaw and Z is roll, in radians.
        /// </summary>
        public Vector3 PitchYawRoll { get; set; }

        public eModelType ModelType { get; set; }

        public eSubstance Substance { get; set; }

        public List<object> EntityComponentObjects { get; set; }

        public bool IsAlive { get; set; }

        public Rectangle IconTextureRegion { get; set; }

        public float TimeSinceVisualEffectAdded { get; set; }

        public Vector3 StartingPosition { get; protected set; }

        public IWorldIconInterface Label { get; protected set; }

        public IWorldIconInterface WorldIcon { get; protected set; }

        public global::Core.eEntityState State
        {
            get { return _state; }
        }

        public Sphere Body
        {
            get { return _body; }
        }

        /// <summary>
        /// Friendly characters by default; hostile ones use HOSTILE_GROUP.
        /// </summary>
        public CollisionGroup CollisionGroup
        {
            get { return _body.CollisionInformation.CollisionRules.Group; }
            set { _body.CollisionInformation.CollisionRules.Group = value; }
        }

        #endregion

        #region Components

        public void AddEntityComponent(IEntityComponentInterface entityComponent)
        {
            EntityComponentObjects.Add(entityComponent);
            // The component is initialized only after it has been added to the list.
            entityComponent.Initialize(this);
        }

        /// <summary>
        /// Matches the exact runtime type only, so an instance of a subclass is not found. Returns
        /// the first match, or null when there is none.
        /// </summary>
        public IEntityComponentInterface GetEntityComponent(Type type)
        {
            foreach (var entityComponent in EntityComponentObjects)
            {
                if (entityComponent.GetType() == type)
                    return (IEntityComponentInterface)entityComponent;
            }
            return null;
        }

        public bool HasEntityComponent(Type type)
        {
            return GetEntityComponent(type) != null;
        }

        #endregion

        #region Setup

        /// <summary>
        /// Names the entity, picks its model and puts its body in the physics space (parked below
        /// the world until SetStartingPosition or BeamDownFromAbove places it).
        /// </summary>
        public virtual void Initialize(StringBuilder name, eModelType modelType)
        {
            Name = name;
            ModelType = modelType;
            // Keeps a group that a subclass set before calling this method; others default to
            // friendly.
            if (_body.CollisionInformation.CollisionRules.Group == null)
                CollisionGroup = BepuCollisionRules.FRIENDLY_GROUP;
            // Prevents a second add to the physics space when Initialize runs again.
            if (_body.Space == null)
                GlobalAccess.ThePhysicsSpace.Add(_body);
            SetupModel();
        }

        public void SetMeleeDamage(int meleeDamage)
        {
            _meleeDamage = meleeDamage;
        }

        public void SetRemainsAboveGround(bool remainsAboveGround)
        {
            _remainsAboveGround = remainsAboveGround;
        }

        /// <summary>
        /// The animation player exists only when the loaded model carries skinning data.
        /// </summary>
        protected virtual void SetupModel()
        {
            // Cleared first, so a rebuild for a model without skinning data leaves no animation
            // player behind.
            _skinningData = null;
            _animationPlayer = null;
            MetaModel metaModel;
            // A missing meta model or a null model leaves the character without animation, and no
            // error is raised.
            if (ModelManager.theMetaModels.TryGetValue((int)ModelType, out metaModel) && metaModel.model != null)
            {
                _skinningData = metaModel.model.Tag as SkinningData;
                if (_skinningData != null)
                {
                    _animationPlayer = new AnimationPlayer(_skinningData,
                        new LocalAnimationPlayerPool(AnimationPlayer.MAXIMUM_LOCAL_ANIMATION_PLAYERS, _skinningData));
                    _animationPlayer.ShouldTestVisibility = false;
                }
            }
        }

        public void RebuildModels()
        {
            SetupModel();
        }

        public virtual void SetStartingPosition(Vector3 position)
        {
            StartingPosition = position;
            // The start position also becomes the snapshot, with the current yaw. A respawn before
            // any save beacon therefore returns the character here alive.
            _saveData.Position = position;
            _saveData.Yaw = PitchYawRoll.Y;
            _saveData.IsAlive = true;
            RestoreToWorld(position);
        }

        public void SetWorldIcon(IWorldIconInterface worldIcon)
        {
            WorldIcon = worldIcon;
        }

        public void SetLabel(IWorldIconInterface worldIcon)
        {
            Label = worldIcon;
        }

        #endregion

        #region Restart, respawn and save beacon

        public virtual void OnPlayerRestart()
        {
            // Restart ignores the save beacon: the snapshot goes back to the start, alive. The yaw
            // in the snapshot is kept.
            _saveData.Position = StartingPosition;
            _saveData.IsAlive = true;
            Revive(StartingPosition);
            foreach (IEntityComponentInterface entityComponent in EntityComponentObjects)
                entityComponent.OnPlayerRestart();
        }

        public virtual void OnPlayerRespawn()
        {
            var yaw = PitchYawRoll;
            // Yaw is restored even for a character that comes back dead.
            yaw.Y = _saveData.Yaw;
            PitchYawRoll = yaw;
            // A character that was dead at the last beacon stays dead, with its body parked below
            // the world.
            if (_saveData.IsAlive)
                Revive(_saveData.Position);
            else
                PlaceDead();
            foreach (IEntityComponentInterface entityComponent in EntityComponentObjects)
                entityComponent.OnPlayerRespawn();
        }

        /// <summary>
        /// A character out of the world keeps the last place it had in it.
        /// </summary>
        public virtual void OnSaveBeaconPlaced()
        {
            if (IsInWorld())
                _saveData.Position = Position;
            _saveData.Yaw = PitchYawRoll.Y;
            // Recording IsAlive keeps a character that was killed before the beacon dead after a
            // respawn.
            _saveData.IsAlive = IsAlive;
        }

        public EntitySaveData SaveData
        {
            get { return _saveData; }
        }

        void Revive(Vector3 position)
        {
            IsAlive = true;
            // Sets the state directly, bypassing SetState and its gravity handling.
            _state = global::Core.eEntityState.Awake;
            _timeInState = 0.0f;
            RestoreToWorld(position);
        }

        void PlaceDead()
        {
            IsAlive = false;
            _state = global::Core.eEntityState.Dead;
            _timeInState = 0.0f;
            PlaceBelowWorld();
        }

        #endregion

        #region Physics and movement

        void RestoreToWorld(Vector3 position)
        {
            // Zeroing the velocities stops leftover motion from carrying over to the new place.
            _body.LinearVelocity = Vector3.Zero;
            _body.AngularVelocity = Vector3.Zero;
            GlobalAccess.ThePhysicsSpace.RestoreToWorld(_body, position);
        }

        public bool IsInWorld()
        {
            // Every out-of-world check relies on this height test. A parked or unplaced body sits
            // below MINIMUM_IN_WORLD_POSITION_Y.
            return _body.Position.Y > GlobalAccess.MINIMUM_IN_WORLD_POSITION_Y;
        }

        public bool RemainsAboveGround()
        {
            return _remainsAboveGround;
        }

        /// <summary>
        /// A body already below the world is only held still there.
        /// </summary>
        public void PlaceBelowWorld()
        {
            // A body in the world is handed to the physics space to be moved below it. A body
            // already below the world is only stopped, with gravity off, so it does not keep
            // falling.
            if (IsInWorld())
            {
                GlobalAccess.ThePhysicsSpace.PlaceEntityBelowWorld(_body);
                return;
            }
            _body.LinearVelocity = Vector3.Zero;
            _body.IsAffectedByGravity = false;
        }

        public void BeamDownFromAbove(Vector3 destinationToAttempt)
        {
            // A dead character keeps its dead state but is still moved.
            if (IsAlive)
                _state = global::Core.eEntityState.Awake;
            // The centre goes Radius plus BEAM_DOWN_HEIGHT above the destination. With radius 0.5,
            // the centre is 1.5 above it and the feet are 1 above it.
            RestoreToWorld(destinationToAttempt + new Vector3(0.0f, Radius + BEAM_DOWN_HEIGHT, 0.0f));
        }

        public bool IsTouching(Vector3 pointofContact)
        {
            var offset = pointofContact - Position;
            var horizontal = new Vector2(offset.X, offset.Z);
            // Treats the character as an upright cylinder from the feet at -Radius to _height -
            // Radius. With radius 0.5 and height 1.8, a point counts if it lies within 0.5
            // horizontally and between -0.5 and 1.3 vertically.
            return horizontal.LengthSquared() <= Radius * Radius
                   && offset.Y >= -Radius && offset.Y <= _height - Radius;
        }

        public bool HasSupport()
        {
            var groundAltitude = HitRayHelper.ComputeAltitude(Position);
            // Feet at or below the ground also count as supported, not only feet within the
            // tolerance above it.
            return Position.Y - Radius <= groundAltitude + SUPPORT_TOLERANCE;
        }

        public bool IsInDeepWater()
        {
            return Position.Y - Radius < EnvironmentalState.WaterAltitude - DEEP_WATER_DEPTH;
        }

        /// <summary>
        /// Sets the horizontal velocity in units per second (X along world X, Y along world Z); the
        /// vertical velocity is left to gravity and jumping.
        /// </summary>
        public virtual void Move(Vector2 amount)
        {
            // Dead characters ignore movement; vertical velocity is never changed here.
            if (!IsAlive) return;
            var velocity = _body.LinearVelocity;
            velocity.X = amount.X;
            // Move's Y component drives world Z.
            velocity.Z = amount.Y;
            _body.LinearVelocity = velocity;
        }

        public virtual void Jump()
        {
            // Only a living, supported character jumps, and the jump replaces any vertical
            // velocity it had.
            if (!IsAlive || !HasSupport()) return;
            var velocity = _body.LinearVelocity;
            velocity.Y = JUMP_SPEED;
            _body.LinearVelocity = velocity;
        }

        #endregion

        #region State

        public void WakeUp()
        {
            // Only a sleeping character wakes, and only an awake one sleeps, so Dying and Dead are
            // never overwritten here.
            if (_state == global::Core.eEntityState.Sleeping)
                SetState(global::Core.eEntityState.Awake);
        }

        public void Sleep()
        {
            if (_state == global::Core.eEntityState.Awake)
                SetState(global::Core.eEntityState.Sleeping);
        }

        /// <summary>
        /// Sleeping bodies are held still so that far-off characters do not fall while nothing
        /// around them is simulated; waking gives gravity back.
        /// </summary>
        public virtual void SetState(global::Core.eEntityState entityState)
        {
            _state = entityState;
            _timeInState = 0.0f;
            switch (entityState)
            {
                case global::Core.eEntityState.Awake:
                    // Gravity comes back only in the world; a body below the world stays held.
                    if (IsInWorld()) _body.IsAffectedByGravity = true;
                    break;
                case global::Core.eEntityState.Sleeping:
                    _body.LinearVelocity = Vector3.Zero;
                    _body.IsAffectedByGravity = false;
                    break;
                case global::Core.eEntityState.Dying:
                    // Horizontal motion stops but vertical velocity is kept, so a character dying
                    // in the air still falls.
                    IsAlive = false;
                    var velocity = _body.LinearVelocity;
                    velocity.X = 0.0f;
                    velocity.Z = 0.0f;
                    _body.LinearVelocity = velocity;
                    break;
                case global::Core.eEntityState.Dead:
                    IsAlive = false;
                    PlaceBelowWorld();
                    break;
            }
        }

        #endregion

        #region Hits and death

        public virtual void OnHit(IBaseEntityInterface attacker, eDamageType damageType, int damage)
        {
            // Hits on a character that is dying or dead do nothing, so it cannot die twice.
            if (!IsAlive) return;

            // The impact is posted before the health check, so characters without EC_Health still
            // show hits.
            PostMeleeImpact(damageType, damage);

            var health = (EC_Health)GetEntityComponent(typeof(EC_Health));
            // Without a health component, a hit shows its impact but never causes pain or death.
            if (health == null) return;

            health.TakeDamage(damage);
            // With 10 health, a hit of 4 leaves 6 and posts pain. A hit of 12 clamps health to 0,
            // and the character dies.
            if (health.CurrentHealth > 0)
            {
                _healthEventArgs.Setup(_painEventType, damageType, GetBleedFromPosition());
                HealthEvents.Post(this, _healthEventArgs);
                return;
            }

            // A killed hostile counts for the statistics and, when an officer killed it, its score.
            if (HasEntityComponent(typeof(EC_Hostile)))
            {
                GlobalAccess.TheStatisticsManager.Gameplay.LogKill(damageType);
                if (attacker is IOfficerInterface)
                    ((IOfficerInterface)attacker).Score.AddFromDamage(damageType);
            }
            // Stored just before Die so that the death event carries the killing damage type.
            _lastDamageType = damageType;
            Die();
        }

        void PostMeleeImpact(eDamageType damageType, int damage)
        {
            eKineticEnergyEventType impactType;
            switch (damageType)
            {
                case eDamageType.Kick: impactType = eKineticEnergyEventType.ImpactFromKickHit; break;
                case eDamageType.UrchinMelee: impactType = eKineticEnergyEventType.ImpactFromUrchinMelee; break;
                case eDamageType.EchinodMelee: impactType = eKineticEnergyEventType.ImpactFromEchinodMelee; break;
                // Other damage types post no impact.
                default: return;
            }
            // The first Setup places the impact, the second attaches it to this entity.
            _kineticEnergyEventArgs.Setup(impactType, GetBleedFromPosition(), damage);
            _kineticEnergyEventArgs.Setup(impactType, this, Substance, damage);
            KineticEnergyEvents.Post(this, _kineticEnergyEventArgs);
        }

        public int GetDamagePointsDoneByMelee()
        {
            return _meleeDamage;
        }

        /// <summary>
        /// Starts dying and posts the death event with the damage of the killing hit; after
        /// DYING_DURATION the body leaves the world.
        /// </summary>
        public virtual void Die()
        {
            // Repeated calls after the first do nothing.
            if (_state == global::Core.eEntityState.Dying || _state == global::Core.eEntityState.Dead) return;
            SetState(global::Core.eEntityState.Dying);
            _healthEventArgs.Setup(_deathEventType, _lastDamageType, GetBleedFromPosition());
            _lastDamageType = eDamageType.None;
            HealthEvents.Post(this, _healthEventArgs);
        }

        #endregion

        #region Update and draw

        public virtual void Update(float timeElapsed)
        {
            TimeSinceVisualEffectAdded += timeElapsed;
            _timeInState += timeElapsed;

            // Components update before the state check, including while dying or dead.
            foreach (IEntityComponentInterface entityComponent in EntityComponentObjects)
                entityComponent.Update(timeElapsed);

            // After Die, the character is set to Dead once 2 seconds of updates have passed, and
            // SetState then parks the body below the world.
            if (_state == global::Core.eEntityState.Dying && _timeInState >= DYING_DURATION)
                SetState(global::Core.eEntityState.Dead);
        }

        public virtual void UpdateAnimation(float timeElapsed)
        {
            if (_animationPlayer != null)
                _animationPlayer.Update(timeElapsed, true, ComputeWorldTransform(), 1.0f);
        }

        /// <summary>
        /// Upright model at the feet, turned by the yaw.
        /// </summary>
        public Matrix ComputeWorldTransform()
        {
            var worldTransform = Matrix.CreateRotationY(PitchYawRoll.Y);
            // The body centre sits one radius above the feet, so the model is drawn at the feet.
            worldTransform.Translation = Position - new Vector3(0.0f, Radius, 0.0f);
            return worldTransform;
        }

        public virtual void DrawModels()
        {
            // Bodies parked below the world are not drawn.
            if (!IsInWorld()) return;
            _modelInstances.Contents[0].WorldTransform = ComputeWorldTransform();
            GlobalAccess.TheInstancingHelper.DrawModels(ModelType, _modelInstances);
        }

        /// <summary>
        /// Just above the head, where world icons and labels are drawn.
        /// </summary>
        public Vector3 GetDrawPosition()
        {
            // With radius 0.5 and height 1.8, the point is 1.6 above the centre, which is 0.3
            // above the top of the head.
            return Position + new Vector3(0.0f, _height - Radius + 0.3f, 0.0f);
        }

        /// <summary>
        /// The middle of the body, where blood and impacts show.
        /// </summary>
        public Vector3 GetBleedFromPosition()
        {
            // Half the height above the feet: with height 1.8 and radius 0.5, this is 0.9 above
            // the feet and 0.4 above the centre.
            return Position + new Vector3(0.0f, _height * 0.5f - Radius, 0.0f);
        }

        #endregion
    }
}
