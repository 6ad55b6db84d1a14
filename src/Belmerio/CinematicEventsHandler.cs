/*
 * Delegate signature for cinematic event handlers, receiving the sender and its
 * CinematicEventArgs.
 */
namespace Belmerio
{
    public delegate void CinematicEventsHandler(object sender, CinematicEventArgs eventArgs);
}
