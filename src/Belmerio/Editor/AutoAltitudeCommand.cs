/*
 * Re-saves every hectometer of the world grid by loading each one into the shared model and light
 * lists and saving it straight back. The hectometer being edited is saved first. The loop then
 * steers EditorContext's static current column and row, which the path lookup reads. The original
 * cell indices are restored at the end, and the editor menu is closed.
 */
using Belmerio.Core;
using Belmerio.Engine.Graphics;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace Belmerio.Editor
{
	public class AutoAltitudeCommand : CommandBase
	{
		private readonly World _world;
		private readonly List< WorldModel> _worldModels;
		private readonly List< LightInstance> _lights;
		private EditorContext _editorContext;

		public AutoAltitudeCommand( World world, List< WorldModel > worldModels, List< LightInstance> lights, EditorContext editorContext )
		{
			_world = world;
			_worldModels = worldModels;
			_lights = lights;
			_editorContext = editorContext;
		}

		public override void Execute()
		{
			// This save comes first so that edits to the open hectometer are written before the
			// loop reuses the same lists for every other cell.
			new SaveHectometerCommand( _editorContext.GetCurrentHectometerPathAndFilename(), _worldModels, _lights, _editorContext ).Execute();

			// Column and row are static on EditorContext and the loop overwrites them, so they are
			// kept here and put back afterwards.
			int restoreHectometerColumn = EditorContext.CurrentHectometerColumn;
			int restoreHectometerRow = EditorContext.CurrentHectometerRow;
			// Walks the whole 10 by 20 world grid, 200 load-and-save passes in all.
			for ( int hectometerColumn = 0; hectometerColumn < World.COLUMNS; hectometerColumn ++ )
			{
				EditorContext.CurrentHectometerColumn = hectometerColumn;
				for ( int hectometerRow = 0; hectometerRow < World.ROWS; hectometerRow ++ )
				{
					EditorContext.CurrentHectometerRow = hectometerRow;
					// The path is built from the static indices set just above, so this load and
					// the save after it both target the cell at (hectometerColumn, hectometerRow).
					new LoadHectometerCommand( _editorContext.GetCurrentHectometerPathAndFilename(), _worldModels, _lights, _editorContext ).Execute();
					new SaveHectometerCommand( _editorContext.GetCurrentHectometerPathAndFilename(), _worldModels, _lights, _editorContext ).Execute();
				}
			}
			EditorContext.CurrentHectometerColumn = restoreHectometerColumn;
			EditorContext.CurrentHectometerRow = restoreHectometerRow;

			ExitEditorMenu();
		}
	}
}
