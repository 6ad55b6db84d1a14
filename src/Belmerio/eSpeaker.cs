/*
 * Twelve speaker identities for dialogue, numbered 0 to 11. Commissar is last at 11, not the
 * default value.
 */
namespace Belmerio
{
    public enum eSpeaker
    {
        DeserterEristov,
        DeserterLovansky,
        DeserterSalkanov,
        ForemanRomanov,
        DeserterBelochkin,
        DeserterKazakov,
        Rostov,
        SergeantMuratov,
        DeserterTupolev,
        DeserterUsatov,
        PilotTarkowski,
        Commissar
    }
}
