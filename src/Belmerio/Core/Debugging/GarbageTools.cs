/*
 * Measures managed-heap growth between paired Before and After calls and draws the results with a
 * SpriteBatch. Each pair index, 0 to 2, has its own before and after readings from
 * GC.GetTotalMemory and its own running counters. After must follow Before for the same index; it
 * updates that pair's per-pass peak and running total, plus a lowest-seen baseline that all pairs
 * share. Draw shows the display name with one horizontal bar per pair, and DisplayMemoryGraph
 * draws a vertical tick scale with a bar for growth above the baseline.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Core.Debugging
{
    /// <summary>
    /// Measures the amount of memory used between two points.
    /// Put this class in your core, use Before() and After() together to
    /// measure how much memory is used in that gap.
    /// Use pairs to measure multiple things.
    /// </summary>
    public class GarbageTools
    {
        // Measuring garbage.
        public const float maxScale = 550;
        /// <summary>
        /// Bytes that map to a bar of full maxScale length; for example 1,300,000 bytes gives a bar
        /// 275 long.
        /// </summary>
        public const float maxMainValue = 2600000;
        /// <summary>
        /// Draw shows nothing unless pair 0 or 1 has a running total above this many bytes.
        /// </summary>
        const long warnByteLevel = 100;
        /// <summary>
        /// Compared with the largest single pass of pair 0 or 1 to turn the name red.
        /// </summary>
        const long warnEachLarge = 2000; // if more than 2K per frame then that's excessive.
        /// <summary>
        /// Works out to 850,000 bytes; growth above it turns DisplayMemoryGraph's bar orange.
        /// </summary>
        const long warnLevel = warnByteLevel * 8500;
        /// <summary>
        /// Works out to 100,000.
        /// </summary>
        const float stepEvery = warnLevel / 8.5f;
        const float lineThickness = 2; // for drawing of memory graph.
        /// <summary>
        /// Indexed by pair number, so only indices 0 to 2 are valid.
        /// </summary>
        long[] memBefore = new long[3];
        long[] memAfter = new long[3];
        /// <summary>
        /// Baseline shared by every pair: the After reading at the most recent drop in memory. It
        /// starts at 0.
        /// </summary>
        long memLowest;
        /// <summary>
        /// Largest single Before-to-After difference for each pair since that pair was last
        /// cleared.
        /// </summary>
        long[] memUsedEachPass = new long[3];
        /// <summary>
        /// Sum of Before-to-After differences for each pair, floored at zero.
        /// </summary>
        long[] memUsedAllPasses = new long[3];
        /// <summary>
        /// The previous After reading of each pair, used to detect that memory went down.
        /// </summary>
        long[] memPrevious = new long[3];
        long memGrowth;
        string className = "";
        Vector2 positionText;
        Vector2 positionGraph;

        /// <summary>
        /// The total memory growth from a certain base point
        /// Measured in Bytes
        /// </summary>
        /// <returns></returns>
        public float MemoryGrowth()
        {
            return (float)memGrowth;

        }

        /// <summary>
        /// Total amount of managed memory measured, in bytes.
        /// </summary>
        /// <returns></returns>
        public float TotalMemoryUsed()
        {
            // Baseline plus growth equals the latest After reading, from whichever pair reported
            // last. It is 0 before any After call.
            return (float)(memGrowth + memLowest);
        }

        /// <summary>
        /// Create
        /// </summary>
        /// <param name="classDisplayName"></param>
        /// <param name="displayPosition"></param>
        public GarbageTools(string classDisplayName, Vector2 displayPosition)
        {
            ChangeSettings(classDisplayName, displayPosition);
            // Draw recomputes this from the text position every time it draws.
            positionGraph = Vector2.One;
        }
        public void ChangeSettings(string classDisplayName, Vector2 displayPosition)
        {
            ChangeDisplayName(classDisplayName);
            ChangeDisplayPosition(displayPosition);
        }
        public void ChangeDisplayName(string classDisplayName)
        {
            className = classDisplayName;
        }
        public void ChangeDisplayPosition(Vector2 displayPosition)
        {
            positionText = displayPosition;
        }
        void CalcMemUsed(int pair)
        {
            // A negative difference, meaning memory fell within the gap, lowers the running total
            // but never the per-pass peak.
            long memDifference = memAfter[pair] - memBefore[pair];
            memUsedAllPasses[pair] += memDifference;
            if (memDifference > memUsedEachPass[pair])
            {
                memUsedEachPass[pair] = memDifference;
            }
            // Example: a total of 50 plus a pass of -200 would give -150, which is set to 0.
            if (memUsedAllPasses[pair] < 0)
            {
                memUsedAllPasses[pair] = 0;
            }
            // This runs after the totals are updated, so a drop detected here clears the values
            // just added for this pair.
            MeasureMemoryNow(pair);
        }
        void MeasureMemoryNow(int pair)
        {
            // A reading below this pair's previous reading moves the shared baseline down to it
            // and clears this pair's counters. The other pairs keep their counters.
            if (memAfter[pair] < memPrevious[pair])
            {
                memLowest = memAfter[pair];
                memUsedEachPass[pair] = 0;
                memUsedAllPasses[pair] = 0;
            }
            memPrevious[pair] = memAfter[pair];
            // Example: a baseline of 1,000,000 and an After of 1,250,000 give a growth of 250,000.
            // Until the first drop the baseline is 0, so growth equals the whole reading.
            memGrowth = memAfter[pair] - memLowest;
        }
        public void ResetCounters()
        {
            // Clears pairs 0 and 1 only; the readings, the baseline and pair 2 stay as they are.
            memUsedEachPass[0] = 0;
            memUsedAllPasses[0] = 0;
            memUsedEachPass[1] = 0;
            memUsedAllPasses[1] = 0;
        }
        public void Before(int pair)
        {
            // Passing false forces no collection, so the reading can include garbage that has not
            // been collected yet.
            memBefore[pair] = GC.GetTotalMemory(false);
        }
        public void After(int pair)
        {
            memAfter[pair] = GC.GetTotalMemory(false);
            CalcMemUsed(pair);
        }
        public void Draw(SpriteBatch spriteBatch, SpriteFont spriteFont, Texture2D imagePixel)
        {
            // Nothing is drawn, not even the name, until pair 0 or 1 has a running total above 100
            // bytes.
            if (memUsedAllPasses[0] > warnByteLevel || memUsedAllPasses[1] > warnByteLevel)
            {
                Color c = Color.Green;
                if (memUsedEachPass[0] > warnEachLarge || memUsedEachPass[1] > warnEachLarge)
                {
                    c = Color.Red;
                }
                spriteBatch.DrawString(spriteFont, className, positionText, c);
                // The bars start at the right edge of the name and sit at the text's Y plus half
                // its height minus 4.
                positionGraph.X = positionText.X + spriteFont.MeasureString(className).X;
                positionGraph.Y = positionText.Y + (spriteFont.MeasureString(className).Y * 0.5f) - lineThickness - 2f;
                c = Color.Orange;
                // Scaling the pixel texture by (length, thickness) makes the bar. For example,
                // 520,000 bytes gives 0.2 of 550, which is 110.
                float lineLength = (memUsedAllPasses[0] / maxMainValue) * maxScale;
                spriteBatch.Draw(imagePixel, positionGraph, null, c, 0, Vector2.Zero, new Vector2(lineLength, lineThickness), SpriteEffects.None, 0.0f);
                // Each following bar sits 3 lower: its thickness plus a gap of 1.
                positionGraph.Y += lineThickness + 1f;
                c = Color.Violet;
                lineLength = (memUsedAllPasses[1] / maxMainValue) * maxScale;
                spriteBatch.Draw(imagePixel, positionGraph, null, c, 0, Vector2.Zero, new Vector2(lineLength, lineThickness), SpriteEffects.None, 0.0f);
                positionGraph.Y += lineThickness + 1f;
                c = Color.Purple;
                lineLength = (memUsedAllPasses[2] / maxMainValue) * maxScale;
                spriteBatch.Draw(imagePixel, positionGraph, null, c, 0, Vector2.Zero, new Vector2(lineLength, lineThickness), SpriteEffects.None, 0.0f);
            }
        }
        public void DisplayMemoryGraph(SpriteBatch spriteBatch, Vector2 graphStart, Texture2D imagePixel)
        {
            // The ticks run upward from graphStart.Y. Each is 14 long and 1 thick and starts 6 to
            // the left of graphStart.X.
            float tickSpacing = 21.153847f;
            float tickCount = 27;
            Vector2 pos = new Vector2((graphStart.X - 6), graphStart.Y);
            Color c = Color.White;
            float lineLength = 14;
            float thickness = 1.0f;
            int tickIndex = 0;
            while (tickIndex < (int)tickCount)
            {
                spriteBatch.Draw(imagePixel, pos, null, c, 0, Vector2.Zero, new Vector2(lineLength, thickness), SpriteEffects.None, 0f);
                pos.Y -= tickSpacing;
                tickIndex++;
            }
            // Uses the same bytes-to-length scale as Draw.
            lineLength = (MemoryGrowth()) / maxMainValue * maxScale;
            c = Color.Green;
            // The bar is green up to 850,000 bytes of growth and orange above that. It turns red,
            // with its length capped at 605, only when it is also longer than 605.
            if (memGrowth > warnLevel)
            {
                c = Color.Orange;
                if (lineLength > 605)
                {
                    c = Color.Red;
                    lineLength = 605;
                }
            }
            thickness = 6;
            // With screen Y pointing down, a -90 degree rotation turns the bar's length axis from
            // rightward to upward, so the bar rises alongside the ticks.
            float lineAngle = MathHelper.ToRadians(-90);
            spriteBatch.Draw(imagePixel, graphStart, null, c, lineAngle, Vector2.Zero, new Vector2(lineLength, thickness), SpriteEffects.None, 0f);
        }
        void DrawSprite(SpriteBatch spriteBatch, Vector2 graphStart, Texture2D imagePixel, float lineLength, float lineThickness, float angle, Color colour)
        {
            // The same draw call as the bars above, with the angle and colour passed in.
            spriteBatch.Draw(imagePixel, graphStart, null, colour, angle, Vector2.Zero, new Vector2(lineLength, lineThickness), SpriteEffects.None, 0f);
        }
    }
}
