/*
 * Runs the score corner of the HUD for the current officer: an eased score readout, a "+N" popup
 * for recent gains, a multiplier line that flashes on change, and progress toward placing a save
 * beacon. Update reads the officer's score each frame and feeds dampers and cached StringBuilder
 * texts, which the draw methods only display. Points gained add to _perkScore. Once that reaches
 * PERK_COST and CanUsePerks allows it, a fresh press of the place-save-beacon input posts a
 * cinematic event and restarts the count. Initialize must run before DrawSprites, and both draw
 * methods show nothing while the officer is in deep water.
 */
namespace Belmerio.GUI.HUD {
	using Settings;

	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;
	using Core;


	using System;
	using System.Text;
	
	using GUI;
	using Entities;
	using Engine.Graphics;

	public class ScoreCounter {
		/// <summary>
		/// After this many seconds with the beacon ready but not placed, the prompt switches to its
		/// urgent text and colour.
		/// </summary>
		const float TIME_BEFORE_STRONG_PULSE_OF_PLACE_SAVE_BEACON = 60.0f;

		readonly Rectangle DPAD_SPRITE_TEXTURE_REGION = new Rectangle(128, 448, 64, 64);
		/// <summary>
		/// The small D-pad marks progress still building; the big one is shown once the beacon can
		/// be placed.
		/// </summary>
		readonly Rectangle DPAD_SPRITE_SMALL_SCREEN_REGION = new Rectangle(GUIDimensions.SAFE_FRAME.Left, GUIDimensions.SAFE_FRAME.Bottom - 112, 48, 48);
		readonly Rectangle DPAD_SPRITE_BIG_SCREEN_REGION = new Rectangle(GUIDimensions.SAFE_FRAME.Left, GUIDimensions.SAFE_FRAME.Bottom - 80, 64, 64);

		static readonly Vector2 SCORE_TEXT_POSITION = new Vector2(GUIDimensions.SAFE_FRAME.Left, GUIDimensions.SAFE_FRAME.Bottom - 58);
		static readonly Vector2 MULTIPLIER_TEXT_POSITION = new Vector2(GUIDimensions.SAFE_FRAME.Left, GUIDimensions.SAFE_FRAME.Bottom - 30);
		static float LAST_SCORE_LIFETIME = 3.0f;
		static int LAST_SCORE_HORIZONTAL_OFFSET = -4;
		static float LAST_SCORE_FADE_POWER = 5.0f;
		static int PERK_COST = 4000;
		static eFont SAVE_BEACON_FONT = eFont.Intermission;
		static readonly Vector2 SAVE_BEACON_TEXT_POSITION = new Vector2(GUIDimensions.SAFE_FRAME.Left + 50, GUIDimensions.SAFE_FRAME.Bottom - 102);
		static readonly Vector2 PLACE_SAVE_BEACON_TEXT_POSITION = new Vector2(GUIDimensions.SAFE_FRAME.Left + 66, GUIDimensions.SAFE_FRAME.Bottom - 66);
		static readonly Vector2 CANNOT_PLACE_SAVE_BEACON_TEXT_POSITION = new Vector2(GUIDimensions.SAFE_FRAME.Left, GUIDimensions.SAFE_FRAME.Bottom - 66);

		/// <summary>
		/// Compared against a squared length so no square root is needed; the distance it stands
		/// for is 40 units.
		/// </summary>
		static float SAVE_BEACON_MINIMUM_DISTANCE_TO_NEST_SQUARED = 40.0f * 40.0f;

		/// <summary>
		/// _lastScore is the total shown in the popup; gains arriving within LAST_SCORE_LIFETIME of
		/// the last one are added to it, and only X of _lastScorePosition is ever recomputed.
		/// </summary>
		int _lastScore;
		readonly StringBuilder _lastScoreText = new StringBuilder(64);
		float _lastScoreAge;
		Vector2 _lastScorePosition = new Vector2(640, 440);

		int _previousMultiplier;
		readonly StringBuilder _multiplierText = new StringBuilder(64);
		/// <summary>
		/// The damper's target stays at the normal multiplier colour, so a flash set on
		/// CurrentValue fades back over about two seconds of smoothing.
		/// </summary>
		readonly Vector4CriticalDamper _multiplierColorDamper = new Vector4CriticalDamper(HudManager.SCORE_MULTIPLIER_COLOR, 2.0f);

