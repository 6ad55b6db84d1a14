/*
 * Defines the plasma rifle, an automatic gun that keeps the base held-trigger WasTriggered and
 * reads all its stats from the plasma rifle settings. Because ClipSize equals maximumAmmo, SetAmmo
 * and AddAmmo put all its ammo in the clip. With no reload event, Reload always returns false.
 */
namespace Belmerio.Entities
{
    using Belmerio.Core;
    using Belmerio.Settings;
    using Microsoft.Xna.Framework;

    public class GunPlasmaRifle : GunBase
    {
        public const float PROJECTILE_SPEED = 50.0f;

        /// <summary>
        /// Read fresh on every access, like the other guns' settings.
        /// </summary>
        static PlasmaRifleSettings Settings { get { return SettingsSingleton.Instance.Weapon.plasmaRifle; } }

        public override eWeaponType WeaponType { get { return eWeaponType.IMC_PlasmaRifle; } }
        public override float RandomYawRange { get { return Settings.randomYawRange; } }
        public override float RandomPitchRange { get { return Settings.randomPitchRange; } }
        /// <summary>
        /// The plasma rifle fires straight from its cell and never reloads.
        /// </summary>
        public override int ClipSize { get { return Settings.maximumAmmo; } }
        public override int MaximumAmmo { get { return Settings.maximumAmmo; } }
        public override int StartingAmmo { get { return Settings.startingAmmo; } }
        public override float FireInterval { get { return Settings.fireInterval; } }

        protected override eModelType ModelType { get { return eModelType.PlasmaRifle01; } }
        protected override eModelType? MuzzleFlashModelType { get { return eModelType.PlasmaRifle01MuzzleFlash; } }
        protected override eModelType? SmokeModelType { get { return eModelType.PlasmaRifleSmoke01; } }
        protected override eWeaponEventType FireEventType { get { return eWeaponEventType.PlasmaRifleFire; } }
        protected override eWeaponEventType SwapToEventType { get { return eWeaponEventType.PlasmaRifleSwapTo; } }
        protected override eWeaponEventType AimEventType { get { return eWeaponEventType.PlasmaRifleAim; } }
        protected override eWeaponEventType LowerEventType { get { return eWeaponEventType.PlasmaRifleLower; } }

        protected override void Fire(Vector3 muzzlePosition, Vector3 direction)
        {
            // One bolt per shot at speed 50. shotDamage, mass and radius are read from the
            // settings at the moment of firing.
            Launch(eDamageType.IMC_PlasmaRifleBolt, muzzlePosition, direction, PROJECTILE_SPEED,
                Settings.shotDamage, Settings.projectileMass, Settings.projectileBoundingSphereRadius);
        }
    }
}
