namespace Belmerio.Entities
{
    using System.Text;
    using Belmerio.Core;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// The officer the player controls. Each update reads the pad through its locomotion, aiming
    /// and combat parts while controls are enabled, runs its queued actions and its weapons, and
    /// starts interactions: talking with the closest character, searching the closest searchable
    /// or jumping. Weapon pickups and the save beacon are taken up by PickupManager and
    /// ScoreCounter from the same pad.
    /// </summary>
    public class Officer : CharacterEntity, IOfficerInterface
    {
        public const float RADIUS = 0.5f;
        public const float HEIGHT = 1.8f;
        public const float MASS = 80.0f;
        public const int HEALTH = 100;
        static readonly Vector3 RIGHT_HAND_OFFSET = new Vector3(0.3f, 0.3f, -0.3f);
        static readonly Vector3 SIDE_OFFSET = new Vector3(0.3f, 0.1f, 0.0f);

        readonly OfficerWeapons _weapons = new OfficerWeapons();
        readonly OfficerActionQueue _actionQueue = new OfficerActionQueue();
        readonly ScoreManager _score = new ScoreManager();
        readonly OfficerLocomotion _locomotion;
        readonly OfficerAiming _aiming;
        readonly OfficerCombat _combat;
        readonly OfficerAnimation _animation;
        readonly InteractEventArgs _interactEventArgs = new InteractEventArgs();
        float _lastTimeElapsed;
        float _cameraYaw;
        bool _cameraYawWasSet;

        public Officer()
            : base(RADIUS, HEIGHT, MASS)
        {
            _locomotion = new OfficerLocomotion(this);
            _aiming = new OfficerAiming(this);
            _combat = new OfficerCombat(this);
            _animation = new OfficerAnimation(this);
            Speaker = eSpeaker.Commissar;
        }

        /// <summary>
        /// Adds the officer and health components and hands the officer its weapons.
        /// </summary>
        public override void Initialize(StringBuilder name, eModelType modelType)
        {
            base.Initialize(name, modelType);
            AddEntityComponent(new EC_Officer());
            AddEntityComponent(new EC_Health(HEALTH));
            _weapons.Setup(this);
        }

        #region Properties

        public float Yaw
        {
            get { return PitchYawRoll.Y; }
            set
            {
                var pitchYawRoll = PitchYawRoll;
                pitchYawRoll.Y = value;
                PitchYawRoll = pitchYawRoll;
            }
        }

        /// <summary>
        /// Follows the camera's yaw; setting it turns the camera there when it next follows the
        /// officer.
        /// </summary>
        public float CameraYaw
        {
            get { return _cameraYaw; }
            set
            {
                _cameraYaw = value;
                _cameraYawWasSet = true;
            }
        }

        public Matrix WorldMatrix
        {
            get { return ComputeWorldTransform(); }
        }

        public eSpeaker Speaker { get; set; }

        public IOfficerWeaponsInterface Weapons
        {
            get { return _weapons; }
        }

        public IOfficerActionQueueInterface ActionQueue
        {
            get { return _actionQueue; }
        }

        public Vector3 CurrentVelocity
        {
            get { return LinearVelocity; }
        }

        public float LocomotionSpeed
        {
            get { return _locomotion.Speed; }
        }

        public IBaseEntityInterface TargetedBaseEntity
        {
            get { return _aiming.TargetedBaseEntity; }
        }

        public IScoreInterface Score
        {
            get { return _score; }
        }

        public bool ControlsAreEnabled { get; set; }

        public bool IsCloseToWeaponPickup { get; set; }

        /// <summary>
        /// Set by the deployed team; weapon events from the current officer say so.
        /// </summary>
        public bool IsCurrentOfficer { get; set; }

        /// <summary>
        /// The direction the camera looks in.
        /// </summary>
        public Vector3 AimDirection
        {
            get { return _aiming.AimDirection; }
        }

        /// <summary>
        /// The point under the crosshair, where shots go.
        /// </summary>
        public Vector3 AimPoint
        {
            get { return _aiming.AimPoint; }
        }

        /// <summary>
        /// Horizontal direction the body faces.
        /// </summary>
        public Vector3 Facing
        {
            get { return Vector3.TransformNormal(Vector3.Forward, Matrix.CreateRotationY(Yaw)); }
        }

        #endregion

        #region Update

