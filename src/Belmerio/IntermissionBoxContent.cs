/*
 * Narrative box content with an added intermission type.
 */
namespace Belmerio
{
	public class IntermissionBoxContent : NarrativeBoxContent
	{
		#region Public Properties

		public eIntermissionType Type { get; set; }

		#endregion
	}
}
