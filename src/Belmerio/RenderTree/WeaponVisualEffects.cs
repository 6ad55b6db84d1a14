/*
 * Turns weapon fire events into short-lived muzzle flash lights. OnEvents has the (sender, args)
 * shape of an event handler and passes each event on. The event type selects that weapon's flash
 * settings from the settings singleton, and a temporary light is created at the event position
 * through the visual effects manager given to the constructor.
 */
using Belmerio.Core;
using Belmerio.Settings;

namespace Belmerio.RenderTree
{
    public class WeaponVisualEffects
    {
        private readonly VisualEffectsManager _visualEffectsManager;

        public WeaponVisualEffects(VisualEffectsManager visualEffectsManager)
        {
            this._visualEffectsManager = visualEffectsManager;
        }

        public void OnEvents(object sender, WeaponEventArgs weaponEventArgs)
        {
            OnMuzzleFlashEvents(weaponEventArgs);
        }
        private void OnMuzzleFlashEvents(WeaponEventArgs weaponEventArgs)
        {
            FlashSettings flashSettings;

            // The three plasma pistol power levels share one flash setting. Any other event type
            // returns without creating a light, which also keeps flashSettings from being used
            // unassigned.
            switch (weaponEventArgs.Type)
            {
                case eWeaponEventType.AssaultRifleFire:
                    flashSettings = SettingsSingleton.Instance.Weapon.assaultRifle.muzzleFlash;
                    break;
                case eWeaponEventType.GrenadeLauncherFire:
                    flashSettings = SettingsSingleton.Instance.Weapon.grenadeLauncher.muzzleFlash;
                    break;
                case eWeaponEventType.PlasmaPistolFireAlphaPower:
                    flashSettings = SettingsSingleton.Instance.Weapon.plasmaPistol.muzzleFlash;
                    break;
                case eWeaponEventType.PlasmaPistolFireBetaPower:
                    flashSettings = SettingsSingleton.Instance.Weapon.plasmaPistol.muzzleFlash;
                    break;
                case eWeaponEventType.PlasmaPistolFireOmegaPower:
                    flashSettings = SettingsSingleton.Instance.Weapon.plasmaPistol.muzzleFlash;
                    break;
                case eWeaponEventType.PlasmaRifleFire:
                    flashSettings = SettingsSingleton.Instance.Weapon.plasmaRifle.muzzleFlash;
                    break;
                case eWeaponEventType.RocketLauncherFire:
                    flashSettings = SettingsSingleton.Instance.Weapon.rocketLauncher.muzzleFlash;
                    break;
                case eWeaponEventType.ShotgunFire:
                    flashSettings = SettingsSingleton.Instance.Weapon.shotgun.muzzleFlash;
                    break;
                case eWeaponEventType.SniperRifleFire:
                    flashSettings = SettingsSingleton.Instance.Weapon.sniperRifle.muzzleFlash;
                    break;

                default:                    
                    return;

            }

            _visualEffectsManager.InstantiateTemporaryLight(weaponEventArgs.Position, flashSettings);
            
        }
    }
}
