using System;
using System.Linq;
using Microsoft.Xna.Framework;
using System.Diagnostics;

namespace Belmerio.Core.Debugging
{
    /// <summary>
    /// Profiler that measures and prints timings from procedures.
    /// </summary>
    public class Profiler : BaseProfiler
    {
        /// <summary>
        /// About 16.67 ms per frame; every percentage in the reports is relative to this value.
        /// </summary>
        public const double TARGET_FRAME_TIME = 1000.0 / 60.0;                      /// 60fps is our target.

        #region CONSTRUCTOR
        public Profiler(string name, Color color, double budgetedMilliseconds)
        {
            Name = name;               
            // The trimmed name labels the time ruler bar; the padded name keeps the console table
            // columns aligned.
            TrimmedName = name.Trim();                                              /// A version of the name string without the whitespace characters.
            _colorString = getColorString(color);
            // The "##RRGGBB| text ##" form is the colour markup that the console table format
            // expects.
            _colouredName = "##" + _colorString + "| " + name + " ##";

            BarColor = color;
            BudgetedMilliseconds = budgetedMilliseconds;

            // Example: a 2 ms budget is 2 / 16.67, which is 12% of a frame.
            double percentage = (BudgetedMilliseconds / TARGET_FRAME_TIME) * 100;
            string percentageString = string.Format("{0,1:0.##}%", percentage);     
            _percentageOfOverallBudget = "##" + _colorString + "|" + percentageString + "##";

            // Registering here means every Profiler created appears in the report and on the time
            // ruler; nothing removes it.
            SOLLETRO_ProfilerManager.theProfilers.Add(this);
        }
        #endregion

        #region CONTROLS
        /// <summary>
        /// Resolves the millisecond timings of this instance, for a number of calls per frame.
        /// </summary>
        /// <param name="totalCalls">How many times this profiler is called per frame.</param>
        public void Resolve(int totalCalls)
        {
            // The total call count must be positive; with zero calls the division yields infinity
            // or NaN.
            double averageTime = _elapsedTime / totalCalls;
            SpentMilliseconds = averageTime * 1000;
        }

        /// <summary>
        /// Prints results to the debug console, in uberdebug-ready format.
        /// </summary>
        public override void Print()
        {
            string spentTimeString = string.Format("{0,1:0.00} ms", SpentMilliseconds);
            string spentTimeStringWithColour = "##" + _colorString + "| " + spentTimeString + " ##";
            string budgetedTimeString = string.Format("{0,1:0.00} ms", BudgetedMilliseconds);
            string budgetedTimeStringWithColour = "##" + _colorString + "|" + budgetedTimeString + "##";

            // Example: 4 ms spent per frame prints as 24% of the 60 fps frame.
            double percentage = (SpentMilliseconds / TARGET_FRAME_TIME) * 100;
            string percentageString = string.Format("{0,1:0.##}%", percentage);     
            string percentageColouredString = "##" + _colorString + "|" + percentageString + "##";

            Debug.WriteLine("|| " + _colouredName + " || " + spentTimeStringWithColour
                + " (" + percentageColouredString + ")" 
                + " || " + budgetedTimeStringWithColour + " (" + _percentageOfOverallBudget + ") ||");

            // Clearing the total here starts the next reporting interval fresh; Resolve must run
            // before Print or the average uses stale data.
            _elapsedTime = 0;                                                           /// Reset the time so that averages can take place.
        }
        #endregion
    }
}
