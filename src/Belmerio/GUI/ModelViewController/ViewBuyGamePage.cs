/*
 * Shows a buy-game page that cycles through three feature slides above a price that pulses. The
 * constructor creates the slide list, the pulser and the price anchors. Initialize must then add
 * the slides and centre each price string by its measured width. Update fades the current slide in
 * over 0.2 s, moves to the next slide every 5 s with a fresh fade, and advances the pulser.
 * DrawGUI draws the shaded areas and buttons, then the slide image, then the title, description
 * and price in a second text batch.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Belmerio.Core;
using Belmerio.Engine.Graphics;

namespace Belmerio.GUI.ModelViewController
{
    public class ViewBuyGamePage : ViewBasePage
    {
        #region Vars

        /// <summary>
        /// Screen rectangle in pixels that replaces the base page's background region in
        /// Initialize.
        /// </summary>
        protected static readonly Rectangle BACKGROUND_SCREEN_REGION = new Rectangle(732, 192, 360, 384);

        /// <summary>
        /// The three slide images sit side by side in one texture strip, 288 pixels apart.
        /// </summary>
        protected static readonly Rectangle SLIDE_COMBAT_TEXTURE_REGION = new Rectangle(0, 0, 288, 210);
        protected static readonly Rectangle SLIDE_EXPLORATION_TEXTURE_REGION = new Rectangle(288, 0, 288, 210);
        protected static readonly Rectangle SLIDE_JUDGMENT_TEXTURE_REGION = new Rectangle(576, 0, 288, 210);

        private static float SLIDE_INTERVAL = 5f;
        private static float FADE_IN_TIME = 0.2f;
        /// <summary>
        /// 1 / 0.2 gives 5 opacity units per second, so a slide goes from transparent to opaque in
        /// 0.2 s.
        /// </summary>
        private static float FADE_IN_SPEED = 1 / FADE_IN_TIME;
        private readonly SmartList<ViewBuyGameSlide> _slides;

        /// <summary>
        /// Starts at 0, so the first Update calls GoToNext straight away and then restarts the 5 s
        /// countdown.
        /// </summary>
        private float _pageChangeTimer;

        private static eFont BUY_FONT = eFont.Labels;

        private Pulser _currencyChangePulser;
        private Vector2 _dollarPosition;
        private Vector2 _pencePosition;
        /// <summary>
        /// Starts at 0, so the first slide fades in as well.
        /// </summary>
        private float _opacity;

        #endregion 

        #region Initialization

        public void Initialize(Game game, StringBuilder aButtonText, StringBuilder bButtonText)
        {
            base.Initialize(aButtonText, bButtonText);

            _backgroundSprite.screenRegion = BACKGROUND_SCREEN_REGION;

            _slides.Add(new ViewBuyGameSlide(
                game,
                SLIDE_COMBAT_TEXTURE_REGION,
                eTextTag.PageBuySlideCombat,
                eTextTag.PageBuySlideCombatDescription));
            
            _slides.Add(new ViewBuyGameSlide(
                game,
                SLIDE_EXPLORATION_TEXTURE_REGION,
                eTextTag.PageBuySlideExploration,
                eTextTag.PageBuySlideExplorationDescription));
            
            _slides.Add(new ViewBuyGameSlide(
                game,
                SLIDE_JUDGMENT_TEXTURE_REGION,
                eTextTag.PageBuySlideJudgment,
                eTextTag.PageBuySlideJudgmentDescription));
            
            _slides.CanCycle = true;
            
            Vector2 tempVect = GlobalAccess.TheFontManager.Get(BUY_FONT).MeasureString(LocalizationHelper.GetStringBuilder(eTextTag.PageBuyValueDollar));
            // The anchors start at X = 640. Subtracting half the measured width centres each
            // string there; a 100-pixel string ends up at X = 590. Running Initialize again would
            // subtract the half width a second time.
            _dollarPosition.X -= tempVect.X / 2f;

            tempVect = GlobalAccess.TheFontManager.Get(BUY_FONT).MeasureString(LocalizationHelper.GetStringBuilder(eTextTag.PageBuyValuePence));
            _pencePosition.X -= tempVect.X / 2f;
        }

        public ViewBuyGamePage()
        {
            _slides = new SmartList<ViewBuyGameSlide>(3);

            _currencyChangePulser = new Pulser(0, 2, 7.5f);
            // Both price strings share one anchor 42 pixels above the safe frame's bottom edge.
            // Initialize then centres each one separately.
            _dollarPosition = new Vector2(640, (float)GUIDimensions.SAFE_FRAME.Bottom - 42);
            _pencePosition = new Vector2(640, (float)GUIDimensions.SAFE_FRAME.Bottom - 42);
        }

        #endregion

        #region Updating

        public void Update(float timeElapsed)
        {
            _opacity += timeElapsed * FADE_IN_SPEED;
            // Keeps the fade within [0, 1] however large timeElapsed is.
            MoreMathHelper.ClampToUnitRange(ref _opacity);
            
            MoreMathHelper.CountDownToZero(ref _pageChangeTimer, timeElapsed);
            if (_pageChangeTimer <= 0)
            {
                _pageChangeTimer = SLIDE_INTERVAL;
                _slides.GoToNext();
                // The opacity restarts at 0, so each new slide fades in from transparent.
                _opacity = 0f;
            }         

            _currencyChangePulser.Update(timeElapsed);
        }
        #endregion

        #region Drawing

        public override void DrawGUI(IGUI_LightManagerInterface guiLightManager)
        {
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch .Begin();
            {
                DrawShadedAreas();
                DrawButtons();
            }
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.End();

            // The slide image is drawn between the two text batches, through the light manager
            // rather than a sprite batch.
            _slides.GetCurrent().DrawImage(guiLightManager, _opacity);
            
            FontManager.TheTextSpriteBatch.Begin();
            {
                DrawTitle();
                _slides.GetCurrent().DrawDescription(_opacity);
                DrawPrice();
            }
            FontManager.TheTextSpriteBatch.End();
        }

        private void DrawPrice()
        {
            // Eases the pulser's magnitude as 1 - (1 - |v|)^3, so the text stays nearly opaque for
            // most of the pulse. For example, |v| = 0.5 gives 1 - 0.125 = 0.875, and |v| = 0 gives
            // 0.
            float filterValue = (float)Math.Abs(_currencyChangePulser.Value);
            float tempOppositeAlpha = 1.0f - filterValue;
            float tempAlphaSquared = (float)Math.Pow(tempOppositeAlpha, 3);
            filterValue = 1.0f - tempAlphaSquared;

            // The gold RGB is left at full strength and only alpha fades.
            Color tempColor = new Color(new Vector4(
                GUIHelper.GOLD_TEXT_COLOR.ToVector3(),
                filterValue));

            // The pulser's sign picks the string. Positive values show the dollar price, and zero
            // or negative values show the pence price, which at exactly 0 is fully transparent.
            if (_currencyChangePulser.Value > 0)
                FontManager.TheTextSpriteBatch.DrawText(
                    LocalizationHelper.GetStringBuilder(eTextTag.PageBuyValueDollar),
                    BUY_FONT,
                    _dollarPosition,
                    tempColor);
            else
                FontManager.TheTextSpriteBatch.DrawText(
                    LocalizationHelper.GetStringBuilder(eTextTag.PageBuyValuePence),
                    BUY_FONT,
                    _pencePosition,
                    tempColor);
        }
        #endregion
    }
}
