using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Belmerio;
using Belmerio.Core;

namespace Belmerio.Engine.Graphics
{
	/// <summary>
	/// MetaModel reader.
	/// </summary>
	public class MetaModelReader : ContentTypeReader<MetaModel>
	{
		/// <summary>
		/// Read.
		/// </summary>
		/// <param name="input">Input.</param>
		/// <param name="existingInstance">Existing instance.</param>
		/// <returns>The read.</returns>
		protected override MetaModel Read(ContentReader input, MetaModel existingInstance)
		{
			// The fields are read in the order they were written, and the initializer evaluates
			// them top to bottom, so this order must match the writer exactly.
			MetaModel newInstance = new MetaModel
			{
				Root = Enum<eModelRootCategory>.Parse(input),
				Sub = Enum<eModelSubcategory>.Parse(input),

				File = input.ReadString(),

				PositionRange = input.ReadVector3(),
				RotationRange = input.ReadVector3(),
				YawIncrement = input.ReadInt32(),

				AutoAltitude = input.ReadBoolean(),
				TextureVariance = input.ReadBoolean(),

				Collision = Enum<eCollisionType>.Parse(input),

				PasteWiggles = input.ReadBoolean(),
				Material = input.ReadString(),

				Width = input.ReadSingle(),
				Height = input.ReadSingle(),
				Length = input.ReadSingle(),
				Origin = input.ReadVector3()
			};

			// Getting the material id by its name is frequently
			// required and takes a string comparison each time.
			// Calling this once should speed up things a bit.
			newInstance.MaterialId = MaterialHelper.GetID(newInstance.Material);
			return newInstance;
		}
	}
}
