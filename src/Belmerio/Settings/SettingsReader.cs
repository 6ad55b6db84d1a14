/*
 * Loads the main settings asset by filling the existing singleton rather than building a new
 * object.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace Belmerio.Settings
{
    class SettingsReader : ContentTypeReader<SettingsSingleton>
    {
        /// <summary>
        /// existingInstance is ignored. Eight section readers consume the stream in a fixed order,
        /// from the run-and-gun camera through to the front end, and reordering these calls
        /// misaligns every later section. The value returned is the singleton itself.
        /// </summary>
        protected override SettingsSingleton Read(ContentReader input, SettingsSingleton existingInstance)
        {
            SettingsSingleton.Instance.runAndGunCamera.Read(input);
            SettingsSingleton.Instance.editorCamera.Read(input);
            SettingsSingleton.Instance.conversationCamera.Read(input);
            SettingsSingleton.Instance.graphics.Read(input);
            SettingsSingleton.Instance.hud.Read(input);
            SettingsSingleton.Instance.gameplay.Read(input);
            SettingsSingleton.Instance.editor.Read(input);
            SettingsSingleton.Instance.frontend.Read(input);

            return SettingsSingleton.Instance;
        }
    }
}