		int _previousTotalScore;
		/// <summary>
		/// Points earned toward the next save beacon; it is zeroed on reset and when a beacon is
		/// placed.
		/// </summary>
		int _perkScore;
		readonly FloatCriticalDamper _perkPercentageDamper = new FloatCriticalDamper(0.0f, 0.5f);
		readonly StringBuilder _perkPercentageText = new StringBuilder(128);

		readonly FloatCriticalDamper _scoreDamper = new FloatCriticalDamper(0.0f, 0.5f);
		readonly StringBuilder _scoreText = new StringBuilder(64);

		RegionedSprite _smallDpadSprite;
		RegionedSprite _bigDpadSprite;

		readonly CinematicEventArgs _cinematicEventArgs = new CinematicEventArgs();
		readonly Pulser _pulsar = new Pulser(0.5f, 1.0f, 0.5f);
		/// <summary>
		/// Seconds the beacon has been usable; it drives the switch to the urgent prompt.
		/// </summary>
		float _timeSincePerksReady;

		public void Initialize(Game game) {
			_smallDpadSprite = new RegionedSprite(DPAD_SPRITE_TEXTURE_REGION, DPAD_SPRITE_SMALL_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
			_bigDpadSprite = new RegionedSprite(DPAD_SPRITE_TEXTURE_REGION, DPAD_SPRITE_BIG_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.HUD_01].DiffuseMap);
		}

		#region Public Method Implementations
		public void OnPlayerRestart() {
			ResetMultiplierAndScore();
			// Must follow ResetMultiplierAndScore, which zeroes _perkScore; a restart then begins
			// two urchin kills short of a beacon.
			_perkScore = PERK_COST - (ScoreManager.POINTS_FROM_URCHIN_KILL * 2);
			_timeSincePerksReady = 0;
		}

		public void OnPlayerRespawn() {
			// Unlike a restart, a respawn leaves perk progress at zero.
			ResetMultiplierAndScore();
			_timeSincePerksReady = 0;
		}

		public void Update(float timeElapsed) {
			// The age advances before UpdateScore, so a gain this frame is judged against the
			// popup's age including this frame.
			_lastScoreAge += timeElapsed;
			_pulsar.Update(timeElapsed);

			// Perks update before score, so a beacon placed this frame zeroes _perkScore before
			// this frame's new points are added.
			UpdatePerks(timeElapsed);
			UpdateScore(timeElapsed);
			UpdateMultipler(timeElapsed);
			UpdatePerkPercentageText(timeElapsed);
		}
		#endregion

		#region Draw Method Implementations
		public void DrawSprites(SpriteBatch spriteBatch) {
			IOfficerInterface currentOfficer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
			if (currentOfficer.IsInDeepWater())
				return;

			// While building, the small D-pad is drawn in white. When ready and usable, the big
			// one pulses between the icon colour and white. When ready but blocked, neither is
			// drawn.
			if (_perkScore < PERK_COST) {
				_smallDpadSprite.Draw(spriteBatch, Color.White);
			}
			else if (CanUsePerks()) {
				Color color = Color.Lerp(HudManager.SAVE_BEACON_COLOR_ICON_COLOR, Color.White, _pulsar.Value);
				_bigDpadSprite.Draw(spriteBatch, color);
			}
		}

		public void DrawGUI() {
			IOfficerInterface currentOfficer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
			if (currentOfficer.IsInDeepWater())
				return;

			// Once the mission is complete the percentage is hidden; with progress still building
			// all four texts show; otherwise the beacon prompt replaces the score display.
			if (GlobalAccess.TheObjectiveManager.MissionIsComplete()) {
				DrawLastScore();
				DrawScore();
				DrawMultiplier();
			}
			else if (_perkScore < PERK_COST) {
				DrawLastScore();
				DrawScore();
				DrawMultiplier();
				DrawPerkPercentage();
			}
			else {
				DrawPerks(currentOfficer);
			}
		}
		#endregion

		#region Implementation Details
		/// <summary>
		/// Syncs the previous values and snaps the dampers to the current score, so the next Update
		/// raises no popup or flash and the score does not roll up from an old value.
		/// </summary>
		void ResetMultiplierAndScore() {
			IScoreInterface playerScore = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Score;

			_previousMultiplier = playerScore.Multiplier;
			_multiplierColorDamper.CurrentValue = HudManager.SCORE_MULTIPLIER_COLOR;
			_multiplierColorDamper.TargetValue = HudManager.SCORE_MULTIPLIER_COLOR;
			UpdateMultiplierText(playerScore);

			_perkScore = 0;
			_scoreDamper.CurrentValue = playerScore.Points;
			_scoreDamper.TargetValue = playerScore.Points;
			_previousTotalScore = playerScore.Points;			
		}

