using System;
using Microsoft.Xna.Framework;
using System.Diagnostics;

namespace Belmerio.Core.Debugging
{
    /// <summary>
    /// Base class for a profiler.
    /// </summary>
    public abstract class BaseProfiler
    {
        #region FIELDS
        /// <summary>
        /// Set up once by the subclass constructor so that Print does not rebuild the colour text
        /// on every call.
        /// </summary>
        protected string _colorString;                                          /// String containing the formatted bar colour.
        protected string _colouredName;                                         /// String containing the name formatted with the bar colour.
        protected string _percentageOfOverallBudget;                            /// String containing the formatted colour for the maximum percentage of the frame the profiler should use.
        /// <summary>
        /// Started as soon as the profiler is created; Start resets it so that each measurement
        /// begins from zero.
        /// </summary>
        protected Stopwatch _stopwatch = Stopwatch.StartNew();                  /// Stopwatch for measuring time spent.
        /// <summary>
        /// Accumulates across several Start/Stop pairs until a subclass resets it, so it holds a
        /// total rather than one sample.
        /// </summary>
        protected double _elapsedTime;                                          /// Time spent measuring (in seconds).
        #endregion

        #region PROPERTIES
        public double BudgetedMilliseconds { get; protected set; }              /// Budgeted number of milliseconds to be spent per frame.
        public double SpentMilliseconds { get; protected set; }                 /// Milliseconds spent per frame.
        public Color BarColor { get; protected set; }                           /// Colour to represent this system with.
        public string Name { get; protected set; }                              /// The name of the profiler, which may include whitespace tokens (" ").
        public string TrimmedName { get; protected set; }                       /// The name of the profiler without the whitespace tokens.
        #endregion

        #region CONTROLS
        /// <summary>
        /// Abstract method to print the results of the manager once the specified interval has been reached.
        /// </summary>
        public abstract void Print();

        /// <summary>
        /// Starts measuring time.
        /// </summary>
        public virtual void Start()
        {
            // Reset before Start so the elapsed time covers only this measurement.
            _stopwatch.Reset();
            _stopwatch.Start();
        }

        /// <summary>
        /// Stops measuring time and records the time elapsed on that occasion.
        /// </summary>
        public virtual void Stop()
        {
            // Adds to the running total; calling it twice without an intervening Start counts the
            // same span twice.
            _elapsedTime += _stopwatch.Elapsed.TotalSeconds;
        }
        #endregion

        #region HELPERS
        /// <summary>
        /// Gets a hexadecimal string of form RRGGBB (where RR is red, GG is green and BB is blue) for the color.
        /// </summary>
        /// <param name="color">Color to get the hexedemical string for.</param>
        /// <returns>Example return value: 0000FF</returns>
        protected string getColorString(Color color)
        {
            // "X2" gives two uppercase hex digits per channel, so red 255, green 0 and blue 128
            // become FF0080.
            return string.Format("{0}{1}{2}",
                                 color.R.ToString("X2"),    // Convert the number passed to base16 and pad with zeros
                                 color.G.ToString("X2"),
                                 color.B.ToString("X2"));
        }
        #endregion
    }
}
