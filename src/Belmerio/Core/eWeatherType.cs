namespace Belmerio.Core
{
    public enum eWeatherType
    {
        CloudyBright,
        CloudyDark,
        RainGentle,
        RainStrong,
        SporesRising,
        Sunshine,
        VolcanicAshGentle,
        VolcanicAshStrong,
        WindGentle,
        WindStrong,

        // This needs to be the last entry of the enum so the count of the total number of
        // elements in the enum will be correct.
        TOTAL
    }
}
