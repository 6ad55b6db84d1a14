/*
 * Builds and draws a conversation box anchored to the bottom-left of the safe frame: a small
 * portrait frame on top, a wide text frame beneath it, the speaker's name beside the portrait, and
 * one or two button prompts. Setup, or one of its two variants, must run first; it sanitizes and
 * wraps the text and derives every rectangle from _rectangle in a fixed order. Update advances a
 * capped speaking timer, and DrawGUI uses that timer to reveal the text a few words at a time.
 * DrawSprites draws the portrait cell chosen by Speaker from the sheet chosen by Expression.
 */
using Belmerio.Core;
using Belmerio.Entities;
using Belmerio.Engine.Graphics;
using Belmerio.GUI.MenuLibrary;
using Belmerio.Settings;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Text;

namespace Belmerio.GUI.DisplayBoxes
{
	public class DialogBox : DisplayBox
	{
		public StringBuilder Text;
		public eSpeaker Speaker { get; set; }
		public eExpression Expression { get; set; }

		/// <summary>
		/// The face sheet is a grid of 4 columns by 3 rows, giving 12 cells; CalculateFaceRegions
		/// fills them and DrawFace picks one by speaker value.
		/// </summary>
		protected const int FACES_PER_ROW = 4;
		protected const int FACES_PER_COLUMN = 3;
		protected const int NUMBER_OF_FACES_PER_TEXTURE = FACES_PER_ROW * FACES_PER_COLUMN;
		protected const int BUTTON_EXTRA_HEIGHT = 37;
		protected const int FACE_WIDTH = 55;
		protected const int FACE_HEIGHT = 81;
		protected const int POSITION_OFFSET_X = 32;
		/// <summary>
		/// Seconds per character; the word-based reveal multiplies this by 4.5, so 1/75 becomes
		/// 0.06 seconds per word.
		/// </summary>
		protected const float COMMISSAR_PRINT_SPEED = 1.0f / 75.0f;
		protected const float INTERCOMM_PRINT_SPEED = 1.0f / 75.0f;
		protected const float DEFAULT_PRINT_SPEED = 1.0f / 75.0f;
		/// <summary>
		/// UpdateTimeSinceStartedToSpeak stops adding once the timer reaches this value, so the
		/// timer stays bounded however long the box is shown.
		/// </summary>
		protected const float MAX_TIME_SINCE_STARTED_TO_SPEAK = 10.0f;
		/// <summary>
		/// Source regions in the GUI_01 sheet: the 128x176 face frame source is drawn into the
		/// 64x88 screen rectangle at half size, while the text frame is drawn one to one at
		/// 1024x224.
		/// </summary>
		protected readonly Rectangle FACE_FRAME_TEXTURE_REGION = new(896, 0, 128, 176);
		protected readonly Rectangle TEXT_FRAME_TEXTURE_REGION = new(0, 288, 1024, 224);
		protected Vector2 _buttonPosition;
		protected StringBuilder _buttonLabel;
		protected eButtonType _buttonType = eButtonType.BButton;
		protected Vector2 _buyButtonPosition;
		protected StringBuilder _buyButtonLabel;
		protected eButtonType _buyButtonType = eButtonType.YButton;
		protected static readonly Color SHADOW_COLOR = new(0.0f, 0.0f, 0.0f, 0.6f);
		protected static readonly Color FRAME_COLOR = new(0.8f, 0.8f, 0.8f, 1.0f);
		protected static readonly Color COMMANDER_FRAME_COLOR = new(1.0f, 1.0f, 1.0f, 1.0f);
		protected float _timeSinceStartedToSpeak;
		protected int _totalWords = 0;
		protected Texture2D _faceTexture;
		protected Color _nameColor;
		protected eFont _dialogFont = eFont.Labels;
		protected Rectangle[] _faceRegions = new Rectangle[NUMBER_OF_FACES_PER_TEXTURE];
		/// <summary>
		/// Only the sizes are fixed here; X and Y are filled in by SetupFaceFrame and
		/// SetupTextFrame after SetupPosition has placed the box.
		/// </summary>
		protected Rectangle _faceFrameScreenRegion = new(0, 0, 64, 88);
		protected Rectangle _textFrameScreenRegion = new(0, 0, 1024, 224);
		protected StringBuilder _faceName;
		protected Vector2 _faceNamePosition;
		protected GUI_SpriteSheetBatch _frameSpriteBatch;
		protected bool _hasBuyButton;

