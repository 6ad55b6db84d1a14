/*
 * Drives the game's weather and indoor/outdoor look by blending loaded environmental states into
 * the camera's EnvironmentalState on every unpaused frame. Initialize must run first: it fills
 * _states from three content files, starts the cycle on sunshine with a 30 second first change,
 * and sets cinematic brightness to its starting value. Each Update steps the shared volume dampers
 * and counts the cycle down. When the countdown expires it picks a new outdoor state and a random
 * duration, then measures how far the player is indoors and writes lighting and effects blended by
 * cycle progress, by indoors amount, or by both. Most of this state is static and shared, and
 * other code reaches it through the public static restart and brightness methods.
 */
namespace Belmerio.Gameplay
{
    using Belmerio.Core;
    using Belmerio.Core.Debugging;
    using Belmerio.Engine.Graphics;
    using Belmerio.Settings;
    using Microsoft.Xna.Framework;
    using System.Collections.Generic;

    /// <summary>
    /// Handles updating the environment.  As I've readdressed this over time, it's taken on more responsibility.
    /// </summary>
    public class GC_EnvironmentManager : GameComponent
    {
        /// <summary>
        /// Our starting null environmental state path.
        /// </summary>
        private const string NULL_ENVIRONMENTAL_STATE = "Metadata\\Chapter01\\EnvironmentalStates\\EnvironmentalStateNull";

        /// <summary>
        /// We load our indoors environment immediately after.
        /// </summary>
        private const string INDOORS_ENVIRONMENTAL_STATE = "Metadata\\Chapter01\\EnvironmentalStates\\EnvironmentalStatesIndoors";

        /// <summary>
        /// We load our outdoors environment next.
        /// </summary>
        private const string OUTDOORS_ENVIRONMENTAL_STATE = "Metadata\\Chapter01\\EnvironmentalStates\\EnvironmentalStatesOutdoors";

        /// <summary>
        /// Becomes visible once our target value in our volume is exceeded.
        /// </summary>
        private const float VOLUME_THRESHOLD_FOR_VISIBLE_EFFECT = 0.1f;

        /// <summary>
        /// Initial time to first change to the environment.  This should make for better statistics gathering and a more
        /// controlled initial use of the game.
        /// </summary>
        private const float INITIAL_TIME_UNTIL_WEATHER_CHANGE = 30f;

        /// <summary>
        /// Time until weather change.
        /// </summary>
        private static float _weatherCycleTimeUntilChange;

        /// <summary>
        /// Total duration of the current weather cycle.
        /// </summary>
        private static float _weatherCycleTotalDuration;

        /// <summary>
        /// The indoors amount.  Normalized and dynamic.
        /// </summary>
        private float _indoorsAmount;

        /// <summary>
        /// The prev state type.
        /// </summary>
        public static eEnvironmentalStateType PrevStateType { get; private set; }

        /// <summary>
        /// The current state type.
        /// </summary>
        public static eEnvironmentalStateType CurrentStateType { get; private set; }

        /// <summary>
        /// Our states.
        /// </summary>
        private readonly Dictionary<int, EnvironmentalState> _states = new Dictionary<int, EnvironmentalState>(16);

        /// <summary>
        /// Our directional light direction (indoors).  This logic could be extracted.
        /// </summary>
        private static Vector3 INDOORS_LIGHT_DIRECTION = new Vector3(0f, -1f, 0f);

        /// <summary>
        /// Our directional light direction (outdoors).  This logic could be extracted.
        /// </summary>
        private static Vector3 OUTDOORS_LIGHT_DIRECTION = new Vector3(-1f, -0.4f, 0f);

        /// <summary>
        /// Cinematic brightness minimum.
        /// </summary>
        private static float MINIMUM_CINEMATIC_BRIGHTNESS = -1f;

        /// <summary>
        /// Cinematic brightness maximum.
        /// </summary>
        private static float MAXIMUM_CINEMATIC_BRIGHTNESS = 3f;

        /// <summary>
        /// Rain volume.
        /// </summary>
        private readonly static FloatCriticalDamper _rainVolumeDamper = new FloatCriticalDamper(0f, 2f);

