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
        private const BindingFlags ANY = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>A menu box lists its choices top to bottom: Down moves to the choice below, Up above (wrapping).</summary>
        [Theory]
        [InlineData(eInput.GUI_ScrollDown, 1)]
        [InlineData(eInput.GUI_ScrollUp, 2)]
        public void MenuBoxChoiceMovesTheWayThePadPoints(eInput pressed, int expectedChoice)
        {
            GlobalAccess.TheInputManager = new PressedInput { Pressed = pressed };
            var menuBox = new MenuBox { Branches = new Dictionary<string, List<DialogBoxContent>>() };
            var choicePositions = (List<Vector2>)typeof(MenuBox).GetField("_choicePositions", ANY).GetValue(menuBox);
            foreach (var key in new[] { "JudgmentLiberty", "JudgmentImprisionment", "JudgmentDeath" })
            {
                menuBox.Branches.Add(key, new List<DialogBoxContent>());
                choicePositions.Add(new Vector2(0, 20 * choicePositions.Count));
            }

            typeof(MenuBox).GetMethod("CheckForScrollingThroughChoices", ANY).Invoke(menuBox, null);

            Assert.Equal(expectedChoice, (int)typeof(MenuBox).GetField("_branchIndex", ANY).GetValue(menuBox));
        }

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
