using Xunit;

// Several tests create a MonoGame Game, and only one may exist at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Belmerio.Tests
{
    public class StartTests
    {
        [Fact]
        public void ProgramTypeIsBuilt()
        {
            Assert.NotNull(typeof(Belmerio.Core.GlobalAccess));
        }
    }
}
