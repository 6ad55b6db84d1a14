using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Diagnostics;

namespace Belmerio.Core.Debugging
{
    /// <summary>
    /// Manages the profiling of various sections from the code.
    /// 
    /// To interface with this class, use the static list and add Profilers as required!
    /// Also, ensure that you set the time budgeted so that statistics can be tracked.
    /// </summary>
    public class SOLLETRO_ProfilerManager : DrawableGameComponent
    {
        /// <summary>
        /// Reports are printed about every five seconds of game time.
        /// </summary>
        private const int INTERVAL_IN_SECONDS = 5;
        private double _totalTimeTaken;
        /// <summary>
        /// Counts Draw calls, which serve as the number of frames in the interval.
        /// </summary>
        private int _totalCalls;

        #region CONSTRUCTOR
        public SOLLETRO_ProfilerManager(Game game)
            : base(game)
        {
        }
        #endregion

        #region LOAD CONTENT
        public void PostLoadContent()
        {
            // Startup timings are printed once, after content has loaded.
            PrintStartupProfilers();
        }
        #endregion

        #region UPDATE
        public override void Update(GameTime gameTime)
        {
            GarbageTracer.Begin(Garbage.SOLLETRO_ProfileManager);

            // Elapsed game time, not wall time, decides when the interval is over.
            _totalTimeTaken += gameTime.ElapsedGameTime.TotalSeconds;               /// Increment the total time taken.
            // The ruler is fed every update, using averages from the last resolved interval.
            InformTimeRuler();

            if (_totalTimeTaken >= INTERVAL_IN_SECONDS)
            {
                PrintProfilers();
                // Both counters reset together so the next interval's averages start from zero.
                _totalTimeTaken = 0;
                _totalCalls = 0;
            }

            GarbageTracer.End();
        }
        #endregion

        #region DRAW
        public override void Draw(GameTime gameTime)
        {
            GarbageTracer.Begin(Garbage.SOLLETRO_ProfileManager);
            PIXHelper.BeginEvent("SOLLETRO_ProfilerManager.Draw()");

            // One Draw is counted as one frame when the interval's averages are worked out.
            _totalCalls++;
            base.Draw(gameTime);

            PIXHelper.EndEvent();
            GarbageTracer.End();
        }
        #endregion

        #region PROFILER HELPERS
        /// <summary>
        /// Prints profiler statistics to the debug console in uberdebug-readable format.
        /// </summary>
        private void PrintProfilers()
        {
            PrintProfilersHeader();
            // Resolve must come before printing so each row shows this interval's averages and the
            // rows are ordered by them.
            ResolveAndSortProfilers();

            double totalSpentMilliseconds = 0;
            double totalBudgetedMilliseconds = 0;
            foreach (Profiler profiler in theProfilers)
            {
                profiler.Print();

                totalSpentMilliseconds += profiler.SpentMilliseconds;
                totalBudgetedMilliseconds += profiler.BudgetedMilliseconds;
            }

            PrintProfilersFooter(totalSpentMilliseconds, totalBudgetedMilliseconds);
        }

        /// <summary>
        /// Resolves all registered profilers and has them sort themselves.
        /// </summary>
        private void ResolveAndSortProfilers()
        {
            foreach (Profiler profiler in theProfilers)
            {
                profiler.Resolve(_totalCalls);
            }

            // The sort reorders the shared static list, which also changes the order of bars on
            // the time ruler.
            theProfilers.Sort(ReverseCompareSpentTimes);
        }

        /// <summary>
        /// Prints the header for the profilers table.
        /// </summary>
        private void PrintProfilersHeader()
        {
            Debug.WriteLine("\n++ " + DateTime.Now.ToShortDateString());
            // Example: 300 draws over the 5-second interval prints as 60 fps; the nominal interval
            // is used, not the exact time elapsed.
            double fps = _totalCalls / (double)INTERVAL_IN_SECONDS;
            Debug.WriteLine("(**" + fps + " frames per second** over " + _totalTimeTaken.ToString("F2") + " seconds)");
            Debug.WriteLine(string.Format("||~ Subsystem ||~ Time spent (% of frame) ||~ Time budgeted (% of frame) || "));
        }