		void UpdateMultipler(float timeElapsed) {
			IScoreInterface playerScore = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Score;

			// Only CurrentValue is set to the flash colour, and the damper is not stepped in the
			// frame of the change.
			if (_previousMultiplier != playerScore.Multiplier) {
				if (_previousMultiplier < playerScore.Multiplier)
					_multiplierColorDamper.CurrentValue = HudManager.SCORE_MULTIPLIER_INCREASED_COLOR;
				else
					_multiplierColorDamper.CurrentValue = HudManager.SCORE_MULTIPLIER_DECREASED_COLOR;

				_previousMultiplier = playerScore.Multiplier;
				UpdateMultiplierText(playerScore);
			}
			else {
				_multiplierColorDamper.Update(timeElapsed);
			}
		}

		void UpdateMultiplierText(IScoreInterface officerScore) {
			// Leaves the text empty for a multiplier of 1 or less; 3 gives "3x Multiplier!".
			_multiplierText.Length = 0;

			if (officerScore.Multiplier > 1) {
				_multiplierText.AppendNumber(officerScore.Multiplier);
				_multiplierText.Append("x Multiplier!");
			}
		}

		void UpdateScore(float timeElapsed) {
			IScoreInterface playerScore = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Score;
			
			int totalPoints = playerScore.Points;
			if (_previousTotalScore != totalPoints) {
				//If an ally dies between the time that Player1 dies and respawns, and player2 keeps going,
				//then when Player1 respawns, Player1's score is below the last recorded player score,
				//meaning when player 1 respawns, this score decreases.
				if (totalPoints > _previousTotalScore)
					OnScoreIncreased(totalPoints);

				// A drop only resyncs, with no popup and no perk progress.
				_previousTotalScore = totalPoints;
			}

			_scoreDamper.TargetValue = totalPoints;
			_scoreDamper.Update(timeElapsed);

			_scoreText.Length = 0;
			_scoreText.Append("Score: ");
			// Adding 0.5 before the cast rounds a non-negative value: 1234.6 shows as 1235.
			_scoreText.AppendNumber((int)(_scoreDamper.CurrentValue + 0.5f));
		}

		/// <summary>
		/// Must run before the caller updates _previousTotalScore, or pointsReceived would be zero.
		/// Gains of 100 and then 50 two seconds apart show "+150", and each gain resets the age, so
		/// a steady stream keeps extending the popup.
		/// </summary>
		void OnScoreIncreased(int currentPoints) {
			int pointsReceived = currentPoints - _previousTotalScore;

			if (_lastScoreAge <= LAST_SCORE_LIFETIME)
				_lastScore += pointsReceived;
			else
				_lastScore = currentPoints - _previousTotalScore;

			_lastScoreText.Length = 0;
			_lastScoreText.Append("+");
			_lastScoreText.AppendNumber(_lastScore);

			float lastScoreStringWidth = GlobalAccess.TheFontManager.Get(eFont.Labels).MeasureString(_lastScoreText).X;
			// Centres the popup on GUIDimensions.CENTER_X; a 60-pixel-wide string starts at
			// 640-30-4=606.
			_lastScorePosition.X = GUIDimensions.CENTER_X - (lastScoreStringWidth / 2) + LAST_SCORE_HORIZONTAL_OFFSET;
			_lastScoreAge = 0;

			_perkScore += pointsReceived;
		}

		void UpdatePerkPercentageText(float timeElapsed) {
			// Cleared first, so the text stays empty when the mission is complete or the beacon is
			// usable.
			_perkPercentageText.Length = 0;

			if (GlobalAccess.TheObjectiveManager.MissionIsComplete())
				return;

			if (CanUsePerks() == false) {
				// With 3000 of 4000 points the target is 75; the shown value is the damped value
				// truncated, so it climbs toward "75%".
				_perkPercentageDamper.TargetValue = (_perkScore / (float)PERK_COST) * 100;
				_perkPercentageDamper.Update(timeElapsed);

				_perkPercentageText.AppendNumber((int)_perkPercentageDamper.CurrentValue);
				_perkPercentageText.Append("%");
			}
		}

		void UpdatePerks(float timeElapsed) {
			if (CanUsePerks()) {

				MoreMathHelper.CountUpToOneThousand(ref _timeSincePerksReady, timeElapsed);

				// Placing the beacon resets the progress and the ready timer, then posts the event
				// at the officer's draw position using the one reused args object.
				if (GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.RunAndGunPlaceSaveBeacon)) {
					_perkScore = 0;
					_timeSincePerksReady = 0;
					_cinematicEventArgs.Setup(eCinematicEventType.PlaceSaveBeacon, GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.GetDrawPosition());
					CinematicEvents.Post(this, _cinematicEventArgs);
				}
			}
		}

