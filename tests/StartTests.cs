using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xunit;
using Xunit.Abstractions;

// Several tests create a MonoGame Game, and only one may exist at a time. The whole program runs last,
// since it leaves the game's global state and event listeners behind.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("Belmerio.Tests.StartTestsLast", "Tests")]

namespace Belmerio.Tests
{
    /// <summary>
    /// The Games the other tests create are kept alive: on MonoGame a Game cannot run once another has
    /// been disposed or finalized.
    /// </summary>
    static class KeptGames
    {
        static readonly List<Microsoft.Xna.Framework.Game> Games = new List<Microsoft.Xna.Framework.Game>();

        public static Microsoft.Xna.Framework.Game New()
        {
            var game = new Microsoft.Xna.Framework.Game();
            Games.Add(game);
            return game;
        }
    }

    public class StartTestsLast : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(collection => collection.DisplayName.Contains(nameof(StartTests)));
        }
    }

    public class StartTests
    {
        [Fact]
        public void ChapterLoadsTheWorldAndStartsTheFrontEnd()
        {
            var frontEndStarted = false;
            using (var chapter = new Chapter01())
            {
                CinematicEventsHandler onCinematicEvent = (sender, e) =>
                {
                    if (e.EventType == eCinematicEventType.StartFrontEnd)
                    {
                        frontEndStarted = true;
                        chapter.Exit();
                    }
                };
                CinematicEvents.Handlers += onCinematicEvent;
                using (new Timer(state => chapter.Exit(), null, 240000, Timeout.Infinite))
                {
                    chapter.Run();
                }
                chapter.StopAllThreads();
                CinematicEvents.Handlers -= onCinematicEvent;
            }

            Assert.True(frontEndStarted);
            Assert.Equal(200, World.LoadedHectometers);
            Assert.Equal(200, World.HectometersWithCollision);
        }
    }
}