        /// <summary>
        /// Wind volume.
        /// </summary>
        private readonly static FloatCriticalDamper _windVolumeDamper = new FloatCriticalDamper(0f, 2f);

        /// <summary>
        /// Spore volume.
        /// </summary>
        private readonly static FloatCriticalDamper _sporesVolumeDamper = new FloatCriticalDamper(0f, 3f);
        
        /// <summary>
        /// Cinematic brightness damper.
        /// </summary>
        private readonly static FloatCriticalDamper _cinematicBrightness = new FloatCriticalDamper(1f, 0.5f);
       
        /// <summary>
        /// Constructor which does nothing.
        /// </summary>
        public GC_EnvironmentManager(Game game)
            : base(game)
        {
            // Nothing to do.
        }

        /// <summary>
        /// Loads our states.
        /// </summary>        
        public override void Initialize()
        {
            using (ProfileMarker marker = new ProfileMarker(SOLLETRO_ProfilerManager.loadEnvironmentalState))
            {
                // The three files are merged into one table in this order, so their key sets must
                // not overlap, because Dictionary.Add throws ArgumentException on a duplicate key.
                // Every type the cycle can choose, plus IndoorsProcessingDepot, must appear in one
                // of the files, or the later lookups throw KeyNotFoundException.
                LoadEnvironmentalStates(GlobalAccess.TheStewContentManager.Load<Dictionary<eEnvironmentalStateType, EnvironmentalState>>(NULL_ENVIRONMENTAL_STATE));
                LoadEnvironmentalStates(GlobalAccess.TheStewContentManager.Load<Dictionary<eEnvironmentalStateType, EnvironmentalState>>(INDOORS_ENVIRONMENTAL_STATE));
                LoadEnvironmentalStates(GlobalAccess.TheStewContentManager.Load<Dictionary<eEnvironmentalStateType, EnvironmentalState>>(OUTDOORS_ENVIRONMENTAL_STATE));
            }

            // Start the cycle.
            RestartWeatherCycle();

            // We have to do this because we have not updated after initialize.
            SetCinematicBrightnessToFadeInFromMinimum();
        }

        /// <summary>
        /// Restart the weather cycle.  Currently only used for split-screen player loading.
        /// </summary>
        public static void RestartWeatherCycle()
        {
            // Prev and Current are set to the same type, so until the first change the outdoor
            // blend shows sunshine alone whatever the cycle progress. _weatherCycleTotalDuration
            // is not touched here; it is next set when the countdown expires.
            PrevStateType = eEnvironmentalStateType.OutdoorsSunshine;
            CurrentStateType = eEnvironmentalStateType.OutdoorsSunshine;
            _weatherCycleTimeUntilChange = INITIAL_TIME_UNTIL_WEATHER_CHANGE;

            // Under the frame-rate profiling setting the weather is pinned to sunshine, and the
            // total duration is also set to 30 seconds.
            if(SettingsSingleton.Instance.Dev.ProfileFrameRate)
            {
                ApplyFrameRateTestingWeather();
            }
        }

        /// <summary>
        /// Updates the time and game mode drive (mode change or not).
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // While paused nothing moves: the dampers, weather countdown, wave time and cinematic
            // brightness all hold their values.
            if(!SettingsSingleton.Instance.Gameplay.IsPaused)
            {
                float timeElapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

                // The dampers step before the cycle sets new targets in LerpEffects. The volumes
                // written this frame therefore come from a step toward last frame's targets, one
                // frame behind.
                UpdateWeatherVolume(timeElapsed);
                UpdateWeatherCycle(timeElapsed);

                // This should never be called any other way than right here (which is hooked only to game and NOT menu flow).
                EnvironmentalState.WaveTime += timeElapsed * EnvironmentalState.WaveSpeed;

                // Just exercising damping on this float.  Don't use this for other stuff right now.
                _cinematicBrightness.Update(timeElapsed);
                // Published after the step so readers see this frame's damped brightness. This
                // class never changes the damper's target, so after a reset to -1 or 3 the
                // brightness eases back toward the value the damper was built with.
                EnvironmentalState.UnitCinematicBrightness = _cinematicBrightness.CurrentValue;
            }
        }

