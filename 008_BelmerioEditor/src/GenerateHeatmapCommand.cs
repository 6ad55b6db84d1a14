using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.Engine.Physics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Editor
{
    /// <summary>
    /// Execute has an empty body, so running this command has no effect; the filename and context
    /// are not read.
    /// </summary>
    public class GenerateHeatmapCommand : CommandBase
    {
        private const string HEATMAP_FILENAME_AND_PATH = @"..\..\..\..\..\Assets\Statistics\Heatmap.csv";
        private EditorContext _editorContext;

        public GenerateHeatmapCommand(EditorContext editorContext)
        {
            _editorContext = editorContext;
        }

        public override void Execute()
        {
        }
    }
}
