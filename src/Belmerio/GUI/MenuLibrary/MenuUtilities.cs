/*
 * Writes a string with BinaryWriter, replacing null with an empty string first.
 */
using System.IO;

namespace Belmerio.GUI.MenuLibrary
{
	static internal class MenuUtilities
	{
		public static void WriteString(BinaryWriter bw, string sz)
		{
			if (string.IsNullOrEmpty(sz))
			{
				bw.Write(string.Empty);
				return;
			}
			bw.Write(sz); 
		}	
	}	
}
