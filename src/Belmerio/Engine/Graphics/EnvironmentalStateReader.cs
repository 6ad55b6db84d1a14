/*
 * Rebuilds an EnvironmentalState from compiled content: minimum and maximum duration as floats,
 * then lighting and effects objects through their own readers.
 */
using Microsoft.Xna.Framework.Content;
using Belmerio.Core;

namespace Belmerio.Engine.Graphics
{
	/// <summary>
	/// Environmental state reader.
	/// </summary>
	public class EnvironmentalStateReader : ContentTypeReader<EnvironmentalState>
	{
		/// <summary>
		/// Read.
		/// </summary>
		/// <param name="input">Input.</param>
		/// <param name="existingInstance">Existing instance.</param>
		/// <returns>Returns.</returns>
		protected override EnvironmentalState Read(ContentReader input, EnvironmentalState existingInstance)
		{
			EnvironmentalState newInstance = new EnvironmentalState();

			// Reads must follow the order the writer used; swapping any two shifts every later
			// field.
			newInstance.MinimumDuration = input.ReadSingle();
			newInstance.MaximumDuration = input.ReadSingle();
			newInstance.Lighting = input.ReadObject<EnvironmentalLighting>();
			newInstance.Effects = input.ReadObject<EnvironmentalEffects>();

			return newInstance;
		}
	}
}