        /// <summary>
        /// Sets cinematic brightness value to MINIMUM_CINEMATIC_BRIGHTNESS.  This is the default, non-set start appearance.
        /// </summary>
        public static void SetCinematicBrightnessToFadeInFromMinimum()
        {
            // Only the current value jumps and the damper keeps its target, so the following
            // Updates fade brightness up from -1. The static is also set directly because Update
            // has not run yet when Initialize calls this.
            _cinematicBrightness.CurrentValue = MINIMUM_CINEMATIC_BRIGHTNESS;
            EnvironmentalState.UnitCinematicBrightness = MINIMUM_CINEMATIC_BRIGHTNESS;
        }

        /// <summary>
        /// Sets cinematic brightness value to MAXIMUM_CINEMATIC_BRIGHTNESS
        /// </summary>
        public static void SetCinematicBrightnessToFadeInFromMaximum()
        {
            // Same jump as the minimum version but to 3, so the following Updates fade brightness
            // down toward the damper's target.
            _cinematicBrightness.CurrentValue = MAXIMUM_CINEMATIC_BRIGHTNESS;
            EnvironmentalState.UnitCinematicBrightness = MAXIMUM_CINEMATIC_BRIGHTNESS;
        }

        /// <summary>
        /// Update wheather volume (using static members for now, as they are only really one member of this class) because this is
        /// testing code.
        /// </summary>
        private static void UpdateWeatherVolume(float timeElapsed)
        { 
            // All three volumes step by the same elapsed time; their targets are only set later in
            // the frame, inside LerpEffects.
            _windVolumeDamper.Update(timeElapsed);
            _rainVolumeDamper.Update(timeElapsed);
            _sporesVolumeDamper.Update(timeElapsed);
        }

        /// <summary>
        /// Updates the weather cycle.  We handle environment switches here.
        /// </summary>
        private void UpdateWeatherCycle(float timeElapsed)
        {
            // The countdown is in seconds, and a frame with zero elapsed time leaves it unchanged.
            _weatherCycleTimeUntilChange -= timeElapsed;

            // Time to adjust state.
            if(_weatherCycleTimeUntilChange <= 0f)
            {
                // The old type is kept as Prev so LerpOutdoorState can blend from it to the new
                // one over the coming cycle.
                PrevStateType = CurrentStateType;
                ChooseNewState();
                // The duration is drawn from the new state's own MinimumDuration and
                // MaximumDuration. For example, with 60 and 120 a draw of 90 sets both the total
                // and the remaining time to 90, so cycle progress runs from 0 to 1 over the next
                // 90 seconds. Any negative time left over from this frame is dropped.
                _weatherCycleTotalDuration = MoreMathHelper.GetRandom(_states[(int)CurrentStateType].MinimumDuration, _states[(int)CurrentStateType].MaximumDuration);
                _weatherCycleTimeUntilChange = _weatherCycleTotalDuration;
            }

            // Must run before the switch. It sets the camera's IndoorOutdoorState, which the
            // switch reads, and _indoorsAmount, which LerpLighting uses for the light direction.
            _indoorsAmount = UpdateIndoorOutdoorState();
            EnvironmentalState visualState = GlobalAccess.TheCamera.GetData().EnvironmentalState;

            // Indoors applies the depot state alone and Outdoors applies the time blend alone.
            // Inbetween first does the time blend, then blends that result toward the depot by the
            // indoors amount.
            switch (visualState.IndoorOutdoorState)
            {
                case eIndoorOutdoorState.Indoors:
                    LerpIndoorState();
                    // Set after LerpIndoorState, overriding the effect
                    // ComputeMostSignificantEffect picked, so indoors the most significant effect
                    // is always None whatever the depot volumes are.
                    visualState.Effects.MostSignificantVisualEffect = eVisualEffect.None;
                    break;
                case eIndoorOutdoorState.Inbetween:
                    LerpOutdoorState();
                    // Here result and first are the same object, but each field of first is read
                    // in the statement that writes it, so the outdoor values are still intact when
                    // blended. With _indoorsAmount 0.25 the output is three quarters outdoor blend
                    // and one quarter depot.
                    LerpLighting(visualState.Lighting, visualState.Lighting, _states[(int)eEnvironmentalStateType.IndoorsProcessingDepot].Lighting, _indoorsAmount);
                    // The volume dampers are shared, so this second call replaces the targets
                    // LerpOutdoorState set a moment before. Its starting volumes are the damper
                    // values that call just wrote.
                    LerpEffects(visualState.Effects, visualState.Effects, _states[(int)eEnvironmentalStateType.IndoorsProcessingDepot].Effects, _indoorsAmount);
                    break;
                case eIndoorOutdoorState.Outdoors:
                    LerpOutdoorState();
                    break;
            }
        }

