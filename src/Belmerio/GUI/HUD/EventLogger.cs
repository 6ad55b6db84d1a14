/*
 * Shows HUD event messages through four outputs: a centred objective banner with background, icon
 * and rule lines; a centred major-event line with a blinking cursor; and left and right message
 * queues. Each Log method copies its text into a reused StringBuilder, measures it to centre it,
 * and sets a remaining lifetime in seconds. Update counts those lifetimes down and advances the
 * two pulsers. DrawGUI reads the lifetimes to decide what to draw, showing the objective in
 * preference to the major event. Initialize creates the sprites and lays out the queues that the
 * log and draw methods use, so it has to run before them.
 */
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Belmerio.Core;
using Belmerio.Engine.Graphics;

namespace Belmerio.GUI.HUD
    {
    public class EventLogger : IEventLoggerInterface
        {
        #region properties
        private const eFont MAJOR_EVENT_FONT = eFont.Intermission;

        private const int VERTICAL_GAP = 24;

        /// <summary>
        /// An objective-complete message uses the major-event slot and stays for 10 seconds.
        /// </summary>
        private static float OBJECTIVE_COMPLETE_MESSAGE_DURATION = 10;

        /// <summary>
        /// The objective banner is anchored at the horizontal centre, 80 pixels below the top of
        /// the safe frame. The subtext, sprite and major-event positions below are all derived from
        /// this point.
        /// </summary>
        private static readonly Vector2 OBJECTIVE_TEXT_POSITION = new Vector2(GUIDimensions.CENTER_X, GUIDimensions.SAFE_FRAME.Top + 80);

        private static readonly Vector2 OBJECTIVE_SUBTEXT_POSITION = new Vector2(OBJECTIVE_TEXT_POSITION.X, OBJECTIVE_TEXT_POSITION.Y + 36);

        private readonly Rectangle OBJECTIVE_BACKGROUND_SPRITE_TEXTURE_REGION = new Rectangle(288, 448, 96, 64);

        /// <summary>
        /// Width is 0 because LogNewObjective sets this sprite's X and Width for each message. Only
        /// the Y offset (8 above the text) and the height are fixed here.
        /// </summary>
        private readonly Rectangle OBJECTIVE_BACKGROUND_SPRITE_SCREEN_REGION = new Rectangle(643, (int)OBJECTIVE_TEXT_POSITION.Y - 8, 0, 80);

        /// <summary>
        /// Padding added to each side of the text box for the background. With a 332-pixel box, the
        /// background is 396 pixels wide.
        /// </summary>
        private readonly int OBJECTIVE_BACKGROUND_SPRITE_OFFSET = 32;

        /// <summary>
        /// Translucent grey. DrawObjective scales all four channels further by the fade factor.
        /// </summary>
        private readonly Color OBJECTIVE_BACKGROUND_SPRITE_COLOR = new Color(80, 80, 80, 80);

        private readonly Rectangle OBJECTIVE_ICON_SPRITE_TEXTURE_REGION = new Rectangle(0, 416, 32, 32);

        /// <summary>
        /// Sits 34 pixels below the title, level with the subtext. Its X is replaced for each
        /// message so that it sits just left of the subtext.
        /// </summary>
        private readonly Rectangle OBJECTIVE_ICON_SPRITE_SCREEN_REGION = new Rectangle(624, (int)OBJECTIVE_TEXT_POSITION.Y + 34, 32, 32);

        private readonly Rectangle OBJECTIVE_UPPER_TEXTURE_REGION = new Rectangle(32, 416, 16, 16);

        /// <summary>
        /// The upper rule line sits 10 pixels above the title and the lower one 60 pixels below it.
        /// LogNewObjective fills in both widths.
        /// </summary>
        private readonly Rectangle OBJECTIVE_UPPER_SCREEN_REGION = new Rectangle(640, (int)OBJECTIVE_TEXT_POSITION.Y - 10, 0, 16);

        private readonly Rectangle OBJECTIVE_LOWER_TEXTURE_REGION = new Rectangle(32, 432, 16, 16);

        private readonly Rectangle OBJECTIVE_LOWER_SCREEN_REGION = new Rectangle(640, (int)OBJECTIVE_TEXT_POSITION.Y + 60, 0, 16);

        /// <summary>
        /// Seconds the objective waits, after any running major event, before it becomes drawable.
        /// </summary>
        private static float OBJECTIVE_DELAY = 2;

        private static float OBJECTIVE_DURATION = 10;

        private static eFont OBJECTIVE_TEXT_FONT = eFont.Intermission;

        private static eFont OBJECTIVE_SUBTEXT_FONT = eFont.Small;

        /// <summary>
        /// The rule lines start 12 pixels left of the text box and are 32 pixels wider than it.
        /// They therefore reach 20 pixels past the box's right edge.
        /// </summary>
        private static int OBJECTIVE_LINES_EXTRA_WIDTH = 32;

        private static int OBJECTIVE_LINES_START_OFFSET = -12;

        private readonly StringBuilder _objectiveText = new StringBuilder(128);

        private readonly StringBuilder _objectiveSubtext = new StringBuilder(128);

        private Vector2 _objectiveTextPosition;

        private Vector2 _objectiveSubtextPosition;

        private readonly Pulser _objectivePulser = new Pulser(0.8f, 0.4f, 0.5f);

        /// <summary>
        /// Covers the remaining major event, the delay and the display time together. The banner is
        /// drawable only once this falls below OBJECTIVE_DURATION.
        /// </summary>
        private float _objectiveRemainingLifetime = 0;

        private RegionedSprite _objectiveBackgroundSprite;

        private RegionedSprite _objectiveIconSprite;

        private RegionedSprite _objectiveUpperSprite;

        private RegionedSprite _objectiveLowerSprite;

        /// <summary>
        /// Shares the objective's anchor. DrawGUI never draws both in the same frame.
        /// </summary>
        private static readonly Vector2 MAJOR_EVENT_TEXT_POSITION = OBJECTIVE_TEXT_POSITION;

        private readonly StringBuilder _majorEventText = new StringBuilder(128);

        /// <summary>
        /// The same text with a trailing "_". DrawMajorEvent swaps between this and the plain text
        /// to make a blinking cursor.
        /// </summary>
        private readonly StringBuilder _majorEventTextWithCursor = new StringBuilder(128);

        private Vector2 _majorEventTextPosition;

        /// <summary>
        /// MAJOR_EVENT_PULSE_INTERVAL is declared further down, but static initializers run before
        /// any instance field initializer, so the value here is already 1.
        /// </summary>
        private readonly Pulser _majorEventPulser = new Pulser(0.6f, 0.8f, MAJOR_EVENT_PULSE_INTERVAL);

        private Color _majorEventColor = HudManager.MAJOR_EVENT_COLOR;

        private static float MAJOR_EVENT_MESSAGE_DURATION = 5;

        private static float MAJOR_EVENT_PULSE_INTERVAL = 1;

        private float _majorEventRemainingLifetime = 0;

        /// <summary>
        /// Used for both judgment and reconnaissance messages.
        /// </summary>
        private static float JUDGMENT_MESSAGE_DURATION = 7.5f;

        private static float DEFAULT_MESSAGE_DURATION = 5;

        private static float SUGGESTION_MESSAGE_DURATION = 10;

        /// <summary>
        /// The left queue's top sits at the safe frame's left edge, 200 pixels above its bottom.
        /// The right queue sits at the right edge, 224 pixels above the bottom.
        /// </summary>
        private static readonly Vector2 SCORE_MESSAGE_QUEUE_TOP_POSITION = new Vector2(GUIDimensions.SAFE_FRAME.Left, GUIDimensions.SAFE_FRAME.Bottom - 200);

        private static readonly Vector2 PICKUP_MESSAGE_QUEUE_TOP_POSITION = new Vector2(GUIDimensions.SAFE_FRAME.Right, GUIDimensions.SAFE_FRAME.Bottom - 224);

        private readonly MessageQueue _leftMessageQueue = new MessageQueue();

        private readonly MessageQueue _rightMessageQueue = new MessageQueue();

        /// <summary>
        /// Reused buffer for the "judged X of Y" line. It is cleared on each LogJudgment.
        /// </summary>
        private readonly StringBuilder _desertersMessage = new StringBuilder(64);

        #endregion
        #region lifecycle
        /// <summary>
        /// Rectangle is a struct, so each sprite receives its own copy of its screen region.
        /// LogNewObjective edits those copies and leaves these readonly templates untouched. All
        /// four sprites are cut from the Fonts01 diffuse map.
        /// </summary>
        public void Initialize(Game game)
            {
            _objectiveBackgroundSprite = new RegionedSprite(OBJECTIVE_BACKGROUND_SPRITE_TEXTURE_REGION, OBJECTIVE_BACKGROUND_SPRITE_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.Fonts01].DiffuseMap);
            _objectiveIconSprite = new RegionedSprite(OBJECTIVE_ICON_SPRITE_TEXTURE_REGION, OBJECTIVE_ICON_SPRITE_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.Fonts01].DiffuseMap);
            _objectiveUpperSprite = new RegionedSprite(OBJECTIVE_UPPER_TEXTURE_REGION, OBJECTIVE_UPPER_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.Fonts01].DiffuseMap);
            _objectiveLowerSprite = new RegionedSprite(OBJECTIVE_LOWER_TEXTURE_REGION, OBJECTIVE_LOWER_SCREEN_REGION, MaterialManager.MetaMaterials[(int)eSpriteMaterial.Fonts01].DiffuseMap);

            // The two queues differ only in anchor, colour and the final argument.
            _leftMessageQueue.Initialize(eFont.Small, SCORE_MESSAGE_QUEUE_TOP_POSITION, VERTICAL_GAP, HudManager.MESSAGE_QUEUE_SCORE_COLOR, false);
            _rightMessageQueue.Initialize(eFont.Small, PICKUP_MESSAGE_QUEUE_TOP_POSITION, VERTICAL_GAP, HudManager.MESSAGE_QUEUE_PICKUPS_COLOR, true);
            }

        /// <summary>
        /// Zeroing the lifetimes hides both centred messages at once. Their text and the pulser
        /// phases are left as they are.
        /// </summary>
        public void Reset()
            {
            _objectiveRemainingLifetime = 0;
            _majorEventRemainingLifetime = 0;
            _leftMessageQueue.Flush();
            _rightMessageQueue.Flush();
            }

        /// <summary>
        /// Example: an objective logged with no major event running starts at 0 + 2 + 10 = 12. It
        /// stays hidden for 2 seconds, then shows for 10 seconds, fading during its last second.
        /// </summary>
        public void Update(float timeElapsed)
            {
            MoreMathHelper.CountDownToZero(ref _objectiveRemainingLifetime, timeElapsed);
            MoreMathHelper.CountDownToZero(ref _majorEventRemainingLifetime, timeElapsed);
            _leftMessageQueue.Update(timeElapsed);
            _rightMessageQueue.Update(timeElapsed);
            _objectivePulser.Update(timeElapsed);
            _majorEventPulser.Update(timeElapsed);
            }
        #endregion
        #region main game drawing
        public void DrawGUI()
            {
            // The strict < keeps the banner hidden for the whole delay window. At exactly 10
            // seconds left it is still hidden.
            var objectiveDrawabled = _objectiveRemainingLifetime > 0 && _objectiveRemainingLifetime < OBJECTIVE_DURATION;
            var majorEventDrawable = _majorEventRemainingLifetime > 0;
            if (objectiveDrawabled)
                {
                DrawObjective();
                }
                // major event text is drawn only while no objective is shown
            else if (majorEventDrawable)
                {
                DrawMajorEvent();
                }
            _leftMessageQueue.Draw();
            _rightMessageQueue.Draw();
            }
        #endregion
        #region "objective" messaging
        public void LogNewObjective(StringBuilder text)
            {
            _objectiveText.Length = 0;
            _objectiveText.Append(text);
            _objectiveSubtext.Length = 0;
            _objectiveSubtext.Append(LocalizationHelper.GetStringBuilder(eTextTag.ObjectiveSubtext));
            // Queues the objective behind the current major event. With 3 seconds of event left,
            // this gives 15: the event shows for 3 seconds, nothing shows for 2 seconds, then the
            // objective shows for 10 seconds. A major event logged later is hidden whenever the
            // objective is drawable.
            _objectiveRemainingLifetime = _majorEventRemainingLifetime + OBJECTIVE_DELAY + OBJECTIVE_DURATION;
            var measuredText = GlobalAccess.TheFontManager.Get(OBJECTIVE_TEXT_FONT).MeasureString(text);
            var measuredSubtext = GlobalAccess.TheFontManager.Get(OBJECTIVE_SUBTEXT_FONT).MeasureString(_objectiveSubtext);
            // The box takes the wider of title and subtext plus the 32-pixel icon. Example: title
            // 300 and subtext 200 give a box of 332, so boxLeft is CENTER_X - 166.
            var boxWidth = (int)MathHelper.Max(measuredText.X, measuredSubtext.X) + OBJECTIVE_ICON_SPRITE_SCREEN_REGION.Width;
            var boxLeft = (int)(OBJECTIVE_TEXT_POSITION.X - boxWidth * 0.5f);
            _objectiveTextPosition = OBJECTIVE_TEXT_POSITION;
            _objectiveTextPosition.X -= measuredText.X * 0.5f;
            _objectiveSubtextPosition = OBJECTIVE_SUBTEXT_POSITION;
            // The subtext is centred on the anchor and then moved right by half the icon width.
            // The icon is placed directly left of it, so subtext and icon together stay centred.
            _objectiveSubtextPosition.X -= measuredSubtext.X * 0.5f;
            _objectiveSubtextPosition.X += OBJECTIVE_ICON_SPRITE_SCREEN_REGION.Width * 0.5f;
            // setup background
            _objectiveBackgroundSprite.screenRegion.X = OBJECTIVE_BACKGROUND_SPRITE_SCREEN_REGION.X - (int)(boxWidth * 0.5f) - OBJECTIVE_BACKGROUND_SPRITE_OFFSET;
            // Background X is 643 - box/2 - 32 and its width is box + 64.
            _objectiveBackgroundSprite.screenRegion.Width = boxWidth + OBJECTIVE_BACKGROUND_SPRITE_OFFSET * 2;
            // setup icon sprite
            _objectiveIconSprite.screenRegion.X = (int)_objectiveSubtextPosition.X - OBJECTIVE_ICON_SPRITE_SCREEN_REGION.Width;
            // setup lines
            _objectiveUpperSprite.screenRegion.X = boxLeft + OBJECTIVE_LINES_START_OFFSET;
            _objectiveUpperSprite.screenRegion.Width = boxWidth + OBJECTIVE_LINES_EXTRA_WIDTH;
            // The lower line mirrors the upper line's horizontal extent. Only its Y differs.
            _objectiveLowerSprite.screenRegion.X = _objectiveUpperSprite.screenRegion.X;
            _objectiveLowerSprite.screenRegion.Width = _objectiveUpperSprite.screenRegion.Width;
            }

        /// <summary>
        /// Every colour is multiplied as a Vector4 by the fade factor, so RGB and alpha shrink
        /// together. With 0.5 seconds left, all channels are halved. The rule lines reuse the
        /// subtext colour.
        /// </summary>
        private void DrawObjective()
            {
            // fade out over the last second shown
            var fadeMultiple = MathHelper.Min(_objectiveRemainingLifetime, 1f);
            var backgroundColor = OBJECTIVE_BACKGROUND_SPRITE_COLOR.ToVector4() * fadeMultiple;
            _objectiveBackgroundSprite.Draw(GlobalAccess.TheFontManager.TheFastTextSpriteBatch, new Color(backgroundColor));
            // The title's alpha follows _majorEventPulser, not _objectivePulser, so it pulses in
            // step with major-event messages.
            var textColor = new Vector4(HudManager.OBJECTIVE_COLOR.ToVector3(), _majorEventPulser.Value) * fadeMultiple;
            GlobalAccess.TheFontManager.DrawString(OBJECTIVE_TEXT_FONT, _objectiveText, _objectiveTextPosition, new Color(textColor));
            var subtextColor = GUIHelper.PAGE_COLOR.ToVector4() * fadeMultiple;            
            GlobalAccess.TheFontManager.DrawString(OBJECTIVE_SUBTEXT_FONT, _objectiveSubtext, _objectiveSubtextPosition, new Color(subtextColor));
            // The icon's brightness follows _objectivePulser while its alpha stays at 1 before
            // fading.
            var iconColor = new Vector4(_objectivePulser.Value, _objectivePulser.Value, _objectivePulser.Value, 1f) * fadeMultiple;
            _objectiveIconSprite.Draw(GlobalAccess.TheFontManager.TheFastTextSpriteBatch, new Color(iconColor));
            _objectiveUpperSprite.Draw(GlobalAccess.TheFontManager.TheFastTextSpriteBatch, new Color(subtextColor));
            _objectiveLowerSprite.Draw(GlobalAccess.TheFontManager.TheFastTextSpriteBatch, new Color(subtextColor));
            }
        #endregion
        #region "major event" messaging
        public void LogObjectiveComplete(StringBuilder text)
            {
            // Each major-event variant resets the shared pulser and picks a colour before LogEvent
            // replaces whatever major event is currently showing.
            _majorEventPulser.ResetToHalfway();
            _majorEventColor = HudManager.OBJECTIVE_COLOR;
            LogEvent(text, OBJECTIVE_COMPLETE_MESSAGE_DURATION);
            }

        public void LogMajorEvent(StringBuilder text)
            {
            _majorEventPulser.ResetToHalfway();
            _majorEventColor = HudManager.MAJOR_EVENT_COLOR;
            LogEvent(text, MAJOR_EVENT_MESSAGE_DURATION);
            }

        public void LogJudgment(StringBuilder text)
            {
            _majorEventPulser.ResetToHalfway();
            _majorEventColor = HudManager.JUDGMENT_COLOR;
            LogEvent(text, JUDGMENT_MESSAGE_DURATION);
            // After the judgment text, a "judged X of Y" line built from the gameplay statistics
            // and the entity count goes to the left queue with the default duration.
            _desertersMessage.Length = 0;
            _desertersMessage.Append(LocalizationHelper.GetStringBuilder(eTextTag.EventDesertersJudged));
            _desertersMessage.AppendNumber(GlobalAccess.TheStatisticsManager.Gameplay.Judgments);
            _desertersMessage.Append(" of ");
            _desertersMessage.AppendNumber(GlobalAccess.TheEntityManager.TotalDeserters);
            LogScore(_desertersMessage);
            }

        public void LogReconnaissance(StringBuilder text)
            {
            _majorEventPulser.ResetToHalfway();
            _majorEventColor = HudManager.RECONNAISSANCE_COLOR;
            // Reconnaissance reuses the judgment duration of 7.5 seconds.
            LogEvent(text, JUDGMENT_MESSAGE_DURATION);
            }

        private void DrawMajorEvent()
            {
            // show "_" during half of each pulse interval
            var timeCheck = _majorEventRemainingLifetime % MAJOR_EVENT_PULSE_INTERVAL;
            var textToShow = _majorEventText;
            if (timeCheck > MAJOR_EVENT_PULSE_INTERVAL * 0.5f)
                {
                textToShow = _majorEventTextWithCursor;
                }
            // fade out over the last second shown
            var fadeMultiple = MathHelper.Min(_majorEventRemainingLifetime, 1f);
            // The pulser drives only the alpha. The fade then scales every channel.
            var textColor = new Color(new Vector4(_majorEventColor.ToVector3(), _majorEventPulser.Value) * fadeMultiple);
            GlobalAccess.TheFontManager.DrawString(MAJOR_EVENT_FONT, textToShow, _majorEventTextPosition, textColor);
            }

        /// <summary>
        /// Overwrites the single major-event slot and restarts its lifetime. Both text variants are
        /// rebuilt together.
        /// </summary>
        private void LogEvent(StringBuilder text, float lifetime)
            {
            _majorEventText.Length = 0;
            _majorEventText.Append(text);
            _majorEventRemainingLifetime = lifetime;
            _majorEventTextWithCursor.Length = 0;
            _majorEventTextWithCursor.Append(text);
            _majorEventTextWithCursor.Append("_");
            // Centring uses the text without the cursor, so the "_" extends to the right and does
            // not shift the line when it blinks.
            var measuredText = GlobalAccess.TheFontManager.Get(MAJOR_EVENT_FONT).MeasureString(text);
            _majorEventTextPosition = MAJOR_EVENT_TEXT_POSITION;
            _majorEventTextPosition.X -= measuredText.X * 0.5f;
            }
        #endregion
        #region message queueing
        public void LogScore(StringBuilder text)
            {
            // The left queue takes score messages for 5 seconds and suggestions for 10 seconds.
            _leftMessageQueue.Push(text, DEFAULT_MESSAGE_DURATION);
            }

        public void LogSuggestion(StringBuilder suggestionText)
            {
            _leftMessageQueue.Push(suggestionText, SUGGESTION_MESSAGE_DURATION);
            }

        public void LogPickup(StringBuilder text)
            {
            // The right queue takes pickup, weapon and hint messages, each for 5 seconds.
            _rightMessageQueue.Push(text, DEFAULT_MESSAGE_DURATION);
            }

        public void LogWeapon(StringBuilder text)
            {
            _rightMessageQueue.Push(text, DEFAULT_MESSAGE_DURATION);
            }

        public void LogHint(StringBuilder text)
            {
            _rightMessageQueue.Push(text, DEFAULT_MESSAGE_DURATION);
            }
        #endregion
        }
    }
