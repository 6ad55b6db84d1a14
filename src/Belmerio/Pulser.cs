using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Belmerio
{
	/// <summary>
	/// A sinusoidal pulse driver. It can be queried mid-pulse for its current state.
	/// </summary>
	public class Pulser
	{
		/// <summary>
		/// How fast the pulser will execute its pulse: in seconds.
		/// </summary>
		public float Duration;
		/// <summary>
		/// The starting amount of the pulse.
		/// </summary>
		public float BaseAmount;
		/// <summary>
		/// The distance away from the base amount.
		/// </summary>
		public float Range;
		
		/// <summary>
		/// The value of the pulser: BaseAmount + pulse.
		/// </summary>
		public float Value
		{
			// The sine term lies in [-1, 1], so Value spans BaseAmount plus or minus Range/2. For
			// example, base 1.0 and range 0.4 give 0.8 to 1.2. Before the first Update the term is
			// 0, so Value equals BaseAmount.
			get { return _sinePulse * 0.5f * Range + BaseAmount; }
			// This stores the raw sine term, not a final value, and the next Update overwrites it.
			set { _sinePulse = value; }
		}

		/// <summary>
		/// The pulse between 0.0f and 1.0f.
		/// </summary>
		private float _unitPulse;
		/// <summary>
		/// The pulse after it's been put through a sine wave function.
		/// </summary>
		private float _sinePulse;


		/// <summary>
		/// Constructs a new pulser.
		/// </summary>
		/// <param name="baseAmount">The amount for the pulser to be set at before timeElapsed is added.</param>
		/// <param name="range">The highest and lowest variation the pulser will grant. Should be a negative number.</param>
		/// <param name="duration">How many seconds the pulser should take to pulse once.</param>
		public Pulser(float baseAmount, float range, float duration)
		{
			BaseAmount = baseAmount;
			Range = range;
			Duration = duration;
		}


		/// <summary>
		/// Resets the pulser to emptiness.
		/// </summary>
		public void ResetToEmpty()
		{
			// Only the phase changes. Value keeps its old sine term until the next Update.
			_unitPulse = 0.0f;
		}

		/// <summary>
		/// Resets the pulser to halfway (which denotes emptiness).
		/// </summary>
		public void ResetToHalfway()
		{
			_unitPulse = 0.5f;
		}

		/// <summary>
		/// Resets the pulser to fullness.
		/// </summary>
		public void ResetToFull()
		{
			_unitPulse = 1.0f;
		}

		/// <summary>
		/// Updates the pulser.
		/// </summary>
		/// <param name="timeElapsed">How many seconds have elapsed since the last update.</param>
		public void Update(float timeElapsed)
		{
			ComputePulse(timeElapsed);
		}

		/// <summary>
		/// Gives the pulser a random starting positon in its pulse operation.
		/// </summary>
		public void RandomizeUnitPulse()
		{
			_unitPulse = MoreMathHelper.GetRandomUnitFloat();
		}

		/// <summary>
		/// Wraps the pulse around the sine function.
		/// </summary>
		private void ComputePulse(float timeElapsed)
		{
			// A Duration of zero makes this step infinite and the pulse NaN. For example, 0.5 s
			// elapsed with a Duration of 2 advances a quarter cycle.
			_unitPulse += timeElapsed / Duration;
			// Keeps the phase within one cycle. Sine repeats every cycle, so this does not change
			// the output.
			_unitPulse %= 1.0f;
			_sinePulse = (float)Math.Sin(_unitPulse * MathHelper.TwoPi);
		}
	}
}
