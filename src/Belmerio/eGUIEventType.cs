/*
 * GUI event kinds, covering officer switching and selection and three statistic impact levels.
 */
namespace Belmerio
{
    public enum eGUIEventType
    {
        SwitchOfficer,
        SelectOfficer,
        IdleDeveloperDisplaySwitch,
        MissionStatisticImpact,
        MinorStatisticImpact,
        StatisticValueImpact
    }
}
