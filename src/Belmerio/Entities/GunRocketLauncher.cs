/*
 * Defines the rocket launcher on top of GunBase. Its stats come from the rocket launcher settings,
 * rockets leave at a speed of 30, and a reload takes 2.5 seconds instead of the default 1.5. Like
 * the grenade launcher, it fires once per trigger press and shows a muzzle flash but no smoke.
 */
namespace Belmerio.Entities
{
    using Belmerio.Core;
    using Belmerio.Settings;
    using Microsoft.Xna.Framework;

    public class GunRocketLauncher : GunBase
    {
        public const float PROJECTILE_SPEED = 30.0f;

        static RocketLauncherSettings Settings { get { return SettingsSingleton.Instance.Weapon.rocketLauncher; } }

        public override eWeaponType WeaponType { get { return eWeaponType.IMC_RocketLauncher; } }
        public override float RandomYawRange { get { return Settings.randomYawRange; } }
        public override float RandomPitchRange { get { return Settings.randomPitchRange; } }
        public override int ClipSize { get { return Settings.clipSize; } }
        public override int MaximumAmmo { get { return Settings.maximumAmmo; } }
        public override int StartingAmmo { get { return Settings.startingAmmo; } }
        public override float FireInterval { get { return Settings.fireInterval; } }
        /// <summary>
        /// Reload posts RocketLauncherReload when this timer starts. Update refills the clip from
        /// TotalAmmo when the timer reaches zero.
        /// </summary>
        public override float ReloadDuration { get { return 2.5f; } }

        protected override eModelType ModelType { get { return eModelType.RocketLauncher01; } }
        protected override eModelType? MuzzleFlashModelType { get { return eModelType.RocketLauncher01MuzzleFlash; } }
        protected override eWeaponEventType FireEventType { get { return eWeaponEventType.RocketLauncherFire; } }
        protected override eWeaponEventType SwapToEventType { get { return eWeaponEventType.RocketLauncherSwapTo; } }
        protected override eWeaponEventType AimEventType { get { return eWeaponEventType.RocketLauncherAim; } }
        protected override eWeaponEventType LowerEventType { get { return eWeaponEventType.RocketLauncherLower; } }
        protected override eWeaponEventType? ReloadEventType { get { return eWeaponEventType.RocketLauncherReload; } }

        public override bool WasTriggered()
        {
            // A held trigger fires only the first rocket. The next one needs a release and a new
            // press once ReadyToUse is true again.
            return GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.RunAndGunFire) ||
                GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.RunAndGunFireBlind);
        }

        protected override void Fire(Vector3 muzzlePosition, Vector3 direction)
        {
            // One rocket per shot, using rocketDamage and the projectile mass and radius from the
            // settings.
            Launch(eDamageType.IMC_RocketLauncherRound, muzzlePosition, direction, PROJECTILE_SPEED,
                Settings.rocketDamage, Settings.projectileMass, Settings.projectileBoundingSphereRadius);
        }
    }
}
