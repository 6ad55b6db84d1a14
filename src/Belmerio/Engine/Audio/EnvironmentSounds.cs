/*
 * Drives four looping ambient beds from the camera's environmental state: rain, desert wind,
 * ecology and ocean. Initialize loads each sound through the content manager, starts a looped
 * instance and mutes it. Update then reads the current unit volumes from the camera data and
 * passes each through its own Remapper before writing it to the instance. Initialize must run
 * first, because Update dereferences the instances it creates.
 */
using Belmerio.Core;
using Microsoft.Xna.Framework.Audio;

namespace Belmerio.Engine.Audio
{
    public class EnvironmentSounds
    {
        /// <summary>
        /// The four remappers differ only in their last argument: 0.6 for rain and wind, 0.2 for
        /// ecology and 0.3 for waves. Their Map results become the instance volumes.
        /// </summary>
        readonly Remapper _rainVolumeRemapper = new Remapper(0.0f, 1.0f, 0.0f, 0.6f);
        readonly Remapper _windVolumeRemapper = new Remapper(0.0f, 1.0f, 0.0f, 0.6f);
        readonly Remapper _ecologyVolumeRemapper = new Remapper(0.0f, 1.0f, 0.0f, 0.2f);
        readonly Remapper _wavesVolumeRemapper = new Remapper(0.0f, 1.0f, 0.0f, 0.3f);

        private SoundEffect _rainSoundEffect;
        private SoundEffectInstance _rainInstance;

        private SoundEffect _windSoundEffect;
        private SoundEffectInstance _windInstance;
        
        private SoundEffect _ecologySoundEffect;
        private SoundEffectInstance _ecologyInstance;
        
        private SoundEffect _wavesSoundEffect;
        private SoundEffectInstance _wavesInstance;


        public void Initialize()
        {
            _rainSoundEffect = GlobalAccess.TheStewContentManager.Load<SoundEffect>(@"..\AudioContent\Audio\AdjustableSounds\Environment\Rain01");
            _rainInstance = _rainSoundEffect.CreateInstance();
            _rainInstance.IsLooped = true;
            // Play is called before Volume is set to zero, so the loop keeps running silently.
            // Update then only has to change Volume and never starts or stops playback.
            _rainInstance.Play();
            _rainInstance.Volume = 0.0f;

            _windSoundEffect = GlobalAccess.TheStewContentManager.Load<SoundEffect>(@"..\AudioContent\Audio\AdjustableSounds\Environment\DesertDust01");
            _windInstance = _windSoundEffect.CreateInstance();
            _windInstance.IsLooped = true;
            _windInstance.Play();
            _windInstance.Volume = 0.0f;

            _ecologySoundEffect = GlobalAccess.TheStewContentManager.Load<SoundEffect>(@"..\AudioContent\Audio\AdjustableSounds\Environment\EcologyLongLoop01");
            _ecologyInstance = _ecologySoundEffect.CreateInstance();
            _ecologyInstance.IsLooped = true;
            _ecologyInstance.Play();
            _ecologyInstance.Volume = 0.0f;


            _wavesSoundEffect = GlobalAccess.TheStewContentManager.Load<SoundEffect>(@"..\AudioContent\Audio\AdjustableSounds\Environment\OceanLongLoop01");
            _wavesInstance = _wavesSoundEffect.CreateInstance();
            _wavesInstance.IsLooped = true;
            _wavesInstance.Play();
            _wavesInstance.Volume = 0.0f;
        }

        /// <summary>
        /// timeElapsed is unused. Volumes follow the camera state of the current call directly,
        /// with no smoothing.
        /// </summary>
        public void Update(float timeElapsed)
        {
            var environmentalState = GlobalAccess.TheCamera.GetData().EnvironmentalState;
            
            _rainInstance.Volume = _rainVolumeRemapper.Map(environmentalState.Effects.UnitRainVolume);
            _windInstance.Volume = _windVolumeRemapper.Map(environmentalState.Effects.UnitWindVolume);
            _ecologyInstance.Volume = _ecologyVolumeRemapper.Map(environmentalState.Effects.UnitSporesVolume);
            // Waves read UnitWaterVolume from the environmental state itself, while the other
            // three read from its Effects. Ecology follows the spores volume.
            _wavesInstance.Volume = _wavesVolumeRemapper.Map(environmentalState.UnitWaterVolume);
        }
    }
}
