/*
 * Health sound events grouped by creature. The human group has pain and death. The urchin and
 * echinod groups also have an aggro event and a separate death event for the alpha variant.
 */
namespace Belmerio
{
    public enum eHealthEventType
    {
        HumanMalePain,
        HumanMaleDeath,

        MacropusUrchinAggro,
        MacropusUrchinPain,
        MacropusUrchinDeath,
        MacropusAlphaUrchinDeath,

        MacropusEchinodAggro,
        MacropusEchinodPain,
        MacropusEchinodDeath,
        MacropusAlphaEchinodDeath
    }
}
