/*
 * Builds a CutScene from compiled content: it reads the music type, then five name-keyed
 * dictionaries of box contents, then the ordered list of box names, and copies each name into the
 * cut scene's own list.
 */
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;

namespace Belmerio
{
	public class CutSceneReader : ContentTypeReader<CutScene>
	{
		protected override CutScene Read(ContentReader input, CutScene existingInstance)
		{
			// Values come off the stream in the order they were written, so reordering these reads
			// would misalign every read after it.
			CutScene cutScene = new CutScene();
			cutScene.MusicType = Enum<eMusicType>.Parse(input);
			cutScene.IntermissionBoxContents = input.ReadObject<Dictionary<string, IntermissionBoxContent>>();
			cutScene.DialogBoxContents = input.ReadObject<Dictionary<string, DialogBoxContent>>();
			cutScene.MenuBoxContents = input.ReadObject<Dictionary<string, MenuBoxContent>>();
			cutScene.NarrativeBoxContents = input.ReadObject<Dictionary<string, NarrativeBoxContent>>();
			cutScene.SlideBoxContents = input.ReadObject<Dictionary<string, SlideBoxContent>>();

			// Get and store the CutScene boxes in their proper order.
			List<string> boxNames = input.ReadObject<List<string>>();
			foreach (string boxName in boxNames)
			{
				cutScene._boxNames.Add(boxName);
			}
			return cutScene;
		}
	}
}
