/*
 * Builds the end-of-mission results page from the gameplay statistics, the entity manager and the
 * current officer's score. Setup fills one list of timed statistics in reveal order: three
 * star-rated rows (extermination, resilience, speed), whose star counts come from threshold
 * ladders, then five minor rows. Update passes the elapsed time to every statistic in that list,
 * and DrawGUI draws them all after the shaded areas, buttons and title. Until Setup has run, the
 * list is empty and only the page chrome appears. Row text is built into builders the page owns
 * and clears before each refill.
 */
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Text;

namespace Belmerio.GUI.ModelViewController
{
	/// <summary>
	/// Mission summary that reveals three star-rated statistics and then five minor ones, each
	/// after its own delay in seconds.
	/// </summary>
	public class ViewMissionCompletePage : ViewBasePage
	{
		private readonly Vector2 EXTERMINATION_POSITION;

		private readonly Vector2 RESILIENCE_POSITION;

		private readonly Vector2 SPEED_POSITION;

		/// <summary>
		/// Delays are in seconds. The star rows come 2.5 s apart (0.5, 3, 5.5) and the minor rows
		/// one second apart from 9 to 13, so the right-hand column starts only after the whole left
		/// column has had its turn.
		/// </summary>
		private readonly float EXTERMINATION_DELAY;

		private readonly float RESILIENCE_DELAY;

		private readonly float SPEED_DELAY;

		private readonly Vector2 DIFFICULTY_POSITION;

		private readonly Vector2 JUDGMENTS_POSITION;

		private readonly Vector2 WEAPON_OF_CHOICE_POSITION;

		private readonly Vector2 HIGHEST_MULTIPLIER_POSITION;

		private readonly Vector2 SCORE_POSITION;

		private readonly float DIFFICULTY_DELAY;

		private readonly float JUDGMENTS_DELAY;

		private readonly float WEAPON_OF_CHOICE_DELAY;

		private readonly float HIGHEST_MULTIPLIER_DELAY;

		private readonly float SCORE_DELAY;

		/// <summary>
		/// These are ratios, not percents: 0.03 means 3 kills per 100 hostiles.
		/// </summary>
		private readonly float EXTERMINATION_5_STAR_PERCENTAGE;

		private readonly float EXTERMINATION_4_STAR_PERCENTAGE;

		private readonly float EXTERMINATION_3_STAR_PERCENTAGE;

		private readonly float EXTERMINATION_2_STAR_PERCENTAGE;

		private readonly int RESILIENCE_5_STAR_INCAPACITATED_COUNT;

		private readonly int RESILIENCE_4_STAR_INCAPACITATED_COUNT;

		private readonly int RESILIENCE_3_STAR_INCAPACITATED_COUNT;

		private readonly int RESILIENCE_2_STAR_INCAPACITATED_COUNT;

		private readonly int SPEED_5_STAR_MAXIMUM_TIME_TAKEN;

		private readonly int SPEED_4_STAR_MAXIMUM_TIME_TAKEN;

		private readonly int SPEED_3_STAR_MAXIMUM_TIME_TAKEN;

		private readonly int SPEED_2_STAR_MAXIMUM_TIME_TAKEN;

		private static readonly Rectangle MISSION_COMPLETE_BACKGROUND_SCREEN_REGION = new Rectangle(0, 0, 0, 0);

		/// <summary>
		/// The description builders are allocated once here and refilled by the
		/// Update...Description methods, so a repeated Setup reuses them instead of allocating new
		/// ones.
		/// </summary>
		private readonly StringBuilder _enemiesKilled;

		private readonly MissionStatistic _extermination;

		private readonly StringBuilder _incapacitated;

		private readonly MissionStatistic _resilience;

		private readonly StringBuilder _timeTaken;

		private readonly MissionStatistic _speed;

		private readonly MinorStatistic _difficulty;

		private readonly StringBuilder _difficultyText;

		private readonly MinorStatistic _judgments;

		private readonly StringBuilder _judgmentsText;

		private readonly MinorStatistic _weaponOfChoice;

		private readonly MinorStatistic _highestScoreMultiplier;

		private readonly MinorStatistic _score;

		/// <summary>
		/// Holds every row in reveal order; the capacity of 8 matches the eight rows that Setup
		/// adds.
		/// </summary>
		private readonly List<TimedStatistic> _statistics;

