/*
 * Defines the automatic rifle. Its fire interval and projectile speed are fixed constants, and
 * every other stat is read from the assault rifle settings each time it is asked for. GunBase does
 * the clip, reload, timing and event work. Because the rifle keeps the base WasTriggered, a held
 * trigger fires again as soon as each 0.1 second interval runs out, giving about ten shots a
 * second.
 */
namespace Belmerio.Entities
{
    using Belmerio.Core;
    using Belmerio.Settings;
    using Microsoft.Xna.Framework;

    public class GunAssaultRifle : GunBase
    {
        public const float PROJECTILE_SPEED = 150.0f;
        const float FIRE_INTERVAL = 0.1f;

        /// <summary>
        /// The settings are read through the singleton on every access, so a changed setting takes
        /// effect on the next shot.
        /// </summary>
        static AssaultRifleSettings Settings { get { return SettingsSingleton.Instance.Weapon.assaultRifle; } }

        public override eWeaponType WeaponType { get { return eWeaponType.IMC_AssaultRifle; } }
        public override float RandomYawRange { get { return Settings.randomYawRange; } }
        public override float RandomPitchRange { get { return Settings.randomPitchRange; } }
        public override int ClipSize { get { return Settings.clipSize; } }
        public override int MaximumAmmo { get { return Settings.maximumAmmo; } }
        public override int StartingAmmo { get { return Settings.startingAmmo; } }
        /// <summary>
        /// AssaultRifleSettings has no fire interval, so the rifle keeps its own.
        /// </summary>
        public override float FireInterval { get { return FIRE_INTERVAL; } }

        protected override eModelType ModelType { get { return eModelType.AssaultRifle01; } }
        protected override eModelType? MuzzleFlashModelType { get { return eModelType.AssaultRifle01MuzzleFlash; } }
        protected override eModelType? SmokeModelType { get { return eModelType.AssaultRifleSmoke01; } }
        protected override eWeaponEventType FireEventType { get { return eWeaponEventType.AssaultRifleFire; } }
        protected override eWeaponEventType SwapToEventType { get { return eWeaponEventType.AssaultRifleSwapTo; } }
        protected override eWeaponEventType AimEventType { get { return eWeaponEventType.AssaultRifleAim; } }
        protected override eWeaponEventType LowerEventType { get { return eWeaponEventType.AssaultRifleLower; } }
        protected override eWeaponEventType? ReloadEventType { get { return eWeaponEventType.AssaultRifleReload; } }

        protected override void Fire(Vector3 muzzlePosition, Vector3 direction)
        {
            // One bullet per shot. GunBase.Use has already spread the direction, and Launch
            // multiplies it by 150 to give the velocity.
            Launch(eDamageType.IMC_AssaultRifleBullet, muzzlePosition, direction, PROJECTILE_SPEED,
                Settings.shotDamage, Settings.projectileMass, Settings.projectileBoundingSphereRadius);
        }
    }
}
