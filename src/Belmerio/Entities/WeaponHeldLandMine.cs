/*
 * Defines the land-mine held weapon. Its ammo and aim-spread values come from the shared weapon
 * settings, and its Launch override turns the aim into a flat drop velocity that it hands to the
 * projectile manager with the mine's damage.
 */
namespace Belmerio.Entities
{
    using Belmerio.Core;
    using Belmerio.Settings;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// Land mines: dropped at the officer's feet, they arm after a moment and explode when a
    /// hostile comes near.
    /// </summary>
    public class WeaponHeldLandMine : WeaponHeldBase
    {
        public const float DROP_SPEED = 2.0f;
        /// <summary>
        /// HeldLandMineSettings carries no projectile mass or radius, so the mine keeps its own.
        /// </summary>
        public const float PROJECTILE_MASS = 2.0f;
        public const float PROJECTILE_RADIUS = 0.2f;

        /// <summary>
        /// Read through the singleton on each access, so changes to the settings take effect
        /// without rebuilding the weapon.
        /// </summary>
        static HeldLandMineSettings Settings { get { return SettingsSingleton.Instance.Weapon.heldLandMine; } }

        public override eWeaponType WeaponType { get { return eWeaponType.IMC_HeldLandMine; } }
        public override float RandomYawRange { get { return Settings.randomYawRange; } }
        public override float RandomPitchRange { get { return Settings.randomPitchRange; } }
        public override int MaximumAmmo { get { return Settings.maximumAmmo; } }
        public override int StartingAmmo { get { return Settings.startingAmmo; } }
        protected override float UseDuration { get { return OfficerCombat.DROP_LAND_MINE_DURATION; } }
        protected override eModelType ModelType { get { return eModelType.LandMine01; } }
        protected override eWeaponEventType UseEventType { get { return eWeaponEventType.LandMineDrop; } }
        protected override eWeaponEventType SwapToEventType { get { return eWeaponEventType.LandMineSwapTo; } }

        protected override void Launch(Vector3 position, Vector3 direction)
        {
            // Dropping the vertical part keeps the drop flat whatever the aim pitch.
            direction.Y = 0;
            // For example, direction (3,5,4) becomes (3,0,4), normalizes to (0.6,0,0.8) and scales
            // to (1.2,0,1.6). Adding an owner velocity of (1,0,0) gives (2.2,0,1.6).
            var velocity = Vector3.Normalize(direction) * DROP_SPEED + _owner.CurrentVelocity;
            GC_ProjectileManager.Instance.Launch(eDamageType.IMC_LandMine, _owner, position, velocity,
                Settings.landMineDamage, PROJECTILE_MASS, PROJECTILE_RADIUS);
        }
    }
}
