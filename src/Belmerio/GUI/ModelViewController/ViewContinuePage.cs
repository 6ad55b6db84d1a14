/*
 * Shows the continue page, with the saved game's difficulty, score, judgments, kills and time
 * played laid out as label/value pairs. Initialize sets up the base page and the description
 * label, then copies the save data into reusable text buffers; SetupStatistics copies it again
 * when the save data has changed. DrawGUI draws the shaded areas, description, website, buttons
 * and statistics inside one fast text batch, then draws the title in a second batch. Labels sit in
 * a column at x 692 and values at x 876, in rows 34 pixels apart.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Belmerio.Core;
using Belmerio.Engine.Graphics;

namespace Belmerio.GUI.ModelViewController
{
   public class ViewContinuePage : ViewBasePage
   {
      /// <summary>
      /// The description sits at y 240; the statistic rows follow at 278, 312, 346, 380 and 414,
      /// each sharing one y for its label and value.
      /// </summary>
      private readonly Vector2 DESCRIPTION_POSITION = new Vector2(692, 240);
      private readonly Vector2 DIFFICULTY_POSITION = new Vector2(692, 278);
      private readonly Vector2 DIFFICULTY_VALUE_POSITION = new Vector2(876, 278);
      private readonly Vector2 SCORE_POSITION = new Vector2(692, 312);
      private readonly Vector2 SCORE_VALUE_POSITION = new Vector2(876, 312);
      private readonly Vector2 JUDGMENTS_POSITION = new Vector2(692, 346);
      private readonly Vector2 JUDGMENTS_VALUE_POSITION = new Vector2(876, 346);
      private readonly Vector2 ENEMIES_KILLED_POSITION = new Vector2(692, 380);
      private readonly Vector2 ENEMIES_KILLED_VALUE_POSITION = new Vector2(876, 380);
      private readonly Vector2 TIME_SPENT_POSITION = new Vector2(692, 414);
      private readonly Vector2 TIME_SPENT_VALUE_POSITION = new Vector2(876, 414);

      private readonly Label _description = new Label();
      /// <summary>
      /// These builders are kept and refilled, so refreshing the statistics never replaces them.
      /// </summary>
      private readonly StringBuilder _difficulty = new StringBuilder(64);
      private readonly StringBuilder _difficultyValue = new StringBuilder(64);
      private readonly StringBuilder _score = new StringBuilder(64);
      private readonly StringBuilder _scoreValue = new StringBuilder(64);
      private readonly StringBuilder _judgments = new StringBuilder(64);
      private readonly StringBuilder _judgmentsValue = new StringBuilder(64);
      private readonly StringBuilder _enemiesKilled = new StringBuilder(64);
      private readonly StringBuilder _enemiesKilledValue = new StringBuilder(64);
      private readonly StringBuilder _timeSpent = new StringBuilder(64);
      private readonly StringBuilder _timeSpentValue = new StringBuilder(64);

      public void Initialize(eTextTag description, Vector2 position, StringBuilder aButtonText, StringBuilder bButtonText)
      {
         // The base buttons are set up before this page's own text.
         base.Initialize(aButtonText, bButtonText);

         _description.Setup(description, DESCRIPTION_POSITION, eFont.Labels, MAIN_COLOR);

         // Copies the save data as it is now; later changes show only after SetupStatistics runs.
         SetupText();
      }

      public void SetupStatistics()
      {
         // Call this after the save data changes and before drawing, or the page keeps showing the
         // old values.
         SetupText();
      }

      public override void DrawGUI(IGUI_LightManagerInterface guiLightManager)
      {
         // DrawStatistics and the other calls below draw through this batch, so they must stay
         // between this Begin and the matching End.
         GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Begin();

         DrawShadedAreas();
         _description.Draw();
         DrawWebsite();
         DrawButtons();
         DrawStatistics();

         GlobalAccess.TheFontManager.TheFastTextSpriteBatch.End();

         // The title uses a separate batch that starts after the first one ends, so it is drawn
         // over everything else.
         FontManager.TheTextSpriteBatch.Begin();
         DrawTitle();
         FontManager.TheTextSpriteBatch.End();
      }

      private void SetupText()
      {
         // Each builder is cleared before appending, so repeated refreshes do not pile up text.
         _difficulty.Length = 0;
         _difficulty.Append(LocalizationHelper.GetStringBuilder(eTextTag.PageContinueDifficultyLevel));
         _difficultyValue.Length = 0;
         _difficultyValue.Append(GlobalAccess.TheGameSaveData.Difficulty);

         _score.Length = 0;
         _score.Append(LocalizationHelper.GetStringBuilder(eTextTag.PageContinueScore));
         _scoreValue.Length = 0;
         _scoreValue.Append(GlobalAccess.TheGameSaveData.Score);

         _judgments.Length = 0;
         _judgments.Append(LocalizationHelper.GetStringBuilder(eTextTag.PageContinueJudgments));
         _judgmentsValue.Length = 0;
         _judgmentsValue.Append(GlobalAccess.TheGameSaveData.Judgments);

         _enemiesKilled.Length = 0;
         _enemiesKilled.Append(LocalizationHelper.GetStringBuilder(eTextTag.PageContinueKills));
         _enemiesKilledValue.Length = 0;
         _enemiesKilledValue.Append(GlobalAccess.TheGameSaveData.TotalKills);

         _timeSpent.Length = 0;
         _timeSpent.Append(LocalizationHelper.GetStringBuilder(eTextTag.PageContinueTimeSpent));
         _timeSpentValue.Length = 0;
         // Seconds become minutes, then Math.Round(double) rounds half to even: 150 seconds gives
         // 2.5, which rounds to 2, while 210 seconds gives 3.5, which rounds to 4. The localized
         // minutes text is appended after the number.
         _timeSpentValue.Append(Math.Round((double)(GlobalAccess.TheGameSaveData.TimeTakenInSeconds / 60f)));
         _timeSpentValue.Append(LocalizationHelper.GetStringBuilder(eTextTag.PageContinueMinutes));
      }

      private void DrawStatistics()
      {
         // Labels and values currently resolve to the same Small font.
         SpriteFont titleFont = GlobalAccess.TheFontManager.Get(eFont.Small);
         SpriteFont valueFont = GlobalAccess.TheFontManager.Get(eFont.Small);

         // Every row uses the same colour; only the font and position differ between a label and
         // its value.
         GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(titleFont, _difficulty, DIFFICULTY_POSITION, SECONDARY_COLOR);
         GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(valueFont, _difficultyValue, DIFFICULTY_VALUE_POSITION, SECONDARY_COLOR);

         GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(titleFont, _score, SCORE_POSITION, SECONDARY_COLOR);
         GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(valueFont, _scoreValue, SCORE_VALUE_POSITION, SECONDARY_COLOR);

         GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(titleFont, _judgments, JUDGMENTS_POSITION, SECONDARY_COLOR);
         GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(valueFont, _judgmentsValue, JUDGMENTS_VALUE_POSITION, SECONDARY_COLOR);

         GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(titleFont, _enemiesKilled, ENEMIES_KILLED_POSITION, SECONDARY_COLOR);
         GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(valueFont, _enemiesKilledValue, ENEMIES_KILLED_VALUE_POSITION, SECONDARY_COLOR);

         GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(titleFont, _timeSpent, TIME_SPENT_POSITION, SECONDARY_COLOR);
         GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(valueFont, _timeSpentValue, TIME_SPENT_VALUE_POSITION, SECONDARY_COLOR);
      }
   }// Class
}// Namespace
