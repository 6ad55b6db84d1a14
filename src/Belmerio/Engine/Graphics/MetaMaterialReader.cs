/*
 * Rebuilds a MetaMaterial from compiled content by reading two strings in a fixed order.
 */
using Microsoft.Xna.Framework.Content;

namespace Belmerio.Engine.Graphics
{
   public class MetaMaterialReader : ContentTypeReader<MetaMaterial>
   {
      protected override MetaMaterial Read(ContentReader input, MetaMaterial existingInstance)
      {
         // existingInstance is ignored, so every read returns a new object.
         MetaMaterial metaMaterial         = new MetaMaterial();
         // The read order must match the order the writer used: diffuse path first, then
         // multi-map.
         metaMaterial.DiffuseMapPathAndName = input.ReadString();
         metaMaterial.MultiMapPathAndName   = input.ReadString();

         return metaMaterial;
      }
   }
}