        /// <summary>
        /// Tell our graphics system where we really are.
        /// </summary>
        private static float UpdateIndoorOutdoorState()
        {
            // The camera's look-at point is the fallback, used outside gameplay or before the
            // deployed team is initialized; otherwise the current officer's position replaces it.
            Vector3 playerPosition = GlobalAccess.TheCamera.GetData().LookAtPosition;

            // Not in cutscene and has officer.
            if(Context.Current == eContext.GAMEPLAY && GlobalAccess.TheEntityManager.DeployedTeam.HasBeenInitialized)
            {
                playerPosition = GlobalAccess.TheEntityManager.DeployedTeam.CurrentOfficer.Position;
            }

            float normalizedIndoorAmount = GetIndoorsAmount(playerPosition);

            CameraData cameraData = GlobalAccess.TheCamera.GetData();
            // The exact float comparisons work because the clamps give exactly 0 or 1 at the
            // extremes, 1 times 1 is 1, and 0 times any clamped value is 0. Anything strictly
            // between, such as 0.4, counts as Inbetween.
            cameraData.EnvironmentalState.IndoorOutdoorState = normalizedIndoorAmount == 1f ? eIndoorOutdoorState.Indoors : (normalizedIndoorAmount == 0f ? eIndoorOutdoorState.Outdoors: eIndoorOutdoorState.Inbetween);

            return normalizedIndoorAmount;
        }

        /// <summary>
        /// Radically hard code-based method of determining if we're indoors or outdoors.
        /// </summary>
        private static float GetIndoorsAmount(Vector3 position)
        {            
            // Huge caves in one.
            if(position.Z < GlobalAccess.BASE_INDOOR_Z_THRESHOLD + GlobalAccess.BASE_INDOOR_OUTDOOR_TRANSITION_RANGE)
            {
                // In the base cave region, indoors lies toward smaller X and Z. Each axis is
                // exactly 0.5 on its threshold, reaches 1 half a range inward and 0 half a range
                // outward. With a range of 10 and X three units below the X threshold, amountX is
                // 0.8; with Z on its threshold, amountZ is 0.5, giving 0.4. The branch test
                // reaches a full range past the Z threshold, beyond the point where amountZ has
                // already clamped to 0.
                float amountX = (GlobalAccess.BASE_INDOOR_X_THRESHOLD - position.X) / GlobalAccess.BASE_INDOOR_OUTDOOR_TRANSITION_RANGE + 0.5f;
                float amountZ = (GlobalAccess.BASE_INDOOR_Z_THRESHOLD - position.Z) / GlobalAccess.BASE_INDOOR_OUTDOOR_TRANSITION_RANGE + 0.5f;

                // Multiplying the clamped axes means either axis at 0 gives 0, and both must be 1
                // for fully indoors.
                return MathHelper.Clamp(amountX, 0f, 1f) * MathHelper.Clamp(amountZ, 0f, 1f);
            }
            else
            {
                // In the dam region the signs are reversed, so indoors lies toward larger X and Z
                // than the dam thresholds. The ramp is the same, 0.5 at each threshold, spread
                // over DAM_INDOOR_OUTDOOR_TRANSITION_RANGE.
                float amountX = (position.X - GlobalAccess.DAM_AREA_INDOOR_X_THRESHOLD) / GlobalAccess.DAM_INDOOR_OUTDOOR_TRANSITION_RANGE + 0.5f;
                float amountZ = (position.Z - GlobalAccess.DAM_AREA_INDOOR_Z_THRESHOLD) / GlobalAccess.DAM_INDOOR_OUTDOOR_TRANSITION_RANGE + 0.5f;

                return MathHelper.Clamp(amountX, 0f, 1f) * MathHelper.Clamp(amountZ, 0f, 1f);
            }
        }

