/*
 * Times one named startup stage against a millisecond budget and records how much managed memory
 * changed across it. The constructor precomputes colored label text, including the stage's share
 * of the fixed 20-second startup target, and adds the profiler to a shared list on
 * SOLLETRO_ProfilerManager. Start and Stop wrap the base timing with memory readings taken after a
 * forced collection. Print writes one table row to the debug output.
 */
using Microsoft.Xna.Framework;
using System.Diagnostics;

namespace Belmerio.Core.Debugging
{
    public class StartupProfiler : BaseProfiler
    {
        public const double TARGET_STARTUP_TIME_IN_SECONDS = 20d;

        public long BytesThoughtAllocatedBefore { get; private set; }
        public long BytesThoughtAllocatedAfter { get; private set; }
        public long BytesThoughtToHaveAllocated { get; private set; }

        public StartupProfiler(string name, Color color, double budgetedMilliseconds)
        {
            Name = name;
            TrimmedName = name.Trim();

            _colorString = getColorString(color);

            _colouredName = "##" + _colorString + "| " + name + " ##";
            BarColor = color;

            BudgetedMilliseconds = budgetedMilliseconds;

            // Example: (8500 / (20 * 1000)) * 100 = 42.5 %
            var percentageOfOverallBudget = (BudgetedMilliseconds / (TARGET_STARTUP_TIME_IN_SECONDS * 1000)) * 100;
            // The format pads the text to five characters and keeps at least two integer digits,
            // so 42.5 becomes " 42.5" and 5 becomes "   05".
            var unescapedText = string.Format("{0,5:00.##}%", percentageOfOverallBudget);
            _percentageOfOverallBudget = "##" + _colorString + "| " + unescapedText + " ##";

            SOLLETRO_ProfilerManager.theStartupProfilers.Add(this);
        }

        public override void Start()
        {
            // Passing true forces a full collection first, so the reading reflects live objects
            // rather than uncollected garbage; this can make the call slow.
            BytesThoughtAllocatedBefore = System.GC.GetTotalMemory(true);
            base.Start();
        }

        public override void Stop()
        {
            base.Stop();
            BytesThoughtAllocatedAfter = System.GC.GetTotalMemory(true);

            // Occasionally there seem to be de-allocation rather than allocation.
            BytesThoughtToHaveAllocated = BytesThoughtAllocatedAfter - BytesThoughtAllocatedBefore;

        }

        public override void Print()
        {
            var unescapedSpentText = string.Format("{0,1:F2} seconds", SpentMilliseconds / 1000d);
            var spentText = "##" + _colorString + "| " + unescapedSpentText + " ##";
            var unescapedBudgetText = string.Format("{0,1:F2} seconds", BudgetedMilliseconds / 1000d);
            var budgetText = "##" + _colorString + "| " + unescapedBudgetText + " ##";

            // Values over 100 mean the stage overran its budget: 12000 ms spent against an 8000 ms
            // budget prints 150.0%. This is double arithmetic, so a zero budget gives infinity or
            // NaN instead of throwing.
            var percentage = (SpentMilliseconds / BudgetedMilliseconds) * 100d;
            var unescapedPercentageText = string.Format("{0,1:F1}%", percentage);
            var percentageText = "##" + _colorString + "| " + unescapedPercentageText + " ##";

            Debug.WriteLine(
                string.Format("|| {0} || {1} || {2} || **{3}** || {4} ",
                              _colouredName,
                              spentText,
                              budgetText,
                              percentageText,
                              BytesThoughtToHaveAllocated.ToFormattedAsMemory()));
        }



    }
}
