using Belmerio.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Belmerio.Core
{
    /// <summary>
	/// Used for instantiating <see cref="Belmerio.Core.Flash"/>(s).
	/// </summary>
	public struct FlashSettings
	{
		public float minimumRadius;
        
		public float radiusRange;

		public Vector4 minimumColorAndPower;

		public Vector4 colorAndPowerRange;

		public float lifetime;
		
		/// <summary>
		/// Reads the values of a FlashSettings.
		/// </summary>
		public void Read(ContentReader input)
		{
			// The fields are read in the order they were written: radius, radius range, color and
			// power, color and power range, lifetime. Reordering these reads shifts every later
			// value.
			minimumRadius = input.ReadSingle();
			
			radiusRange = input.ReadSingle();
			
			minimumColorAndPower = input.ReadVector4();
			
			colorAndPowerRange = input.ReadVector4();
			
			lifetime = input.ReadSingle();
		} //end Read.
	}
}
