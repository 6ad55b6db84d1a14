/*
 * Contract for a save beacon: restart handling, per-frame update, model drawing and light
 * queueing.
 */
namespace Belmerio.Core
{
    public interface ISaveBeaconInterface
    {
        void OnPlayerRestart();

        void Update(float timeElasped);

        void DrawModelInstances();

        int QueueLights();
    }
}