        public override void Update(float timeElapsed)
        {
            base.Update(timeElapsed);
            _lastTimeElapsed = timeElapsed;

            bool controlsAreEnabled = ControlsAreEnabled && IsAlive;
            UpdateAiming(timeElapsed);
            _locomotion.Update(timeElapsed, controlsAreEnabled);
            _combat.Update(timeElapsed, controlsAreEnabled);
            _actionQueue.Update(this, timeElapsed);

            if (controlsAreEnabled)
                UpdateInteraction();
        }

        public override void UpdateAnimation(float timeElapsed)
        {
            _animation.Update(timeElapsed, _animationPlayer, _skinningData);
            base.UpdateAnimation(timeElapsed);
        }

        public void UpdateAiming(float timeElapsed)
        {
            _aiming.Update(timeElapsed, ControlsAreEnabled && IsAlive);
        }

        /// <summary>
        /// Interact, search and jump may share a button, so one press does the first that applies:
        /// talk with the closest character in range, open the closest searchable that still holds
        /// something, or jump.
        /// </summary>
        void UpdateInteraction()
        {
            var input = GlobalAccess.TheInputManager;
            var entity = GlobalAccess.TheScene.ClosestInteractiveEntityWithinRange;
            var searchable = GlobalAccess.TheScene.ClosestSearchableWithinRange;

            if (entity != null && input.WasReleasedThenPressedDown(eInput.RunAndGunInteract))
            {
                _interactEventArgs.SetupFromEntity(eInteractEventType.TalkWith, entity);
                InteractEvents.Post(this, _interactEventArgs);
            }
            else if (searchable != null && searchable.Full && !searchable.IsOpening() &&
                input.WasReleasedThenPressedDown(eInput.RunAndGunSearch))
            {
                searchable.Open();
            }
            else if (input.WasReleasedThenPressedDown(eInput.RunAndGunJump) && !_actionQueue.IsFull())
            {
                _actionQueue.Add(eOfficerActionType.Jump);
            }
        }

        #endregion

        #region Actions

        public void PerformAction(eOfficerActionType actionType)
        {
            switch (actionType)
            {
                case eOfficerActionType.Jump:
                    Jump();
                    break;
                case eOfficerActionType.Kick:
                    _combat.Kick();
                    break;
                case eOfficerActionType.Reload:
                    ((GunBase)_weapons.Active).Reload();
                    break;
                case eOfficerActionType.SwapActiveWeaponWithWeaponOnBack:
                    _weapons.SwapActiveWithWeaponOnBack();
                    break;
                case eOfficerActionType.SwapActiveWeaponWithWeaponAtSide:
                    _weapons.SwapActiveWithWeaponAtSide();
                    break;
                case eOfficerActionType.ThrowGrenade:
                case eOfficerActionType.DropLandMine:
                    _weapons.Secondary.Use();
                    break;
                case eOfficerActionType.Aim:
                case eOfficerActionType.AimAndBlindFire:
                    _aiming.AimBlindly();
                    break;
            }
        }

        /// <summary>
        /// Queues a reload of the active gun when its clip can take more.
        /// </summary>
        public void OnReload()
        {
            var gun = (GunBase)_weapons.Active;
            if (gun.IsReloading || _actionQueue.Contains(eOfficerActionType.Reload) || _actionQueue.IsFull())
                return;
            if (gun.RemainingAmmoInClip < System.Math.Min(gun.ClipSize, gun.TotalAmmo))
                _actionQueue.Add(eOfficerActionType.Reload);
        }

        /// <summary>
        /// With the active gun empty, the officer draws the sidearm, which never runs dry.
        /// </summary>
        public void OnOutOfAmmo()
        {
            if (_weapons.StoredAtSide.WeaponType == eWeaponType.IMC_PlasmaPistol &&
                !_actionQueue.Contains(eOfficerActionType.SwapActiveWeaponWithWeaponAtSide) && !_actionQueue.IsFull())
                _actionQueue.Add(eOfficerActionType.SwapActiveWeaponWithWeaponAtSide);
        }

        public void AimBlindly()
        {
            _aiming.AimBlindly();
        }

        #endregion

        #region State queries

        public bool IsAiming()
        {
            return _aiming.IsAiming;
        }

        public bool IsHoldingAim()
        {
            return _aiming.IsHoldingAim;
        }

        public bool IsAimingBlindly()
        {
            return _aiming.IsAimingBlindly;
        }

        public bool IsReloading()
        {
            return _weapons.Active is GunBase && ((GunBase)_weapons.Active).IsReloading;
        }

