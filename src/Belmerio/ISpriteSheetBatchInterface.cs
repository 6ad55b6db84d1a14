/*
 * Contract for a sprite-sheet batch. Begin and End calls frame the drawing of regions, rectangles,
 * positions, text and shadowed text. It extends IDisposable, so whoever creates a batch should
 * call Dispose when finished with it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Text;

namespace Belmerio
{
    public interface ISpriteSheetBatchInterface : IDisposable
    {
        void Begin();
        void Draw(Rectangle destinationRectangle, Color color);
        void Draw(Vector2 position, Color color);
        /// <summary>
        /// The source rectangle is nullable, and each Draw overload has a version that takes one
        /// and a version that omits it.
        /// </summary>
        void Draw(Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color);
        void Draw(Vector2 position, Rectangle? sourceRectangle, Color color);
        void Draw(RegionedSprite regionedSprite, Color color);
        void DrawText(StringBuilder stringBuilder, eFont font, Vector2 position, Color color);
        /// <summary>
        /// The shadow is described by an array of offsets plus its own colour, separate from the
        /// text colour.
        /// </summary>
        void DrawShadowedText(StringBuilder stringBuilder, eFont font, Vector2 position, Color textColor, Color shadowColor, Vector2[] shadowOffsets);
        void End();
        /// <summary>
        /// Exposes the graphics device that the batch draws with.
        /// </summary>
        GraphicsDevice GraphicsDevice { get; }
    }
}