        /// <summary>
        /// Chooses a new state.
        /// </summary>
        private static void ChooseNewState()
        {
            // Very special exception case.
            if(CurrentStateType == eEnvironmentalStateType.OutdoorsRainGentle || CurrentStateType == eEnvironmentalStateType.OutdoorsRainStrong)
            {
                // After either rain type the next state is never rain. A draw strictly above 0.5
                // gives cloudy; anything else, including exactly 0.5, gives sunshine.
                if(MoreMathHelper.GetRandomUnitFloat() > 0.5f)
                {
                    CurrentStateType = eEnvironmentalStateType.OutdoorsCloudy;
                }
                else
                {
                    CurrentStateType = eEnvironmentalStateType.OutdoorsSunshine;
                }
            }
            else
            {
                // Eliminate the state that is too extreme.
                const int START_INDEX = (int)eEnvironmentalStateType.OutdoorsBrightSky;
                // RANGE counts the enum values from OutdoorsBrightSky up to but not including
                // TOTAL. Types declared before OutdoorsBrightSky are never picked at random.
                const int RANGE = (int)eEnvironmentalStateType.TOTAL - START_INDEX;
                eEnvironmentalStateType newStateType;

                // Don't choose the same state twice in a row.
                do
                {
                    // Redraws until the type differs from the current one. When the current type
                    // lies inside the range, the loop only ends if the range holds at least one
                    // other type.
                    newStateType = (eEnvironmentalStateType)(START_INDEX + MoreMathHelper.GetRandomInteger(RANGE));
                } 
                while(newStateType == CurrentStateType);

                CurrentStateType = newStateType;
            }

            // Profiling overrides the type just chosen, putting it back to sunshine.
            // UpdateWeatherCycle then draws a random duration that replaces the 30 seconds set
            // here, but the type stays pinned.
            if(SettingsSingleton.Instance.Dev.ProfileFrameRate)
            {
                ApplyFrameRateTestingWeather();
            }

            // Publishes the new type to the camera's EnvironmentalState; Prev is not published.
            GlobalAccess.TheCamera.GetData().EnvironmentalState.Current = CurrentStateType;
        }

        /// <summary>
        /// Lerp the indoor state.
        /// </summary>
        private void LerpIndoorState()
        {
            float unitTime = 1f - _weatherCycleTimeUntilChange / _weatherCycleTotalDuration;

            MoreMathHelper.ClampToUnitRange(ref unitTime);

            // Just do it all.
            EnvironmentalState currentState = GlobalAccess.TheCamera.GetData().EnvironmentalState;
            // Both ends are the depot state, so the amount has no effect and the output equals the
            // depot values. The volume dampers get the depot volumes as targets and ease toward
            // them.
            LerpEffects(currentState.Effects, _states[(int)eEnvironmentalStateType.IndoorsProcessingDepot].Effects, _states[(int)eEnvironmentalStateType.IndoorsProcessingDepot].Effects, 0f);
            LerpLighting(currentState.Lighting, _states[(int)eEnvironmentalStateType.IndoorsProcessingDepot].Lighting, _states[(int)eEnvironmentalStateType.IndoorsProcessingDepot].Lighting, 0f);
        }

        /// <summary>
        /// Lerp the sate according to time (and the variables therein).
        /// </summary>
        private void LerpOutdoorState()
        {
            // This is progress through the current cycle. With a 90 second total and 30 seconds
            // left it is 1 - 30/90, about 0.67, so the blend is two thirds Current and one third
            // Prev. The value is then clamped to the unit range before the lerps use it.
            float unitTime = 1f - _weatherCycleTimeUntilChange / _weatherCycleTotalDuration;

            MoreMathHelper.ClampToUnitRange(ref unitTime);

            // Just do it all.
            EnvironmentalState currentState = GlobalAccess.TheCamera.GetData().EnvironmentalState;
            LerpEffects(currentState.Effects, _states[(int)PrevStateType].Effects, _states[(int)CurrentStateType].Effects, unitTime);
            LerpLighting(currentState.Lighting, _states[(int)PrevStateType].Lighting, _states[(int)CurrentStateType].Lighting, unitTime);
        }
        