		public ViewMissionCompletePage()
		{
			// The star rows sit 80 pixels apart and the minor rows 40 apart, in two columns.
			EXTERMINATION_POSITION = new Vector2(409.59998f, GUIDimensions.SAFE_FRAME.Top + 232);
			RESILIENCE_POSITION = new Vector2(409.59998f, GUIDimensions.SAFE_FRAME.Top + 312);
			SPEED_POSITION = new Vector2(409.59998f, GUIDimensions.SAFE_FRAME.Top + 392);
			EXTERMINATION_DELAY = 0.5f;
			RESILIENCE_DELAY = 3f;
			SPEED_DELAY = 5.5f;
			DIFFICULTY_POSITION = new Vector2(972.8f, GUIDimensions.SAFE_FRAME.Top + 232);
			JUDGMENTS_POSITION = new Vector2(972.8f, GUIDimensions.SAFE_FRAME.Top + 272);
			WEAPON_OF_CHOICE_POSITION = new Vector2(972.8f, GUIDimensions.SAFE_FRAME.Top + 312);
			HIGHEST_MULTIPLIER_POSITION = new Vector2(972.8f, GUIDimensions.SAFE_FRAME.Top + 352);
			SCORE_POSITION = new Vector2(972.8f, GUIDimensions.SAFE_FRAME.Top + 392);
			DIFFICULTY_DELAY = 9f;
			JUDGMENTS_DELAY = 10f;
			WEAPON_OF_CHOICE_DELAY = 11f;
			HIGHEST_MULTIPLIER_DELAY = 12f;
			SCORE_DELAY = 13f;
			// A rating needs a kill ratio of at least the threshold; the thresholds go from
			// highest to lowest so the first match wins.
			EXTERMINATION_5_STAR_PERCENTAGE = 0.03f;
			EXTERMINATION_4_STAR_PERCENTAGE = 0.025f;
			EXTERMINATION_3_STAR_PERCENTAGE = 0.02f;
			EXTERMINATION_2_STAR_PERCENTAGE = 0.015f;
			// Incapacitation counts are upper bounds, so at most 3 gives five stars and over 20
			// gives one.
			RESILIENCE_5_STAR_INCAPACITATED_COUNT = 3;
			RESILIENCE_4_STAR_INCAPACITATED_COUNT = 8;
			RESILIENCE_3_STAR_INCAPACITATED_COUNT = 12;
			RESILIENCE_2_STAR_INCAPACITATED_COUNT = 20;
			// Time limits are in seconds: 3600 is one hour, and anything over 7200 gets one star.
			SPEED_5_STAR_MAXIMUM_TIME_TAKEN = 3600;
			SPEED_4_STAR_MAXIMUM_TIME_TAKEN = 4500;
			SPEED_3_STAR_MAXIMUM_TIME_TAKEN = 5400;
			SPEED_2_STAR_MAXIMUM_TIME_TAKEN = 7200;
			_enemiesKilled = new StringBuilder(128);
			_extermination = new MissionStatistic();
			_incapacitated = new StringBuilder(128);
			_resilience = new MissionStatistic();
			_timeTaken = new StringBuilder(128);
			_speed = new MissionStatistic();
			_difficulty = new MinorStatistic();
			_difficultyText = new StringBuilder(128);
			_judgments = new MinorStatistic();
			_judgmentsText = new StringBuilder(128);
			_weaponOfChoice = new MinorStatistic();
			_highestScoreMultiplier = new MinorStatistic();
			_score = new MinorStatistic();
			_statistics = new List<TimedStatistic>(8);
		}

		/// <summary>
		/// Passes the return-to-save-beacon label to the base page's Initialize, then forces the
		/// title background sprite to draw and gives it this page's own screen region.
		/// </summary>
		public void Initialize(Game game)
		{
			Initialize(LocalizationHelper.GetStringBuilder(eTextTag.ButtonReturnToSaveBeacon), null);
			_forceDrawTitleSpriteBackground = true;
			_backgroundSprite.screenRegion = MISSION_COMPLETE_BACKGROUND_SCREEN_REGION;
		}

		/// <summary>
		/// Clears the list first so a repeated Setup does not add the statistics twice.
		/// </summary>
		public void Setup()
		{
			_statistics.Clear();
			// The order rows are added decides the order of Update and Draw: the three star rows
			// first, then the five minor rows.
			SetupMissionStatistics();
			SetupMinorStatistics();
		}

		public void Update(float timeElapsed)
		{
			// Each statistic receives the same frame time, so all of their delays count down
			// together from Setup.
			foreach (TimedStatistic statistic in _statistics)
			{
				statistic.Update(timeElapsed);
			}
		}

