/*
 * Holds the behaviour shared by every officer gun; subclasses supply only stats, models, event
 * types and how one shot launches its projectiles. Each frame Update counts down the fire interval
 * and any reload. When WasTriggered reports the trigger, Use spends a round, spreads the aim,
 * calls the subclass Fire, posts the fire event and tells the HUD element. TotalAmmo always
 * includes the rounds in the clip, so firing decrements both and a reload refills the clip from
 * TotalAmmo without subtracting anything. Setup must give the gun its owner before anything reads
 * a position, aim or yaw.
 */
namespace Belmerio.Entities
{
    using Belmerio.Core;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// A gun held by an officer: a clip taken from its total ammo, a reload, a fire interval and
    /// projectiles launched with a random spread. It posts the WeaponEvents that sounds, force
    /// feedback and visual effects listen for, and passes drawing and firing on to its HUD element.
    /// </summary>
    public abstract class GunBase : IWeaponInterface, IGunInterface
    {
        /// <summary>
        /// Seconds after a shot during which the muzzle flash and the smoke models are queued,
        /// measured by _timeSinceFired.
        /// </summary>
        const float MUZZLE_FLASH_DURATION = 0.05f;
        const float SMOKE_DURATION = 0.4f;
        static readonly Vector3 ACTIVE_OFFSET = new Vector3(0.25f, 0.35f, -0.45f);
        static readonly Vector3 HOLSTERED_OFFSET = new Vector3(0.0f, 0.5f, 0.2f);
        static readonly Vector3 MUZZLE_OFFSET = new Vector3(0.25f, 0.4f, -0.9f);

        protected IOfficerInterface _owner;
        protected IHudWeaponInterface _hudElement;
        /// <summary>
        /// Every PostEvent call reuses this one args object, refilling it before each post instead
        /// of allocating new args.
        /// </summary>
        protected readonly WeaponEventArgs _weaponEventArgs = new WeaponEventArgs();
        /// <summary>
        /// One instance is shared by the gun, flash and smoke drawing. Each draw method writes the
        /// world transform into it just before drawing or queueing.
        /// </summary>
        readonly CountedArray<ModelInstance> _modelInstances = new CountedArray<ModelInstance>(1);

        protected float _timeUntilReady;
        protected float _reloadTimeRemaining;
        /// <summary>
        /// Starts at float.MaxValue so that no flash or smoke shows before the first shot. Adding
        /// frame times to that value leaves it at the maximum.
        /// </summary>
        protected float _timeSinceFired = float.MaxValue;

        protected GunBase()
        {
            _modelInstances.PlaceAtEnd(new ModelInstance(Matrix.Identity));
        }

        #region Per gun

        public abstract eWeaponType WeaponType { get; }
        public abstract float RandomYawRange { get; }
        public abstract float RandomPitchRange { get; }
        public abstract int ClipSize { get; }
        public abstract int MaximumAmmo { get; }
        public abstract int StartingAmmo { get; }
        public abstract float FireInterval { get; }

        protected abstract eModelType ModelType { get; }
        protected abstract eWeaponEventType FireEventType { get; }
        protected abstract eWeaponEventType SwapToEventType { get; }
        protected abstract eWeaponEventType AimEventType { get; }
        protected abstract eWeaponEventType LowerEventType { get; }

        /// <summary>
        /// Null for a gun that never reloads.
        /// </summary>
        protected virtual eWeaponEventType? ReloadEventType { get { return null; } }

        protected virtual eModelType? MuzzleFlashModelType { get { return null; } }

        protected virtual eModelType? SmokeModelType { get { return null; } }

        public virtual float ReloadDuration { get { return 1.5f; } }

        /// <summary>
        /// Launches the projectiles of one shot along the aimed direction.
        /// </summary>
        protected abstract void Fire(Vector3 muzzlePosition, Vector3 direction);

        #endregion

        #region IWeaponInterface

        public virtual bool IsAGun
        {
            get { return true; }
        }

        public bool ReadyToUse
        {
            // False during the fire interval and while a reload runs. This blocks Use and also
            // blocks the plasma pistol's charging.
            get { return _timeUntilReady <= 0 && !IsReloading; }
        }

        public IHudWeaponInterface HudElement
        {
            set { _hudElement = value; }
        }

        public virtual float AimedFieldOfView
        {
            get { return 55.0f; }
        }

        public Vector3 ActiveOffset
        {
            get { return ACTIVE_OFFSET; }
        }

        public Vector3 HolsteredOffset
        {
            get { return HOLSTERED_OFFSET; }
        }

        /// <summary>
        /// The clip and the spare ammo together.
        /// </summary>
        public int TotalAmmo { get; set; }

        public int RemainingAmmoInClip { get; set; }