        /// <summary>
        /// Loads all of the environmental states.
        /// </summary>
        private void LoadEnvironmentalStates(Dictionary<eEnvironmentalStateType, EnvironmentalState> environmentalStates)
        {
            foreach(KeyValuePair<eEnvironmentalStateType, EnvironmentalState> loaded in environmentalStates)
            {
                // Each state is stored under the enum's int value, matching the (int) casts used
                // by every lookup.
                _states.Add((int)loaded.Key, loaded.Value);
            }
        }

        /// <summary>
        /// Lerp the lighting.
        /// </summary>
        /// <param name="result">Result written to.</param>
        /// <param name="first">First state.</param>
        /// <param name="second">Second state.</param>
        /// <param name="unitAmount">How much second is used.</param>
        private void LerpLighting(EnvironmentalLighting result, EnvironmentalLighting first, EnvironmentalLighting second, float unitAmount)
        {
            // The colours and scalars blend from first to second by unitAmount; with unitAmount 0
            // the output equals first.
            result.AmbientAboveColor = Vector3.Lerp(first.AmbientAboveColor, second.AmbientAboveColor, unitAmount);
            result.AmbientBelowColor = Vector3.Lerp(first.AmbientBelowColor, second.AmbientBelowColor, unitAmount);
            result.DirectionalLightColor = Vector3.Lerp(first.DirectionalLightColor, second.DirectionalLightColor, unitAmount);

            // The direction ignores first, second and unitAmount and follows only _indoorsAmount,
            // so that value must be current before this runs. At 0.5 the blend is (-0.5, -0.7, 0),
            // which normalizes to about (-0.58, -0.81, 0).
            Vector3 lightDirection = Vector3.Lerp(OUTDOORS_LIGHT_DIRECTION, INDOORS_LIGHT_DIRECTION, _indoorsAmount);
            // Normalizing is needed even at the ends, because the outdoor vector (-1, -0.4, 0) is
            // not unit length. The Y part stays at or below -0.4, so the vector is never zero.
            lightDirection.Normalize();

            result.DirectionalLightDirection = lightDirection;

            result.DirectionalLightSpecularity = MathHelper.Lerp(first.DirectionalLightSpecularity, second.DirectionalLightSpecularity, unitAmount);
            result.GroundSpecularity = MathHelper.Lerp(first.GroundSpecularity, second.GroundSpecularity, unitAmount);
            result.MaximumInfluence = MathHelper.Lerp(first.MaximumInfluence, second.MaximumInfluence, unitAmount);
        }

