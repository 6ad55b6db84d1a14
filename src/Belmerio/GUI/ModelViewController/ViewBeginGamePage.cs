/*
 * Builds the start-game page with a description, a notice about overwriting the existing save, and
 * a two-column table of five high scores. Initialize sets up the labels and background.
 * SetupHighScores fills reusable text buffers from the saved top scores and must run before
 * drawing, or the table is blank. It needs at least five saved entries, because it reads indices 0
 * to 4 and the list indexer throws on fewer. DrawGUI draws most elements in the fast text batch,
 * then draws the title in a separate text batch.
 */
using System.Collections.Generic;
using System.Text;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.Settings;
using Microsoft.Xna.Framework;

namespace Belmerio.GUI.ModelViewController
{
    public class ViewBeginGamePage : ViewBasePage
    {
        /// <summary>
        /// All left-hand text shares the x position 692.
        /// </summary>
        private readonly Vector2 DESCRIPTION_POSITION = new Vector2(692, 240);
        private readonly Vector2 EXISTING_SAVE_BEACON_POSITION = new Vector2(692, 308);

        private readonly Vector2 HIGH_SCORE_TITLE_POSITION = new Vector2(692, 352);
        private readonly Vector2 FIRST_HIGH_SCORE_POSITION = new Vector2(692, 388);
        /// <summary>
        /// Rows are 32 px apart and scores sit 272 px right of the dates at x 964. The five rows
        /// fall at y 388, 420, 452, 484 and 516.
        /// </summary>
        private readonly Vector2 VERTICAL_OFFSET = new Vector2(0, 32);
        private readonly Vector2 HORIZONTAL_OFFSET = new Vector2(272, 0);

        private readonly Label _description = new Label();
        private readonly Label _existingSaveBeacon = new Label();

        private readonly StringBuilder _highScoreTableTitle = new StringBuilder("High Scores:");
        /// <summary>
        /// Buffers are kept for the page's lifetime and refilled in place by SetupScoreText.
        /// </summary>
        private readonly StringBuilder _highScoreDate1 = new StringBuilder();
        private readonly StringBuilder _highScore1 = new StringBuilder();

        private readonly StringBuilder _highScoreDate2 = new StringBuilder();
        private readonly StringBuilder _highScore2 = new StringBuilder();

        private readonly StringBuilder _highScoreDate3 = new StringBuilder();
        private readonly StringBuilder _highScore3 = new StringBuilder();

        private readonly StringBuilder _highScoreDate4 = new StringBuilder();
        private readonly StringBuilder _highScore4 = new StringBuilder();

        private readonly StringBuilder _highScoreDate5 = new StringBuilder();
        private readonly StringBuilder _highScore5 = new StringBuilder();

        public void Initialize()
        {
            // Passes the localized start-button text and null to the base page setup.
            Initialize(LocalizationHelper.GetStringBuilder(eTextTag.ButtonStart), null);

            _backgroundSprite.screenRegion = BIG_BACKGROUND_SCREEN_REGION;

            _description.Setup(eTextTag.PageNewGameDescription, DESCRIPTION_POSITION, eFont.Labels, MAIN_COLOR);
            _existingSaveBeacon.Setup(eTextTag.PageExistingSaveBeaconOverwritten, EXISTING_SAVE_BEACON_POSITION, eFont.Small, SECONDARY_COLOR);
        }

        public void SetupHighScores()
        {
            SetupScoreText(GlobalAccess.TheGameSaveData.TopScores);
        }

        public override void DrawGUI (IGUI_LightManagerInterface guiLightManager)
        {
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Begin();
            // Shaded areas are drawn first so the text lands on top of them.
            DrawShadedAreas();
            _description.Draw();
            _existingSaveBeacon.Draw();
            DrawHighScores();
            DrawWebsite();
            DrawButtons();
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.End();

            // The title uses a different batch, begun only after the fast batch has ended.
            FontManager.TheTextSpriteBatch.Begin();
            DrawTitle();
            FontManager.TheTextSpriteBatch.End();
        }

