/*
 * Defines the grenade launcher on top of GunBase. Its stats come from the grenade launcher
 * settings, with a fixed 2 second reload and a slow launch speed of 25. Unlike the automatic guns
 * it fires once per trigger press. It names a muzzle flash model but no smoke, so only the flash
 * is drawn after a shot.
 */
namespace Belmerio.Entities
{
    using Belmerio.Core;
    using Belmerio.Settings;
    using Microsoft.Xna.Framework;

    public class GunGrenadeLauncher : GunBase
    {
        public const float PROJECTILE_SPEED = 25.0f;

        static GrenadeLauncherSettings Settings { get { return SettingsSingleton.Instance.Weapon.grenadeLauncher; } }

        public override eWeaponType WeaponType { get { return eWeaponType.IMC_GrenadeLauncher; } }
        public override float RandomYawRange { get { return Settings.randomYawRange; } }
        public override float RandomPitchRange { get { return Settings.randomPitchRange; } }
        public override int ClipSize { get { return Settings.clipSize; } }
        public override int MaximumAmmo { get { return Settings.maximumAmmo; } }
        public override int StartingAmmo { get { return Settings.startingAmmo; } }
        public override float FireInterval { get { return Settings.fireInterval; } }
        /// <summary>
        /// Overrides the 1.5 second default. Reload starts this timer, and Update refills the clip
        /// when it ends.
        /// </summary>
        public override float ReloadDuration { get { return 2.0f; } }

        protected override eModelType ModelType { get { return eModelType.GrenadeLauncher01; } }
        protected override eModelType? MuzzleFlashModelType { get { return eModelType.GrenadeLauncher01MuzzleFlash; } }
        protected override eWeaponEventType FireEventType { get { return eWeaponEventType.GrenadeLauncherFire; } }
        protected override eWeaponEventType SwapToEventType { get { return eWeaponEventType.GrenadeLauncherSwapTo; } }
        protected override eWeaponEventType AimEventType { get { return eWeaponEventType.GrenadeLauncherAim; } }
        protected override eWeaponEventType LowerEventType { get { return eWeaponEventType.GrenadeLauncherLower; } }
        protected override eWeaponEventType? ReloadEventType { get { return eWeaponEventType.GrenadeLauncherReload; } }

        public override bool WasTriggered()
        {
            // Edge-triggered: the trigger must be released and pressed again for the next grenade,
            // even after FireInterval has passed.
            return GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.RunAndGunFire) ||
                GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.RunAndGunFireBlind);
        }

        protected override void Fire(Vector3 muzzlePosition, Vector3 direction)
        {
            // One round per shot, using grenadeDamage and the projectile mass and radius from the
            // settings.
            Launch(eDamageType.IMC_GrenadeLauncherRound, muzzlePosition, direction, PROJECTILE_SPEED,
                Settings.grenadeDamage, Settings.projectileMass, Settings.projectileBoundingSphereRadius);
        }
    }
}
