/*
 * Holds one saved score and its date text, which defaults to a padded (Empty) placeholder.
 */
using System.Xml.Serialization;


namespace Belmerio.Core
{
    public class SavedScore
    {
        public int Score;
        public string Date = "(Empty)        ";
    }
}