		// Temporaries.
		private StringBuilder _temporaryText = new(256);
		/// <summary>
		/// While false, GetSpokenText reveals whole words by elapsed time instead of cutting the
		/// text at a character count.
		/// </summary>
		private static bool _splitByWordLength = false;

		#region Public functions.
		/// <summary>
		/// Zeroing the timer makes the next draw reveal the text again from its first word.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			_timeSinceStartedToSpeak = 0.0f;
		}
		
		public void Setup(DialogBoxContent dialogBoxContent, Microsoft.Xna.Framework.Game game, bool hasBuyButton)
		{
			Reset();

			Speaker = dialogBoxContent.Speaker;
			Expression = dialogBoxContent.Expression;

			// Sanitize text.
			string tempstring = dialogBoxContent.Text.Replace("\\n", "\n");
			// Escaped \n sequences from the content have just become real line breaks; tabs are
			// dropped and leading line breaks trimmed, so the first printed word starts on the top
			// line.
			tempstring = tempstring.Replace("\t", "");
			tempstring = tempstring.TrimStart('\n');

			// Words are counted on the sanitized text before wrapping; GetSpokenTextSplitByWords
			// compares its reveal count against this total.
			_totalWords = tempstring.CountWords();
			Text = new StringBuilder(tempstring);
			_game = game;
			_guiTexture = MaterialManager.MetaMaterials[(int)eSpriteMaterial.GUI_01].DiffuseMap;

			// The order matters: SetupDimensions sets the 1024x312 size that SetupPosition needs
			// to place the box 312 pixels above the safe frame's bottom, and the name, frames and
			// text positions all read _rectangle and the face frame size afterwards.
			SetupGUI_Sprites();
			SetupFonts();
			SetupTextColors();
			SetupDimensions();
			SetupPosition();
			SetupName();
			SetupFaceFrame();
			SetupFaceTexture();
			CalculateFaceRegions();
			SetupTextFrame();
			SetupDialogText();

			// Setup button(s).
			_buttonLabel = LocalizationHelper.GetStringBuilder(eTextTag.ButtonNext);
			_buttonType = eButtonType.BButton;
			// Next sits 24 pixels in from the box's left edge.
			_buttonPosition.X = _rectangle.X + 24;
			_buttonPosition.Y = _rectangle.Y + (_rectangle.Height - BUTTON_VERTICAL_OFFSET_FROM_BASE);
			// The buy button is placed at the right edge only in the trial product; with
			// buyButtonPosition left unset, DrawText also checks the product status before drawing
			// it.
			if (hasBuyButton && SettingsSingleton.Instance.gameplay.ProductStatus == eProductStatus.Trial)
			{
				_buyButtonLabel = LocalizationHelper.GetStringBuilder(eTextTag.ButtonBuyFullGame);
				Vector2 buttonSize = ButtonLabelHelper.GetButtonAndLabelSize(eButtonType.YButton, _buyButtonLabel);
				// Right-aligns the buy button: for a measured width of 150.4, (int)(150.9) gives
				// 150, so X is the box's right edge minus 174.
				_buyButtonPosition.X = _rectangle.X + _rectangle.Width - (24 + (int)(buttonSize.X + 0.5f));
				_buyButtonPosition.Y = _rectangle.Y + (_rectangle.Height - 52);
			}
			_hasBuyButton = hasBuyButton;
		}

		/// <summary>
		/// Same as Setup, but the button reads Return to Choices and keeps the left-hand position.
		/// </summary>
		public void SetupAsBackToChoices(DialogBoxContent dialogBoxContent, Microsoft.Xna.Framework.Game game, bool hasBuyButton)
		{
			Setup(dialogBoxContent, game, hasBuyButton);

			// Setup button(s).
			_buttonLabel = LocalizationHelper.GetStringBuilder(eTextTag.ButtonReturnToChoices);
		}
		
		/// <summary>
		/// Runs the full Setup, then swaps in the end-of-conversation label and moves the button to
		/// the right edge, measured and rounded the same way as the buy button.
		/// </summary>
		public void SetupAsEndOfConversation(DialogBoxContent dialogBoxContent, Microsoft.Xna.Framework.Game game, bool hasBuyButton)
		{
			Setup(dialogBoxContent, game, hasBuyButton);

			// Setup button(s).
			_buttonLabel = LocalizationHelper.GetStringBuilder(eTextTag.ButtonEndConversation);
			Vector2 buttonSize = ButtonLabelHelper.GetButtonAndLabelSize(_buttonType, _buttonLabel);
			_buttonPosition.X = _rectangle.X + _rectangle.Width - (24 + (int)(buttonSize.X + 0.5f));
			_buttonPosition.Y = _rectangle.Y + (_rectangle.Height - BUTTON_VERTICAL_OFFSET_FROM_BASE);
		}
		
