/*
 * A full-width beam frame across the lower screen with narrator text centered inside it.
 * Initialize copies the content text, wraps it to the safe-frame width, then measures the wrapped
 * text to center it horizontally on the GUI width and vertically within the box. Update only runs
 * the base life-stage logic, so the box advances and fades on the player's press.
 */
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.GUI.Frames;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Text;

namespace Belmerio.GUI.DisplayBoxes
{
	public class NarrativeBox : DisplayBox
	{
		private readonly Color FRAME_COLOR = new Color(0f, 0f, 0f, 0.8f);

		private readonly Color NARRATOR_TEXT_COLOR = new Color(1f, 0.9f, 0.4f);

		private Vector2 _buttonPosition = default(Vector2);

		/// <summary>
		/// The box starts left of the screen edge at x = -100 with a width of 2000.
		/// </summary>
		private const int BOX_X = -100;

		private const int BOX_Y = 488;

		private const int BOX_WIDTH = 2000;

		private const int BOX_HEIGHT = 232;

		private StringBuilder _buttonLabel;

		public StringBuilder Text = new StringBuilder();

		public void Initialize(NarrativeBoxContent narrativeBoxContent, Game game)
		{
			// A new builder is made from the content text, and the wrap step is given this
			// builder.
			Text = new StringBuilder(narrativeBoxContent.Text);
			_game = game;
			_guiTexture = MaterialManager.MetaMaterials[(int)eSpriteMaterial.GUI_01].DiffuseMap;
			_buttonLabel = LocalizationHelper.GetStringBuilder(eTextTag.ButtonBack);
			// Dimensions and position must be set before SetupFrameAndText, which reads _rectangle
			// for the frame and the vertical centering.
			SetupDimensions();
			SetupPosition();
			SetupFrameAndText();
			SetupButtonPosition();
		}

		public override void Update(float timeElapsed)
		{
			UpdateLifeStageFromInput(timeElapsed);
		}

		public override void DrawSprites(SpriteBatch spriteBatch)
		{
			_displayBoxFrame.Draw(spriteBatch, GUIHelper.UnitDisplayBoxOpacity);
			DrawText(Text);
		}

		public override void DrawGUI(IGUI_LightManagerInterface guiLightManager)
		{
		}

		private void SetupDimensions()
		{
			_rectangle.Width = BOX_WIDTH;
			_rectangle.Height = BOX_HEIGHT;
		}

		private void SetupPosition()
		{
			_rectangle.X = BOX_X;
			_rectangle.Y = BOX_Y;
		}

		private void SetupFrameAndText()
		{
			_displayBoxFrame.Setup(eFrameType.NarrativeBoxBeam, _rectangle.X, _rectangle.Y, _rectangle.Width, _rectangle.Height, FRAME_COLOR, _guiTexture);
			_font = eFont.Labels;
			SpriteFont spriteFont = GlobalAccess.TheFontManager.Get(_font);
			// Wrapping uses the safe-frame width, not the much wider box width.
			int wrapWidth = GUIDimensions.SAFE_FRAME.Width;
			TextHelper.SLOW_WrapText(spriteFont, Text, wrapWidth);
			Vector2 textSize = spriteFont.MeasureString(Text);
			// Adding 0.5 before the cast rounds to the nearest pixel.
			int textWidth = (int)(textSize.X + 0.5f);
			int textHeight = (int)(textSize.Y + 0.5f);
			// The vertical offset uses integer division: a text height of 61 gives 488 + (232 -
			// 61) / 2 = 488 + 85 = 573.
			_textPosition = new Vector2((GUIDimensions.WIDTH - textWidth) / 2f, _rectangle.Y + (_rectangle.Height - textHeight) / 2);
			_textColor = NARRATOR_TEXT_COLOR;
		}

		private void SetupButtonPosition()
		{
			Vector2 buttonAndLabelSize = ButtonLabelHelper.GetButtonAndLabelSize(eButtonType.BButton, _buttonLabel);
			// These values right-align and bottom-align the button and label against the
			// safe-frame corner.
			_buttonPosition.X = GUIDimensions.SAFE_FRAME.X + GUIDimensions.SAFE_FRAME.Width - (int)(buttonAndLabelSize.X + 0.5f);
			_buttonPosition.Y = GUIDimensions.SAFE_FRAME.Y + GUIDimensions.SAFE_FRAME.Height - (int)buttonAndLabelSize.Y;
		}
	}
}