		public override void DrawGUI(IGUI_LightManagerInterface guiLightManager)
		{
			// The fast text batch must be ended before the text batch begins; the shaded areas,
			// website and buttons go in this first pass.
			GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Begin();
			DrawShadedAreas();
			DrawWebsite();
			DrawButtons();
			GlobalAccess.TheFontManager.TheFastTextSpriteBatch.End();
			// The title is queued before the statistics in the same batch, so the rows are drawn
			// after it.
			FontManager.TheTextSpriteBatch.Begin();
			FontManager.TheTextSpriteBatch.Draw(_titleSprite, ViewBasePage._titleColor);
			// Every statistic is drawn each frame; the Update calls pass elapsed time to each one,
			// and they are set up with their reveal delays.
			foreach (TimedStatistic statistic in _statistics)
			{
				statistic.Draw();
			}
			FontManager.TheTextSpriteBatch.End();
		}

		private void SetupMissionStatistics()
		{
			// Each description is refilled just before its row is set up, so the row is built from
			// the current counts.
			UpdateEnemiesKilledDescription();
			_extermination.Setup(eTextTag.StatisticExtermination, _enemiesKilled, GetExterminationStars(), EXTERMINATION_POSITION, EXTERMINATION_DELAY);
			_statistics.Add(_extermination);
			UpdateIncapacitatedDescription();
			_resilience.Setup(eTextTag.StatisticResilience, _incapacitated, GetResilienceStars(), RESILIENCE_POSITION, RESILIENCE_DELAY);
			_statistics.Add(_resilience);
			UpdateTimeTakenDescription();
			_speed.Setup(eTextTag.StatisticSpeed, _timeTaken, GetSpeedStars(), SPEED_POSITION, SPEED_DELAY);
			_statistics.Add(_speed);
		}

		private void SetupMinorStatistics()
		{
			// Setting Length to 0 empties the text left from an earlier Setup before the new value
			// is appended.
			_difficultyText.Length = 0;
			_difficultyText.Append(GlobalAccess.TheStatisticsManager.Gameplay.Difficulty);
			_difficulty.Setup(LocalizationHelper.GetStringBuilder(eTextTag.PageContinueDifficultyLevel), _difficultyText, DIFFICULTY_POSITION, DIFFICULTY_DELAY);
			_statistics.Add(_difficulty);
			_judgmentsText.Length = 0;
			_judgmentsText.AppendNumber(GlobalAccess.TheStatisticsManager.Gameplay.Judgments);
			_judgments.Setup(LocalizationHelper.GetStringBuilder(eTextTag.PageContinueJudgments), _judgmentsText, JUDGMENTS_POSITION, JUDGMENTS_DELAY);
			_statistics.Add(_judgments);
			SetupMinorStatistic(_weaponOfChoice, eTextTag.StatisticFavouriteWeapon, GlobalAccess.TheStatisticsManager.Gameplay.GetPreferredWeapon(), WEAPON_OF_CHOICE_POSITION, WEAPON_OF_CHOICE_DELAY);
			_statistics.Add(_weaponOfChoice);
			SetupMinorStatistic(_highestScoreMultiplier, eTextTag.StatisticHighestMultiplier, GlobalAccess.TheStatisticsManager.Gameplay.HighestMultiplier, HIGHEST_MULTIPLIER_POSITION, HIGHEST_MULTIPLIER_DELAY);
			_statistics.Add(_highestScoreMultiplier);
			// The score comes from the deployed team's current officer rather than from the
			// gameplay statistics.
			int statisticValue = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Score.Points;
			SetupMinorStatistic(_score, eTextTag.StatisticScore, statisticValue, SCORE_POSITION, SCORE_DELAY);
			_statistics.Add(_score);
		}

		private void UpdateEnemiesKilledDescription()
		{
			// Cleared first so that a repeated Setup does not append a second count to the old
			// text.
			_enemiesKilled.Length = 0;
			_enemiesKilled.AppendNumber(GlobalAccess.TheStatisticsManager.Gameplay.TotalKills);
			// Example: 42 kills gives "42 " followed by the localized kills word.
			_enemiesKilled.Append(" ");
			_enemiesKilled.Append(LocalizationHelper.GetStringBuilder(eTextTag.StatisticKills));
		}

		private void UpdateIncapacitatedDescription()
		{
			_incapacitated.Length = 0;
			// The number is placed between two localized pieces with no spaces added here, so any
			// spacing has to come from the localized strings themselves.
			_incapacitated.Append(LocalizationHelper.GetStringBuilder(eTextTag.StatisticIncapacitated));
			_incapacitated.AppendNumber(GlobalAccess.TheStatisticsManager.Gameplay.IncapacitatedCount);
			_incapacitated.Append(LocalizationHelper.GetStringBuilder(eTextTag.StatisticTimes));
		}