		public override void Update(float timeElapsed)
		{
			// The timer only grows here, so the text reveal in DrawGUI advances only while Update
			// is called.
			UpdateLifeStageFromInput(timeElapsed);

			UpdateTimeSinceStartedToSpeak(timeElapsed);

			// Check the buy button.
			if (_hasBuyButton)
			{
				BaseMenuHandler.CheckForPressingBuyButton(this);
			}
		}
		
		public override void DrawSprites(SpriteBatch spriteBatch)
		{
			// Only the portrait goes through the caller's SpriteBatch; frames and text are drawn
			// in DrawGUI with their own batches.
			DrawFace(spriteBatch);
		}

		public override void DrawGUI(IGUI_LightManagerInterface guiLightManager)
		{
			// Frames are drawn before DrawText, so the name, dialog and button prompts land on top
			// of them.
			DrawFrames(guiLightManager);
			DrawText();
		}
		#endregion Public functions.

		#region Protected functions.
		protected virtual void SetupDimensions()
		{
			// Width comes from the text frame (1024), and the height stacks the face frame on the
			// text frame: 88 + 224 = 312.
			_rectangle.Width = _textFrameScreenRegion.Width;
			_rectangle.Height = _faceFrameScreenRegion.Height + _textFrameScreenRegion.Height;
		}

		protected virtual void SetupButtonPosition()
		{
			// Places the button 24 pixels to the right of the face frame's right edge, at the same
			// height Setup uses.
			_buttonPosition.X = _rectangle.X + 24 + _faceFrameScreenRegion.Width;
			_buttonPosition.Y = _rectangle.Y + (_rectangle.Height - BUTTON_VERTICAL_OFFSET_FROM_BASE);
		}

		protected virtual void SetupDialogText()
		{
			// Leaves 24 pixels of margin on each side of the 1024-wide frame, so text wraps at 976
			// pixels; it starts 21 pixels below the text frame's top, at Y + 88 + 21.
			int maxWidth = _textFrameScreenRegion.Width - 48;
			SpriteFont spriteFont = GlobalAccess.TheFontManager.Get(_dialogFont);
			TextHelper.SLOW_WrapText(spriteFont, Text, maxWidth);
			_textPosition = new Vector2(_rectangle.X + 24, _rectangle.Y + _faceFrameScreenRegion.Height + 21);
		}

		protected virtual void SetupGUI_Sprites()
		{
			_frameSpriteBatch = new GUI_SpriteSheetBatch(_game.GraphicsDevice, GlobalAccess.TheStewContentManager, eSpriteMaterial.GUI_01);
		}

		protected virtual void SetupFonts()
		{
			switch (Speaker)
			{
			case eSpeaker.Commissar:
				_dialogFont = eFont.Labels;
				break;
			default:
				_dialogFont = eFont.Labels;
				break;
			}
		}

		protected void UpdateTimeSinceStartedToSpeak(float timeElapsed)
		{
			// A single large step can push the timer slightly past the cap before it stops
			// growing.
			if (_timeSinceStartedToSpeak < MAX_TIME_SINCE_STARTED_TO_SPEAK)
			{
				_timeSinceStartedToSpeak += timeElapsed;
			}
		}
		
		protected void SetupTextColors()
		{
			// Name, text and shadow colors all come from the speaker, so Speaker must already be
			// set.
			_nameColor = GUIHelper.GetSpeakerNameColor(Speaker);
			_textColor = GUIHelper.GetSpeakerTextColor(Speaker);
			_shadowColor = GUIHelper.GetSpeakerShadowColor(Speaker);
		}
		
		protected void SetupPosition()
		{
			_rectangle.X = GUIDimensions.SAFE_FRAME.Left;
			// Needs _rectangle.Height from SetupDimensions; the box's bottom edge then sits on the
			// safe frame's bottom.
			_rectangle.Y = GUIDimensions.SAFE_FRAME.Bottom - _rectangle.Height;
		}
		
		protected void SetupFaceFrame()
		{
			_faceFrameScreenRegion.X = _rectangle.X;
			_faceFrameScreenRegion.Y = _rectangle.Y;
		}

		protected virtual void SetupTextFrame()
		{
			_textFrameScreenRegion.X = _rectangle.X;
			// The text frame sits directly beneath the 88-pixel face frame.
			_textFrameScreenRegion.Y = _rectangle.Y + _faceFrameScreenRegion.Height;
		}

