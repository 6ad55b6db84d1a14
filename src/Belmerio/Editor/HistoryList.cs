/*
 * Keeps the last 128 commands in the order they ran. Execute makes room, records the command, and
 * then runs it.
 */
using System.Collections.Generic;
using Belmerio.Editor;
using Belmerio.Engine.Graphics;

namespace Belmerio.Editor
{
    public class HistoryList
    {
        private const int COMMAND_CAPACITY = 128;

        private readonly List< CommandBase > _commands = new List< CommandBase >( COMMAND_CAPACITY );

        public void Execute( CommandBase command )
        {
            EnsureAvailableSpace();
            _commands.Add( command );
            command.Execute();
        }
        public void Draw( GUI_SpriteSheetBatch guiSpriteBatch )
        {
        }
        private void EnsureAvailableSpace()
        {
            // This trims the list to 127 entries so that after the Add there are at most 128. When
            // the list is full, exactly one of the oldest commands is dropped.
            while ( _commands.Count > COMMAND_CAPACITY - 1 )
            {
                _commands.RemoveAt( 0 );
            }
        }
    }
}
