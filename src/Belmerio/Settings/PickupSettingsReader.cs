/*
 * Deserializes PickupSettings from content. A fresh object is built and its ten dictionaries are
 * read one by one through ReadObject, so the stream must contain them in exactly this order.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace Belmerio.Settings
{
    class PickupSettingsReader : ContentTypeReader<PickupSettings>
    {
        /// <summary>
        /// existingInstance is ignored, and each load returns a new object, so references to an
        /// earlier PickupSettings keep their old tables. Within each pair, the Amounts map comes
        /// before the Types map.
        /// </summary>
        protected override PickupSettings Read(ContentReader input, PickupSettings existingInstance)
        {
            PickupSettings pickupSettings = new PickupSettings();
            pickupSettings.UrchinAmounts = input.ReadObject <Dictionary<int, int>>();
            pickupSettings.UrchinTypes = input.ReadObject<Dictionary<string, int>>();
            
            pickupSettings.AlphaUrchinAmounts = input.ReadObject<Dictionary<int, int>>();
            pickupSettings.AlphaUrchinTypes = input.ReadObject<Dictionary<string, int>>();

            pickupSettings.EchinodAmounts = input.ReadObject<Dictionary<int, int>>();
            pickupSettings.EchinodTypes = input.ReadObject<Dictionary<string, int>>();

            pickupSettings.AlphaEchinodAmounts = input.ReadObject<Dictionary<int, int>>();
            pickupSettings.AlphaEchinodTypes = input.ReadObject<Dictionary<string, int>>();

            pickupSettings.DestroyedNestAmounts = input.ReadObject<Dictionary<int, int>>();
            pickupSettings.DestroyedNestTypes = input.ReadObject<Dictionary<string, int>>();

            return pickupSettings;
        }
    }
}