		protected void SetupName()
		{
			_faceName = LocalizationHelper.GetStringBuilder(Speaker);
			var spriteFont = GlobalAccess.TheFontManager.Get(eFont.Labels);
			// The name starts at the face frame's right edge, and subtracting its measured height
			// lines its bottom up with the face frame's bottom.
			Vector2 nameSize = spriteFont.MeasureString(_faceName);
			_faceNamePosition.X = _rectangle.X + _faceFrameScreenRegion.Width;
			_faceNamePosition.Y = _rectangle.Y + (_faceFrameScreenRegion.Height - nameSize.Y);
		}
		
		protected void SetupFaceTexture()
		{
			// Expression picks which sheet is used and Speaker later picks the cell within it; any
			// other expression falls back to the Sadness sheet.
			switch (Expression)
			{
			case eExpression.Anger:
				_faceTexture = MaterialManager.MetaMaterials[(int)eSpriteMaterial.GUIFaces01Anger].DiffuseMap;
				break;
			case eExpression.Disgust:
				_faceTexture = MaterialManager.MetaMaterials[(int)eSpriteMaterial.GUIFaces01Disgust].DiffuseMap;
				break;
			case eExpression.Fear:
				_faceTexture = MaterialManager.MetaMaterials[(int)eSpriteMaterial.GUIFaces01Fear].DiffuseMap;
				break;
			case eExpression.Joy:
				_faceTexture = MaterialManager.MetaMaterials[(int)eSpriteMaterial.GUIFaces01Joy].DiffuseMap;
				break;
			case eExpression.Sadness:
				_faceTexture = MaterialManager.MetaMaterials[(int)eSpriteMaterial.GUIFaces01Sadness].DiffuseMap;
				break;
			case eExpression.Surprise:
				_faceTexture = MaterialManager.MetaMaterials[(int)eSpriteMaterial.GUIFaces01Surprise].DiffuseMap;
				break;
			default:
				_faceTexture = MaterialManager.MetaMaterials[(int)eSpriteMaterial.GUIFaces01Sadness].DiffuseMap;
				break;
			}
		}
		
		protected void CalculateFaceRegions()
		{
			// NOTE: Requires faces to all be the same size.
			for (int row = 0; row < FACES_PER_COLUMN; row++)
			{
				for (int column = 0; column < FACES_PER_ROW; column++)
				{
					// Cells are 55x81, start one pixel in from the sheet's top-left corner and
					// have no gaps between them; row 1, column 2 gives x 111, y 82 and index 6.
					int x = 1 + (column * FACE_WIDTH);
					int y = 1 + (row * FACE_HEIGHT);
					int faceIndex = (row * FACES_PER_ROW) + column;
					_faceRegions[faceIndex] = new Rectangle(x, y, FACE_WIDTH, FACE_HEIGHT);
				}
			}
		}

		protected void DrawFace(SpriteBatch spriteBatch)
		{
			float opacity = GUIHelper.UnitDisplayBoxOpacity;
			var origin = Vector2.Zero;
			var screenOffset = Vector2.Zero;
			// Centers the 55x81 face in the 64x88 frame using integer division plus one pixel:
			// (64-55)/2+1 = 5 and (88-81)/2+1 = 4.
			screenOffset.X = _rectangle.X + ((_faceFrameScreenRegion.Width - FACE_WIDTH) / 2) + 1;
			screenOffset.Y = _rectangle.Y + ((_faceFrameScreenRegion.Height - FACE_HEIGHT) / 2) + 1;
			Color color = new(1.0f, 1.0f, 1.0f, opacity);
			// The cell index is the speaker's integer value, which must be between 0 and 11 to
			// stay within _faceRegions.
			spriteBatch.Draw(_faceTexture, screenOffset, _faceRegions[(int)Speaker], color, 0.0f, origin, 1.0f, SpriteEffects.None, 0.01f);
		}

		protected void DrawFaceFrame()
		{
			_frameSpriteBatch.Draw(_faceFrameScreenRegion, FACE_FRAME_TEXTURE_REGION, GetFrameColor());
		}

		protected void DrawTextFrame()
		{
			_frameSpriteBatch.Draw(_textFrameScreenRegion, TEXT_FRAME_TEXTURE_REGION, GetFrameColor());
		}

		protected void DrawName()
		{
			DrawShadowedText(_faceName, eFont.Labels, _faceNamePosition, _nameColor, SHADOW_COLOR, TextHelper.MEDIUM_SHADOW_OFFSETS);
		}

