/*
 * Contract for input state queried by eInput. It reports held state and press-then-release
 * transitions, flushes a single input or all inputs, exposes both thumbsticks, and tracks idle
 * time.
 */
using Microsoft.Xna.Framework;

namespace Belmerio
{
    public interface IInputManagerInterface
    {
        bool GetPressedDownState(eInput input);
        bool WasReleasedThenPressedDown(eInput input);
        bool WasPressedDownThenReleased(eInput input);
        void Flush(eInput input);
        void FlushAll();
        bool IsControllerConnected { get; }
        Vector2 MovementThumbStick { get; }
        Vector2 AimingThumbStick { get; }

        float TimeSinceInput { get; }
        /// <summary>
        /// This flag is settable, unlike TimeSinceInput.
        /// </summary>
        bool PlayerIsIdle { get; set; }
    }
}
