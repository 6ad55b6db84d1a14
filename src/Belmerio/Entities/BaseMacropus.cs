/*
 * Drives one hostile macropus each frame. After the base update, an awake creature that is in the
 * world does one of two things: it roams back toward its mob's rally position, or, once the
 * current officer comes within reach, it faces the officer, runs at it and strikes at a fixed
 * interval. Initialize picks the blood, melee damage type and pain, aggro and death events from
 * the model, so Mob and IsAlpha must already be set. The aggro flag is the only behaviour state;
 * restart, respawn and a missing or dead officer all clear it. Death is reported to the mob once,
 * and an echinod also posts a kinetic-energy burst.
 */
namespace Belmerio.Entities
{
    using System.Text;
    using Belmerio.Core;
    using Belmerio.Engine.Physics;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// A macropus creature of a mob: hostile, with health. It keeps near its mob's rally position,
    /// turns on the current officer when it comes close, chases it and strikes it in melee. The
    /// first member of a mob is its alpha.
    /// </summary>
    public class BaseMacropus : CharacterEntity
    {
        /// <summary>
        /// Radius, height and mass go to the base constructor, which builds the sphere body from
        /// them.
        /// </summary>
        public const float MACROPUS_RADIUS = 0.6f;
        public const float MACROPUS_HEIGHT = 1.4f;
        public const float MACROPUS_MASS = 60.0f;
        /// <summary>
        /// Aggro starts within 20 units of horizontal distance but ends only beyond 35. An engaged
        /// creature therefore keeps chasing an officer anywhere from 20 to 35 units away, and the
        /// aggro event is not posted again.
        /// </summary>
        const float AGGRO_DISTANCE = 20.0f;
        const float DISENGAGE_DISTANCE = 35.0f;
        /// <summary>
        /// Within this horizontal distance the creature stops running and strikes.
        /// </summary>
        const float MELEE_DISTANCE = 1.8f;
        /// <summary>
        /// Seconds between strikes. The timer only counts down while in melee range, so the first
        /// strike after aggro comes after a full interval spent there.
        /// </summary>
        const float MELEE_INTERVAL = 1.0f;
        /// <summary>
        /// Both speeds are in units per second and go straight to Move as horizontal velocity.
        /// </summary>
        const float RUN_SPEED = 4.0f;
        const float WALK_SPEED = 1.5f;
        /// <summary>
        /// Roam keeps still while the creature is within this horizontal distance of its rally
        /// point.
        /// </summary>
        const float ROAM_RADIUS = 6.0f;

        bool _isAggro;
        float _timeUntilMelee;
        /// <summary>
        /// Urchin defaults; Initialize overwrites both for the actual model.
        /// </summary>
        eDamageType _meleeDamageType = eDamageType.UrchinMelee;
        eHealthEventType _aggroEventType = eHealthEventType.MacropusUrchinAggro;

        public BaseMacropus()
            : base(MACROPUS_RADIUS, MACROPUS_HEIGHT, MACROPUS_MASS)
        {
        }

        public Mob Mob { get; set; }

        public bool IsAlpha { get; set; }

        public bool IsEchinod
        {
            get { return ModelType == eModelType.MacropusEchinod01; }
        }

        /// <summary>
        /// Mob and IsAlpha are set before this, since they decide the death event.
        /// </summary>
        public override void Initialize(StringBuilder name, eModelType modelType)
        {
            // Set before base.Initialize, which assigns the friendly group only when no group is
            // set yet.
            CollisionGroup = BepuCollisionRules.HOSTILE_GROUP;
            base.Initialize(name, modelType);
            if (IsEchinod)
            {
                Substance = eSubstance.BloodMacropusEchinod;
                _meleeDamageType = eDamageType.EchinodMelee;
                _aggroEventType = eHealthEventType.MacropusEchinodAggro;
                _painEventType = eHealthEventType.MacropusEchinodPain;
                // An alpha posts its own death event; other echinods post the plain one.
                _deathEventType = IsAlpha ? eHealthEventType.MacropusAlphaEchinodDeath : eHealthEventType.MacropusEchinodDeath;
            }
            else
            {
                Substance = eSubstance.BloodMacropusUrchin;
                _meleeDamageType = eDamageType.UrchinMelee;
                _aggroEventType = eHealthEventType.MacropusUrchinAggro;
                _painEventType = eHealthEventType.MacropusUrchinPain;
                _deathEventType = IsAlpha ? eHealthEventType.MacropusAlphaUrchinDeath : eHealthEventType.MacropusUrchinDeath;
            }
        }

        public override void OnPlayerRestart()
        {
            base.OnPlayerRestart();
            // Cleared so that, after a restart, the aggro event is posted again when the officer
            // next comes near.
            _isAggro = false;
        }

