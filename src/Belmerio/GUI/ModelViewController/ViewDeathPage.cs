/*
 * Shows the death screen. Setup picks a random death message, places it at y 80 around the
 * horizontal centre, resets the tactics panel and starts a three-second respawn countdown that
 * Update runs down. DrawGUI uses the fast text batch to draw the shaded areas, the message and,
 * once the countdown reaches zero, the return-to-save-beacon button. It then draws the tactics
 * with the separate text batch.
 */
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.GUI.ModelViewController
{
	public class ViewDeathPage : ViewBasePage
	{
		private static readonly Rectangle DEATH_BACKGROUND_SCREEN_REGION = new Rectangle(0, 48, GUIDimensions.WIDTH, 272);
		private readonly Vector2 DEATH_MESSAGE_TEXT_POSITION;
		private readonly Vector2 START_BUTTON_POSITION;
		
		private static float DELAY_UNTIL_CAN_RESPAWN = 3;
		private readonly Label _deathMessageLabel;
		private readonly Tactics _tactics;

		public float RespawnTimer = 0;

		public void Initialize(Game game)
		{
			base.Initialize(null, null);
			// The background is replaced by a full-width band that starts at y 48 and is 272
			// pixels tall.
			_backgroundSprite.screenRegion = DEATH_BACKGROUND_SCREEN_REGION;
		}

		public void Update(float timeElapsed)
		{
			MoreMathHelper.CountDownToZero(ref RespawnTimer, timeElapsed);
		}

		public void Setup()
		{
			int numberOfDeathMessageVariants = 3;
			// GetRandomInteger is given 4, so the chosen tag is PageDeathMessage01 plus an offset drawn from
			// it; it and the tags after it must cover that whole range.
			var textTag = (eTextTag)((int)eTextTag.PageDeathMessage01 + MoreMathHelper.GetRandomInteger(numberOfDeathMessageVariants + 1));
			Vector2 textSize = GlobalAccess.TheFontManager.Get(eFont.Intermission).MeasureString(LocalizationHelper.GetStringBuilder(textTag));
			Vector2 textOffset = TextHelper.GetAlignmentOffset(textSize, eTextAlignment.Upper);
			Vector2 finalPosition = DEATH_MESSAGE_TEXT_POSITION + textOffset;

			_deathMessageLabel.Setup(textTag, finalPosition, eFont.Intermission, MAIN_COLOR);
			_tactics.Setup();
			// Calling Setup again restarts the countdown, which hides the button for another three
			// seconds.
			RespawnTimer = DELAY_UNTIL_CAN_RESPAWN;
		}

		public override void DrawGUI(IGUI_LightManagerInterface guiLightManager)
		{
			GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Begin();

			DrawShadedTitleArea();
			DrawShadedBackgroundArea();

			_deathMessageLabel.Draw();
			
			// The button appears only after the timer reaches zero, and it is drawn with
			// upper-right alignment at the bottom centre of the safe frame.
			if (RespawnTimer <= 0)
			{
				DrawShadedBarArea();
				ButtonLabelHelper.DrawButton(eButtonType.AButton, LocalizationHelper.GetStringBuilder(eTextTag.ButtonReturnToSaveBeacon), START_BUTTON_POSITION, eTextAlignment.UpperRight, Color.White);
			}

			GlobalAccess.TheFontManager.TheFastTextSpriteBatch.End();

			FontManager.TheTextSpriteBatch.Begin();
			_tactics.Draw();
			FontManager.TheTextSpriteBatch.End();
		}

		public ViewDeathPage()
		{
			DEATH_MESSAGE_TEXT_POSITION = new Vector2(GUIDimensions.WIDTH / 2, 80);
			START_BUTTON_POSITION = new Vector2(
				GUIDimensions.SAFE_FRAME.Center.X, GUIDimensions.SAFE_FRAME.Bottom);
			_deathMessageLabel = new Label();
			_tactics = new Tactics();
		}
	}
}
