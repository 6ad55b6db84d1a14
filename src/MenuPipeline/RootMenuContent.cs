/*
 * Top node of a menu tree, adding texture names and a glyph rectangle to sub-menu content.
 */
#region Using Statements
using Microsoft.Xna.Framework;
#endregion

namespace MenuPipeline
{
    public class RootMenuContent : SubMenuContent
    {
        public string DiffuseTexture { get; set; }
        public string NormalTexture { get; set; }
        public Vector4 GlyphRectangle { get; set; }
    }
}
