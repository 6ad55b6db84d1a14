/*
 * Gives the camera a short random kick when the current officer fires a weapon or a melee impact
 * lands. Initialize subscribes the two handlers to the static weapon and kinetic-energy events, so
 * nothing shakes until it has been called. Each handled event reads a magnitude from the settings
 * singleton and stores it in _amount, which is shared by both handlers and overwritten on each
 * event. A random angle is then drawn from that magnitude and converted to radians. Gunfire writes
 * the pitch and yaw dampers of the camera data, and melee impacts write only the roll damper.
 */
using System;
using Belmerio.Core;
using Belmerio.Settings;
using Microsoft.Xna.Framework;

namespace Belmerio.Engine.Graphics
{
    /// <summary>
    /// The camera shake is responsible for shaking the camera data.
    /// </summary>
    public class CameraShake
    {
        #region Camera Shake Variables
        /// <summary>
        /// Holds the magnitude of the most recent handled event after SCALE is applied; it is never
        /// reset between events.
        /// </summary>
        public float _amount;
        #endregion
        #region Camera shake settings
        private static float SCALE = 1.0f;
        private static float PITCH_SCALE = 0.6f;
        private static float ROLL_SCALE = 1.0f;
        private static float YAW_SCALE = 0.6f;
        /// <summary>
        /// Fraction of _amount used as the lower bound for GetRandom. With _amount 4 the bounds are
        /// 2 and 4, and PITCH_SCALE 0.6 turns a draw of 3 into 1.8 before conversion.
        /// </summary>
        private static float MINIMUM_FACTOR = 0.5f;
        #endregion

        #region Initialize
        public void Initialize()
        {
            WeaponEvents.Handlers += OnWeaponEvents;
            KineticEnergyEvents.Handlers += OnKineticEnergyEvents;
        }
        #endregion

        private void OnWeaponEvents(object sender, WeaponEventArgs weaponEventArgs)
        {
            // Events raised for anyone other than the current officer never reach the switch, so
            // they cause no shake.
            if (weaponEventArgs.SentFromCurrentOfficer)
                HandleGunfire(weaponEventArgs);
        }

        private void HandleGunfire(WeaponEventArgs weaponEventArgs)
        {
            // Unlisted weapon event types return before _amount or the camera is touched.
            switch (weaponEventArgs.Type)
            {
                case eWeaponEventType.AssaultRifleFire:
                    _amount = SettingsSingleton.Instance.Weapon.assaultRifle.cameraShakeFromFiring;
                    break;
                case eWeaponEventType.GrenadeLauncherFire:
                    _amount = SettingsSingleton.Instance.Weapon.grenadeLauncher.cameraShakeFromFiring;
                    break;
                case eWeaponEventType.PlasmaPistolFireAlphaPower:
                    _amount = SettingsSingleton.Instance.Weapon.plasmaPistol.cameraShakeFromFiringAlpha;
                    break;
                case eWeaponEventType.PlasmaPistolFireBetaPower:
                    _amount = SettingsSingleton.Instance.Weapon.plasmaPistol.cameraShakeFromFiringBeta;
                    break;
                case eWeaponEventType.PlasmaPistolFireOmegaPower:
                    _amount = SettingsSingleton.Instance.Weapon.plasmaPistol.cameraShakeFromFiringOmega;
                    break;
                case eWeaponEventType.PlasmaRifleFire:
                    _amount = SettingsSingleton.Instance.Weapon.plasmaRifle.cameraShakeFromFiring;
                    break;
                case eWeaponEventType.ShotgunFire:
                    _amount = SettingsSingleton.Instance.Weapon.shotgun.cameraShakeFromFiring;
                    break;
                case eWeaponEventType.SniperRifleFire:
                    _amount = SettingsSingleton.Instance.Weapon.sniperRifle.cameraShakeFromFiring;
                    break;
                default:
                    return;
            }
            _amount *= SCALE;

            // MathHelper.ToRadians takes degrees, so the settings magnitudes are read as degrees.
            float thePitch = MathHelper.ToRadians(MoreMathHelper.GetRandom(_amount*MINIMUM_FACTOR, _amount) * PITCH_SCALE);
            // Assigning CurrentValue replaces any shake already held by the damper rather than
            // adding to it.
            GlobalAccess.TheCamera.GetData().ShakePitchDamper.CurrentValue = thePitch;

            // Yaw is negated, so for equal draws it has the opposite sign to pitch.
            float theYaw = -MathHelper.ToRadians(MoreMathHelper.GetRandom(_amount * MINIMUM_FACTOR, _amount) * YAW_SCALE);
            GlobalAccess.TheCamera.GetData().ShakeYawDamper.CurrentValue = theYaw;
        }

        private void OnKineticEnergyEvents(object sender, KineticEnergyEventArgs kineticEnergyEventArgs)
        {
            // Only the two melee impact types shake the camera; every other kinetic-energy event
            // returns early.
            switch (kineticEnergyEventArgs.Type)
            {
                case eKineticEnergyEventType.ImpactFromUrchinMelee:
                    _amount = SettingsSingleton.Instance.Gameplay.CameraShakeFromSmallMelee;
                    break;
                case eKineticEnergyEventType.ImpactFromEchinodMelee:
                    _amount = SettingsSingleton.Instance.Gameplay.CameraShakeFromMediumMelee;
                    break;
                default:
                    return;
            }
            _amount *= SCALE;

            // When melee happens, only shake roll (pitch and yaw shake would make it hard to aim accurately for next attack).
            // So we don't touch yaw and pitch values: they remain constant while meleeing.
            float theRoll = MathHelper.ToRadians(MoreMathHelper.GetRandom(_amount * MINIMUM_FACTOR, _amount) * ROLL_SCALE);
            GlobalAccess.TheCamera.GetData().ShakeRollDamper.CurrentValue = theRoll;
        }
    }
}
