/*
 * Loads NarrativeBoxContent from compiled content by reading a single string into Text of a new
 * instance, ignoring any existing instance.
 */
using Microsoft.Xna.Framework.Content;

namespace Belmerio
{
   public class NarrativeBoxReader : ContentTypeReader<NarrativeBoxContent>
   {
      protected override NarrativeBoxContent Read(ContentReader input, NarrativeBoxContent existingInstance)
      {
         NarrativeBoxContent narrativeBoxContent = new NarrativeBoxContent();
         narrativeBoxContent.Text = input.ReadString();

         return narrativeBoxContent;
      }
   }
}
