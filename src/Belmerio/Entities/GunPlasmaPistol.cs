/*
 * Defines the chargeable sidearm. Update adds charge each frame while the trigger is held and the
 * gun is ready, and WasTriggered fires on release. The overriding Use picks the bolt tier from the
 * charge and stores the tier and damage in fields; it then calls Fire, which reads those fields to
 * choose mass and radius. Use never touches the clip or TotalAmmo, and with no reload event Reload
 * always returns false. Charging also drives the WeaponSounds charging flag and volume, which
 * ResetCharge turns off.
 */
namespace Belmerio.Entities
{
    using Belmerio.Core;
    using Belmerio.Engine.Audio;
    using Belmerio.Settings;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// The sidearm. It needs no ammo: holding the trigger charges it and releasing fires a bolt
    /// whose power (alpha, beta or omega) and damage grow with the charge. A charge below
    /// minimumCharge fizzles.
    /// </summary>
    public class GunPlasmaPistol : GunBase
    {
        public const float PROJECTILE_SPEED = 40.0f;
        public const float CHARGE_PER_SECOND = 30.0f;
        /// <summary>
        /// Charges below these fractions of the maximum fire alpha and beta bolts; a full charge
        /// fires an omega bolt.
        /// </summary>
        const float BETA_UNIT_CHARGE = 0.33f;
        /// <summary>
        /// Only a full charge reaches omega. Charge clamps _charge to maximumCharge, where the
        /// ratio is exactly 1.
        /// </summary>
        const float OMEGA_UNIT_CHARGE = 1.0f;

        float _charge;
        eDamageType _boltType = eDamageType.IMC_PlasmaPistolBoltAlphaPower;
        /// <summary>
        /// Use sets this immediately before Fire, which reads it together with _boltType.
        /// </summary>
        int _boltDamage;
        /// <summary>
        /// FireEventType returns this field, so it names the tier of the last shot until the next
        /// one.
        /// </summary>
        eWeaponEventType _fireEventType = eWeaponEventType.PlasmaPistolFireAlphaPower;

        static PlasmaPistolSettings Settings { get { return SettingsSingleton.Instance.Weapon.plasmaPistol; } }

        public override eWeaponType WeaponType { get { return eWeaponType.IMC_PlasmaPistol; } }
        public override float RandomYawRange { get { return Settings.randomYawRange; } }
        public override float RandomPitchRange { get { return Settings.randomPitchRange; } }
        public override int ClipSize { get { return 1; } }
        public override int MaximumAmmo { get { return 1; } }
        public override int StartingAmmo { get { return 1; } }
        public override float FireInterval { get { return Settings.fireInterval; } }

        /// <summary>
        /// 0 when empty, 1 at maximumCharge.
        /// </summary>
        public float UnitChargeAmount
        {
            get { return _charge / Settings.maximumCharge; }
        }

        protected override eModelType ModelType { get { return eModelType.PlasmaPistol01; } }
        protected override eModelType? MuzzleFlashModelType { get { return eModelType.PlasmaPistol01MuzzleFlash; } }
        protected override eModelType? SmokeModelType { get { return eModelType.PlasmaPistolSmoke01; } }
        protected override eWeaponEventType FireEventType { get { return _fireEventType; } }
        protected override eWeaponEventType SwapToEventType { get { return eWeaponEventType.PlasmaPistolSwapTo; } }
        protected override eWeaponEventType AimEventType { get { return eWeaponEventType.PlasmaPistolAim; } }
        protected override eWeaponEventType LowerEventType { get { return eWeaponEventType.PlasmaPistolLower; } }

        public override void Update(bool canBeUsed, float timeElapsed)
        {
            base.Update(canBeUsed, timeElapsed);

            bool triggerIsHeld = GlobalAccess.TheInputManager.GetPressedDownState(eInput.RunAndGunFire) ||
                GlobalAccess.TheInputManager.GetPressedDownState(eInput.RunAndGunFireBlind);
            // No charge builds during the fire interval. Holding the trigger right after a shot
            // starts charging only once the gun is ready again.
            if (canBeUsed && triggerIsHeld && ReadyToUse)
                Charge(timeElapsed);
        }

