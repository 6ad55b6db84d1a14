/*
 * Shows a pause-menu summary of the current run: progress statistics as label/value pairs plus the
 * current objective. Initialize runs once to set the base page's buttons, the background region
 * and the two fixed heading labels. Setup refills the text buffers from the statistics, entity and
 * objective managers each time it is called, and must run before DrawGUI so the buffers and the
 * objective label hold text. DrawGUI then draws everything inside one Begin/End pair of the fast
 * text sprite batch.
 */
using System;
using System.Text;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.Entities;
using Belmerio.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace Belmerio.GUI.ModelViewController
{
    /// <summary>
    /// This view class displays the description of the page and the button(s) to navigate the page. 
    /// </summary>
    public class ViewPauseMenuRootPage : ViewBasePage
    {
        #region Fields

        /// <summary>
        /// Layout is two columns: headings at x = 692 and their values at x = 876. The statistic
        /// rows sit about 34 to 36 pixels apart, from y = 224 down to the objective at y = 478.
        /// </summary>
        private readonly Vector2 PROGRESS_POSITION = new Vector2(692, 224);
        private readonly Vector2 DIFFICULTY_POSITION = new Vector2(692, 260);
        private readonly Vector2 DIFFICULTY_VALUE_POSITION = new Vector2(876, 260);
        private readonly Vector2 SCORE_POSITION = new Vector2(692, 294);
        private readonly Vector2 SCORE_VALUE_POSITION = new Vector2(876, 294);
        private readonly Vector2 JUDGMENTS_POSITION = new Vector2(692, 328);
        private readonly Vector2 JUDGMENTS_VALUE_POSITION = new Vector2(876, 328);
        private readonly Vector2 ENEMIES_KILLED_POSITION = new Vector2(692, 362);
        private readonly Vector2 ENEMIES_KILLED_VALUE_POSITION = new Vector2(876, 362);
        private readonly Vector2 TIME_SPENT_POSITION = new Vector2(692, 398);
        private readonly Vector2 TIME_SPENT_VALUE_POSITION = new Vector2(876, 398);
        private readonly Vector2 CURRENT_OBJECTIVE_TITLE_POSITION = new Vector2(692, 442);
        private readonly Vector2 CURRENT_OBJECTIVE_POSITION = new Vector2(692, 478);

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the page's child elements.
        /// </summary>
        public void Initialize()
        {
            // The base page gets no A button text here, only the B button's Back label; the
            // background is then narrowed to the pause menu's own region.
            base.Initialize(null, LocalizationHelper.GetStringBuilder(eTextTag.ButtonBack));
            // Replaces the base page's background rectangle with this page's own region, declared
            // further down in this class.
            _backgroundSprite.screenRegion = BACKGROUND_SCREEN_REGION;
            _progress.Setup(eTextTag.PagePauseMenuProgress, PROGRESS_POSITION, eFont.Labels, MAIN_COLOR);
            _currentObjectiveTitle.Setup(eTextTag.PagePauseMenuCurrentObjective, CURRENT_OBJECTIVE_TITLE_POSITION, eFont.Labels, MAIN_COLOR);
        }

        /// <summary>
        /// Sets up the values for the current page.
        /// </summary>
        public void Setup()
        {
            // Setting Length to 0 empties the builder but keeps its capacity, so each Setup call
            // rebuilds the same buffers instead of adding to the previous call's text.
            _difficulty.Length = 0;
            _difficulty.Append(LocalizationHelper.GetStringBuilder(eTextTag.PageContinueDifficultyLevel));
            _difficultyValue.Length = 0;
            _difficultyValue.Append(GlobalAccess.TheStatisticsManager.Gameplay.Difficulty);

            _score.Length = 0;
            _score.Append(LocalizationHelper.GetStringBuilder(eTextTag.PageContinueScore));
            _scoreValue.Length = 0;
            // The score comes from the deployed team's current officer. The other values come from
            // the gameplay statistics.
            _scoreValue.AppendNumber(GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Score.Points);

            _judgments.Length = 0;
            _judgments.Append(LocalizationHelper.GetStringBuilder(eTextTag.PageContinueJudgments));
            _judgmentsValue.Length = 0;
            _judgmentsValue.AppendNumber(GlobalAccess.TheStatisticsManager.Gameplay.Judgments);

            _enemiesKilled.Length = 0;
            _enemiesKilled.Append(LocalizationHelper.GetStringBuilder(eTextTag.PageContinueKills));
            _enemiesKilledValue.Length = 0;
            _enemiesKilledValue.AppendNumber(GlobalAccess.TheStatisticsManager.Gameplay.TotalKills);

            _timeSpent.Length = 0;
            _timeSpent.Append(LocalizationHelper.GetStringBuilder(eTextTag.PageContinueTimeSpent));
            _timeSpentValue.Length = 0;
            // The time taken in seconds is turned into whole minutes before the minutes suffix is
            // added. Math.Round rounds halves to the even number by default, so 150 s gives 2.5
            // and then 2, while 210 s gives 3.5 and then 4.
            _timeSpentValue.AppendNumber((int)Math.Round(GlobalAccess.TheStatisticsManager.Gameplay.TimeTakenInSeconds / 60f));
            _timeSpentValue.Append(LocalizationHelper.GetStringBuilder(eTextTag.PageContinueMinutes));

            // The objective text is recomputed on every Setup call, and the label is set up again
            // with it. This keeps the label in step with whatever objective is current when the
            // menu opens.
            var currentObjectiveText = GlobalAccess.TheObjectiveManager.ComputeCurrentObjectiveText();
            _currentObjective.Setup(currentObjectiveText,
                                    CURRENT_OBJECTIVE_POSITION,
                                    eFont.Small,
                                    SECONDARY_COLOR);
        }

        /// <summary>
        /// Draws the page to the screen.
        /// </summary>
        /// <param name="guiLightManager"> Provides access to the lighting for the GUI environment. </param>
        public override void DrawGUI(IGUI_LightManagerInterface guiLightManager)
        {
            // Shaded areas, statistics, objective, website and buttons all draw inside this single
            // Begin/End pair. DrawProgress and DrawCurrentObjective depend on the batch already
            // being begun here.
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Begin();
            DrawShadedAreas();
            DrawProgress();
            DrawCurrentObjective();
            DrawWebsite();
            DrawButtons();
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.End();
        }

        /// <summary>
        /// Draws the progress heading, then the five heading/value rows in the order difficulty,
        /// score, judgments, kills and time spent.
        /// </summary>
        private void DrawProgress()
        {
            _progress.Draw();

            // Both columns use the Small font. Keeping them in separate variables lets either
            // column's font be changed on its own.
            SpriteFont fontTitle = GlobalAccess.TheFontManager.Get(eFont.Small);
            SpriteFont fontValue = GlobalAccess.TheFontManager.Get(eFont.Small);

            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(fontTitle, _difficulty, DIFFICULTY_POSITION, SECONDARY_COLOR);
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(fontValue, _difficultyValue, DIFFICULTY_VALUE_POSITION, SECONDARY_COLOR);

            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(fontTitle, _score, SCORE_POSITION, SECONDARY_COLOR);
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(fontValue, _scoreValue, SCORE_VALUE_POSITION, SECONDARY_COLOR);

            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(fontTitle, _judgments, JUDGMENTS_POSITION, SECONDARY_COLOR);
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(fontValue, _judgmentsValue, JUDGMENTS_VALUE_POSITION, SECONDARY_COLOR);

            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(fontTitle, _enemiesKilled, ENEMIES_KILLED_POSITION, SECONDARY_COLOR);
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(fontValue, _enemiesKilledValue, ENEMIES_KILLED_VALUE_POSITION, SECONDARY_COLOR);

            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(fontTitle, _timeSpent, TIME_SPENT_POSITION, SECONDARY_COLOR);
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.DrawString(fontValue, _timeSpentValue, TIME_SPENT_VALUE_POSITION, SECONDARY_COLOR);
        }

        /// <summary>
        /// Draws the fixed objective heading set in Initialize and the objective text set in Setup.
        /// </summary>
        private void DrawCurrentObjective()
        {
            _currentObjectiveTitle.Draw();
            _currentObjective.Draw();
        }

        #endregion

        #region Fields

        /// <summary>
        /// The background region is the rectangle at (652, 192), 520 by 384, that Initialize
        /// assigns to the background sprite.
        /// </summary>
        private readonly Rectangle BACKGROUND_SCREEN_REGION = new Rectangle(652, 192, 520, 384);
        private readonly Label _progress = new Label();
        /// <summary>
        /// Each builder starts with room for 64 characters. Setup clears and refills them, so they
        /// are reused across pause-menu openings.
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
        private readonly Label _currentObjectiveTitle = new Label();
        private readonly Label _currentObjective = new Label();

        #endregion
    }
}
