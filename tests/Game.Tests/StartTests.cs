/*
 * Checks that a fresh start goes through the intro and loading screens to the main menu without an
 * error, using flags the shared fixture records.
 */
using System.Linq;
using GameStateManagement;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        readonly GameFixture game;

        public StartTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void TheGameGoesThroughPresentsIntroAndLoadingToTheMainMenu()
        {
            // Unlike ScreenTests, this test makes the start call itself.
            game.StartToMainMenu();

            Assert.True(game.ReachedMainMenu, "the main menu is the top screen");
            Assert.True(game.SawIntro && game.SawLoading);
            Assert.False(game.SawError);
        }
    }
}