        /// <summary>
        /// Prints the footer for the profilers table.
        /// </summary>
        /// <param name="totalSpentMilliseconds">Total number of milliseconds spent on the profiled systems.</param>
        /// <param name="totalBudgetedMilliseconds">Total number of milliseoncds budgeted to profiled systems.</param>
        private void PrintProfilersFooter(double totalSpentMilliseconds, double totalBudgetedMilliseconds)
        {
            // Totals use the same 60 fps frame as the individual rows.
            Debug.WriteLine(String.Format("||~ Total ||~ {0:0.00} ({1:0.##}%) ||~ **{2:0.00}** (**{3:0.##}%**) ||", 
                totalSpentMilliseconds, 
                (totalSpentMilliseconds / Profiler.TARGET_FRAME_TIME) * 100, 
                totalBudgetedMilliseconds, 
                (totalBudgetedMilliseconds / Profiler.TARGET_FRAME_TIME) * 100));
            Debug.WriteLine("------");
        }
        #endregion

        #region STARTUP PROFILER HELPERS
        /// <summary>
        /// Prints profiler statistics to the debug console in uberdebug-readable format.
        /// </summary>
        private void PrintStartupProfilers()
        {
            PrintLoadingProfilersHeader();
            double totalSpentMilliseconds = 0;
            double totalBudgetedMilliseconds = 0;
            // Startup profilers are never resolved here; their SpentMilliseconds must already be
            // set before this point.
            theStartupProfilers.Sort(ReverseCompareSpentTimes);

            foreach (StartupProfiler profiler in theStartupProfilers)
            {
                profiler.Print();

                totalSpentMilliseconds += profiler.SpentMilliseconds;
                totalBudgetedMilliseconds += profiler.BudgetedMilliseconds;
            }

            PrintLoadingProfilersFooter(totalSpentMilliseconds, totalBudgetedMilliseconds);
        }

        /// <summary>
        /// Prints the header for the profilers table.
        /// </summary>
        private void PrintLoadingProfilersHeader()
        {
            Debug.WriteLine("\n\n\n++ " + DateTime.Now.ToShortDateString());
            Debug.WriteLine(String.Format("||~ Subsystem ||~ Time spent ||~ Time budgeted ||~ % of budget || "));
        }

        /// <summary>
        /// Prints the footer for the profilers table.
        /// </summary>
        /// <param name="totalSpentMilliseconds">Total number of milliseconds spent on the profiled systems.</param>
        /// <param name="totalBudgetedMilliseconds">Total number of milliseoncds budgeted to profiled systems.</param>
        private void PrintLoadingProfilersFooter(double totalSpentMilliseconds, double totalBudgetedMilliseconds)
        {
            // A budget total of zero would make the percentage column infinite or NaN.
            Debug.WriteLine(String.Format("||~ Total ||~ {0:F2} seconds ||~ {1:F2} seconds ||~ **{2:F1}%** ||", 
                totalSpentMilliseconds / 1000, totalBudgetedMilliseconds / 1000, (totalSpentMilliseconds / totalBudgetedMilliseconds) * 100));
            Debug.WriteLine("------\n\n\n");
            Debug.WriteLine(string.Empty);
        }

        #endregion

        private static int ReverseCompareSpentTimes(BaseProfiler a, BaseProfiler b)
        {
            // The arguments are swapped to give a descending order, so the costliest system comes
            // first.
            return b.SpentMilliseconds.CompareTo(a.SpentMilliseconds);
        }

        /// <summary>
        /// Passes the profiler timings to the time ruler, if it exists as a service on the game and is enabled.
        /// </summary>
        private void InformTimeRuler()
        {
            // The lookup runs every update and returns null when no ruler service is registered,
            // in which case nothing is drawn.
            SOLLETRO_TimeRuler timeRuler = (SOLLETRO_TimeRuler)Game.Services.GetService(typeof(SOLLETRO_TimeRuler));

            if (timeRuler != null && timeRuler.Enabled)
            {
                // The frame is started before any marks are set so that the bars belong to this
                // frame.
                timeRuler.StartFrame();
                double timeSpentSoFar = 0;                              /// This is where on the ruler we begin drawing the colour pillar for the next section.
                // The bars are drawn end to end in list order, which is sorted by time spent after
                // each report.
                foreach (Profiler profiler in theProfilers)
                {
                    DrawBar(timeRuler, ref timeSpentSoFar, profiler);
                }
            }
        }

