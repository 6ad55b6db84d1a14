/*
 * Describes a cut scene: a music choice, string-keyed dictionaries for each kind of box content,
 * and a list of box names. Every property is an auto-property, so each collection is null until
 * assigned.
 */
#region Using Statements

using System.Collections.Generic;

#endregion

namespace Belmerio
{
	public class CutSceneContent
	{
		#region Pubilc Properties

		public eMusicType MusicType { get; set; }

		public Dictionary<string, IntermissionBoxContent> IntermissionBoxContents { get; set; }

		public Dictionary<string, DialogBoxContent> DialogBoxContents { get; set; }

		public Dictionary<string, MenuBoxContent> MenuBoxContents { get; set; }

		public Dictionary<string, NarrativeBoxContent> NarrativeBoxContents { get; set; }

		public Dictionary<string, SlideBoxContent> SlideBoxContents { get; set; }

		public List<string> BoxNames { get; set; }

		#endregion
	}
}
