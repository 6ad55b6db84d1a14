/*
 * Keeps its own copy of a text plus a draw position computed from an anchor point and an
 * alignment, then draws that text with shadows. Every constructor funnels into Setup, which copies
 * the text, stores the font and only then measures the copy to place it.
 */
using System.Text;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;

namespace Belmerio.GUI
{
  public class AlignedText
  {
    private Vector2 _position;
    /// <summary>
    /// The same instance is returned by GetText, so edits made through it are not re-measured until
    /// PositionAppropriatelyToSize is called again.
    /// </summary>
    private readonly StringBuilder _stringBuilder = new StringBuilder(128);
    private eFont _font;
    private Vector2[] _shadowOffsets;

    public AlignedText(StringBuilder stringBuilder, Vector2 position, eFont font, eTextAlignment textAlignment)
    {
      Setup(stringBuilder, position, font, textAlignment);
    }

    public AlignedText(StringBuilder stringBuilder, Vector2 position, eFont font, eTextAlignment textAlignment, Vector2[] shadowOffsets)
    {
      Setup(stringBuilder, position, font, textAlignment, shadowOffsets);
    }

    public AlignedText(eTextTag textTag, Vector2 position, eFont font, eTextAlignment textAlignment)
    {
      StringBuilder stringBuilder = LocalizationHelper.GetStringBuilder(textTag);
      Setup(stringBuilder, position, font, textAlignment, TextHelper.MEDIUM_SHADOW_OFFSETS);
    }

    public AlignedText(eTextTag textTag, Vector2 position, eFont font, eTextAlignment textAlignment, Vector2[] shadowOffsets)
    {
      StringBuilder stringBuilder = LocalizationHelper.GetStringBuilder(textTag);
      Setup(stringBuilder, position, font, textAlignment, shadowOffsets);
    }

    public AlignedText(Vector2 position, eFont font, eTextAlignment textAlignment)
    {
      Setup(null, position, font, textAlignment, TextHelper.MEDIUM_SHADOW_OFFSETS);
    }

    public void Setup(StringBuilder stringBuilder, Vector2 position, eFont font, eTextAlignment textAlignment)
    {
      Setup(stringBuilder, position, font, textAlignment, TextHelper.MEDIUM_SHADOW_OFFSETS);
    }

    public void Setup(StringBuilder stringBuilder, Vector2 position, eFont font, eTextAlignment textAlignment, Vector2[] shadowOffsets)
    {
      // Clearing first lets Setup reuse this buffer on repeated calls; a null text leaves it
      // empty.
      _stringBuilder.Length = 0;

      if (stringBuilder != null)
      {
        _stringBuilder.Append(stringBuilder);
      }

      _font = font;

      // Runs after the font is assigned, because the measurement reads _font.
      PositionAppropriatelyToSize(position, textAlignment);

      _shadowOffsets = shadowOffsets;
    }

    public void PositionAppropriatelyToSize(Vector2 position, eTextAlignment textAlignment)
    {
      Vector2 textSize = GlobalAccess.TheFontManager.Get(_font).MeasureString(_stringBuilder);
      _position = position + TextHelper.GetAlignmentOffset(textSize, textAlignment);
    }

    public StringBuilder GetText()
    {
      return _stringBuilder;
    }

    public void Draw(Color color)
    {
      Color shadowColor = GUIHelper.SHADOW_TEXT_COLOR;
      // Only the alpha comes from the caller's color, so the shadow fades with the text but keeps
      // its own hue.
      shadowColor.A = color.A;
      FontManager.TheTextSpriteBatch.DrawShadowedText(_stringBuilder, _font, _position, color, shadowColor, _shadowOffsets);
    }
  }
}
