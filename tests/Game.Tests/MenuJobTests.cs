/*
 * Drives the main menu through the shared game fixture by simulated pad presses, and after each
 * press checks which screen ends up on top. Every test starts from the main menu, so entries are
 * chosen by the index constants below. Most jobs are checked both ways: the screen opens, and B
 * comes back. The tests expect the simulated trial; the codebox test turns it off and restores it
 * in a finally block, so later tests in the same xunit collection still run under the trial.
 */
using System.Linq;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Tutorials.Source;
using TutorialstateManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The main menu's jobs, chosen with the pad as a player would.</summary>
    [Collection("Game")]
    public class MenuJobTests
    {
        // The main menu's entries when there is no autosave to resume.
        const int New = 0, Load = 1, Credits = 2, Samples = 3, Controls = 4, Tutorials = 5, Codebox = 6, OtherGames = 7, Exit = 8;

        readonly GameFixture game;

        /// <summary>
        /// xunit builds a new instance for each test, so each test first returns to the main menu
        /// before its own presses.
        /// </summary>
        public MenuJobTests(GameFixture game)
        {
            this.game = game;
            game.MainMenu();
        }

        [Fact]
        public void TheFirstSamplesOpenInTheEditorAndTheLastTwoAreRefusedInTheTrial()
        {
            game.Choose(Samples);
            Assert.True(game.WaitFor<SamplesSelectionScreen>());
            // Three steps right, with a second of running between presses, reach a sample the
            // trial refuses, so A leaves the selection screen on top.
            for (int i = 0; i < 3; i++)
            {
                game.Press(GameFixture.DPadRight);
                game.RunFor(1);
            }
            game.Press(GameFixture.A);
            game.RunFor(0.5);
            Assert.IsType<SamplesSelectionScreen>(game.TopScreen);

            // Three steps left return to the first sample, which opens the editor; objects in the
            // world show the sample was actually loaded.
            for (int i = 0; i < 3; i++)
            {
                game.Press(GameFixture.DPadLeft);
                game.RunFor(1);
            }
            game.Press(GameFixture.A);
            Assert.True(game.WaitFor<EditorScreen>());
            Assert.True(game.RunUntil(() => g_Game.GET.WorldObjects.Count > 0, 5), "sample 1 fills the world");
        }

        [Fact]
        public void TheTutorialsShowTheirVideosAndBackReturnsToTheMenu()
        {
            game.Choose(Tutorials);
            Assert.True(game.WaitFor<TutorialsScreen>());
            game.RunFor(1);
            game.Press(GameFixture.B);
            Assert.True(game.WaitFor<MainMenuScreen>());
        }

        [Fact]
        public void CreditsControlsAndOtherGamesOpenAndGoBack()
        {
            game.Choose(Credits);
            Assert.True(game.WaitFor<CreditsMenuScreen>());
            game.Press(GameFixture.B);
            Assert.True(game.WaitFor<MainMenuScreen>());

            game.Choose(Controls);
            Assert.True(game.WaitFor<ControllerLayoutScreen>());
            game.Press(GameFixture.B);
            Assert.True(game.WaitFor<MainMenuScreen>());

            game.Choose(OtherGames);
            Assert.True(game.WaitFor<OtherGames>());
            game.Press(GameFixture.B);
            Assert.True(game.WaitFor<MainMenuScreen>());
        }

        [Fact]
        public void ExitAsksFirstAndInTheTrialOffersTheFullGame()
        {
            // Y on the menu goes to the marketplace, which says so.
            System.IO.TextWriter console = System.Console.Out;
            // Console output is captured only around the Y press, and the previous writer is put
            // back at once so later output still reaches it.
            System.IO.StringWriter said = new System.IO.StringWriter();
            System.Console.SetOut(said);
            game.Press(GameFixture.Y);
            System.Console.SetOut(console);
            Assert.Contains("Marketplace", said.ToString());

            game.Choose(Exit);
            // Exit shows a confirmation box first; B declines it and the menu comes back.
            Assert.True(game.WaitFor<MessageBoxScreen>(5));
            game.Press(GameFixture.B);
            Assert.True(game.RunUntil(() => game.TopScreen is MainMenuScreen, 5));

            // The cursor is still on Exit, so A asks again, and A on the box accepts; in the trial
            // this leads to the buy screen rather than quitting.
            game.Press(GameFixture.A);
            Assert.True(game.WaitFor<MessageBoxScreen>(5));
            game.Press(GameFixture.A);
            // The buy screen draws at once and never transitions.
            Assert.True(game.RunUntil(() => game.TopScreen is BuyMeScreen, 10));
            game.Press(GameFixture.B);
            Assert.True(game.WaitFor<MainMenuScreen>());
        }

        [Fact]
        public void TheCodeboxIsForTheFullGameAndOffersItsCodesAndHelp()
        {
            // Without the full game the codebox entry does nothing, so the menu stays on top.
            game.Choose(Codebox);
            game.RunFor(1);
            Assert.IsType<MainMenuScreen>(game.TopScreen);

            // Only this test turns the trial off; the finally block puts it back even when an
            // assertion throws.
            Guide.SimulateTrialMode = false;
            try
            {
                game.Press(GameFixture.A);
                Assert.True(game.WaitFor<MagicBoxScreen>());
                // Previously entered codes, this game's codes and the help each go back to the box.
                foreach (System.Type shown in new[] { typeof(PrevioslyEnteredCodes), typeof(GamesCodes), typeof(HelpScreen) })
                {
                    // Each pass moves one entry further down before pressing A, so the array must
                    // follow the box's entries in order from the top.
                    game.Press(GameFixture.DPadDown);
                    game.Press(GameFixture.A);
                    Assert.True(game.RunUntil(() => shown.IsInstanceOfType(game.TopScreen), 5));
                    game.Press(GameFixture.B);
                    Assert.True(game.WaitFor<MagicBoxScreen>());
                }

                // A code typed on the radial keyboard is checked, and refused.
                for (int i = 0; i < 3; i++)
                    game.Press(GameFixture.DPadUp);
                game.Press(GameFixture.A);
                Assert.True(game.WaitFor<EnterCode>());
                game.RunFor(1);
                // One stick axis is held at its minimum so the radial keyboard stays on one key
                // while sixteen A presses type; A with the stick released then brings up the
                // message box.
                game.Stick(0, short.MinValue);
                for (int i = 0; i < 16; i++)
                    game.Press(GameFixture.A);
                game.Stick(0, 0);
                game.Press(GameFixture.A);
                Assert.True(game.RunUntil(() => game.TopScreen is MessageBoxScreen, 5));
                // The typed code is refused, so nothing is stored as entered.
                Assert.Empty(CodesManager.g_CodesManager.GET.EnteredCodes);
                game.Press(GameFixture.B);
                game.RunFor(1);
                game.Press(GameFixture.B);
                // Backing out can end on any of three screens, so any one of them is accepted.
                Assert.True(game.RunUntil(() => game.TopScreen is MainMenuScreen || game.TopScreen is MagicBoxScreen || game.TopScreen is LoadingScreen, 10));
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        /// <summary>
        /// Its update throws on the first frame, which sets off the game's error handling.
        /// </summary>
        class FailingScreen : GameScreen
        {
            public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
            {
                throw new System.InvalidOperationException("broken");
            }
        }

        [Fact]
        public void AnErrorShowsTheRecoveryScreenWhichGoesBackToTheMenu()
        {
            ScreenManager.GET.AddScreen(new FailingScreen());
            // The error screen is looked for anywhere in the stack, not only on top, because it
            // hands back to the menu by itself.
            Assert.True(game.RunUntil(() => ScreenManager.GET.screens.OfType<ErrorScreen>().Any(), 5));
            Assert.True(game.WaitFor<MainMenuScreen>());
        }
    }
}
