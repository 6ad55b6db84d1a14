/*
 * Drives a conversation's menu box by reflection on its private fields and methods, with
 * GlobalAccess.TheInputManager swapped for fake inputs. The first test checks which way the choice
 * moves when the pad scrolls. The second checks that ending the last reply of a judgment records
 * it and closes the menu. That test registers a display-box listener and a fake event logger, and
 * removes both in a finally block so that later code is not fed its events.
 */
using System.Collections.Generic;
using System.Reflection;
using Belmerio.Core;
using Belmerio.GUI.DisplayBoxes;
using Microsoft.Xna.Framework;
using Xunit;

namespace Belmerio.Tests
{
    /// <summary>
    /// The conversation rules the boxes rest on.
    /// </summary>
    public class ConversationTests
    {
        /// <summary>
        /// Covers public and non-public instance members, so private fields and methods can be
        /// reached by name.
        /// </summary>
        private const BindingFlags ANY = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>A menu box lists its choices top to bottom: Down moves to the choice below, Up above (wrapping).</summary>
        [Theory]
        [InlineData(eInput.GUI_ScrollDown, 1)]
        [InlineData(eInput.GUI_ScrollUp, 2)]
        public void MenuBoxChoiceMovesTheWayThePadPoints(eInput pressed, int expectedChoice)
        {
            // The chosen input reads as both held and freshly pressed, so one call to the
            // scrolling check sees a new press.
            GlobalAccess.TheInputManager = new PressedInput { Pressed = pressed };
            var menuBox = new MenuBox { Branches = new Dictionary<string, List<DialogBoxContent>>() };
            var choicePositions = (List<Vector2>)typeof(MenuBox).GetField("_choicePositions", ANY).GetValue(menuBox);
            foreach (var key in new[] { "JudgmentLiberty", "JudgmentImprisionment", "JudgmentDeath" })
            {
                menuBox.Branches.Add(key, new List<DialogBoxContent>());
                // Each choice sits 20 below the one before it, at Y 0, 20 and 40, so the choices
                // run top to bottom in the order of the branches.
                choicePositions.Add(new Vector2(0, 20 * choicePositions.Count));
            }

            // The choice starts at branch 0. Down is expected to reach branch 1, and Up to wrap
            // round to branch 2, the last of the three.
            typeof(MenuBox).GetMethod("CheckForScrollingThroughChoices", ANY).Invoke(menuBox, null);

            Assert.Equal(expectedChoice, (int)typeof(MenuBox).GetField("_branchIndex", ANY).GetValue(menuBox));
        }

        /// <summary>
        /// The last reply box of a judgment shows B with "End Conversation"; pressing B, read
        /// through the game's input manager, records the judgment and closes the menu box, and
        /// the inner box does not end the cut-scene on its own.
        /// </summary>
        [Fact]
        public void EndingTheLastReplyBoxWithItsShownButtonRecordsTheJudgment()
        {
            var menuBox = new MenuBox { Branches = new Dictionary<string, List<DialogBoxContent>>() };
            menuBox.Branches.Add("JudgmentLiberty", new List<DialogBoxContent> { new DialogBoxContent(), new DialogBoxContent() });
            // Progress 1 points at the second and last reply of the only branch, which must show
            // the B button.
            typeof(MenuBox).GetField("_branchProgress", ANY).SetValue(menuBox, 1);
            var replyBox = typeof(MenuBox).GetField("_conversationBox", ANY).GetValue(menuBox);
            Assert.Equal(eButtonType.BButton, typeof(DialogBox).GetField("_buttonType", ANY).GetValue(replyBox));
            // Recording a judgment goes through the event logger, so a fake one stands in while
            // the menu box is updated.
            GlobalAccess.TheEventLogger = StubbedLibraryTests.Fake.Of<IEventLoggerInterface>();
            // Read before the updates so that the final assertion counts exactly one added
            // judgment.
            int judgments = GlobalAccess.TheStatisticsManager.Gameplay.Judgments;
            var posted = new List<eDisplayBoxEventType>();
            DisplayBoxEventHandler listener = (sender, e) => posted.Add(e.EventType);
            DisplayBoxEvents.Handlers += listener;
            try
            {
                // B is pushed for one short frame. Two longer frames with nothing pushed follow
                // before the posted events are checked.
                GlobalAccess.TheInputManager = RoutingTests.InputManagerPushing("IsPushingB");
                menuBox.Update(0.02f);
                GlobalAccess.TheInputManager = RoutingTests.InputManagerPushing(null);
                menuBox.Update(0.2f);
                menuBox.Update(0.2f);
            }
            finally
            {
                DisplayBoxEvents.Handlers -= listener;
                GlobalAccess.TheEventLogger = null;
            }

            Assert.Equal(judgments + 1, GlobalAccess.TheStatisticsManager.Gameplay.Judgments);
            Assert.Contains(eDisplayBoxEventType.MenuBoxClose, posted);
            // Continue must not appear: the inner reply box may not end the cut-scene on its own.
            Assert.DoesNotContain(eDisplayBoxEventType.Continue, posted);
        }

        /// <summary>
        /// The controller always reads as connected and both thumbsticks rest at zero. Only the
        /// chosen input reads as pressed, and nothing ever reads as released.
        /// </summary>
        private class PressedInput : IInputManagerInterface
        {
            public eInput Pressed;
            public bool GetPressedDownState(eInput input) { return input == Pressed; }
            public bool WasReleasedThenPressedDown(eInput input) { return input == Pressed; }
            public bool WasPressedDownThenReleased(eInput input) { return false; }
            public void Flush(eInput input) { }
            public void FlushAll() { }
            public bool IsControllerConnected { get { return true; } }
            public Vector2 MovementThumbStick { get { return Vector2.Zero; } }
            public Vector2 AimingThumbStick { get { return Vector2.Zero; } }
            public float TimeSinceInput { get { return 0f; } }
            public bool PlayerIsIdle { get; set; }
        }
    }
}
