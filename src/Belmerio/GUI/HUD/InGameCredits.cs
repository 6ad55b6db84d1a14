/*
 * Cycles through a fixed list of credit entries drawn over a credits page, each a title with a
 * body line beneath it. TitledText holds one entry's strings, fonts, colours and position, and
 * draws its title and body at a given opacity. InGameCredits builds the list in Initialize. Update
 * then counts down a five-second interval per entry. When the interval runs out, it posts a
 * display-switch event, moves to the next entry (wrapping to the first) and drops both opacity
 * dampers to zero so the new entry fades in again. DrawGUI draws the page and the current entry
 * inside one text-batch Begin/End pair.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Belmerio.Core;
using System.Text;
using System.Collections.Generic;
using System;
using Belmerio.Engine.Graphics;
using Belmerio.Engine;
using Belmerio.GUI.ModelViewController;

namespace Belmerio.GUI.HUD
{
	#region TitledText
	public class TitledText
	{
		#region Private Fields
		/// <summary>
		/// Where the body text sits relative to TitlePosition; DrawText uses the second offset, 10
		/// pixels higher, when the body font is Small.
		/// </summary>
		private readonly Vector2 TEXT_OFFSET = new Vector2(45, 40f);
		private readonly Vector2 TEXT_OFFSET_FROM_LOGO = new Vector2(45, 30f);

		/// <summary>
		/// Shadow alpha is a fraction of the text's own alpha, so shadows fade with their text and
		/// stay lighter than it.
		/// </summary>
		private readonly float TITLE_SHADOW_ALPHA_FACTOR = .5f;
		private readonly float TEXT_SHADOW_ALPHA_FACTOR = .35f;
		#endregion // end Private Fields


		#region Public Fields
		public StringBuilder Title;
		public Vector2 TitlePosition;
		public eFont TitleFont;
		public Color TitleColor;
		public Color TitleShadowColor = Color.Black;

		public StringBuilder Text;
		public eFont TextFont;
		public Color TextColor;
		public Color TextShadowColor = Color.Black;
		#endregion // end Public Fields


		#region Constructor
		public TitledText(eTextTag titleTag, Vector2 titlePosition, eFont titleFont, Color titleColor, 
			eTextTag textTag, eFont textFont, Color textColor)
		{
			// The localized text for each tag is appended into a new builder owned by this entry.
			Title = new StringBuilder();
			Title.Append(LocalizationHelper.GetStringBuilder(titleTag));
			TitlePosition = titlePosition;
			TitleFont = titleFont;
			TitleColor = titleColor;

			Text = new StringBuilder();
			Text.Append(LocalizationHelper.GetStringBuilder(textTag));
			TextFont = textFont;
			TextColor = textColor;
		}
		#endregion // end Constructor


		#region Public Methods
		/// <param name="opacity">0.0 indicates the text is invisible, 1.0 indicates the text is visible.</param>
		public void DrawTitle(float opacity)
		{
			Color titleColor = this.TitleColor;
			// Opacity maps straight to the alpha byte: 0.6 gives 153, and the shadow then gets 0.6
			// × 0.5 × 255 = 76.5, truncated to 76. No clamping is done before the byte cast.
			titleColor.A = (byte)(opacity * 255);

			Color titleShadowColor = this.TitleShadowColor;
			titleShadowColor.A = (byte)(opacity * TITLE_SHADOW_ALPHA_FACTOR * 255);

			FontManager.TheTextSpriteBatch.DrawShadowedText(this.Title, this.TitleFont, 
				this.TitlePosition, titleColor, titleShadowColor, TextHelper.LARGE_SHADOW_OFFSETS);
		}


		public void DrawText(float opacity)
		{
			Vector2 textOffsetFromPosition = TEXT_OFFSET;
			if(TextFont == eFont.Small)
			{
				textOffsetFromPosition = TEXT_OFFSET_FROM_LOGO;
			}

			Color textColor = this.TextColor;
			textColor.A = (byte)(opacity * 255);
			Color textShadowColor = this.TextShadowColor;
			textShadowColor.A = (byte)(opacity * TEXT_SHADOW_ALPHA_FACTOR * 255);

			// Unlike the title, the body is drawn without a shadow.
			FontManager.TheTextSpriteBatch.DrawText(this.Text, this.TextFont, 
				this.TitlePosition + textOffsetFromPosition, textColor);
		}
		#endregion // end Public Methods
	} // end class TitledText
	#endregion // end TitledText


	#region InGameCredits
	public class InGameCredits
	{
		/// <summary>
		/// Each entry stays for this long before Update moves on.
		/// </summary>
		private const float DISPLAY_INTERVAL_LENGTH = 5f;  // seconds
		private const float TITLE_SMOOTH_TIME = 1f;
		private const float TEXT_SMOOTH_TIME = .6f;  // For some reason, the body text is fadin in faster, looks better.

		public static readonly Color LOGO_COLOR = new Color(0.5f, 0.14f, 0.62f, 1);

		private readonly List<TitledText> _titledText = new List<TitledText>();
		/// <summary>
		/// Counts down from DISPLAY_INTERVAL_LENGTH; reaching zero or below triggers the switch to
		/// the next entry.
		/// </summary>
		private float _timeTillNextCategory = DISPLAY_INTERVAL_LENGTH;
		/// <summary>
		/// Index into _titledText of the entry being drawn, kept within range by the wrap in
		/// Update.
		/// </summary>
		private int _textIndex = 0;
		/// <summary>
		/// Built with TITLE_SMOOTH_TIME as the smoothing time, so the title fades in more slowly
		/// than the body text.
		/// </summary>
		private readonly FloatCriticalDamper _unitTitleOpacityDamper = new FloatCriticalDamper(0, TITLE_SMOOTH_TIME);
		/// <summary>
		/// Smooths the body opacity from 0 towards 1 with the shorter TEXT_SMOOTH_TIME.
		/// </summary>
		private readonly FloatCriticalDamper _unitTextOpacityDamper = new FloatCriticalDamper(0, TEXT_SMOOTH_TIME);
		private readonly ViewCreditsPage _viewCreditsPage = new ViewCreditsPage();
		
		/// <summary>
		/// One instance is reused for every switch event.
		/// </summary>
		private readonly GUIEventArgs _nextCategoryEventArgs = new GUIEventArgs(eGUIEventType.IdleDeveloperDisplaySwitch);


		public void Initialize()
		{
			_viewCreditsPage.Initialize();

			GlobalAccess.TheFontManager.Get(eFont.Labels);

			// Entries are shown in the order added here; the first five use gold titles with
			// silver bodies, and the rest use brass with lead.
			_titledText.Add(new TitledText(eTextTag.NamesBratavanSylelix, new Vector2(180, 128), eFont.Intermission, GUIHelper.GOLD_TEXT_COLOR,
				eTextTag.RolesBratavan, eFont.Labels, GUIHelper.SILVER_TEXT_COLOR));

			_titledText.Add(new TitledText(eTextTag.NamesLorriRo, new Vector2(800, 128), eFont.Intermission, GUIHelper.GOLD_TEXT_COLOR,
				eTextTag.RolesLorriRo, eFont.Labels, GUIHelper.SILVER_TEXT_COLOR));

			_titledText.Add(new TitledText(eTextTag.NamesCalleDor, new Vector2(180, 128), eFont.Intermission, GUIHelper.GOLD_TEXT_COLOR,
				eTextTag.RolesCalleDor, eFont.Labels, GUIHelper.SILVER_TEXT_COLOR));

			_titledText.Add(new TitledText(eTextTag.NamesWelteNex, new Vector2(880, 128), eFont.Intermission, GUIHelper.GOLD_TEXT_COLOR,
				eTextTag.RolesWelteNex, eFont.Labels, GUIHelper.SILVER_TEXT_COLOR));

			_titledText.Add(new TitledText(eTextTag.NamesCyvoBex, new Vector2(180, 128), eFont.Intermission, GUIHelper.GOLD_TEXT_COLOR,
				eTextTag.RolesCyvoBex, eFont.Labels, GUIHelper.SILVER_TEXT_COLOR));

			_titledText.Add(new TitledText(eTextTag.NamesTJIxdalio, new Vector2(880, 336), eFont.Intermission, GUIHelper.BRASS_TEXT_COLOR,
				eTextTag.RolesTJIxdalio, eFont.Labels, GUIHelper.LEAD_TEXT_COLOR));

			_titledText.Add(new TitledText(eTextTag.NamesArteria3d, new Vector2(128, 336), eFont.Intermission, GUIHelper.BRASS_TEXT_COLOR,
				eTextTag.RolesArteria3d, eFont.Labels, GUIHelper.LEAD_TEXT_COLOR));

			_titledText.Add(new TitledText(eTextTag.NamesBEPUPhysics, new Vector2(800, 336), eFont.Intermission, GUIHelper.BRASS_TEXT_COLOR,
				eTextTag.RolesBEPUPhysics, eFont.Labels, GUIHelper.LEAD_TEXT_COLOR));

			_titledText.Add(new TitledText(eTextTag.NamesSoundsFreeSound, new Vector2(128, 280), eFont.Intermission, GUIHelper.BRASS_TEXT_COLOR,
				eTextTag.RolesSoundsFreeSound, eFont.Labels, GUIHelper.LEAD_TEXT_COLOR));

			_titledText.Add(new TitledText(eTextTag.NamesKevinObmevan, new Vector2(780, 336), eFont.Intermission, GUIHelper.BRASS_TEXT_COLOR,
				eTextTag.RolesKevinObmeVan, eFont.Labels, GUIHelper.LEAD_TEXT_COLOR));

			_titledText.Add(new TitledText(eTextTag.NamesSoundsSoundSnap, new Vector2(128, 336), eFont.Intermission, GUIHelper.BRASS_TEXT_COLOR,
				eTextTag.RolesSoundsSoundSnap, eFont.Labels, GUIHelper.LEAD_TEXT_COLOR));

			_titledText.Add(new TitledText(eTextTag.NamesBrineTix, new Vector2(880, 336), eFont.Intermission, GUIHelper.BRASS_TEXT_COLOR,
				eTextTag.RolesSpecialThanks, eFont.Labels, GUIHelper.LEAD_TEXT_COLOR));

			_titledText.Add(new TitledText(eTextTag.NamesMelteRen, new Vector2(128, 336), eFont.Intermission, GUIHelper.BRASS_TEXT_COLOR,
				eTextTag.RolesSpecialThanks, eFont.Labels, GUIHelper.LEAD_TEXT_COLOR));

			_titledText.Add(new TitledText(eTextTag.NamesWeldaRa, new Vector2(880, 336), eFont.Intermission, GUIHelper.BRASS_TEXT_COLOR,
				eTextTag.RolesSpecialThanks, eFont.Labels, GUIHelper.LEAD_TEXT_COLOR));

			_titledText.Add(new TitledText(eTextTag.NamesDalreTor, new Vector2(128, 336), eFont.Intermission, GUIHelper.BRASS_TEXT_COLOR,
				eTextTag.RolesSpecialThanks, eFont.Labels, GUIHelper.LEAD_TEXT_COLOR));

			_titledText.Add(new TitledText(eTextTag.NamesTaraEvtedex, new Vector2(880, 336), eFont.Intermission, GUIHelper.BRASS_TEXT_COLOR,
				eTextTag.RolesSpecialThanks, eFont.Labels, GUIHelper.LEAD_TEXT_COLOR));

			_titledText.Add(new TitledText(eTextTag.NamesGaryDrabenix, new Vector2(128, 336), eFont.Intermission, GUIHelper.BRASS_TEXT_COLOR,
				eTextTag.RolesSpecialThanks, eFont.Labels, GUIHelper.LEAD_TEXT_COLOR));

			// Both dampers start at 0 with a target of 1, so the first entry fades in from
			// invisible; Update later resets only CurrentValue, and the target stays at 1.
			_timeTillNextCategory = DISPLAY_INTERVAL_LENGTH;
			_unitTitleOpacityDamper.CurrentValue = 0;
			_unitTitleOpacityDamper.TargetValue = 1;

			_unitTextOpacityDamper.CurrentValue = 0;
			_unitTextOpacityDamper.TargetValue = 1;
		}


		public void Update(float timeElapsed)
		{
			_timeTillNextCategory -= timeElapsed;

			// Dampers advance before the interval check, so on a switching frame the next draw
			// sees the reset value of 0 set below.
			_unitTitleOpacityDamper.Update(timeElapsed);
			_unitTextOpacityDamper.Update(timeElapsed);

			if(_timeTillNextCategory <= 0)
			{
				GUIEvents.Post(this, _nextCategoryEventArgs);
				_unitTitleOpacityDamper.CurrentValue = 0;
				_unitTextOpacityDamper.CurrentValue = 0;

				_timeTillNextCategory = DISPLAY_INTERVAL_LENGTH;

				// Wraps after the last entry: with seventeen entries, the last one (index 16) is
				// shown from 80 s, and the index returns to 0 at 85 s.
				if(++_textIndex >= _titledText.Count)
				{
					_textIndex = 0;
				}
			}
		}


		public void Reset()
		{
			// Restarts the cycle at the first entry with a full interval; the opacity dampers keep
			// their current values.
			_textIndex = 0;
			_timeTillNextCategory = DISPLAY_INTERVAL_LENGTH;
		}


		public void DrawGUI(IGUI_LightManagerInterface guiLightManager)
		{
			// Requires Initialize to have filled the list, since _textIndex is used as an index
			// directly. The page and the entry share this one Begin/End.
			FontManager.TheTextSpriteBatch.Begin();
			_viewCreditsPage.DrawGUI(guiLightManager);
			_titledText[_textIndex].DrawTitle(_unitTitleOpacityDamper.CurrentValue);
			_titledText[_textIndex].DrawText(_unitTextOpacityDamper.CurrentValue);
			FontManager.TheTextSpriteBatch.End();
		}
	} // end class InGameCredits
	#endregion // end InGameCredits
} // end namespace Belmerio.GUI.HUD
