/*
 * Holds a save entry's name and a flag that both constructors set true.
 */
namespace Belmerio.Core
{
	public class SearchableSaveData
	{
		public string Name;
		public bool Full;

		public SearchableSaveData()
		{
			Name = "Unknown";
			Full = true;
		}

		public SearchableSaveData(string name)
		{
			Name = name;
			Full = true;
		}
	}
}
