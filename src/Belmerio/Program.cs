#region

using System;
using Belmerio;
using Belmerio.Core;
using Belmerio.Core.Debugging;
using Belmerio.Engine.Audio;
using Belmerio.Engine.ForceFeedback;
using Belmerio.Engine.Graphics;
using Belmerio.Engine.Physics;
using Belmerio.Entities;
using Belmerio.GUI;
using Belmerio.GUI.HUD;
using Belmerio.GUI.WorldIcons;
using Belmerio.Gameplay;
using Belmerio.Input;
using Belmerio.RenderTree;
using Belmerio.Settings;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

#endregion

namespace Belmerio
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main( string[] args )
        {         
            // Any exception escaping the chapter, including one from its constructor or Run, lands
            // in the catch below and is shown on a second Game instead of ending the process.
            try
            {
                // Disposed only when Run returns normally: on MonoGame a Game disposed after a
                // crash takes the window system with it, and the crash screen below could not open.
                var chapter = new Chapter01();
                chapter.Run();
                // Runs only after Run returns normally; on an exception the loading thread is
                // not aborted here.
                chapter.StopAllThreads();
                chapter.Dispose();
            }
            catch (Exception exception)
            {
                // This second Game is created while the crashed chapter is left undisposed.
                using (var unhandledExceptionGame = new UnhandledExceptionReporter())
                {
                    unhandledExceptionGame.Setup();

                    // These global lookups run inside the catch; a crash before the officer exists
                    // reports the world origin as its position.
                    var gameplayStatistics = GlobalAccess.TheStatisticsManager.Gameplay;

                    // append custom crash info               
                    var currentOfficer = GlobalAccess.TheEntityManager?.DeployedTeam?.CurrentOfficer;
                    var position = null != currentOfficer ? currentOfficer.Position : Vector3.Zero;

                    // Rounds to the nearest minute, e.g. 150 seconds gives 2.5 + 0.5 = 3 minutes.
                    var timeInMins = (int)(gameplayStatistics.TimeTakenInSeconds / 60.0f + 0.5f);
                    // Adding 0.5 before the int cast rounds positive coordinates to nearest but
                    // rounds negative ones toward zero, e.g. -2.7 gives -2.
                    var posX = (int)(position.X + 0.5f);
                    var posY = (int)(position.Y + 0.5f);
                    var posZ = (int)(position.Z + 0.5f);

                    // Clears the builder so the report holds only this crash's text.
                    unhandledExceptionGame.ExceptionText.Length = 0;
                    unhandledExceptionGame.ExceptionText.Append( "(v1.0) Played for " );
                    unhandledExceptionGame.ExceptionText.Append( timeInMins );
                    unhandledExceptionGame.ExceptionText.Append( " minutes, killed " );
                    unhandledExceptionGame.ExceptionText.Append( gameplayStatistics.TotalKills);
                    unhandledExceptionGame.ExceptionText.Append(" enemies, world position (");
                    unhandledExceptionGame.ExceptionText.Append( posX );
                    unhandledExceptionGame.ExceptionText.Append( ", " );
                    unhandledExceptionGame.ExceptionText.Append( posY );
                    unhandledExceptionGame.ExceptionText.Append( ", " );
                    unhandledExceptionGame.ExceptionText.Append( posZ );
                    unhandledExceptionGame.ExceptionText.Append( ").\n" );
                    unhandledExceptionGame.ExceptionText.Append(exception.ToString());
                    // Must run after the trace is appended, since it shortens the trace's frame
                    // prefixes.
                    unhandledExceptionGame.TrimText();
 
                    unhandledExceptionGame.Run();
                }
            }
        }
    }
}
