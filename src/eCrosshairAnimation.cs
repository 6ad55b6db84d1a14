/// <summary>
/// Contains the different animations that the crosshair can perform
/// </summary>
public enum eCrosshairAnimation
{
    /// <summary>
    /// Crosshair is executing the Fire animation
    /// </summary>
    Fire,
    /// <summary>
    /// Crosshair is executing the Reload animation
    /// </summary>
    Reload,
    /// <summary>
    /// Crosshair is executing the Out of Ammo animation
    /// </summary>
    OutOfAmmo,
    /// <summary>
    /// This needs to be last in the list. It tells us how many elements are in this enum.
    /// </summary>
    Total
}
