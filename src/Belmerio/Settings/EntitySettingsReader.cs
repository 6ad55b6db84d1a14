/*
 * Content pipeline reader that builds a fresh EntitySettings, ignoring any existing instance, and
 * fills only its humanoid member from the stream.
 */
using Microsoft.Xna.Framework.Content;

namespace Belmerio.Settings
{
    class EntitySettingsReader : ContentTypeReader<EntitySettings>
    {
        protected override EntitySettings Read(ContentReader input, EntitySettings existingInstance)
        {
            EntitySettings newEntitySettings = new EntitySettings();
            newEntitySettings.humanoid.Read(input);
            return newEntitySettings;
        }
    }
}
