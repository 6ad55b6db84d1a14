/*
 * Dumps statistics to a two-column CSV under the application's base directory. It writes a header,
 * the editor's current section and primitive count, then every public instance field of the
 * statistics manager, read by reflection. WriteFields and WriteValue call each other, so nested
 * objects and dictionaries are flattened into dotted names. The editor menu is closed once the
 * file is written.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.Engine.Physics;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Editor
{
    /// <summary>
    /// Writes the editor's section and triangle count, then every number the statistics manager
    /// holds, as "Statistic,Value" lines; then closes the editor menu.
    /// </summary>
    public class PrintStatisticsCommand : CommandBase
    {
        private const string STATISTICS_FILENAME_AND_PATH = @"Assets\Statistics\Statistics.csv";
        private EditorContext _editorContext;

        public PrintStatisticsCommand(EditorContext editorContext)
        {
            _editorContext = editorContext;
        }

        public override void Execute()
        {
            // Backslashes become the platform separator, and missing folders are created;
            // StreamWriter replaces any earlier file.
            string pathAndFilename = Path.Combine(AppContext.BaseDirectory, STATISTICS_FILENAME_AND_PATH.Replace('\\', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(Path.GetDirectoryName(pathAndFilename));
            using (var writer = new StreamWriter(pathAndFilename))
            {
                writer.WriteLine("Statistic,Value");
                WriteValue(writer, "Editor.HectometerColumn", EditorContext.CurrentHectometerColumn);
                WriteValue(writer, "Editor.HectometerRow", EditorContext.CurrentHectometerRow);
                WriteValue(writer, "Editor.PrimitiveCount", EditorContext.PrimitiveCount);
                WriteFields(writer, "", GlobalAccess.TheStatisticsManager);
            }

            // The using block has already flushed and closed the file by this point.
            ExitEditorMenu();
        }

        private static void WriteFields(StreamWriter writer, string prefix, object statistics)
        {
            // Only public instance fields are read, so properties and static members never appear
            // in the output.
            foreach (FieldInfo field in statistics.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                WriteValue(writer, prefix + field.Name, field.GetValue(statistics));
            }
        }

        /// <summary>
        /// Numbers and enums are written as they are; dictionaries by key, and groups field by field.
        /// </summary>
        private static void WriteValue(StreamWriter writer, string name, object value)
        {
            if (value is IDictionary dictionary)
            {
                // Each entry is written under name.key, so a field Counts holding key A with value
                // 3 gives the line "Counts.A,3".
                foreach (DictionaryEntry entry in dictionary)
                {
                    WriteValue(writer, name + "." + entry.Key, entry.Value);
                }
            }
            else if (value is ValueType)
            {
                // The invariant culture keeps '.' as the decimal mark, so 1.5 is never written as
                // "1,5", which would split the CSV column.
                writer.WriteLine(name + "," + Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else if (value != null)
            {
                // Any other object is expanded field by field under "name."; a null value writes
                // no line.
                WriteFields(writer, name + ".", value);
            }
        }
    }
}
