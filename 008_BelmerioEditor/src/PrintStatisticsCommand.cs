using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Belmerio.Engine.Physics;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Editor
{
    /// <summary>
    /// Execute only closes the editor menu; the statistics path and context are not read.
    /// </summary>
    public class PrintStatisticsCommand : CommandBase
    {
        private const string STATISTICS_FILENAME_AND_PATH = @"..\..\..\..\..\Assets\Statistics\Statistics.csv";
        private EditorContext _editorContext;

        public PrintStatisticsCommand(EditorContext editorContext)
        {
            _editorContext = editorContext;
        }

        public override void Execute()
        {
            ExitEditorMenu();
        }
    }
}