        /// <summary>
        /// Helper to draw a pillar on the ruler for a specific profiler.
        /// </summary>
        private void DrawBar(SOLLETRO_TimeRuler timeRuler, ref double timeSpentSoFar, Profiler profiler)
        {
            // Each bar starts where the previous one ended, so the full row shows the total time
            // per frame.
            double xStartMillisecond = timeSpentSoFar;
            double xEndMillisecond = timeSpentSoFar + profiler.SpentMilliseconds;

            // Draw a colour pillar that goes from startTime to endTime.
            timeRuler.SetMark(0, profiler.TrimmedName, profiler.BarColor, xStartMillisecond, xEndMillisecond);
            // Advancing the shared cursor keeps the next bar from overlapping this one.
            timeSpentSoFar = xEndMillisecond;
        }

        #region STATIC VARIABLES
        /// <summary>
        /// Declared before the static profilers below because static fields initialise in text
        /// order; if this list came later it would still be null when those profilers register.
        /// </summary>
        public static List<StartupProfiler> theStartupProfilers = new List<StartupProfiler>();
        /// No initial overall budget, as there will be initial high-memory processes.
        public static StartupProfiler Chapter01_Initialize = new StartupProfiler("Chapter01.Initialize()                  ", Color.Red, 10000);
        public static StartupProfiler loadFrontEndContext = new StartupProfiler("Startup FrontEndContext                 ", Color.DarkGreen, 200);
        public static StartupProfiler loadGameplayContext = new StartupProfiler("Startup GameplayContext                 ", Color.DarkGreen, 40);
        public static StartupProfiler loadEditorContext = new StartupProfiler("Startup EditorContext                   ", Color.DarkGreen, 40);
        public static StartupProfiler loadVisualEffects = new StartupProfiler("Load Visual Effects - OPTIMIZATION HERE!", Color.Red, 1500);
        public static StartupProfiler loadMaterials = new StartupProfiler("Load GUI_Materials                      ", Color.Black, 1500);
        public static StartupProfiler loadMetaModels = new StartupProfiler("Load Meta Models                        ", Color.DarkGreen, 20);
        public static StartupProfiler loadModelInstances = new StartupProfiler("Load Model Instances                    ", Color.DarkGreen, 150);
        public static StartupProfiler loadConvexHulls = new StartupProfiler("Load Convex Hulls                       ", Color.Black, 1000);
        public static StartupProfiler loadUberModels = new StartupProfiler("Load UberModels                         ", Color.DarkGreen, 80);
        public static StartupProfiler loadLightInstances = new StartupProfiler("Load LightInstances                     ", Color.DarkGreen, 20);
        public static StartupProfiler loadEnvironmentalState = new StartupProfiler("Load EnvironmentalState                 ", Color.DarkGreen, 20);
        public static StartupProfiler loadEntities = new StartupProfiler("Load Entities                           ", Color.DarkGreen, 450);
        public static StartupProfiler loadAudio = new StartupProfiler("Load Audio                              ", Color.Black, 1000);
        public static StartupProfiler loadSettings = new StartupProfiler("Load Settings                           ", Color.DarkGreen, 40);
        public static StartupProfiler loadFonts = new StartupProfiler("Load Fonts                              ", Color.DarkGreen, 60);
        #endregion

        #region STATIC VARIABLES 2
        /// <summary>
        /// Must stay above the Profiler fields below for the same static-initialisation order
        /// reason.
        /// </summary>
        public static List<Profiler> theProfilers = new List<Profiler>();
        /// <summary>
        /// The last argument is the per-frame budget in milliseconds; here 0.1 ms is 0.6% of a
        /// frame.
        /// </summary>
        public static Profiler updateHectometerModels = new Profiler("Update Hectometer Models       ", new Color(64, 0, 0), 0.1);
        public static Profiler updateParticles = new Profiler("Update Particles               ", new Color(51, 64, 0), 0.4);
        public static Profiler drawParticles = new Profiler("Draw Particles                 ", new Color(102, 128, 0), 2);
        public static Profiler updateEntityStates = new Profiler("Update Enitity States          ", new Color(26, 128, 0), 1.5);
        public static Profiler updateEntityAI = new Profiler("Update Entity AI               ", new Color(0, 128, 51), 1.5);
        public static Profiler gameplay = new Profiler("Gameplay                       ", new Color(0, 128, 128), 0.75);
        public static Profiler drawEntities = new Profiler("Draw Entities                  ", new Color(0, 51, 128), 0.5);
        public static Profiler updateGUI = new Profiler("Update GUI                     ", new Color(13, 0, 64), 0.3);
        public static Profiler drawGUI = new Profiler("Draw GUI                       ", new Color(19, 0, 96), 0.5);
        public static Profiler drawInstanceModels = new Profiler("Draw Instanced Models          ", new Color(102, 0, 128), 0.24);
        #endregion
    }
}
