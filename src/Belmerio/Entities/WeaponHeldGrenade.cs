/*
 * Grenade secondary weapon whose values come from the held-grenade settings. Each use tilts the
 * aim upward and launches a grenade through the projectile manager, carrying the owner's velocity.
 */
namespace Belmerio.Entities
{
    using Belmerio.Core;
    using Belmerio.Settings;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// Hand grenades: thrown in an arc along the aim, they bounce and explode after their fuse.
    /// </summary>
    public class WeaponHeldGrenade : WeaponHeldBase
    {
        /// <summary>
        /// Speed along the tilted direction before the owner's velocity is added.
        /// </summary>
        public const float THROW_SPEED = 14.0f;
        /// <summary>
        /// The throw leaves this many degrees above the aim.
        /// </summary>
        const float THROW_ELEVATION = 20.0f;

        static HeldGrenadeSettings Settings { get { return SettingsSingleton.Instance.Weapon.heldGrenade; } }

        public override eWeaponType WeaponType { get { return eWeaponType.IMC_HeldGrenade; } }
        public override float RandomYawRange { get { return Settings.randomYawRange; } }
        public override float RandomPitchRange { get { return Settings.randomPitchRange; } }
        public override int MaximumAmmo { get { return Settings.maximumAmmo; } }
        public override int StartingAmmo { get { return Settings.startingAmmo; } }
        protected override float UseDuration { get { return OfficerCombat.THROW_GRENADE_DURATION; } }
        protected override eModelType ModelType { get { return eModelType.Grenade01; } }
        protected override eWeaponEventType UseEventType { get { return eWeaponEventType.HandGrenadeThrow; } }
        protected override eWeaponEventType SwapToEventType { get { return eWeaponEventType.HandGrenadeSwapTo; } }

        protected override void Launch(Vector3 position, Vector3 direction)
        {
            // Horizontal axis perpendicular to the aim, about which the aim is rotated upward.
            var right = Vector3.Normalize(Vector3.Cross(direction, Vector3.Up));
            // For a level aim along Forward, the axis is Forward × Up = Right, and rotating about
            // it by +20 degrees lifts the throw 20 degrees above level.
            var throwDirection = Vector3.TransformNormal(direction, Matrix.CreateFromAxisAngle(right, MathHelper.ToRadians(THROW_ELEVATION)));
            // Adding the owner's velocity makes a throw on the run carry the officer's motion.
            var velocity = throwDirection * THROW_SPEED + _owner.CurrentVelocity;
            GC_ProjectileManager.Instance.Launch(eDamageType.IMC_HandGrenade, _owner, position, velocity,
                Settings.grenadeDamage, Settings.projectileMass, Settings.projectileBoundingSphereRadius);
        }
    }
}
