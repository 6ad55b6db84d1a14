/*
 * Groups the tuning of ten weapons with two crosshair colour timings. Each weapon section is
 * created eagerly, and WeaponSettingsReader fills them from one stream in declaration order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Belmerio.Core;

namespace Belmerio.Settings
{
    public class WeaponSettings
    {
        public AssaultRifleSettings assaultRifle = new AssaultRifleSettings();
        public GrenadeLauncherSettings grenadeLauncher = new GrenadeLauncherSettings();
        public HeldGrenadeSettings heldGrenade = new HeldGrenadeSettings();
        public HeldLandMineSettings heldLandMine = new HeldLandMineSettings();
        public PlasmaPistolSettings plasmaPistol = new PlasmaPistolSettings();
        public PlasmaRifleSettings plasmaRifle = new PlasmaRifleSettings();
        public RocketLauncherSettings rocketLauncher = new RocketLauncherSettings();
        public ShotgunSettings shotgun = new ShotgunSettings();
        public SniperRifleSettings sniperRifle = new SniperRifleSettings();
        public ChainsawVambraceSettings chainsawVambrace = new ChainsawVambraceSettings();
        /// <summary>
        /// The two crosshair timings are the last values read, after every weapon section.
        /// </summary>
        public float crosshairColorTargetTime;
        public float crosshairColorUnTargetTime;
    }
}
