/*
 * Measures frames per second once per second of wall time and can count drops below a threshold to
 * report the average gameplay seconds between drops.
 */
namespace Belmerio.Engine.Graphics
{
    using Core;
    using Belmerio.Settings;
    using Microsoft.Xna.Framework;
    using System;
    using System.Diagnostics;

    public class FrameRate
    {
        private readonly TimeSpan INTERVAL_BETWEEN_SAMPLES = TimeSpan.FromSeconds(1.0);
        private const float FRAME_DRAW_THRESHOLD = 58f;
        private const float DELAY_BEFORE_PROFILING_FRAME_RATE_SPIKES = 5f;
        private float _frameRate;
        private int _frameCounter;
        private Stopwatch _stopwatch;
        private bool _profileSpikes;
        private int _frameRateSpikes;
        private float _frameRateSpikeThreshold;

        public void Update(GameTime gameTime)
        {
            // Profiling arms once, after five seconds of gameplay, with a threshold of 80% of the
            // last measured rate, so 60 fps gives 48; until then the threshold is zero and no
            // sample counts.
            if ((SettingsSingleton.Instance.Dev.ProfileFrameRate && !this._profileSpikes) && (GlobalAccess.TheStatisticsManager.Gameplay.TimeTakenInSeconds > DELAY_BEFORE_PROFILING_FRAME_RATE_SPIKES))
            {
                this._profileSpikes = true;
                this._frameRateSpikeThreshold = this._frameRate * 0.8f;
            }
            // The first call only starts the stopwatch; the rate stays zero until a full interval
            // has passed.
            if (this._stopwatch == null)
            {
                this._stopwatch = Stopwatch.StartNew();
            }
            else if (this._stopwatch.Elapsed > this.INTERVAL_BETWEEN_SAMPLES)
            {
                // Divides by the real elapsed time, not one second, so 59 frames over 1.02 s gives
                // about 57.8.
                this._frameRate = ((float)this._frameCounter) / ((float)this._stopwatch.Elapsed.TotalSeconds);
                this._frameCounter = 0;
                this._stopwatch.Reset();
                this._stopwatch.Start();
                bool isBelowSpikeThreshold = this._frameRate < this._frameRateSpikeThreshold;
                if (this._profileSpikes && isBelowSpikeThreshold)
                {
                    this._frameRateSpikes++;
                    // With 120 seconds of gameplay and 3 drops, SecondsPerSpike is 40.
                    SecondsPerSpike = GlobalAccess.TheStatisticsManager.Gameplay.TimeTakenInSeconds / this._frameRateSpikes;
                }
            }
        }

        /// <summary>
        /// The measured rate counts calls to this method between samples.
        /// </summary>
        public void IncrementFrameCounter()
        {
            this._frameCounter++;
        }

        public void AddDebugText(eContext context)
        {
            DevSettings dev = SettingsSingleton.Instance.dev;
            bool shouldShowLowFrameRate = dev.DrawFrameRate && (this._frameRate < FRAME_DRAW_THRESHOLD);
            bool synchronizeWithVerticalRetrace = dev.SynchronizeWithVerticalRetrace;
            // The rate is shown when it is below 58, when vertical sync is off, or when debug info
            // or frame-rate profiling is enabled.
            if (((shouldShowLowFrameRate || !synchronizeWithVerticalRetrace) || dev.DrawDebugInfo) || dev.ProfileFrameRate)
            {
                SOLLETRO_DebugText.RequestNewLine();
                SOLLETRO_DebugText.LastLine.Append("      Frame rate: ");
                SOLLETRO_DebugText.LastLine.AppendNumber(this._frameRate);
            }
        }

        public static float SecondsPerSpike { get; private set; }
    }
}