		/// <summary>
		/// Every check must pass: enough points, the officer has support, the officer is not within
		/// the minimum distance of the closest living mob's rally position, and the mission is not
		/// complete.
		/// </summary>
		bool CanUsePerks() {
			if (_perkScore < PERK_COST)
				return false;

			IOfficerInterface currentOfficer = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer;
			if (currentOfficer.HasSupport() == false)
				return false;

			IMobInterface closestMob = GlobalAccess.TheEntityManager.GetClosestMobToCurrentOfficer();
			if (closestMob != null && closestMob.IsAlive()) {
				if ((closestMob.GetRallyPosition() - currentOfficer.Position).LengthSquared() <= SAVE_BEACON_MINIMUM_DISTANCE_TO_NEST_SQUARED)
					return false;
			}

			if (GlobalAccess.TheObjectiveManager.MissionIsComplete())
				return false;

			return true;
		}

		void DrawPerks(IOfficerInterface currentOfficer) {
			if (GlobalAccess.TheObjectiveManager.MissionIsComplete())
				return;

			// With support but blocked, such as near a living mob's rally position, the warning
			// shows; without support nothing is drawn.
			if (CanUsePerks()) {
				DrawPlaceSaveBeaconText();
			}
			else if (currentOfficer.HasSupport()) {
				DrawCannotPlaceSaveBeaconHereText();
			}
		}

		void DrawLastScore() {
			// Visibility is clamp(3 - age, 0, 1) raised to the fifth power: full for the first two
			// seconds, then 0.5^5 ≈ 0.03 at 2.5 s, so the popup fades early in its last second.
			float visibility = (float)Math.Pow(MathHelper.Clamp(LAST_SCORE_LIFETIME - _lastScoreAge, 0, 1), LAST_SCORE_FADE_POWER);

			if (visibility > 0) {
				Color color = Color.Lerp(Color.Transparent, HudManager.SCORE_LAST_COLOR, visibility);
				GlobalAccess.TheFontManager.DrawString(eFont.Labels, _lastScoreText, _lastScorePosition, color);
			}
		}


		void DrawMultiplier() {
			GlobalAccess.TheFontManager.DrawString(eFont.Small, _multiplierText, MULTIPLIER_TEXT_POSITION, new Color(_multiplierColorDamper.CurrentValue));
		}

		void DrawScore() {
			GlobalAccess.TheFontManager.DrawString(eFont.Intermission, _scoreText, SCORE_TEXT_POSITION, HudManager.SCORE_COLOR);
		}

		void DrawPerkPercentage() {
			GlobalAccess.TheFontManager.DrawString(eFont.Small, _perkPercentageText, SAVE_BEACON_TEXT_POSITION, HudManager.SAVE_BEACON_NOT_YET_READY_COLOR);
		}

		void DrawPlaceSaveBeaconText() {
			// Both prompts pulse toward white by _pulsar.Value; only the text and base colour
			// differ after the 60-second threshold.
			if (_timeSincePerksReady <= TIME_BEFORE_STRONG_PULSE_OF_PLACE_SAVE_BEACON) {
				Color color = Color.Lerp(HudManager.SAVE_BEACON_TEXT_COLOR, Color.White, _pulsar.Value);

				GlobalAccess.TheFontManager.DrawString(SAVE_BEACON_FONT, LocalizationHelper.GetStringBuilder(eTextTag.PerksPlaceSaveBeacon), PLACE_SAVE_BEACON_TEXT_POSITION, color);
			}
			else {
				Color color = Color.Lerp(HudManager.SAVE_BEACON_URGENT_TEXT_COLOR, Color.White, _pulsar.Value);

				GlobalAccess.TheFontManager.DrawString(SAVE_BEACON_FONT, LocalizationHelper.GetStringBuilder(eTextTag.PerksUrgentPlaceSaveBeacon), PLACE_SAVE_BEACON_TEXT_POSITION, color);
			}
		}

		static void DrawCannotPlaceSaveBeaconHereText() {
			GlobalAccess.TheFontManager.DrawString(SAVE_BEACON_FONT, LocalizationHelper.GetStringBuilder(eTextTag.PerksCannotPlaceSaveBeaconHere), CANNOT_PLACE_SAVE_BEACON_TEXT_POSITION, HudManager.SAVE_BEACON_DANGER_COLOR);
		}
		#endregion
	}
}
