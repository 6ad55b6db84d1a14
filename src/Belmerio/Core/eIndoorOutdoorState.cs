namespace Belmerio.Core
{
    /// <summary>
    /// Three states with Inbetween between the two ends; Indoors is the default.
    /// </summary>
    public enum eIndoorOutdoorState { Indoors, Inbetween, Outdoors }
}
