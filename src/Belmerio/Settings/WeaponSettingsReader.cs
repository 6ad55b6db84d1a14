/*
 * Deserializes WeaponSettings by creating a fresh object and letting each weapon section read its
 * own slice of one stream.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace Belmerio.Settings
{
    class WeaponSettingsReader : ContentTypeReader<WeaponSettings>
    {
        /// <summary>
        /// existingInstance is ignored. The call order is the stream layout: each section consumes
        /// exactly its own fields, so changing any Read or the call order here misaligns everything
        /// after it, ending with two Singles for the crosshair timings.
        /// </summary>
        protected override WeaponSettings Read(ContentReader input, WeaponSettings existingInstance)
        {
            WeaponSettings settings = new WeaponSettings();
            settings.assaultRifle.Read(input);
            settings.grenadeLauncher.Read(input);
            settings.heldGrenade.Read(input);
            settings.heldLandMine.Read(input);
            settings.plasmaPistol.Read(input);
            settings.plasmaRifle.Read(input);
            settings.rocketLauncher.Read(input);
            settings.shotgun.Read(input);
            settings.sniperRifle.Read(input);
            settings.chainsawVambrace.Read(input);
            settings.crosshairColorTargetTime = input.ReadSingle();
            settings.crosshairColorUnTargetTime = input.ReadSingle();

            return settings;
        }
    }
}
