/*
 * Writes strings to a BinaryWriter, replacing null with an empty string so BinaryWriter.Write
 * never receives null.
 */
namespace MenuPipeline
{
    public static class MenuUtilities
    {
        public static void WriteString(System.IO.BinaryWriter bw, string sz)
        {
            if (sz == null || sz == string.Empty)
            {
                bw.Write(string.Empty);
            }
            else
            {
                bw.Write(sz);
            }
        }
    }
}
