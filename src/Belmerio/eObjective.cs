/*
 * Eleven mission objectives numbered 0 to 10. TOTAL equals 11 and can be used to size
 * per-objective arrays. Mobs refer to one of these values.
 */
namespace Belmerio
{
    public enum eObjective
    {
        ProtectMuratov,
        LiberateProcessingDepot,
        EstablishPerimeter,
        SecurePipeline,
        TraverseMarshland,
        ProtectSatelliteMasts,
        CheckSilos,
        ProtectDam,
        PurgeHydroponicRelay,
        OpenRoadways,
        DestroyHive,
        TOTAL
    }
}
