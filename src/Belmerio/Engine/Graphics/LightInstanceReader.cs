using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Belmerio.Core;

namespace Belmerio.Engine.Graphics
{
	/// <summary>
	/// Light reader.
	/// </summary>
	public class LightInstanceReader : ContentTypeReader<LightInstance>
	{
		/// <summary>
		/// Read.
		/// </summary>
		/// <param name="input">Input.</param>
		/// <param name="existingInstance">Existing instance.</param>
		/// <returns>Returns.</returns>
		protected override LightInstance Read(ContentReader input, LightInstance existingInstance)
		{
			// The arguments are read left to right in the order they were written: two Vector4
			// values and then one Vector2.
			LightInstance newInstance = new LightInstance
			(
				input.ReadVector4(),
				input.ReadVector4(),
				input.ReadVector2()
			);
			
			return newInstance;
		}
	}
}
