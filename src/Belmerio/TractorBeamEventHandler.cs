/*
 * Delegate signature for tractor beam event handlers, taking the sender and TractorBeamEventArgs.
 */
namespace Belmerio
{
    public delegate void TractorBeamEventHandler(object sender, TractorBeamEventArgs eventArgs);
}
