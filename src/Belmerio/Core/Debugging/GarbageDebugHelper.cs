/*
 * Measures managed-heap changes with GC.GetTotalMemory(false) around nestable sections opened by
 * Begin or BeginCritical and closed by End or EndCritical, each tagged with a Garbage value, and
 * writes a Debug line when a section grows memory or sees it shrink. Update, meant to run once per
 * frame, treats any drop in total memory since the previous frame as a collection and keeps a
 * running mean of the seconds between collections. WriteGarbageEstimate and WriteAverageInterval
 * format those figures into a caller's StringBuilder, and they append their text even when
 * IsEnabled is false. All state is static and shared, so opens and closes must pair up, and after
 * the first BeginCritical the ordinary Begin and End do nothing for the rest of the run.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;
using System.Text;

namespace Belmerio.Core.Debugging
{
	public static class GarbageTracer
	{
		/// <summary>
		/// Master switch: when false, every measuring path returns at once and the counters stay as
		/// they were.
		/// </summary>
		public static bool IsEnabled = false;

		// Stats.
		public static long TotalMemoryAtLastCollection { get; private set; }
		/// <summary>
		/// Overwritten on every enabled Update; WriteGarbageEstimate measures growth as this minus
		/// TotalMemoryAtLastCollection.
		/// </summary>
		public static long LastTotalMemory { get; private set; }

		const int MAXIMUM_SELF_TESTS = 16;
		const int MAXIMUM_STRING_SIZE = 1024;
		/// <summary>
		/// One builder is reused for every Debug message, so no new builder is made per report; its
		/// capacity and maximum are both 1024 characters.
		/// </summary>
		static readonly StringBuilder _stringBuilder = new StringBuilder(MAXIMUM_STRING_SIZE, MAXIMUM_STRING_SIZE);

		/// <summary>
		/// The 100 percent reference for WriteGarbageEstimate: 1048576 bytes.
		/// </summary>
		const long GC_HEAP_SIZE = 1048576;

		/// <summary>
		/// Only one value exists for all nesting levels, so each nested Begin overwrites it and
		/// every End compares against the most recent Begin, not its own.
		/// </summary>
		static long _memoryAtBegin = 0;

		static int _stackDepth = 0;

		/// <summary>
		/// Cleared only when the outermost section opens; after any allocation or collection
		/// report, later allocation reports stay silent until the next outermost Begin.
		/// </summary>
		static bool _garbageFoundYetFlag = false;

		/// <summary>
		/// Milliseconds since local midnight at the last detected collection; zero means none has
		/// been seen yet.
		/// </summary>
		static long _millisecondsAtLastCollection = 0;
		static long _totalCollections = 0;

		static double _totalSecondsPassed = 0;
		static double _secondsPassedSinceLastCollection = 0f;
		static double _meanAverageGarbageCollectionTime = 0f;

		/// <summary>
		/// Latched true by BeginCritical; nothing here sets it back to false.
		/// </summary>
		static bool _onlyShowCriticalSections = false;

		/// <summary>
		/// Tag of the most recently begun section; an End reports with this tag, even if an inner
		/// section changed it.
		/// </summary>
		static Garbage _garbage;

		/// <summary>
		/// Update must be called once per frame, so that the GC size doesn't change (since it is static).
		/// </summary>
		public static void Update()
		{
			if (IsEnabled == true)
			{
				// Update runs inside its own section, so its allocations are reported under
				// GarbageTracerItself.
				Begin(Garbage.GarbageTracerItself);
				{
					// Look for decreases in the memory size, which indicates garbage collection.
					long totalMemory = GC.GetTotalMemory(false);
					// A negative difference means memory fell since the previous frame, which is
					// taken as a collection.
					long differenceBetweenLastTotalAndThisTotal = totalMemory - LastTotalMemory;
					LastTotalMemory = totalMemory;

					if (differenceBetweenLastTotalAndThisTotal < 0)
					{
						// Assigned after LastTotalMemory was updated, so this holds the total just
						// after the collection.
						TotalMemoryAtLastCollection = LastTotalMemory;

						// The first collection only records its time; intervals start with the
						// second. Example: collections at 10000 ms and 13500 ms give 3.5 seconds.
						if (_millisecondsAtLastCollection == 0)
						{
							// First time through.
							_millisecondsAtLastCollection = GetCurrentMilliseconds();
						}
						else
						{
							// Normal tracking.
							long millisecondsNow = GetCurrentMilliseconds();
							long millisecondsDifference = millisecondsNow - _millisecondsAtLastCollection;
							_millisecondsAtLastCollection = millisecondsNow;
							// Dividing by 1000d turns whole milliseconds into fractional seconds.
							_secondsPassedSinceLastCollection = millisecondsDifference / 1000d;

							_totalSecondsPassed += _secondsPassedSinceLastCollection;
							_totalCollections++;
							_meanAverageGarbageCollectionTime = _totalSecondsPassed / _totalCollections;
						}
					}
				}
				End();
			}
		}

		// The sections are nestable.
		public static void Begin(Garbage garbage)
		{
			// Once a critical section has begun, ordinary sections are skipped so only critical
			// ones are measured.
			if (IsEnabled == true && _onlyShowCriticalSections == false)
			{
				BeginInternal(garbage);
			}
		}

		public static void End()
		{
			if (IsEnabled == true && _onlyShowCriticalSections == false)
			{
				EndInternal();
			}
		}

		public static void BeginCritical(Garbage garbage)
		{
			if (IsEnabled == true)
			{
				// Set before the section opens, so every later ordinary Begin and End call is
				// ignored, including those nested inside this one.
				_onlyShowCriticalSections = true;
				BeginInternal(garbage);
			}
		}

		public static void EndCritical()
		{
			if (IsEnabled == true)
			{
				EndInternal();
			}
		}

		/// <summary>
		/// Starts and ends a section many times to prove we can detect our own memory allocations.
		/// </summary>
		public static void TestSelfForGarbageGeneration()
		{
			if (IsEnabled == true)
			{
				// Opens 16 nested sections and then closes them; only the first Begin clears the
				// report flag, so growth caused by the tracer's own bookkeeping surfaces as one
				// allocation report.
				for (int i = 0; i < MAXIMUM_SELF_TESTS; i++)
				{
					GarbageTracer.Begin(Garbage.Entities);
				}
				for (int i = 0; i < MAXIMUM_SELF_TESTS; i++)
				{
					GarbageTracer.End();
				}
			}
		}

		/// <summary>
		/// This is a test function that creates garbage and simulates bugs.
		/// </summary>
		public static void CreateGarbageToTestWith()
		{
			// Builds a two-element array that goes out of scope immediately, leaving it for the
			// collector.
			string[] dissapearingArray = new string[]
			{
				"A short string",
				"A longer string, with lots of words"
			};
		}

		public static void WriteGarbageEstimate(StringBuilder stringBuilder)
		{
			Begin(Garbage.GarbageTracerItself);
			{
				// Bytes gained since the last detected collection.
				double memoryDifference = LastTotalMemory - TotalMemoryAtLastCollection;
				// Scales that gain to a percentage of GC_HEAP_SIZE, clamped to 0 through 99.
				// Example: 524288 bytes gives 50.
				float garbagePercentage = MathHelper.Clamp((float)(memoryDifference / GC_HEAP_SIZE) * 100f, 0f, 99f);

				// Rounds the percentage to tenths for the bar: 50 gives (int)(5.0 + 0.5) = 5
				// marks, and 95 through 99 give 10.
				int tenthsDigitToShow = (int)((garbagePercentage / 10d) + 0.5);
				stringBuilder.Append("Garbage estimate: ");
				stringBuilder.AppendNumber((int)(garbagePercentage + 0.5f));
				switch (tenthsDigitToShow)
				{
					case 0:
						stringBuilder.Append("% [..........]");
						break;

					case 1:
						stringBuilder.Append("% [#.........]");
						break;

					case 2:
						stringBuilder.Append("% [##........]");
						break;

					case 3:
						stringBuilder.Append("% [###.......]");
						break;

					case 4:
						stringBuilder.Append("% [####......]");
						break;

					case 5:
						stringBuilder.Append("% [#####.....]");
						break;

					case 6:
						stringBuilder.Append("% [######....]");
						break;

					case 7:
						stringBuilder.Append("% [#######...]");
						break;

					case 8:
						stringBuilder.Append("% [########..]");
						break;

					case 9:
						stringBuilder.Append("% [#########.]");
						break;

					// Reached only for 10, that is, percentages of 95 or more after the clamp.
					default:
						stringBuilder.Append("% [##########]");
						break;
				}
			}
			End();
		}

		public static void WriteAverageInterval(StringBuilder stringBuilder)
		{
			Begin(Garbage.GarbageTracerItself);
			{
				stringBuilder.Append("    Garbage mean: ");
				// Stays zero until Update has seen at least two collections.
				stringBuilder.AppendNumber((float)_meanAverageGarbageCollectionTime);
				stringBuilder.Append(" seconds");
			}
			End();
		}

		/// <summary>
		/// Writes one line with the section tag, the bytes gained and the total, then sets the flag
		/// so the rest of this outermost stack reports no further allocations.
		/// </summary>
		private static void OnGarbageAllocation(long difference, long totalMemory)
		{
			_garbageFoundYetFlag = true;

			_stringBuilder.Length = 0;
			_stringBuilder.Append("[GC] - '");
			_stringBuilder.Append(_garbage);			
			_stringBuilder.Append("' allocated "); 
			_stringBuilder.AppendNumber(difference);
			_stringBuilder.Append(" bytes within System.GC, total = ");
			_stringBuilder.AppendNumber(totalMemory);
			_stringBuilder.Append(" bytes.");
			System.Diagnostics.Debug.WriteLine(_stringBuilder.ToString());
		}

		private static void OnGarbageCollection(long difference, long totalMemory)
		{
			// Stays silent until Update has seen at least one collection and recorded its time.
			if (_millisecondsAtLastCollection != 0)
			{
				_garbageFoundYetFlag = true;

				_stringBuilder.Length = 0;
				_stringBuilder.Append("*   [GC ");
				_stringBuilder.AppendNumber((float)_secondsPassedSinceLastCollection);
				_stringBuilder.Append("seconds (Mean Average =");
				_stringBuilder.AppendNumber((float)_meanAverageGarbageCollectionTime);
				_stringBuilder.Append(" seconds)] - DEALLOCATED ");
				_stringBuilder.AppendNumber(difference);
				_stringBuilder.Append(" bytes from System.GC, total is = ");
				_stringBuilder.AppendNumber(totalMemory);

				_stringBuilder.Append(" bytes. *********************************");
				System.Diagnostics.Debug.WriteLine(_stringBuilder.ToString());
			}
		}

		/// <summary>
		/// Milliseconds since local midnight, assembled from the hour, minute, second and
		/// millisecond fields.
		/// </summary>
		private static long GetCurrentMilliseconds()
		{
			DateTime now = DateTime.Now;
			return (now.Hour * 60 * 60 * 1000) + (now.Minute * 60 * 1000) + (now.Second * 1000) + now.Millisecond;
		}

		private static void BeginInternal(Garbage garbage)
		{
			if (IsEnabled == true)
			{
				// Holds the current garbage.
				_garbage = garbage;

				// Stats of the state before the intended function is run.
				_memoryAtBegin = GC.GetTotalMemory(false);

				// The post-increment tests the depth before raising it, so only the outermost
				// Begin, at depth 0, clears the flag.
				if (_stackDepth++ == 0)
				{
					// The first Begin() doesn't have a funciton to track garbage from, so set
					// the flag for it false so we can track from the second Begin() and on.
					_garbageFoundYetFlag = false;
				}
			}
		}

		private static void EndInternal()
		{
			if (IsEnabled == true)
			{
				_stackDepth--;

				// Stats and comparison to the previous state, giving the memory differences
				// caused by the function.
				long totalMemory = GC.GetTotalMemory(false);
				// Positive means growth since the most recent Begin; negative means memory was
				// collected during the section.
				long memoryDifference = totalMemory - _memoryAtBegin;


				// Only report garbage once per stack, to reduce data sent to the output stream
				if (_garbageFoundYetFlag == false && memoryDifference > 0)
				{
					OnGarbageAllocation(memoryDifference, totalMemory);
				}

				// Collections are reported whatever the flag says.
				if (memoryDifference < 0)
				{
					OnGarbageCollection(memoryDifference, totalMemory);
				}
			}
		}
	}

	public abstract class GarbageDebugBase
	{
		/// <summary>
		/// Created with five zeroed entries whenever any constructor runs.
		/// </summary>
		private Vector2[] presetPositions = new Vector2[5];
        
		public GarbageDebugBase()
		{
		}

		public GarbageDebugBase(int preset)
		{
		}

		public GarbageDebugBase(string classDisplayName, int preset)
		{
		}
	}
}
