/*
 * Pairs a source rectangle inside a texture with a destination rectangle on screen, and draws that
 * part of the texture stretched to fit the destination through a SpriteBatch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio
{
    public struct RegionedSprite
    {
        public Rectangle textureRegion;
        public Rectangle screenRegion;
        public Texture2D texture;

        public RegionedSprite(Rectangle textureRegion, Rectangle screenRegion, Texture2D texture)
        {
            this.textureRegion = textureRegion;
            this.screenRegion = screenRegion;
            this.texture = texture;
        }

        /// <summary>
        /// Leaves the texture null, so it must be assigned before either Draw overload is used.
        /// </summary>
        public RegionedSprite(Rectangle textureRegion, Rectangle screenRegion)
        {
            this.textureRegion = textureRegion;
            this.screenRegion = screenRegion;
            this.texture = null;
        }

        public void Draw(SpriteBatch spriteBatch, Color colorWithOpacity)
        {
            spriteBatch.Draw(
                texture,
                screenRegion,
                textureRegion,
                colorWithOpacity);

        }

        /// <summary>
        /// Rotation and layer depth are fixed at 0 and no flip is applied; only the origin varies
        /// from the simpler overload.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Color colorWithOpacity, Vector2 origin)
        {
            spriteBatch.Draw(
                texture,
                screenRegion,
                textureRegion,
                colorWithOpacity,
                0,
                origin,
                SpriteEffects.None,
                0);

        }
    }
}