        /// <summary>
        /// Lerp the effect.  This is currently set to be "automatic" in the sense that things only depend on properties.
        /// </summary>
        /// <param name="result">Result written to.</param>
        /// <param name="first">First state.</param>
        /// <param name="second">Second state.</param>
        /// <param name="unitAmount">How much second is used.</param>
        private static void LerpEffects(EnvironmentalEffects result, EnvironmentalEffects first, EnvironmentalEffects second, float unitAmount)
        {
            // The volumes do not take the blend directly. The blend becomes the damper's target,
            // and the output gets the damper's current value, stepped earlier in
            // UpdateWeatherVolume, so volumes ease instead of jumping when states switch.
            _windVolumeDamper.TargetValue = MathHelper.Lerp(first.UnitWindVolume, second.UnitWindVolume, unitAmount);
            result.UnitWindVolume = _windVolumeDamper.CurrentValue;
            
            _rainVolumeDamper.TargetValue = MathHelper.Lerp(first.UnitRainVolume, second.UnitRainVolume, unitAmount);
            result.UnitRainVolume = _rainVolumeDamper.CurrentValue;

            _sporesVolumeDamper.TargetValue = MathHelper.Lerp(first.UnitSporesVolume, second.UnitSporesVolume, unitAmount);
            result.UnitSporesVolume = _sporesVolumeDamper.CurrentValue;

            // The remaining fields are plain lerps with no damping, so they follow unitAmount
            // exactly.
            result.FogColor = Vector3.Lerp(first.FogColor, second.FogColor, unitAmount);
            result.FogDensity = MathHelper.Lerp(first.FogDensity, second.FogDensity, unitAmount);
            result.FogPowerCurve = MathHelper.Lerp(first.FogPowerCurve, second.FogPowerCurve, unitAmount);
            result.FogTintFactor = MathHelper.Lerp(first.FogTintFactor, second.FogTintFactor, unitAmount);
            result.SaturationFactor = MathHelper.Lerp(first.SaturationFactor, second.SaturationFactor, unitAmount);
            result.SaturationTintColor = Vector3.Lerp(first.SaturationTintColor, second.SaturationTintColor, unitAmount);
            result.UnitFilmGrainAmount = MathHelper.Lerp(first.UnitFilmGrainAmount, second.UnitFilmGrainAmount, unitAmount);
            result.RainCubeMapFactor = MathHelper.Lerp(first.RainCubeMapFactor, second.RainCubeMapFactor, unitAmount);
            result.OvercastCubeMapFactor = MathHelper.Lerp(first.OvercastCubeMapFactor, second.OvercastCubeMapFactor, unitAmount);
            result.SunshineCubeMapFactor = MathHelper.Lerp(first.SunshineCubeMapFactor, second.SunshineCubeMapFactor, unitAmount);
            result.WaterColor = Vector3.Lerp(first.WaterColor, second.WaterColor, unitAmount);
            
            // Runs on the damped volumes just written, so the chosen effect changes as gradually
            // as the volumes do.
            ComputeMostSignificantEffect(result);
        }

        /// <summary>
        /// Computes the most significant visual effect.  This drives a lot of decisions down stream.
        /// </summary>
        public static void ComputeMostSignificantEffect(EnvironmentalEffects environmentalEffects)
        {
            // Starts from None with the 0.1 threshold as the bar, so a volume must strictly exceed
            // 0.1 to win. If nothing does, the intensity is left at 0.1.
            environmentalEffects.MostSignificantVisualEffect = eVisualEffect.None;
            environmentalEffects.MostSignificantVisualEffectIntensity = VOLUME_THRESHOLD_FOR_VISIBLE_EFFECT;

            if(environmentalEffects.UnitWindVolume > VOLUME_THRESHOLD_FOR_VISIBLE_EFFECT)
            {
                environmentalEffects.MostSignificantVisualEffect = eVisualEffect.EnvironmentDesertDust01;
                environmentalEffects.MostSignificantVisualEffectIntensity = environmentalEffects.UnitWindVolume;
            }

            // Each later volume must strictly beat the current winner, so ties go to the earlier
            // check: wind, then rain, then spores. For example, wind 0.3, rain 0.3 and spores 0.2
            // give EnvironmentDesertDust01 at 0.3.
            if(environmentalEffects.UnitRainVolume > environmentalEffects.MostSignificantVisualEffectIntensity)
            {
                environmentalEffects.MostSignificantVisualEffect = eVisualEffect.EnvironmentRain01;
                environmentalEffects.MostSignificantVisualEffectIntensity = environmentalEffects.UnitRainVolume;
            }

            if(environmentalEffects.UnitSporesVolume > environmentalEffects.MostSignificantVisualEffectIntensity)
            {
                environmentalEffects.MostSignificantVisualEffect = eVisualEffect.EnvironmentFetidSpores01;
                environmentalEffects.MostSignificantVisualEffectIntensity = environmentalEffects.UnitSporesVolume;
            }
        }

        /// <summary>
        /// If there's an instantaneous environment change, it must reset all values.
        /// </summary>
        private static void ApplyFrameRateTestingWeather()
        {
            // Total and remaining are set to the same 30 seconds, so cycle progress restarts at 0.
            // Prev equals Current, so any blend shows sunshine only.
            _weatherCycleTimeUntilChange = _weatherCycleTotalDuration = INITIAL_TIME_UNTIL_WEATHER_CHANGE;
            PrevStateType = eEnvironmentalStateType.OutdoorsSunshine;
            CurrentStateType = eEnvironmentalStateType.OutdoorsSunshine;
        }
    }
}
