/*
 * Defines the sniper rifle as a gun whose tuning values, apart from a fixed two-second reload, are
 * read from the weapon settings on every access, and whose scope narrows the aimed field of view
 * while the owner aims. Each Update lets the base gun update first, then flips the scope toggle on
 * a fresh press of the zoom input, but only when the weapon can be used. Only fresh presses of
 * either fire input trigger it, so holding fire gives one shot. Each shot launches a single bullet
 * at a fixed speed.
 */
namespace Belmerio.Entities
{
    using Belmerio.Core;
    using Belmerio.Settings;
    using Microsoft.Xna.Framework;

    public class GunSniperRifle : GunBase
    {
        /// <summary>
        /// Muzzle speed passed to Launch for every shot, whatever the settings hold.
        /// </summary>
        public const float PROJECTILE_SPEED = 400.0f;
        const float ZOOMED_FIELD_OF_VIEW = 15.0f;

        /// <summary>
        /// Starts on, so a new rifle zooms as soon as its owner aims; only Update flips it.
        /// </summary>
        bool _zoomIsEnabled = true;

        /// <summary>
        /// Read through the singleton on each access, so the tuning values always follow the
        /// current settings object.
        /// </summary>
        static SniperRifleSettings Settings { get { return SettingsSingleton.Instance.Weapon.sniperRifle; } }

        public override eWeaponType WeaponType { get { return eWeaponType.IMC_SniperRifle; } }
        public override float RandomYawRange { get { return Settings.randomYawRange; } }
        public override float RandomPitchRange { get { return Settings.randomPitchRange; } }
        public override int ClipSize { get { return Settings.clipSize; } }
        public override int MaximumAmmo { get { return Settings.maximumAmmo; } }
        public override int StartingAmmo { get { return Settings.startingAmmo; } }
        public override float FireInterval { get { return Settings.fireInterval; } }
        public override float ReloadDuration { get { return 2.0f; } }

        /// <summary>
        /// The scope is used while aiming unless the player has toggled it off.
        /// </summary>
        public override bool IsZoomedIn { get { return _zoomIsEnabled && _owner.IsAiming(); } }
        /// <summary>
        /// While zoomed, 15 degrees replaces whatever the base gun reports; aiming with the scope
        /// toggled off keeps the base value.
        /// </summary>
        public override float AimedFieldOfView { get { return IsZoomedIn ? ZOOMED_FIELD_OF_VIEW : base.AimedFieldOfView; } }

        protected override eModelType ModelType { get { return eModelType.SniperRifle01; } }
        protected override eModelType? MuzzleFlashModelType { get { return eModelType.SniperRifle01MuzzleFlash; } }
        protected override eModelType? SmokeModelType { get { return eModelType.SniperRifleSmoke01; } }
        protected override eWeaponEventType FireEventType { get { return eWeaponEventType.SniperRifleFire; } }
        protected override eWeaponEventType SwapToEventType { get { return eWeaponEventType.SniperRifleSwapTo; } }
        protected override eWeaponEventType AimEventType { get { return eWeaponEventType.SniperRifleAim; } }
        protected override eWeaponEventType LowerEventType { get { return eWeaponEventType.SniperRifleLower; } }
        protected override eWeaponEventType? ReloadEventType { get { return eWeaponEventType.SniperRifleReload; } }

        public override void Update(bool canBeUsed, float timeElapsed)
        {
            base.Update(canBeUsed, timeElapsed);
            // The toggle is checked after the base update and only when canBeUsed is true, so
            // presses made while the weapon can't be used leave the scope as it was.
            if (canBeUsed && GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.RunAndGunZoom))
                _zoomIsEnabled = !_zoomIsEnabled;
        }

        public override bool WasTriggered()
        {
            // Each shot needs the input to be released and pressed again; the aimed and the blind
            // fire inputs both count.
            return GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.RunAndGunFire) ||
                GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.RunAndGunFireBlind);
        }

        protected override void Fire(Vector3 muzzlePosition, Vector3 direction)
        {
            // Damage, mass and collision radius come from settings, while the speed is the fixed
            // constant.
            Launch(eDamageType.IMC_SniperRifleBullet, muzzlePosition, direction, PROJECTILE_SPEED,
                Settings.shotDamage, Settings.projectileMass, Settings.projectileBoundingSphereRadius);
        }
    }
}
