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
            bool sawIntro = false, sawLoading = false, sawError = false;
            bool reached = game.RunUntil(() =>
            {
                sawIntro |= game.TopScreen is IntroScreen;
                sawLoading |= game.TopScreen is LoadingScreen;
                sawError |= ScreenManager.GET.screens.OfType<ErrorScreen>().Any();
                return game.TopScreen is MainMenuScreen && game.TopScreen.ScreenState == ScreenState.Active;
            }, 60);

            Assert.True(reached, "the main menu is the top screen");
            Assert.True(sawIntro && sawLoading);
            Assert.False(sawError);
        }
    }
}