		protected Color GetFrameColor()
		{
			// The commissar's frames are drawn in full white; every other speaker's frames are
			// drawn in 0.8 grey.
			if (Speaker == eSpeaker.Commissar)
			{
				return COMMANDER_FRAME_COLOR;
			}
			return FRAME_COLOR;
		}
		#endregion Protected functions.

		#region Private functions.
		private void DrawText()
		{
			// Name and spoken text share one begin/end pair, and the button prompts follow in the
			// fast text batch.
			FontManager.TheTextSpriteBatch.Begin();
			DrawName();
			FontManager.TheTextSpriteBatch.DrawShadowedText(GetSpokenText(), _dialogFont, _textPosition, _textColor, _shadowColor, TextHelper.SMALL_SHADOW_OFFSETS);
			FontManager.TheTextSpriteBatch.End();
			GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Begin();
			ButtonLabelHelper.DrawButton(_buttonType, _buttonLabel, _buttonPosition);
			if (_hasBuyButton && SettingsSingleton.Instance.gameplay.ProductStatus == eProductStatus.Trial)
			{
				ButtonLabelHelper.DrawButton(_buyButtonType, _buyButtonLabel, _buyButtonPosition);
			}
			GlobalAccess.TheFontManager.TheFastTextSpriteBatch.End();
		}
		
		private void DrawFrames(IGUI_LightManagerInterface guiLightManager)
		{
			// The frame batch takes the first three GUI lights, so guiLightManager.Lights needs at
			// least three entries.
			_frameSpriteBatch.Light1 = guiLightManager.Lights[0];
			_frameSpriteBatch.Light2 = guiLightManager.Lights[1];
			_frameSpriteBatch.Light3 = guiLightManager.Lights[2];
			_frameSpriteBatch.Begin();
			DrawFaceFrame();
			DrawTextFrame();
			_frameSpriteBatch.End();
		}

		private StringBuilder GetSpokenText()
		{
			float printSpeed;

			switch (Speaker)
			{
			case eSpeaker.Commissar:
				printSpeed = COMMISSAR_PRINT_SPEED;
				break;
			default:
				printSpeed = DEFAULT_PRINT_SPEED;
				break;
			}

			if (_splitByWordLength)
			{
				return GetSpokenTextSplitByWordLength(printSpeed);
			}
			else
			{
				return GetSpokenTextSplitByWords(printSpeed);
			}
		}
		
		private StringBuilder GetSpokenTextSplitByWords(float printSpeed)
		{
			// Scaling 1/75 by 4.5 gives 0.06 seconds per word, about 16.7 words per second; after
			// 0.5 seconds, (int)(8.33) prints 8 words.
			float secondsPerWord = printSpeed * 4.5f;
			float wordsPerSecond = 1f / secondsPerWord;
			
			int wordsToPrint = (int)(_timeSinceStartedToSpeak * wordsPerSecond);
			bool hasNotFinishedPrinting = wordsToPrint < _totalWords;
			// The full text is copied first, so once every word is due the whole dialog is
			// returned unchanged.
			_temporaryText.Length = 0;
			_temporaryText.Append(Text);
			if (hasNotFinishedPrinting)
			{
				// GetTrimmedSubstring is given the word count, and its result replaces the
				// builder's contents.
				string tempString = _temporaryText.ToString().GetTrimmedSubstring(wordsToPrint);
				_temporaryText.Length = 0;
				_temporaryText.Append(tempString);
			}
			return _temporaryText;
		}
		
		private StringBuilder GetSpokenTextSplitByWordLength(float printSpeed)
		{
			// Characters due so far, at about 75 per second with a speed of 1/75.
			int charCount = (int)(_timeSinceStartedToSpeak / printSpeed);
			bool hasNotFinishedPrinting = charCount < Text.Length;
			if (hasNotFinishedPrinting)
			{
				// Modify text.
				string tempString = Text.ToString();
				// Keeps the first charCount characters, then cuts back to the last space so a
				// half-printed word is not shown; if there is no space yet, the partial prefix
				// stays.
				tempString = tempString.Remove(charCount);
				
				// Truncate text out.
				int lastSpacePos = tempString.LastIndexOf(" ");
				if (lastSpacePos != -1)
				{
					tempString = tempString.Substring(0, lastSpacePos);
				}
				_temporaryText.Length = 0;
				_temporaryText.Append(tempString);
			}
			return _temporaryText;
		}
		#endregion Private functions.
	}
}
