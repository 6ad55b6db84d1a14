/*
 * Base for counted secondary weapons. Subclasses supply the settings, model, events, use delay and
 * Launch, while this class owns the count, the cooldown and the HUD hookup. Setup must give an
 * owner before Use, OnSwapTo or any event runs, and the owner is cast to Officer for aim and
 * current-officer state. Use spends one, starts a cooldown of UseDuration that Update counts down,
 * launches, and posts the use event. Drawing shows one model while any remain and forwards HUD
 * drawing when a HUD element is set.
 */
namespace Belmerio.Entities
{
    using Belmerio.Core;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// A secondary weapon carried in a count (grenades, land mines): each use throws or drops one
    /// projectile.
    /// </summary>
    public abstract class WeaponHeldBase : IWeaponInterface
    {
        /// <summary>
        /// Offsets in the weapon parent's space; ACTIVE_OFFSET is also where projectiles leave
        /// from.
        /// </summary>
        static readonly Vector3 HOLSTERED_OFFSET = new Vector3(-0.2f, 0.1f, 0.0f);
        static readonly Vector3 ACTIVE_OFFSET = new Vector3(0.25f, 0.5f, -0.2f);

        protected IOfficerInterface _owner;
        protected IHudWeaponInterface _hudElement;
        protected readonly WeaponEventArgs _weaponEventArgs = new WeaponEventArgs();
        /// <summary>
        /// Holds exactly the one instance made in the constructor, so DrawModel can hand the
        /// instancing helper a collection.
        /// </summary>
        readonly CountedArray<ModelInstance> _modelInstances = new CountedArray<ModelInstance>(1);
        /// <summary>
        /// Seconds until the next use; zero or below means ready.
        /// </summary>
        float _timeUntilReady;

        protected WeaponHeldBase()
        {
            _modelInstances.PlaceAtEnd(new ModelInstance(Matrix.Identity));
        }

        public abstract eWeaponType WeaponType { get; }
        public abstract float RandomYawRange { get; }
        public abstract float RandomPitchRange { get; }
        public abstract int MaximumAmmo { get; }
        public abstract int StartingAmmo { get; }
        /// <summary>
        /// Time the officer takes over one throw or drop.
        /// </summary>
        protected abstract float UseDuration { get; }
        protected abstract eModelType ModelType { get; }
        protected abstract eWeaponEventType UseEventType { get; }
        protected abstract eWeaponEventType SwapToEventType { get; }

        /// <summary>
        /// Launches one projectile from the officer.
        /// </summary>
        protected abstract void Launch(Vector3 position, Vector3 direction);

        public bool IsAGun
        {
            get { return false; }
        }

        public bool ReadyToUse
        {
            // Needs both ammo and an expired cooldown.
            get { return TotalAmmo > 0 && _timeUntilReady <= 0; }
        }

        public IHudWeaponInterface HudElement
        {
            set { _hudElement = value; }
        }

        public float AimedFieldOfView
        {
            get { return OfficerAiming.NORMAL_FIELD_OF_VIEW; }
        }

        public Vector3 ActiveOffset
        {
            get { return ACTIVE_OFFSET; }
        }

        public Vector3 HolsteredOffset
        {
            get { return HOLSTERED_OFFSET; }
        }

        public int TotalAmmo { get; set; }

        public void Setup(IOfficerInterface owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Adds up to MaximumAmmo and returns how many were taken.
        /// </summary>
        public int AddAmmo(int amount)
        {
            // Clamped to the room left and never negative. With 3 of 5 carried, adding 4 takes 2,
            // and adding -1 takes 0; if the count is already over the maximum, nothing is taken.
            int taken = System.Math.Max(0, System.Math.Min(amount, MaximumAmmo - TotalAmmo));
            TotalAmmo += taken;
            return taken;
        }

        public void OnPlayerRestart()
        {
            // Restart and respawn both clear the cooldown but keep the count.
            _timeUntilReady = 0;
        }

        public void OnPlayerRespawn()
        {
            _timeUntilReady = 0;
        }

        public void OnSaveBeaconPlaced()
        {
        }

        public void Update(bool canBeUsed, float timeElapsed)
        {
            // The cooldown ticks every frame, whatever canBeUsed is.
            MoreMathHelper.CountDownToZero(ref _timeUntilReady, timeElapsed);
            if (_hudElement != null)
                _hudElement.Update(timeElapsed);
        }

        public bool WasTriggered()
        {
            return GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.RunAndGunUseSecondaryWeapon) ||
                GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.RunAndGunUseSecondaryWeaponBlind);
        }

        public void Use()
        {
            // Checked again here, so a direct call without ammo or during the cooldown does
            // nothing.
            if (!ReadyToUse)
                return;

            TotalAmmo--;
            // Count and cooldown change before the launch.
            _timeUntilReady = UseDuration;
            var position = _owner.GetWeaponParentPosition(ACTIVE_OFFSET);
            // The aim comes from casting the owner to Officer, so owners must be Officers.
            var direction = ((Officer)_owner).AimDirection;
            Launch(position, direction);
            PostEvent(UseEventType, position);

            if (_hudElement != null)
                _hudElement.Fire();
        }

        public void OnSwapTo()
        {
            PostEvent(SwapToEventType, _owner.Position);
        }

        public void DrawImages(SpriteBatch spriteBatch, Color color, bool ammoCounterIsVisible)
        {
            if (_hudElement != null)
                _hudElement.DrawImages(spriteBatch, color, ammoCounterIsVisible);
        }

        public void DrawText(float opacity)
        {
            if (_hudElement != null)
                _hudElement.DrawText(opacity);
        }

        /// <summary>
        /// One is drawn on the officer's belt while any are carried.
        /// </summary>
        public void DrawModel(ref Matrix worldMatrix)
        {
            // Nothing is drawn when the count is zero or below.
            if (TotalAmmo <= 0)
                return;
            // The single instance is moved to the given transform on each call.
            _modelInstances.Contents[0].WorldTransform = worldMatrix;
            GlobalAccess.TheInstancingHelper.DrawModels(ModelType, _modelInstances);
        }

        /// <summary>
        /// Held weapons have no flash or smoke.
        /// </summary>
        public void QueueAlphaBlendedModelInstances(ref Matrix worldMatrix)
        {
        }

        public void QueueAdditiveModelInstances(ref Matrix worldMatrix)
        {
        }

        void PostEvent(eWeaponEventType type, Vector3 position)
        {
            // Reuses one args object for every event, filled with the owner's velocity, yaw and
            // whether it is the current officer.
            _weaponEventArgs.Setup(type, position, _owner.CurrentVelocity, _owner.Yaw, ((Officer)_owner).IsCurrentOfficer);
            WeaponEvents.Post(this, _weaponEventArgs);
        }
    }
}