        public bool IsSprinting()
        {
            return _locomotion.IsSprinting;
        }

        #endregion

        #region Hits, restart, respawn

        /// <summary>
        /// Being hurt ends the score multiplier.
        /// </summary>
        public override void OnHit(IBaseEntityInterface attacker, eDamageType damageType, int damage)
        {
            if (IsAlive)
                _score.ResetMultiplier();
            base.OnHit(attacker, damageType, damage);
        }

        /// <summary>
        /// Starts again where SaveBeacon.OnPlayerRestart put the officer, with the starting
        /// weapons and no score.
        /// </summary>
        public override void OnPlayerRestart()
        {
            Yaw = GlobalAccess.TheGameSaveData.OfficerYaw;
            SetStartingPosition(GlobalAccess.TheGameSaveData.OfficerPosition);
            base.OnPlayerRestart();
            CameraYaw = GlobalAccess.TheGameSaveData.CameraYaw;
            ResetControls();
            _weapons.OnPlayerRestart();
            _score.Reset();
        }

        /// <summary>
        /// Back where the save data last put the officer, with the weapons and score it had then.
        /// </summary>
        public override void OnPlayerRespawn()
        {
            _saveData.Position = GlobalAccess.TheGameSaveData.OfficerPosition;
            _saveData.Yaw = GlobalAccess.TheGameSaveData.OfficerYaw;
            _saveData.IsAlive = true;
            base.OnPlayerRespawn();
            CameraYaw = GlobalAccess.TheGameSaveData.CameraYaw;
            ResetControls();
            _weapons.OnPlayerRespawn();
            _score.Points = GlobalAccess.TheGameSaveData.Score;
            _score.ResetMultiplier();
        }

        public override void OnSaveBeaconPlaced()
        {
            base.OnSaveBeaconPlaced();
            _weapons.OnSaveBeaconPlaced();
        }

        void ResetControls()
        {
            _actionQueue.Clear();
            _aiming.Reset();
            IsCloseToWeaponPickup = false;
        }

        #endregion

        #region Camera and drawing

        public void UseAsCameraTarget(ICameraInterface camera)
        {
            var data = camera.GetData();
            if (_cameraYawWasSet)
                data.Yaw = _cameraYaw;
            _cameraYaw = data.Yaw;
            _cameraYawWasSet = false;
            _aiming.UpdateCamera(camera, _lastTimeElapsed);
        }

        /// <summary>
        /// Keeps the camera's yaw in the save data, so a respawn faces the same way.
        /// </summary>
        public void StoreCameraData()
        {
            GlobalAccess.TheGameSaveData.CameraYaw = CameraYaw;
        }

        public Vector3 GetRightHandPosition()
        {
            return GetWeaponParentPosition(RIGHT_HAND_OFFSET);
        }

        /// <summary>
        /// A point given relative to the body's centre, turned with the body.
        /// </summary>
        public Vector3 GetWeaponParentPosition(Vector3 offset)
        {
            return Position + Vector3.TransformNormal(offset, Matrix.CreateRotationY(Yaw));
        }

        public override void DrawModels()
        {
            base.DrawModels();
            if (!IsInWorld())
                return;

            var matrix = GetWeaponMatrix(_weapons.Active.ActiveOffset);
            _weapons.Active.DrawModel(ref matrix);
            matrix = GetWeaponMatrix(_weapons.StoredOnBack.HolsteredOffset);
            _weapons.StoredOnBack.DrawModel(ref matrix);
            matrix = GetWeaponMatrix(SIDE_OFFSET);
            _weapons.StoredAtSide.DrawModel(ref matrix);
            matrix = GetWeaponMatrix(_weapons.Secondary.HolsteredOffset);
            _weapons.Secondary.DrawModel(ref matrix);
        }

        public void QueueAlphaBlendedModelInstances()
        {
            var matrix = GetWeaponMatrix(_weapons.Active.ActiveOffset);
            _weapons.Active.QueueAlphaBlendedModelInstances(ref matrix);
        }

        public void QueueAdditiveModelInstances()
        {
            var matrix = GetWeaponMatrix(_weapons.Active.ActiveOffset);
            _weapons.Active.QueueAdditiveModelInstances(ref matrix);
        }

        Matrix GetWeaponMatrix(Vector3 offset)
        {
            var matrix = Matrix.CreateRotationY(Yaw);
            matrix.Translation = GetWeaponParentPosition(offset);
            return matrix;
        }

        #endregion
    }
}
