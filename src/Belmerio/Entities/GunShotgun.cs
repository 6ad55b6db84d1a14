/*
 * Defines the pump-action shotgun. Each trigger press that Use accepts spends one shell and calls
 * Fire, which launches shrapnelCount pieces and marks a pump as pending. Update then posts the
 * pump event once PUMP_DELAY has passed since the shot. The pump depends on Use having zeroed
 * _timeSinceFired before Fire runs.
 */
namespace Belmerio.Entities
{
    using Belmerio.Core;
    using Belmerio.Settings;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// Fires a spread of shrapnel per shell and pumps the next shell in after each shot.
    /// </summary>
    public class GunShotgun : GunBase
    {
        public const float PROJECTILE_SPEED = 80.0f;
        const float PUMP_DELAY = 0.3f;

        /// <summary>
        /// Fire sets this and Update clears it, so each shot posts at most one pump event.
        /// </summary>
        bool _pumpIsPending;

        static ShotgunSettings Settings { get { return SettingsSingleton.Instance.Weapon.shotgun; } }

        public override eWeaponType WeaponType { get { return eWeaponType.IMC_Shotgun; } }
        public override float RandomYawRange { get { return Settings.randomYawRange; } }
        public override float RandomPitchRange { get { return Settings.randomPitchRange; } }
        public override int ClipSize { get { return Settings.clipSize; } }
        public override int MaximumAmmo { get { return Settings.maximumAmmo; } }
        public override int StartingAmmo { get { return Settings.startingAmmo; } }
        public override float FireInterval { get { return Settings.fireInterval; } }

        protected override eModelType ModelType { get { return eModelType.Shotgun01; } }
        protected override eModelType? MuzzleFlashModelType { get { return eModelType.Shotgun01MuzzleFlash; } }
        protected override eModelType? SmokeModelType { get { return eModelType.ShotgunSmoke01; } }
        protected override eWeaponEventType FireEventType { get { return eWeaponEventType.ShotgunFire; } }
        protected override eWeaponEventType SwapToEventType { get { return eWeaponEventType.ShotgunSwapTo; } }
        protected override eWeaponEventType AimEventType { get { return eWeaponEventType.ShotgunAim; } }
        protected override eWeaponEventType LowerEventType { get { return eWeaponEventType.ShotgunLower; } }
        protected override eWeaponEventType? ReloadEventType { get { return eWeaponEventType.ShotgunReload; } }

        public override void Update(bool canBeUsed, float timeElapsed)
        {
            base.Update(canBeUsed, timeElapsed);
            // Runs after base.Update has added this frame's time. With PUMP_DELAY 0.3, the pump is
            // posted on the first frame at least 0.3 seconds after the shot.
            if (_pumpIsPending && _timeSinceFired >= PUMP_DELAY)
            {
                _pumpIsPending = false;
                // No pump follows the last shell in the clip, but the pending flag is still
                // cleared.
                if (RemainingAmmoInClip > 0)
                    PostEvent(eWeaponEventType.ShotgunPump, GetMuzzlePosition(), Vector3.Zero);
            }
        }

        public override bool WasTriggered()
        {
            return GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.RunAndGunFire) ||
                GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.RunAndGunFireBlind);
        }

        /// <summary>
        /// Each piece of shrapnel gets its own spread and a random share of the speed.
        /// </summary>
        protected override void Fire(Vector3 muzzlePosition, Vector3 direction)
        {
            var aimedDirection = GetAimDirection();
            for (int i = 0; i < Settings.shrapnelCount; i++)
            {
                // The first piece uses the already spread direction from Use, which is also the
                // one posted with the fire event. The others each get a fresh spread around the
                // unspread aim, not around the first piece.
                var shrapnelDirection = i == 0 ? direction : ApplySpread(aimedDirection, RandomYawRange, RandomPitchRange);
                // For example, randomSpeedFactor 0.25 and a random value of 0.5 give 80 × (1 −
                // 0.125) = 70.
                float speed = PROJECTILE_SPEED * (1.0f - Settings.randomSpeedFactor * MoreMathHelper.GetRandomUnitFloat());
                Launch(eDamageType.IMC_ShotgunShrapnel, muzzlePosition, shrapnelDirection, speed,
                    Settings.shrapnelDamage, Settings.projectileMass, Settings.projectileBoundingSphereRadius);
            }
            _pumpIsPending = true;
        }
    }
}
