/*
 * Builds a CSV map of triangle counts over the whole world grid. It loads each section in turn
 * into two scratch lists and sums the primitive counts of its models' meta models. It moves the
 * editor's current section while scanning and puts it back afterwards, then writes the grid under
 * the application's base directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.Engine.Physics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Editor
{
    /// <summary>
    /// Writes the triangle count of every saved section as a CSV grid: one line per row of
    /// sections, one value per column.
    /// </summary>
    public class GenerateHeatmapCommand : CommandBase
    {
        private const string HEATMAP_FILENAME_AND_PATH = @"Assets\Statistics\Heatmap.csv";
        private EditorContext _editorContext;

        public GenerateHeatmapCommand(EditorContext editorContext)
        {
            _editorContext = editorContext;
        }

        public override void Execute()
        {
            // These lists are reused for every section; LoadHectometerCommand clears them before
            // loading, so each sum covers one section only.
            var worldModels = new List<WorldModel>();
            var lights = new List<LightInstance>();
            var heatmap = new StringBuilder();

            // The scan changes the editor's current section, so the starting position is saved
            // here and restored after the loop.
            int restoreHectometerColumn = EditorContext.CurrentHectometerColumn;
            int restoreHectometerRow = EditorContext.CurrentHectometerRow;
            for (int hectometerRow = 0; hectometerRow < World.ROWS; hectometerRow++)
            {
                EditorContext.CurrentHectometerRow = hectometerRow;
                for (int hectometerColumn = 0; hectometerColumn < World.COLUMNS; hectometerColumn++)
                {
                    EditorContext.CurrentHectometerColumn = hectometerColumn;
                    // A section that was never saved leaves both lists empty, so its cell is 0.
                    new LoadHectometerCommand(_editorContext.GetCurrentHectometerPathAndFilename(), worldModels, lights, _editorContext).Execute();

                    int primitiveCount = 0;
                    foreach (WorldModel worldModel in worldModels)
                    {
                        primitiveCount += ModelManager.theMetaModels[(int)worldModel.type].PrimitiveCount;
                    }
                    // A comma goes before every value except the first in a row, so counts 0, 120
                    // and 45 give "0,120,45".
                    heatmap.Append(hectometerColumn == 0 ? "" : ",").Append(primitiveCount);
                }
                heatmap.AppendLine();
            }
            EditorContext.CurrentHectometerColumn = restoreHectometerColumn;
            EditorContext.CurrentHectometerRow = restoreHectometerRow;

            string pathAndFilename = Path.Combine(AppContext.BaseDirectory, HEATMAP_FILENAME_AND_PATH.Replace('\\', Path.DirectorySeparatorChar));
            // Missing folders are created first, and WriteAllText replaces any earlier heatmap.
            Directory.CreateDirectory(Path.GetDirectoryName(pathAndFilename));
            File.WriteAllText(pathAndFilename, heatmap.ToString());
        }
    }
}