		private void UpdateTimeTakenDescription()
		{
			_timeTaken.Length = 0;
			// Shown in whole minutes, rounded. Example: 5430 s is 90.5 minutes, which banker's
			// rounding makes 90.
			_timeTaken.AppendNumber((int)Math.Round(GlobalAccess.TheStatisticsManager.Gameplay.TimeTakenInSeconds / 60f));
			_timeTaken.Append(LocalizationHelper.GetStringBuilder(eTextTag.StatisticMinutes));
		}

		/// <summary>
		/// Example: 27 kills out of 1000 hostiles is 0.027, which fails the five-star test and
		/// passes the four-star one, so the result is four.
		/// </summary>
		private int GetExterminationStars()
		{
			// Kills are divided by total hostiles as floats, so zero hostiles gives infinity or
			// NaN instead of an exception.
			float killRatio = (float)GlobalAccess.TheStatisticsManager.Gameplay.TotalKills / (float)GlobalAccess.TheEntityManager.TotalHostiles;
			// NaN fails every comparison, so 0/0 gives one star.
			if (killRatio >= EXTERMINATION_5_STAR_PERCENTAGE)
			{
				return 5;
			}
			if (killRatio >= EXTERMINATION_4_STAR_PERCENTAGE)
			{
				return 4;
			}
			if (killRatio >= EXTERMINATION_3_STAR_PERCENTAGE)
			{
				return 3;
			}
			if (killRatio >= EXTERMINATION_2_STAR_PERCENTAGE)
			{
				return 2;
			}
			return 1;
		}

		/// <summary>
		/// Example: 10 incapacitations exceed 8 but not 12, so the result is three stars; a count
		/// of 0 gives five.
		/// </summary>
		private int GetResilienceStars()
		{
			int incapacitatedCount = GlobalAccess.TheStatisticsManager.Gameplay.IncapacitatedCount;
			if (incapacitatedCount <= RESILIENCE_5_STAR_INCAPACITATED_COUNT)
			{
				return 5;
			}
			if (incapacitatedCount <= RESILIENCE_4_STAR_INCAPACITATED_COUNT)
			{
				return 4;
			}
			if (incapacitatedCount <= RESILIENCE_3_STAR_INCAPACITATED_COUNT)
			{
				return 3;
			}
			if (incapacitatedCount <= RESILIENCE_2_STAR_INCAPACITATED_COUNT)
			{
				return 2;
			}
			return 1;
		}

		/// <summary>
		/// The float seconds are compared against integer limits, so fractions count: 3600.5 s is
		/// over the five-star limit and gets four. The description rounds to minutes, so 3629 s is
		/// shown as 60 minutes but still rates four stars.
		/// </summary>
		private int GetSpeedStars()
		{
			float timeTakenInSeconds = GlobalAccess.TheStatisticsManager.Gameplay.TimeTakenInSeconds;
			if (timeTakenInSeconds <= SPEED_5_STAR_MAXIMUM_TIME_TAKEN)
			{
				return 5;
			}
			if (timeTakenInSeconds <= SPEED_4_STAR_MAXIMUM_TIME_TAKEN)
			{
				return 4;
			}
			if (timeTakenInSeconds <= SPEED_3_STAR_MAXIMUM_TIME_TAKEN)
			{
				return 3;
			}
			if (timeTakenInSeconds <= SPEED_2_STAR_MAXIMUM_TIME_TAKEN)
			{
				return 2;
			}
			return 1;
		}

		/// <summary>
		/// Used when the value is itself a text tag, so both the name and the value are localized
		/// strings.
		/// </summary>
		private static void SetupMinorStatistic(MinorStatistic minorStatistic, eTextTag statisticNameTag, eTextTag statisticValueTag, Vector2 position, float delay)
		{
			StringBuilder nameText = LocalizationHelper.GetStringBuilder(statisticNameTag);
			StringBuilder valueText = LocalizationHelper.GetStringBuilder(statisticValueTag);
			minorStatistic.Setup(nameText, valueText, position, delay);
		}

		/// <summary>
		/// Used for numeric values, which are written out as digits after the localized name.
		/// </summary>
		private static void SetupMinorStatistic(MinorStatistic minorStatistic, eTextTag statisticNameTag, int statisticValue, Vector2 position, float delay)
		{
			StringBuilder nameText = LocalizationHelper.GetStringBuilder(statisticNameTag);
			// A new builder is made on each call, because the statistic may keep a reference to
			// it.
			StringBuilder valueText = new StringBuilder(128);
			valueText.Length = 0;
			valueText.AppendNumber(statisticValue);
			minorStatistic.Setup(nameText, valueText, position, delay);
		}
	}
}