        /// <summary>
        /// The charging hum rises with the charge.
        /// </summary>
        public void Charge(float timeElapsed)
        {
            // The charge event and the sound flag are raised once, on the first frame of a charge.
            // _charge only returns to zero through ResetCharge.
            if (_charge == 0)
            {
                PostEvent(eWeaponEventType.PlasmaPistolCharge, GetMuzzlePosition(), Vector3.Zero);
                WeaponSounds.PlasmaPistolIsCharging = true;
            }
            // For example, with maximumCharge 60 a full charge takes two seconds at 30 per second,
            // and further held frames stay at 60.
            _charge = MathHelper.Min(_charge + CHARGE_PER_SECOND * timeElapsed, Settings.maximumCharge);
            WeaponSounds.UnitPlasmaPistolChargingVolume = UnitChargeAmount;
        }

        /// <summary>
        /// The bolt leaves when the trigger is let go.
        /// </summary>
        public override bool WasTriggered()
        {
            return GlobalAccess.TheInputManager.WasPressedDownThenReleased(eInput.RunAndGunFire) ||
                GlobalAccess.TheInputManager.WasPressedDownThenReleased(eInput.RunAndGunFireBlind);
        }

        public override void Use()
        {
            if (!ReadyToUse)
                return;
            // Releasing too early fizzles: the charge and its sound are cleared, and nothing is
            // fired or timed.
            if (_charge < Settings.minimumCharge)
            {
                ResetCharge();
                return;
            }

            float unitCharge = UnitChargeAmount;
            // For example, a unit charge of 0.5 is below 1 but above 0.33, so a beta bolt is
            // fired.
            if (unitCharge >= OMEGA_UNIT_CHARGE)
            {
                _boltType = eDamageType.IMC_PlasmaPistolBoltOmegaPower;
                _fireEventType = eWeaponEventType.PlasmaPistolFireOmegaPower;
            }
            else if (unitCharge >= BETA_UNIT_CHARGE)
            {
                _boltType = eDamageType.IMC_PlasmaPistolBoltBetaPower;
                _fireEventType = eWeaponEventType.PlasmaPistolFireBetaPower;
            }
            else
            {
                _boltType = eDamageType.IMC_PlasmaPistolBoltAlphaPower;
                _fireEventType = eWeaponEventType.PlasmaPistolFireAlphaPower;
            }

            _timeUntilReady = FireInterval;
            _timeSinceFired = 0;
            var muzzlePosition = GetMuzzlePosition();
            var direction = ApplySpread(GetAimDirection(), RandomYawRange, RandomPitchRange);
            // Damage scales with the charge and is truncated. For example, fullChargeDamage 100
            // gives 50 at unit charge 0.5 and 33 at 0.335.
            _boltDamage = (int)(Settings.fullChargeDamage * unitCharge);
            Fire(muzzlePosition, direction);
            PostEvent(_fireEventType, muzzlePosition, direction);
            // Cleared after the event, so the next charge starts from zero and raises the charge
            // event again.
            ResetCharge();

            if (_hudElement != null)
                _hudElement.Fire();
        }

        public void ResetCharge()
        {
            // The sound flag is only cleared when there was a charge, so resetting an idle pistol
            // leaves the flag untouched.
            if (_charge > 0)
                WeaponSounds.PlasmaPistolIsCharging = false;
            _charge = 0;
        }

        public override void OnPlayerRestart()
        {
            base.OnPlayerRestart();
            // The base reset clears only the timers, so the charge is dropped here as well.
            ResetCharge();
        }

        public override void OnPlayerRespawn()
        {
            base.OnPlayerRespawn();
            ResetCharge();
        }

        protected override void Fire(Vector3 muzzlePosition, Vector3 direction)
        {
            // Mass and radius follow the tier chosen in Use. Alpha is the default for any other
            // bolt type.
            switch (_boltType)
            {
                case eDamageType.IMC_PlasmaPistolBoltOmegaPower:
                    Launch(_boltType, muzzlePosition, direction, PROJECTILE_SPEED, _boltDamage, Settings.projectileOmegaMass, Settings.projectileOmegaBoundingSphereRadius);
                    break;
                case eDamageType.IMC_PlasmaPistolBoltBetaPower:
                    Launch(_boltType, muzzlePosition, direction, PROJECTILE_SPEED, _boltDamage, Settings.projectileBetaMass, Settings.projectileBetaBoundingSphereRadius);
                    break;
                default:
                    Launch(_boltType, muzzlePosition, direction, PROJECTILE_SPEED, _boltDamage, Settings.projectileAlphaMass, Settings.projectileAlphaBoundingSphereRadius);
                    break;
            }
        }
    }
}
