/*
 * Draws a line of text with a fixed font, position and colour. The text is kept in the label's own
 * 128-capacity StringBuilder. Each Setup overload refills that buffer, position, font and colour.
 * Draw renders through the font manager's shared fast text batch in the stored colour, and
 * DrawGhosted renders in a fixed translucent grey. Setup must run before drawing, since the font
 * stays null until then.
 */
#region Using Statements
using Belmerio.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Belmerio.GUI
{
	public class Label
	{
		#region FIELDS
		//=====================================================================================
		private readonly Color GHOSTED_TEXT_COLOR = new Color(0.6f, 0.6f, 0.6f, 0.4f);
		
		//-------------------------------------------------------------------------------------
		private readonly System.Text.StringBuilder _text = new System.Text.StringBuilder(128);
		private Vector2 _textPosition = new Vector2(534, 192);
		private SpriteFont _font;
		private Color _color;
		//=====================================================================================
		#endregion
		//=====================================================================================
		public void Setup(eTextTag textTag, Vector2 textPosition, eFont font)
		{
			// Setting Length to 0 empties the buffer but keeps its capacity, so repeated Setup
			// calls reuse one builder. Append then copies the characters in, so later edits to the
			// source do not change the label.
			_text.Length = 0;
			_text.Append(LocalizationHelper.GetStringBuilder(textTag));
			_textPosition = textPosition;
			_font = GlobalAccess.TheFontManager.Get(font);
			// Sets the default label colour. The four-argument overload below overwrites it with
			// its colour argument right after this call.
			_color = GUIHelper.LABEL_COLOR;
		}
		//=====================================================================================
		public void Setup(eTextTag textTag, Vector2 textPosition, eFont font, Color color)
		{
			Setup(textTag, textPosition, font);
			_color = color;
		}
		//=====================================================================================
		public void Setup(System.Text.StringBuilder text, Vector2 textPosition, eFont font, Color color)
		{
			_text.Length = 0;
			_text.Append(text);
			_textPosition = textPosition;
			_font = GlobalAccess.TheFontManager.Get(font);
			_color = color;
		}
		//=====================================================================================
		public void Draw()
		{
			GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(_font, _text, _textPosition, _color);
		}
		//=====================================================================================
		public void DrawGhosted()
		{
			// Ignores the stored colour and always uses the ghosted grey.
			GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(_font, _text, _textPosition, GHOSTED_TEXT_COLOR);
		}
		//=====================================================================================
		public void SetColor(Color color)
		{
			// Changes only the colour; the text, font and position stay as set by Setup.
			_color = color;
		}
	}
}
