/*
 * Base for on-screen boxes that stay up until the player presses the advance input, then fade out
 * and post a Continue event through DisplayBoxEvents. Subclasses supply Update and DrawGUI, call
 * UpdateLifeStageFromInput from Update each frame, and call Reset (or ResetLifeStage) before a box
 * is shown again. Each text helper scales the alpha of its text and shadow colors by
 * GUIHelper.UnitDisplayBoxOpacity, the same value GUIHelper.FadeOutDisplayBoxOpacity is called to
 * fade, so text fades together with the box.
 */
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.GUI.Frames;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Text;

namespace Belmerio.GUI.DisplayBoxes
{
	public abstract class DisplayBox
	{
		public const int BUTTON_VERTICAL_OFFSET_FROM_BASE = 52;

		protected Game _game;

		protected Texture2D _guiTexture;

		protected eFont _font;

		protected Vector2 _textPosition;

		protected Rectangle _rectangle;

		protected eLifeStage _lifeStage;

		protected float _timeUntilRemove;

		protected Color _textColor = new Color(0f, 0f, 0f, 1f);

		/// <summary>
		/// Alpha is zero, so shadows stay invisible unless a subclass sets its own shadow color.
		/// </summary>
		protected Color _shadowColor = new Color(0f, 0f, 0f, 0f);

		protected Frame _displayBoxFrame = new Frame();

		public abstract void Update(float timeElapsed);

		public abstract void DrawGUI(IGUI_LightManagerInterface guiLightManager);

		public virtual void Reset()
		{
			ResetLifeStage();
		}

		public virtual void DrawSprites(SpriteBatch spriteBatch)
		{
		}

		protected void ResetLifeStage()
		{
			_lifeStage = eLifeStage.BEING_DISPLAYED;
			// Seconds of fade after the advance press; it is reloaded when the press is seen, so
			// this value only matters if a subclass reads it earlier.
			_timeUntilRemove = 0.15f;
		}

		protected void UpdateLifeStageFromInput(float timeElapsed)
		{
			switch (_lifeStage)
			{
			// Other stages do nothing here.
			default:
				return;
			case eLifeStage.BEING_DISPLAYED:
				// Only a fresh press counts, so a button held down from an earlier screen does not
				// skip this box.
				if (GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.GoToNextDisplayBox))
				{
					_lifeStage = eLifeStage.FADING_AWAY;
					_timeUntilRemove = 0.15f;
					GUIHelper.FadeOutDisplayBoxOpacity();
				}
				break;
			case eLifeStage.FADING_AWAY:
				// Nothing here moves the stage on after posting, so Continue is posted again on
				// each later Update once the timer is at or below zero, until the box stops being
				// updated or is reset.
				_timeUntilRemove -= timeElapsed;
				if (_timeUntilRemove <= 0f)
				{
					DisplayBoxEventArgs e = new DisplayBoxEventArgs(eDisplayBoxEventType.Continue);
					DisplayBoxEvents.Post(this, e);
				}
				break;
			}
		}

		protected void DrawText(StringBuilder text)
		{
			Color c = _textColor;
			// The cast truncates: alpha 255 at opacity 0.5 gives 127.
			c.A = (byte)(_textColor.A * GUIHelper.UnitDisplayBoxOpacity);
			FontManager.TheTextSpriteBatch.DrawText(text, _font, _textPosition, c);
		}

		protected void DrawShadowedText(StringBuilder text, Vector2 position)
		{
			// This goes through the five-argument overload, so it draws in the Small font, not
			// _font.
			DrawShadowedText(text, position, _textColor, _shadowColor, TextHelper.SMALL_SHADOW_OFFSETS);
		}

		protected void DrawShadowedText(StringBuilder text, Vector2 position, Color textColor, Color shadowColor)
		{
			DrawShadowedText(text, position, textColor, shadowColor, TextHelper.SMALL_SHADOW_OFFSETS);
		}

		/// <summary>
		/// Unlike the other overloads, this one uses the box's own _font and _textPosition.
		/// </summary>
		protected void DrawShadowedText(StringBuilder text)
		{
			Color textColorWithOpacity = _textColor;
			textColorWithOpacity.A = (byte)(_textColor.A * GUIHelper.UnitDisplayBoxOpacity);
			Color shadowColorWithOpacity = _shadowColor;
			shadowColorWithOpacity.A = (byte)(_shadowColor.A * GUIHelper.UnitDisplayBoxOpacity);
			FontManager.TheTextSpriteBatch.DrawShadowedText(text, _font, _textPosition, textColorWithOpacity, shadowColorWithOpacity, TextHelper.SMALL_SHADOW_OFFSETS);
		}

		/// <summary>
		/// This overload always draws in the Small font and ignores _font; use the overload with a
		/// font argument for any other font.
		/// </summary>
		protected void DrawShadowedText(StringBuilder text, Vector2 position, Color textColor, Color shadowColor, Vector2[] shadowOffsets)
		{
			Color textColorWithOpacity = textColor;
			textColorWithOpacity.A = (byte)(GUIHelper.UnitDisplayBoxOpacity * textColor.A);
			Color shadowColorWithOpacity = shadowColor;
			shadowColorWithOpacity.A = (byte)(GUIHelper.UnitDisplayBoxOpacity * shadowColor.A);
			FontManager.TheTextSpriteBatch.DrawShadowedText(text, eFont.Small, position, textColorWithOpacity, shadowColorWithOpacity, shadowOffsets);
		}

		/// <summary>
		/// The only overload where the caller picks both the font and the shadow offsets.
		/// </summary>
		protected void DrawShadowedText(StringBuilder text, eFont font, Vector2 position, Color textColor, Color shadowColor, Vector2[] shadowOffsets)
		{
			Color textColorWithOpacity = textColor;
			textColorWithOpacity.A = (byte)(GUIHelper.UnitDisplayBoxOpacity * textColor.A);
			Color shadowColorWithOpacity = shadowColor;
			shadowColorWithOpacity.A = (byte)(GUIHelper.UnitDisplayBoxOpacity * shadowColor.A);
			FontManager.TheTextSpriteBatch.DrawShadowedText(text, font, position, textColorWithOpacity, shadowColorWithOpacity, shadowOffsets);
		}
	}
}
