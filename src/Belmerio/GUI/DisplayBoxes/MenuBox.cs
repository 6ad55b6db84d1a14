/*
 * Shows a menu of conversation choices under a speaker's face and topic, then plays the chosen
 * branch as a series of reply boxes through an inner DialogBox. Initialize copies the content and
 * runs the layout steps in a fixed order, because each step reads regions that earlier steps set:
 * dimensions, then frames, then topic text, then choice positions, then the arrow and buttons. Two
 * fields drive the flow. _branchIndex picks the highlighted branch, and _branchProgress is 0 while
 * the choice list is shown and otherwise indexes the reply inside that branch. Selecting or
 * leaving never moves _branchProgress at once: FadeAway records a _nextStep, and
 * UpdateWhileFadingAway applies it when the short fade timer runs out. When a branch ends in a
 * menu that does not repeat, the box posts a select event and, for some branch keys, also posts a
 * cinematic event and updates statistics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Core;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.GUI.MenuLibrary;
using Belmerio.Settings;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.GUI.DisplayBoxes
{
    public class MenuBox : DialogBox
    {
        #region constants

        /// <summary>
        /// Used as the starting capacity of _choicePositions and by ShouldAllowMoreChoices, which
        /// shows the Y "more choices" button once there are more branches than this.
        /// SetupChoicesText still lays out every branch.
        /// </summary>
        private const int MAXIMUM_MENU_CHOICES = 3;

        /// <summary>
        /// Choice text starts this far to the right of the topic text, which leaves room for the
        /// 32-wide arrow. For example, the arrow spans _rectangle.X + 24 to + 56, and the choices
        /// start at + 64.
        /// </summary>
        private const int CHOICES_OFFSET_X = 40;
        private const int CHOICES_TOPIC_OFFSET = 38;

        /// <summary>
        /// These heights feed SetupDimensions. The topic frame height is added only when the topic
        /// gets its own frame.
        /// </summary>
        private const int CHOICES_FRAME_HEIGHT = 224;
        private const int TOPIC_FRAME_HEIGHT = 80;

        /// <summary>
        /// Used only when the Commissar speaks, because then the topic is drawn inside the choices
        /// frame instead of in a separate topic frame.
        /// </summary>
        private const int TOPIC_OFFSET_FOR_CHOICES_FRAME = 21;

        protected const int COMMANDER_NAME_OFFSET_FROM_TOP = 14;

        private readonly Color NON_HIGHLIGHTED_CHOICE_COLOR = new Color(128, 128, 128, 255);

        /// <summary>
        /// Texture source for the separate topic frame, 1024 wide, matching the starting width of
        /// topicFrameScreenRegion.
        /// </summary>
        private readonly Rectangle TOPIC_FRAME_TEXTURE_REGION = new Rectangle(0, 208, 1024, TOPIC_FRAME_HEIGHT);
        private readonly Rectangle ARROW_TEXTURE_REGION = new Rectangle(992, 176, 32, 32);
        
        /// <summary>
        /// Fixed screen position for the buy button, not derived from _rectangle, so it does not
        /// follow the box when the box moves.
        /// </summary>
        private readonly Vector2 BUY_BUTTON_MENU_BOX_POSITION = new Vector2(504f, 596f);

        #endregion
        #region fields

        /// <summary>
        /// SetupTopicText wraps this builder in place, so after Initialize it holds the wrapped
        /// text with line breaks.
        /// </summary>
        public StringBuilder Topic;

        /// <summary>
        /// Drawn only when someone other than the Commissar speaks; see
        /// DrawCommanderNameIfReplying.
        /// </summary>
        private StringBuilder _commanderName;
        private Vector2 _commanderNamePosition;

        private Vector2 _moreChoicesPosition;
        private StringBuilder _moreChoicesLabel;
        private Vector2 _endConversationPosition;
        private StringBuilder _endConversationLabel;
        private StringBuilder _buyGameLabel;

        /// <summary>
        /// Index into Branches in dictionary enumeration order, wrapped around by the Up and Down
        /// keys. Reset does not clear it.
        /// </summary>
        private int _branchIndex;
        /// <summary>
        /// 0 means the choice list is shown. A value n &gt; 0 means entry n of the selected branch
        /// is shown in _conversationBox. Entry 0 of a branch is always the choice text itself.
        /// </summary>
        private int _branchProgress;
        /// <summary>
        /// Set by FadeAway and consumed by UpdateWhileFadingAway once the fade timer reaches zero.
        /// </summary>
        private eMenuBoxNextStep _nextStep;

        /// <summary>
        /// Its width and height stay as set here; SetupTopicFrame only moves it. SetupTextFrame
        /// uses its height even when no topic frame is drawn.
        /// </summary>
        protected Rectangle topicFrameScreenRegion = new Rectangle(0, 0, 1024, TOPIC_FRAME_HEIGHT);
        protected Rectangle arrowScreenRegion = new Rectangle(0, 0, 32, 32);

        /// <summary>
        /// Holds one position per branch, appended in branch order by SetupChoicesText and indexed
        /// by _branchIndex.
        /// </summary>
        private readonly List<Vector2> _choicePositions = new List<Vector2>(MAXIMUM_MENU_CHOICES);

        /// <summary>
        /// One inner box is reused for every reply and set up again by GoToSubsequentDisplayBox for
        /// each entry.
        /// </summary>
        private readonly DialogBox _conversationBox = new DialogBox();

        /// <summary>
        /// These argument objects are reused for each post; the EventType is overwritten before
        /// each post.
        /// </summary>
        private DisplayBoxEventArgs _displayBoxEventArgs = new DisplayBoxEventArgs();
        private CinematicEventArgs _cinematicEventArgs = new CinematicEventArgs();

        #endregion

        #region properties

        public bool HasBuyButton { get; set; }
        /// <summary>
        /// The key is matched by substring in OnSelectAtEndOfBranch to trigger outcomes. In the
        /// value list, element 0 is the choice label shown in the menu and any later elements are
        /// the replies shown in order.
        /// </summary>
        public Dictionary<string, List<DialogBoxContent>> Branches { get; set; }
        /// <summary>
        /// When true, finishing a branch fades back to the choice list and B can end the
        /// conversation. When false, finishing a branch closes the box.
        /// </summary>
        public bool RepeatsChoices { get; set; }

        #endregion

        #region public methods

        /// <summary>
        /// The setup steps depend on each other's results. SetupTopicText reads the text and topic
        /// frames, SetupChoicesText reads _textPosition from SetupTopicText, and SetupArrow reads
        /// _choicePositions. So Branches needs at least one entry and _branchIndex must be in
        /// range.
        /// </summary>
        public void Initialize(MenuBoxContent menuBoxContent, Game game)
        {
            Speaker = menuBoxContent.Speaker;
            Expression = menuBoxContent.Expression;
            Topic = new StringBuilder(menuBoxContent.Topic);
            HasBuyButton = menuBoxContent.HasBuyButton;
            Branches = menuBoxContent.Branches;
            RepeatsChoices = menuBoxContent.RepeatsChoices;

            _game = game;

            _guiTexture = MaterialManager.MetaMaterials[(int)eSpriteMaterial.GUI_01].DiffuseMap;

            SetupGUI_Sprites();
            SetupFonts();
            SetupTextColors();
            SetupDimensions();
            SetupPosition();
            
            SetupFaceTexture();
            CalculateFaceRegions();
            SetupFaceFrame();
            SetupTopicFrame();
            SetupTextFrame();
            SetupName();

            SetupTopicText();
            SetupCommanderNameForReply();
            SetupChoicesText();
            SetupArrow();

            SetupButtons();
        }

        /// <summary>
        /// Returns the box to the choice list: progress 0, and a pending step that would go to the
        /// root. The inner reply box is reset too.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            _branchProgress = 0;
            _nextStep = eMenuBoxNextStep.GO_TO_ROOT;

            _conversationBox.Reset();
        }

        /// <summary>
        /// The life stage picks the per-frame handler. The inner box is updated only while a reply
        /// is shown, and the buy button is checked every frame whenever HasBuyButton is set.
        /// </summary>
        public override void Update(float timeElapsed)
        {
            switch (_lifeStage)
            {
                case eLifeStage.BEING_DISPLAYED:
                    UpdateWhileBeingDisplayed(timeElapsed);
                    break;

                case eLifeStage.FADING_AWAY:
                    UpdateWhileFadingAway(timeElapsed);
                    break;
            }

            UpdateTimeSinceStartedToSpeak(timeElapsed);

            if (!IsAtStartOfBranch()) _conversationBox.Update(timeElapsed);

            if (HasBuyButton) BaseMenuHandler.CheckForPressingBuyButton(this);
        }

        /// <summary>
        /// At the choice list only the face sprite is drawn here; during a reply the inner box
        /// draws instead.
        /// </summary>
        public override void DrawSprites(SpriteBatch spriteBatch)
        {
            if (IsAtStartOfBranch())
            {
                DrawChoicesConversationBox(spriteBatch);
            }
            else
            {
                _conversationBox.DrawSprites(spriteBatch);
            }
        }

        /// <summary>
        /// Uses the same progress test as IsAtStartOfBranch: frames, text and buttons at the root,
        /// otherwise the inner box's GUI.
        /// </summary>
        public override void DrawGUI(IGUI_LightManagerInterface guiLightManager)
        {
            var drawFullConversation = _branchProgress == 0;

            if (drawFullConversation)
            {
                DrawChoicesConversationBox(guiLightManager);
            }
            else
            {
                _conversationBox.DrawGUI(guiLightManager);
            }
        }

        #endregion
        #region protected methods

        /// <summary>
        /// Height is the face frame plus the choices frame, plus the topic frame when the topic is
        /// not inside the choices frame. For example, with a 100-high face frame, the height is 324
        /// for the Commissar and 404 for anyone else.
        /// </summary>
        protected override void SetupDimensions()
        {
            _rectangle.Width = _textFrameScreenRegion.Width;

            if (ChoicesFrameIncludesTopic())
            {
                _rectangle.Height = _faceFrameScreenRegion.Height + CHOICES_FRAME_HEIGHT;
            }
            else
            {
                _rectangle.Height = _faceFrameScreenRegion.Height + TOPIC_FRAME_HEIGHT + CHOICES_FRAME_HEIGHT;
            }
        }

        protected override void SetupFonts()
        {
            _dialogFont = eFont.Labels;
        }

        /// <summary>
        /// Places the text frame below the face frame and topicFrameScreenRegion.Height, which
        /// stays at TOPIC_FRAME_HEIGHT whether or not the topic frame is drawn.
        /// </summary>
        protected override void SetupTextFrame()
        {
            _textFrameScreenRegion.X = _rectangle.X;
            _textFrameScreenRegion.Y = _rectangle.Y + _faceFrameScreenRegion.Height + topicFrameScreenRegion.Height;
        }

        #endregion
        #region private methods

        #region setup

        private void SetupTopicFrame()
        {
            // width is already set to 1024

            topicFrameScreenRegion.X = _rectangle.X;
            topicFrameScreenRegion.Y = _rectangle.Y + _faceFrameScreenRegion.Height;
        }

        /// <summary>
        /// Wraps Topic in place to the text frame width minus 48. For the Commissar, the text sits
        /// a fixed 21 below _displayBoxFrame.Y. Otherwise it is centred vertically in the topic
        /// frame.
        /// </summary>
        private void SetupTopicText()
        {

            const int LEFT_PADDING = 24;
            const int RIGHT_PADDING = 24;

            var wrapWidth = _textFrameScreenRegion.Width - (LEFT_PADDING + RIGHT_PADDING);
            TextHelper.SLOW_WrapText(GlobalAccess.TheFontManager.Get(_dialogFont), Topic, wrapWidth);

            _textPosition.X = _rectangle.X + LEFT_PADDING;

            if (ChoicesFrameIncludesTopic())
            {
                _textPosition.Y = _displayBoxFrame.Y + TOPIC_OFFSET_FOR_CHOICES_FRAME;
            }
            else
            {
                // Measured after wrapping, so the height covers every line. For example, a 30-high
                // topic in the 80-high frame starts 25 below the frame's top.
                var topicDimensions = GlobalAccess.TheFontManager.Get(_dialogFont).MeasureString(Topic);
                _textPosition.Y = topicFrameScreenRegion.Y + (topicFrameScreenRegion.Height - topicDimensions.Y) / 2;
            }
        }

        private void SetupCommanderNameForReply()
        {
            _commanderName = LocalizationHelper.GetStringBuilder(eSpeaker.Commissar);
            
            _commanderNamePosition = new Vector2
            (
                _textFrameScreenRegion.X + 24,
                _textFrameScreenRegion.Y + COMMANDER_NAME_OFFSET_FROM_TOP
            );
        }

        /// <summary>
        /// Wraps each branch's first entry to the width left after the face frame, paddings and
        /// choice offset, and writes the wrapped text back into the content so drawing uses it.
        /// Each choice starts below the previous one by that choice's measured height. For example,
        /// with the text frame at Y 300, the first choice sits at 359, and if it measures 52 tall,
        /// the next sits at 411.
        /// </summary>
        private void SetupChoicesText()
        {
            const int TOP_PADDING = 21;
            const int LEFT_PADDING = 24;
            const int RIGHT_PADDING = 24;

            var incrementalY = _textFrameScreenRegion.Y + TOP_PADDING;
            var availableWidthForChoiceText = _rectangle.Width - (_faceFrameScreenRegion.Width + LEFT_PADDING + RIGHT_PADDING + CHOICES_OFFSET_X);
            var menuBoxChoiceFont = GlobalAccess.TheFontManager.Get(eFont.Labels);
            for (var i = 0; i < Branches.Count; i++)
            {
                // ElementAt follows the dictionary's enumeration order. This is the same order
                // DrawChoicesText and OnSelectAtEndOfBranch use, so indices line up across the
                // three.
                var displayBoxContents = Branches.ElementAt(i).Value;

                var wrappedChoice = new StringBuilder(displayBoxContents[0].Text);

                TextHelper.SLOW_WrapText(menuBoxChoiceFont, wrappedChoice, availableWidthForChoiceText);
                displayBoxContents[0].Text = wrappedChoice.ToString();

                var choiceHeight = (int)menuBoxChoiceFont.MeasureString(displayBoxContents[0].Text).Y;

                _choicePositions.Add(new Vector2(_textPosition.X + CHOICES_OFFSET_X, incrementalY + CHOICES_TOPIC_OFFSET));
                incrementalY += choiceHeight;
            }
        }

        /// <summary>
        /// Aligns the arrow's top with the highlighted choice. It is called again after each
        /// navigation step so the arrow follows _branchIndex.
        /// </summary>
        private void SetupArrow()
        {
            arrowScreenRegion.X = _textFrameScreenRegion.X + 24;
            arrowScreenRegion.Y = (int)_choicePositions[_branchIndex].Y;
        }

        /// <summary>
        /// Continue sits at the left edge plus 24, and end conversation is right-aligned with 24
        /// padding (its width rounded by + 0.5). More choices sits in the middle of the space left
        /// over. For example, with a 1024 text frame and widths of 150, 180 and 200, the leftover
        /// is 494, so more choices starts 150 + 247 right of the continue button.
        /// </summary>
        private void SetupButtons()
        {
            _buttonLabel = LocalizationHelper.GetStringBuilder(eTextTag.ButtonContinue);
            _endConversationLabel = LocalizationHelper.GetStringBuilder(eTextTag.ButtonEndConversation);
            _moreChoicesLabel = LocalizationHelper.GetStringBuilder(eTextTag.ButtonMoreChoices);
            _buyGameLabel = LocalizationHelper.GetStringBuilder(eTextTag.ButtonBuyFullGame);

            var continueLabelDimensions = ButtonLabelHelper.GetButtonAndLabelSize(eButtonType.AButton, _buttonLabel);
            _buttonPosition.X = _rectangle.X + 24;
            // All three buttons share one Y, BUTTON_VERTICAL_OFFSET_FROM_BASE above the box's
            // bottom edge.
            _buttonPosition.Y = _rectangle.Y + _rectangle.Height - BUTTON_VERTICAL_OFFSET_FROM_BASE;

            var endConversationLabelDimensions = ButtonLabelHelper.GetButtonAndLabelSize(eButtonType.BButton, _endConversationLabel);
            const int RIGHT_PADDING = 24;
            _endConversationPosition.X = _rectangle.X + _rectangle.Width - (RIGHT_PADDING + (int)(endConversationLabelDimensions.X + 0.5f));
            _endConversationPosition.Y = _rectangle.Y + _rectangle.Height - BUTTON_VERTICAL_OFFSET_FROM_BASE;

            var moreChoicesDimensions = ButtonLabelHelper.GetButtonAndLabelSize(eButtonType.YButton, _moreChoicesLabel);
            var moreChoicesWidthSpace = _textFrameScreenRegion.Width - (continueLabelDimensions.X + moreChoicesDimensions.X + endConversationLabelDimensions.X);
            _moreChoicesPosition.X = _buttonPosition.X + continueLabelDimensions.X + moreChoicesWidthSpace / 2;
            _moreChoicesPosition.Y = _rectangle.Y + _rectangle.Height - BUTTON_VERTICAL_OFFSET_FROM_BASE;
        }

        #endregion
        #region drawing

        private void DrawChoicesConversationBox(SpriteBatch spriteBatch)
        {
            DrawFace(spriteBatch);
        }

        private void DrawChoicesConversationBox(IGUI_LightManagerInterface guiLightManager)
        {
            DrawFrames(guiLightManager);
            DrawText();
        }

        /// <summary>
        /// The three lights are copied before Begin, so guiLightManager.Lights needs at least three
        /// entries.
        /// </summary>
        private void DrawFrames(IGUI_LightManagerInterface guiLightManager)
        {
            _frameSpriteBatch.Light1 = guiLightManager.Lights[0];
            _frameSpriteBatch.Light2 = guiLightManager.Lights[1];
            _frameSpriteBatch.Light3 = guiLightManager.Lights[2];

            _frameSpriteBatch.Begin();

            DrawFaceFrame();

            // For the Commissar the topic is drawn inside the choices frame, so no separate topic
            // frame is drawn, matching SetupDimensions.
            if (ChoicesFrameIncludesTopic() == false)
            {
                DrawTopicFrame();
            }

            DrawTextFrame();
            DrawArrow();

            _frameSpriteBatch.End();
        }

        private void DrawTopicFrame()
        {
            _frameSpriteBatch.Draw(topicFrameScreenRegion, TOPIC_FRAME_TEXTURE_REGION, GetFrameColor());
        }

        /// <summary>
        /// Text is drawn in two batches: the speaker name, topic, commander name and choices first,
        /// then the button icons and labels in a second batch.
        /// </summary>
        private void DrawText()
        {
            // draw bitmapped speaker name and topic (and commander name for replies)
            FontManager.TheTextSpriteBatch.Begin();

            DrawName();
            DrawTopicText();
            DrawCommanderNameIfReplying();
            DrawChoicesText();

            FontManager.TheTextSpriteBatch.End();

            // draw button icons and labels
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.Begin();
            DrawButtons();
            GlobalAccess.TheFontManager.TheFastTextSpriteBatch.End();
        }

        private void DrawTopicText()
        {
            FontManager.TheTextSpriteBatch.DrawText(Topic, eFont.Labels, _textPosition, GUIHelper.GetSpeakerTextColor(Speaker));
        }

        private void DrawCommanderNameIfReplying()
        {
            if (Speaker != eSpeaker.Commissar)
            {
                FontManager.TheTextSpriteBatch.DrawShadowedText(_commanderName, eFont.Labels,
                                                                _commanderNamePosition, GUIHelper.GetSpeakerNameColor(eSpeaker.Commissar),
                                                                GUIHelper.GetSpeakerShadowColor(eSpeaker.Commissar), TextHelper.MEDIUM_SHADOW_OFFSETS);
            }
        }
        
        /// <summary>
        /// Continue is drawn every time. More choices appears only with more branches than
        /// MAXIMUM_MENU_CHOICES. End conversation and the trial-only buy button appear only in
        /// repeating menus.
        /// </summary>
        private void DrawButtons()
        {
            ButtonLabelHelper.DrawButton(eButtonType.AButton, _buttonLabel, _buttonPosition);

            if (ShouldAllowMoreChoices())
            {
                ButtonLabelHelper.DrawButton(eButtonType.YButton, _moreChoicesLabel, _moreChoicesPosition);
            }

            if (RepeatsChoices)
            {
                ButtonLabelHelper.DrawButton(eButtonType.BButton, _endConversationLabel, _endConversationPosition);

                if (HasBuyButton && SettingsSingleton.Instance.gameplay.ProductStatus == eProductStatus.Trial)
                {
                    ButtonLabelHelper.DrawButton(eButtonType.YButton, _buyGameLabel, BUY_BUTTON_MENU_BOX_POSITION);
                }
            }
        }

        /// <summary>
        /// The counter i follows the same enumeration order as _choicePositions. The highlighted
        /// choice uses the Commissar's text and shadow colours; the others are drawn in flat grey.
        /// </summary>
        private void DrawChoicesText()
        {
            var i = 0;

            foreach (var value in Branches.Values)
            {
                var text = new StringBuilder(value[0].Text);

                if (i == _branchIndex)
                {
                    FontManager.TheTextSpriteBatch.DrawShadowedText(text, eFont.Labels, _choicePositions[i],
                                                                    GUIHelper.GetSpeakerTextColor(eSpeaker.Commissar),
                                                                    GUIHelper.GetSpeakerShadowColor(eSpeaker.Commissar), TextHelper.SMALL_SHADOW_OFFSETS);
                }
                else
                {
                    FontManager.TheTextSpriteBatch.DrawText(text, eFont.Labels, _choicePositions[i], NON_HIGHLIGHTED_CHOICE_COLOR);
                }

                i++;
            }
        }

        private void DrawArrow()
        {
            var arrowColor = GUIHelper.GetSpeakerTextColor(eSpeaker.Commissar);
            // Alpha is opacity × pulse × 255, truncated to a byte. For example, opacity 1 and
            // pulse 0.5 give 127.
            arrowColor.A = (byte)(GUIHelper.UnitDisplayBoxOpacity * GUIHelper.UnitSelectionPulse * 0xff);

            _frameSpriteBatch.Draw(arrowScreenRegion, ARROW_TEXTURE_REGION, arrowColor);
        }

        #endregion

        #region update

        private void UpdateWhileBeingDisplayed(float timeElapsed)
        {
            var drawFullConversation = _branchProgress == 0;

            if (drawFullConversation)
            {
                UpdateWhileAtRoot(timeElapsed);
            }
            else
            {
                UpdateWhileInDialogBox(timeElapsed);
            }
        }

        /// <summary>
        /// Counts down the fade time set by FadeAway, then resets the life stage and applies the
        /// recorded step. SHOW_MORE_CHOICES changes nothing else, and GO_TO_ROOT returns to the
        /// choice list by zeroing progress.
        /// </summary>
        private void UpdateWhileFadingAway(float timeElapsed)
        {
            _timeUntilRemove -=timeElapsed;

            if (_timeUntilRemove <= 0)
            {
                ResetLifeStage();

                switch (_nextStep)
                {
                    case eMenuBoxNextStep.SHOW_MORE_CHOICES:
                        {
                            break;
                        }

                    case eMenuBoxNextStep.GO_TO_ROOT:
                        {
                            _branchProgress = 0;
                            break;
                        }

                    case eMenuBoxNextStep.GO_TO_SUBSEQUENT_DISPLAY_BOX:
                        {
                            GoToSubsequentDisplayBox();
                            break;
                        }

                    case eMenuBoxNextStep.CLOSE_MENU_BOX:
                        {
                            Close();
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// On select, a branch with replies (more than its one label entry) fades into its first
        /// reply and posts a select event. A branch holding only its label is treated as already
        /// finished.
        /// </summary>
        private void UpdateWhileAtRoot(float timeElapsed)
        {
            // enter
            if (GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.GUI_Select))
            {
                // we're getting the choice branch here
                var displayBoxContents = Branches.ElementAt(_branchIndex).Value;
                if (displayBoxContents.Count > 1)
                {
                    FadeAway(eMenuBoxNextStep.GO_TO_SUBSEQUENT_DISPLAY_BOX);

                    _displayBoxEventArgs.EventType = eDisplayBoxEventType.MenuBoxSelectChoice;
                    DisplayBoxEvents.Post(this, _displayBoxEventArgs);
                }
                else
                {
                    OnSelectAtEndOfBranch();
                }
            }

            // arrows (and choice updates)
            else
            {
                CheckForScrollingThroughChoices();
            }
        }

        private void CheckForScrollingThroughChoices()
        {
            // Choices are laid out top to bottom, so Up moves to the previous index and Down to
            // the next, wrapping at either end. For example, with 3 choices, Up from 0 goes to 2.
            bool moveChoiceHighlightToPrevious = GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.GUI_ScrollUp);

            if (moveChoiceHighlightToPrevious)
            {
                // roll around to the end of the list
                if (--_branchIndex < 0)
                {
                    _branchIndex = Branches.Count - 1;
                }

                // The arrow is recomputed right after the index changes so the next draw shows it
                // on the new choice.
                SetupArrow();

                _displayBoxEventArgs.EventType = eDisplayBoxEventType.MenuBoxNavigate;
                DisplayBoxEvents.Post(this, _displayBoxEventArgs);
            }
            else
            {
                bool moveChoiceHighlightToNext = GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.GUI_ScrollDown);

                if (moveChoiceHighlightToNext)
                {
                    // roll around to the beginning of the list
                    if (++_branchIndex >= Branches.Count)
                    {
                        _branchIndex = 0;
                    }

                    SetupArrow();

                    _displayBoxEventArgs.EventType = eDisplayBoxEventType.MenuBoxNavigate;
                    // This posts a new args object, unlike the Up branch, which reuses
                    // _displayBoxEventArgs.
                    DisplayBoxEvents.Post(this, new DisplayBoxEventArgs(eDisplayBoxEventType.MenuBoxNavigate));
                }
                else if (RepeatsChoices && GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.EndConversation))
                {
                    // Ending is checked only on frames with no Up or Down press, and only in
                    // repeating menus. It fades out, then Close posts MenuBoxClose.
                    FadeAway(eMenuBoxNextStep.CLOSE_MENU_BOX);
                }
            }
        }

        /// <summary>
        /// The reply boxes move on with the button their inner DialogBox shows. This box reads the
        /// press first, and reading it uses it up, so the inner box does not also move on and end
        /// the cut-scene.
        /// </summary>
        private void UpdateWhileInDialogBox(float timeElapsed)
        {
            // On the last reply, the press finishes the branch; on any earlier reply, it fades to
            // the next entry.
            if (IsAtEndOfBranch())
            {
                if (GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.GoToNextDisplayBox))
                {
                    OnSelectAtEndOfBranch();
                }
            }
            else
            {
                if (GlobalAccess.TheInputManager.WasReleasedThenPressedDown(eInput.GoToNextDisplayBox))
                {
                    FadeAway(eMenuBoxNextStep.GO_TO_SUBSEQUENT_DISPLAY_BOX);
                }
            }
        }

        /// <summary>
        /// Progress is incremented before indexing, so leaving the root shows entry 1. The last
        /// entry gets a back-to-choices or end-of-conversation setup depending on RepeatsChoices.
        /// For example, in a branch of three entries, entry 1 uses the plain Setup and entry 2 uses
        /// the end setup.
        /// </summary>
        private void GoToSubsequentDisplayBox()
        {
            // increment branch progress and get the next display box
            ++_branchProgress;
            var displayBoxContents = Branches.ElementAt(_branchIndex).Value;
            var dialogBoxContent = displayBoxContents[_branchProgress];

            if (IsAtEndOfBranch())
            {
                // allow ending conversation or back to choices?
                if (RepeatsChoices)
                {
                    _conversationBox.SetupAsBackToChoices(dialogBoxContent, _game, HasBuyButton);
                }
                else
                {
                    _conversationBox.SetupAsEndOfConversation(dialogBoxContent, _game, HasBuyButton);
                }
            }
            else
            {
                _conversationBox.Setup(dialogBoxContent, _game, HasBuyButton);
            }
        }

        /// <summary>
        /// Compares progress with the last index. A branch of one entry therefore counts as ended
        /// while still at the root.
        /// </summary>
        private bool IsAtEndOfBranch()
        {
            var displayBoxContents = Branches.ElementAt(_branchIndex).Value;
            var branchSize = displayBoxContents.Count;

            return _branchProgress == branchSize - 1;
        }

        /// <summary>
        /// In a repeating menu this only fades back to the choices, with no event posted. Otherwise
        /// it fades to close, posts a select event, and tests the selected key against the
        /// substrings in order, so the first match wins. Judgment keys also bump the judgments
        /// statistic, choice keys log a major event, and a key matching none simply closes.
        /// </summary>
        private void OnSelectAtEndOfBranch()
        {
            if (RepeatsChoices)
            {
                // we can just return (with the message depending on the context)
                FadeAway(eMenuBoxNextStep.GO_TO_ROOT);
                return;
            }

            FadeAway(eMenuBoxNextStep.CLOSE_MENU_BOX);

            _displayBoxEventArgs.EventType = eDisplayBoxEventType.MenuBoxSelectChoice;
            DisplayBoxEvents.Post(this, _displayBoxEventArgs);

            // The key list is built in the same enumeration order as ElementAt, so _branchIndex
            // picks the selected branch's key.
            var keys = new List<string>(Branches.Keys);

            var key = keys[_branchIndex];
            if (key.Contains("JudgmentImprisionment"))
            {
                ++GlobalAccess.TheStatisticsManager.Gameplay.Judgments;
                GlobalAccess.TheEventLogger.LogJudgment(LocalizationHelper.GetStringBuilder(eTextTag.EventJudgmentImprisonment));

                _cinematicEventArgs.EventType = eCinematicEventType.JudgmentPrison;
                CinematicEvents.Post(this, _cinematicEventArgs);
            }
            else if (key.Contains("JudgmentLiberty"))
            {
                ++GlobalAccess.TheStatisticsManager.Gameplay.Judgments;
                GlobalAccess.TheEventLogger.LogJudgment(LocalizationHelper.GetStringBuilder(eTextTag.EventJudgmentLiberty));

                _cinematicEventArgs.EventType = eCinematicEventType.JudgmentLiberty;
                CinematicEvents.Post(this, _cinematicEventArgs);
            }
            else if (key.Contains("JudgmentDeath"))
            {
                ++GlobalAccess.TheStatisticsManager.Gameplay.Judgments;
                GlobalAccess.TheEventLogger.LogJudgment(LocalizationHelper.GetStringBuilder(eTextTag.EventJudgmentDeath));

                _cinematicEventArgs.EventType = eCinematicEventType.JudgmentDeath;
                CinematicEvents.Post(this, _cinematicEventArgs);
            }
            else if (key.Contains("ChoiceNobleSacrifice"))
            {
                GlobalAccess.TheEventLogger.LogMajorEvent(LocalizationHelper.GetStringBuilder(eTextTag.CompletedFinalSacrifice));

                _cinematicEventArgs.EventType = eCinematicEventType.ChoiceNobleSacrifice;
                CinematicEvents.Post(this, _cinematicEventArgs);
            }
            else if (key.Contains("ChoiceColdBloodedMurder"))
            {
                GlobalAccess.TheEventLogger.LogMajorEvent(LocalizationHelper.GetStringBuilder(eTextTag.CompletedFinalMurder));

                _cinematicEventArgs.EventType = eCinematicEventType.ChoiceColdBloodedMurder;
                CinematicEvents.Post(this, _cinematicEventArgs);
            }
            else if (key.Contains("ChoiceUnexpectedBetrayal"))
            {
                GlobalAccess.TheEventLogger.LogMajorEvent(LocalizationHelper.GetStringBuilder(eTextTag.CompletedFinalBetrayal));

                _cinematicEventArgs.EventType = eCinematicEventType.ChoiceUnexpectedBetrayal;
                CinematicEvents.Post(this, _cinematicEventArgs);
            }
        }

        /// <summary>
        /// The input manager is flushed before MenuBoxClose is posted.
        /// </summary>
        private void Close()
        {
            GlobalAccess.TheInputManager.FlushAll();

            _displayBoxEventArgs.EventType = eDisplayBoxEventType.MenuBoxClose;
            DisplayBoxEvents.Post(this, _displayBoxEventArgs);
        }

        #endregion

        #region helper methods

        /// <summary>
        /// The Commissar's topic shares the choices frame; every other speaker gets a separate
        /// topic frame.
        /// </summary>
        private bool ChoicesFrameIncludesTopic()
        {
            return Speaker == eSpeaker.Commissar;
        }

        private bool ShouldAllowMoreChoices()
        {
            return Branches.Count > MAXIMUM_MENU_CHOICES;
        }

        /// <summary>
        /// The recorded step takes effect after 0.15 of the same time units as timeElapsed, counted
        /// down in UpdateWhileFadingAway.
        /// </summary>
        private void FadeAway(eMenuBoxNextStep nextStep)
        {
            _nextStep = nextStep;

            _lifeStage = eLifeStage.FADING_AWAY;
            _timeUntilRemove = 0.15f;

            GUIHelper.FadeOutDisplayBoxOpacity();
        }

        private bool IsAtStartOfBranch()
        {
            return _branchProgress == 0;
        }

        #endregion

        #endregion
    }
}