        private void DrawHighScores()
        {
            // Draw title.
            GlobalAccess.TheFontManager.DrawString(eFont.Labels, _highScoreTableTitle, HIGH_SCORE_TITLE_POSITION, MAIN_COLOR);

            // Setup position.
            Vector2 position = FIRST_HIGH_SCORE_POSITION;
            
            // Draw scores.
            GlobalAccess.TheFontManager.DrawString(eFont.Small, _highScoreDate1, position, SECONDARY_COLOR);
            GlobalAccess.TheFontManager.DrawString(eFont.Small, _highScore1, position + HORIZONTAL_OFFSET, SECONDARY_COLOR);
            // Moves down one row; the score column is placed relative to the same row position.
            position += VERTICAL_OFFSET;

            GlobalAccess.TheFontManager.DrawString(eFont.Small, _highScoreDate2, position, SECONDARY_COLOR);
            GlobalAccess.TheFontManager.DrawString(eFont.Small, _highScore2, position + HORIZONTAL_OFFSET, SECONDARY_COLOR);
            position += VERTICAL_OFFSET;
            
            GlobalAccess.TheFontManager.DrawString(eFont.Small, _highScoreDate3, position, SECONDARY_COLOR);
            GlobalAccess.TheFontManager.DrawString(eFont.Small, _highScore3, position + HORIZONTAL_OFFSET, SECONDARY_COLOR);
            position += VERTICAL_OFFSET;
            
            GlobalAccess.TheFontManager.DrawString(eFont.Small, _highScoreDate4, position, SECONDARY_COLOR);
            GlobalAccess.TheFontManager.DrawString(eFont.Small, _highScore4, position + HORIZONTAL_OFFSET, SECONDARY_COLOR);
            position += VERTICAL_OFFSET;
            
            GlobalAccess.TheFontManager.DrawString(eFont.Small, _highScoreDate5, position, SECONDARY_COLOR);
            GlobalAccess.TheFontManager.DrawString(eFont.Small, _highScore5, position + HORIZONTAL_OFFSET, SECONDARY_COLOR);
        }

        /// <summary>
        /// Each row clears its buffer by setting Length to 0 and then appends, so calling again
        /// replaces the text instead of adding to it. Example: an entry with score 1500 gives "1.
        /// " plus its date, and "-     1500".
        /// </summary>
        private void SetupScoreText(List<SavedScore> highScoreData)
        {
            _highScoreDate1.Length = 0;
            _highScoreDate1.Append("1.  ");
            _highScoreDate1.Append(highScoreData[0].Date);

            _highScore1.Length = 0;
            _highScore1.Append("-     ");
            // ToString creates a new string on every setup call.
            _highScore1.Append(highScoreData[0].Score.ToString());

            _highScoreDate2.Length = 0;
            _highScoreDate2.Append("2.  ");
            _highScoreDate2.Append(highScoreData[1].Date);

            _highScore2.Length = 0;
            _highScore2.Append("-     ");
            _highScore2.Append(highScoreData[1].Score.ToString());

            _highScoreDate3.Length = 0;
            _highScoreDate3.Append("3.  ");
            _highScoreDate3.Append(highScoreData[2].Date);

            _highScore3.Length = 0;
            _highScore3.Append("-     ");
            _highScore3.Append(highScoreData[2].Score.ToString());

            _highScoreDate4.Length = 0;
            _highScoreDate4.Append("4.  ");
            _highScoreDate4.Append(highScoreData[3].Date);

            _highScore4.Length = 0;
            _highScore4.Append("-     ");
            _highScore4.Append(highScoreData[3].Score.ToString());

            _highScoreDate5.Length = 0;
            _highScoreDate5.Append("5.  ");
            _highScoreDate5.Append(highScoreData[4].Date);

            _highScore5.Length = 0;
            _highScore5.Append("-     ");
            _highScore5.Append(highScoreData[4].Score.ToString());
        }
    }
}