        public override void OnPlayerRespawn()
        {
            base.OnPlayerRespawn();
            _isAggro = false;
        }

        /// <summary>
        /// Echinods burst as they die. The mob learns of every death at once.
        /// </summary>
        public override void Die()
        {
            // Captured before base.Die, which switches the state to Dying. A repeated call returns
            // below, so the burst and the mob notification happen only once per death.
            var hadDied = _state == global::Core.eEntityState.Dying || _state == global::Core.eEntityState.Dead;
            base.Die();
            if (hadDied) return;
            if (IsEchinod)
            {
                _kineticEnergyEventArgs.Setup(eKineticEnergyEventType.EchinodDeathExplosion, GetBleedFromPosition());
                _kineticEnergyEventArgs.Setup(eKineticEnergyEventType.EchinodDeathExplosion, this, Substance, 1.0f);
                KineticEnergyEvents.Post(this, _kineticEnergyEventArgs);
            }
            // With no mob, the creature dies without notifying anyone, and Roam falls back to
            // StartingPosition.
            if (Mob != null)
                Mob.OnMemberDied(this);
        }

        public override void Update(float timeElapsed)
        {
            base.Update(timeElapsed);
            // The base update always runs first, so components and the dying timer advance. A
            // creature that is sleeping, dying, dead or parked below the world then takes no
            // action.
            if (_state != global::Core.eEntityState.Awake || !IsInWorld()) return;

            var officer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
            // With no living officer, the creature drops aggro and goes back to roaming.
            if (officer == null || !officer.IsAlive)
            {
                _isAggro = false;
                Roam();
                return;
            }

            var toOfficer = officer.Position - Position;
            // Height is removed before measuring. An officer 3 units above and 4 units across is 4
            // units away, and the run direction stays level.
            toOfficer.Y = 0.0f;
            var distance = toOfficer.Length();

            // At 20 units or less the creature engages once: it resets the strike timer and posts
            // the aggro event. Beyond 35 units it disengages.
            if (!_isAggro && distance <= AGGRO_DISTANCE)
            {
                _isAggro = true;
                _timeUntilMelee = MELEE_INTERVAL;
                _healthEventArgs.Setup(_aggroEventType, eDamageType.None, Position);
                HealthEvents.Post(this, _healthEventArgs);
            }
            else if (_isAggro && distance > DISENGAGE_DISTANCE)
            {
                _isAggro = false;
            }

            if (!_isAggro)
            {
                Roam();
                return;
            }

            FaceTowards(toOfficer);
            if (distance > MELEE_DISTANCE)
            {
                // Here the length exceeds MELEE_DISTANCE, so the vector is non-zero and can be
                // normalized. Its X and Z become Move's X and Y at 4 units per second.
                toOfficer.Normalize();
                Move(new Vector2(toOfficer.X, toOfficer.Z) * RUN_SPEED);
                return;
            }

            // Standing still while striking keeps the creature from pushing into the officer's
            // body.
            Move(Vector2.Zero);
            _timeUntilMelee -= timeElapsed;
            if (_timeUntilMelee <= 0.0f)
            {
                // The timer is reset to the full interval and any negative remainder is discarded,
                // so one strike lands per interval at most.
                _timeUntilMelee = MELEE_INTERVAL;
                // The damage is the value given to SetMeleeDamage.
                officer.OnHit(this, _meleeDamageType, GetDamagePointsDoneByMelee());
            }
        }

        /// <summary>
        /// Walks back towards the rally position when it has strayed, otherwise stands.
        /// </summary>
        void Roam()
        {
            var rallyPosition = Mob != null ? Mob.RallyPosition : StartingPosition;
            var toRally = rallyPosition - Position;
            toRally.Y = 0.0f;
            // Compares squared lengths. With radius 6, a creature 5 units from its rally point
            // stands still, and one 7 units away walks back at 1.5 units per second.
            if (toRally.LengthSquared() <= ROAM_RADIUS * ROAM_RADIUS)
            {
                Move(Vector2.Zero);
                return;
            }
            FaceTowards(toRally);
            toRally.Normalize();
            Move(new Vector2(toRally.X, toRally.Z) * WALK_SPEED);
        }

        void FaceTowards(Vector3 direction)
        {
            var pitchYawRoll = PitchYawRoll;
            // Atan2(X, Z) gives yaw 0 for +Z and π/2 for +X, which matches the CreateRotationY
            // used by ComputeWorldTransform. Pitch and roll are kept as they were.
            pitchYawRoll.Y = (float)System.Math.Atan2(direction.X, direction.Z);
            PitchYawRoll = pitchYawRoll;
        }
    }
}