        public bool IsReloading
        {
            get { return _reloadTimeRemaining > 0; }
        }

        public virtual bool IsZoomedIn
        {
            get { return false; }
        }

        public void Setup(IOfficerInterface owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Gives the gun this much ammo in all and fills the clip from it.
        /// </summary>
        public void SetAmmo(int totalAmmo)
        {
            TotalAmmo = totalAmmo;
            // For example, ClipSize 30 with totalAmmo 20 gives a clip of 20. The timers are
            // cleared too, which drops any reload in progress.
            RemainingAmmoInClip = System.Math.Min(ClipSize, totalAmmo);
            ResetTimers();
        }

        /// <summary>
        /// Adds ammo up to MaximumAmmo and returns how much was taken.
        /// </summary>
        public int AddAmmo(int amount)
        {
            // For example, MaximumAmmo 300, TotalAmmo 290 and amount 50 take 10. If TotalAmmo is
            // already above the maximum, the difference is negative and is clamped to zero.
            int taken = System.Math.Min(amount, MaximumAmmo - TotalAmmo);
            if (taken < 0)
                taken = 0;
            TotalAmmo += taken;
            // A gun with no reload event can never refill its clip by reloading, so picked-up ammo
            // goes straight into the clip.
            if (ReloadEventType == null)
                RemainingAmmoInClip = System.Math.Min(ClipSize, TotalAmmo);
            return taken;
        }

        public virtual void OnPlayerRestart()
        {
            ResetTimers();
        }

        public virtual void OnPlayerRespawn()
        {
            ResetTimers();
        }

        public virtual void OnSaveBeaconPlaced()
        {
        }

        public virtual void Update(bool canBeUsed, float timeElapsed)
        {
            MoreMathHelper.CountDownToZero(ref _timeUntilReady, timeElapsed);
            // _timeSinceFired keeps growing and only drives the flash, smoke and shotgun pump
            // timings.
            _timeSinceFired += timeElapsed;

            if (IsReloading)
            {
                _reloadTimeRemaining -= timeElapsed;
                if (_reloadTimeRemaining <= 0)
                {
                    _reloadTimeRemaining = 0;
                    // A finished reload fills the clip from TotalAmmo, which already counts the
                    // clip, so nothing is subtracted. For example, a 30-round clip with 15 total
                    // left after emptying it gives a clip of 15.
                    RemainingAmmoInClip = System.Math.Min(ClipSize, TotalAmmo);
                }
            }

            if (_hudElement != null)
                _hudElement.Update(timeElapsed);
        }

        /// <summary>
        /// Guns fire for as long as the trigger is held.
        /// </summary>
        public virtual bool WasTriggered()
        {
            return GlobalAccess.TheInputManager.GetPressedDownState(eInput.RunAndGunFire) ||
                GlobalAccess.TheInputManager.GetPressedDownState(eInput.RunAndGunFireBlind);
        }

        /// <summary>
        /// Fires one shot from the clip; an empty clip starts a reload, or tells the owner it is
        /// out of ammo.
        /// </summary>
        public virtual void Use()
        {
            if (!ReadyToUse)
                return;

            // An empty clip never fires; the owner decides what happens next. OnReload is called
            // while spare rounds remain, and OnOutOfAmmo when TotalAmmo is zero.
            if (RemainingAmmoInClip <= 0)
            {
                if (TotalAmmo > 0)
                    _owner.OnReload();
                else
                    _owner.OnOutOfAmmo();
                return;
            }

            RemainingAmmoInClip--;
            TotalAmmo--;
            // Restarting the cooldown blocks further shots for FireInterval. Zeroing
            // _timeSinceFired opens the flash and smoke windows.
            _timeUntilReady = FireInterval;
            _timeSinceFired = 0;

            var muzzlePosition = GetMuzzlePosition();
            // The same spread direction goes to Fire and to the fire event, so listeners get the
            // actual direction of the shot.
            var direction = ApplySpread(GetAimDirection(), RandomYawRange, RandomPitchRange);
            Fire(muzzlePosition, direction);
            PostEvent(FireEventType, muzzlePosition, direction);

            if (_hudElement != null)
                _hudElement.Fire();
        }

        /// <summary>
        /// Starts a reload when the clip can take more; returns whether it started.
        /// </summary>
        public bool Reload()
        {
            if (IsReloading || ReloadEventType == null)
                return false;
            // There is nothing to reload when the clip already holds all the ammo left. For
            // example, clip 15 and total 15 with ClipSize 30 compares 15 against min(30, 15) = 15
            // and returns false.
            if (RemainingAmmoInClip >= System.Math.Min(ClipSize, TotalAmmo))
                return false;

            _reloadTimeRemaining = ReloadDuration;
            // The event is posted at the muzzle with zero velocity. Update refills the clip later,
            // when the timer runs out.
            PostEvent(ReloadEventType.Value, GetMuzzlePosition(), Vector3.Zero);
            return true;
        }

        public void OnSwapTo()
        {
            PostEvent(SwapToEventType, _owner.Position, Vector3.Zero);
        }

        public void OnAim()
        {
            PostEvent(AimEventType, _owner.Position, Vector3.Zero);
        }

        public void OnLower()
        {
            PostEvent(LowerEventType, _owner.Position, Vector3.Zero);
        }

        /// <summary>
        /// A reload is dropped when the gun is put away.
        /// </summary>
        public void CancelReload()
        {
            _reloadTimeRemaining = 0;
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

        public void DrawModel(ref Matrix worldMatrix)
        {
            _modelInstances.Contents[0].WorldTransform = worldMatrix;
            GlobalAccess.TheInstancingHelper.DrawModels(ModelType, _modelInstances);
        }

        public void QueueAlphaBlendedModelInstances(ref Matrix worldMatrix)
        {
            // Smoke is queued for the first 0.4 seconds after a shot, and only by guns that name a
            // smoke model.
            if (SmokeModelType != null && _timeSinceFired < SMOKE_DURATION)
            {
                _modelInstances.Contents[0].WorldTransform = worldMatrix;
                GlobalAccess.TheInstancingHelper.QueueModels(SmokeModelType.Value, _modelInstances);
            }
        }

        public void QueueAdditiveModelInstances(ref Matrix worldMatrix)
        {
            // The flash window is 0.05 seconds, and guns without a flash model skip it.
            if (MuzzleFlashModelType != null && _timeSinceFired < MUZZLE_FLASH_DURATION)
            {
                _modelInstances.Contents[0].WorldTransform = worldMatrix;
                GlobalAccess.TheInstancingHelper.QueueModels(MuzzleFlashModelType.Value, _modelInstances);
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Shared by SetAmmo, restart and respawn. The gun becomes ready at once, any reload is
        /// dropped, and flash and smoke are hidden.
        /// </summary>
        protected void ResetTimers()
        {
            _timeUntilReady = 0;
            _reloadTimeRemaining = 0;
            _timeSinceFired = float.MaxValue;
        }

        protected Vector3 GetMuzzlePosition()
        {
            return _owner.GetWeaponParentPosition(MUZZLE_OFFSET);
        }

        protected Vector3 GetAimDirection()
        {
            // Aims from the muzzle to the Officer's AimPoint and returns a unit vector. The owner
            // must therefore be an Officer.
            return Vector3.Normalize(((Officer)_owner).AimPoint - GetMuzzlePosition());
        }

        /// <summary>
        /// Turns the direction by a random yaw and pitch within the ranges, given in degrees.
        /// </summary>
        protected static Vector3 ApplySpread(Vector3 direction, float yawRange, float pitchRange)
        {
            // Half of each range is used, so the range is the full width of the cone. For example,
            // a yaw range of 4 degrees with a random value of -0.5 gives a turn of -1 degree.
            float yaw = MathHelper.ToRadians(yawRange * 0.5f * MoreMathHelper.GetRandomSignedUnitFloat());
            float pitch = MathHelper.ToRadians(pitchRange * 0.5f * MoreMathHelper.GetRandomSignedUnitFloat());
            // The pitch axis is horizontal and at right angles to the shot, so pitch tilts the
            // shot up or down. Yaw turns it about world up first.
            var right = Vector3.Normalize(Vector3.Cross(direction, Vector3.Up));
            var rotation = Matrix.CreateFromAxisAngle(Vector3.Up, yaw) * Matrix.CreateFromAxisAngle(right, pitch);
            return Vector3.Normalize(Vector3.TransformNormal(direction, rotation));
        }

        protected void PostEvent(eWeaponEventType type, Vector3 position, Vector3 velocity)
        {
            // The owner is also cast to Officer here, to report whether it is the current officer.
            // The owner's yaw is sent as well.
            _weaponEventArgs.Setup(type, position, velocity, _owner.Yaw, ((Officer)_owner).IsCurrentOfficer);
            WeaponEvents.Post(this, _weaponEventArgs);
        }

        /// <summary>
        /// Launches one projectile with the gun's settings.
        /// </summary>
        protected void Launch(eDamageType projectileType, Vector3 position, Vector3 direction, float speed, int damage, float mass, float radius)
        {
            // Velocity is direction times speed, so a unit direction gives exactly that speed. The
            // owner is passed on with the projectile.
            GC_ProjectileManager.Instance.Launch(projectileType, _owner, position, direction * speed, damage, mass, radius);
        }

        #endregion
    }
}
