/*
 * Holds one front-end flag, IsInPauseMenu, whose only loaded value is a single Boolean that Read
 * takes from the content stream.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace Belmerio.Settings
{
    public class FrontEndSettings
    {
        public bool IsInPauseMenu { get; set; }
        public void Read(ContentReader input)
        {
            IsInPauseMenu = input.ReadBoolean();
        }
    }
}
