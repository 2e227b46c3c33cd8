/*
 * Tests the screen stack and menus through one shared running game: each test starts from the main
 * menu, pushes screens onto ScreenManager.GET, advances frames with the fixture and checks screen
 * states. Tests that leave screens behind remove them, so later tests see the same stack. The
 * editor test enters the editor and drives the creation window's entries directly.
 */
using System.Collections.Generic;
using System.Reflection;
using CastleCrushers.Source;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The xUnit collection shares one GameFixture across these tests, and tests in one collection
    /// do not run in parallel.
    /// </summary>
    [Collection("Game")]
    public class ScreenTests
    {
        readonly GameFixture game;

        public ScreenTests(GameFixture game)
        {
            this.game = game;
            // Every test starts from the main menu, whatever earlier tests left running.
            game.StartToMainMenu();
        }

        [Fact]
        public void AScreenTransitionsOnAndExitScreenRemovesItAfterItsOffTime()
        {
            MessageBoxScreen box = new MessageBoxScreen("Hello");
            ScreenManager.GET.AddScreen(box, PlayerIndex.Two);
            Assert.Equal(PlayerIndex.Two, box.ControllingPlayer);
            Assert.True(game.RunUntil(() => box.ScreenState == ScreenState.Active, 5));
            // 255 is the alpha a screen has once its transition on is complete.
            Assert.Equal(255, box.TransitionAlpha);

            box.ExitScreen();
            Assert.True(box.IsExiting);
            // One frame after ExitScreen the box is still listed, because it must first transition
            // off.
            game.Frame();
            Assert.Contains(box, ScreenManager.GET.screens);
            Assert.True(game.RunUntil(() => !ScreenManager.GET.screens.Contains(box), 5));
        }

        [Fact]
        public void AScreenWithNoOffTimeLeavesAtOnceAndTheOneArgumentAddGivesTheGamesPlayer()
        {
            CreditsMenuScreen credits = new CreditsMenuScreen();
            ScreenManager.GET.AddScreen(credits);
            // Without a player argument, AddScreen gives the screen the game's controlling player
            // from g_Constants.
            Assert.Equal(g_Constants.GET.ControllingPlayer, credits.ControllingPlayer);
            LoadingScreen loading = new LoadingScreen(new CreditsMenuScreen(), ContentType.None);
            ScreenManager.GET.AddScreen(loading);
            // The first screen is removed by hand so it does not stay on the shared stack.
            ScreenManager.GET.RemoveScreen(credits);

            loading.ExitScreen();
            // The check runs with no frame in between, so a screen with no off time is removed
            // inside ExitScreen itself.
            Assert.DoesNotContain(loading, ScreenManager.GET.screens);
        }

        [Fact]
        public void APopupLeavesTheMenuBelowDrawnButWithoutInput()
        {
            CreditsMenuScreen credits = new CreditsMenuScreen();
            ScreenManager.GET.AddScreen(credits);
            game.RunUntil(() => credits.ScreenState == ScreenState.Active, 5);
            MessageBoxScreen box = new MessageBoxScreen("Really?");
            ScreenManager.GET.AddScreen(box);
            game.RunUntil(() => box.ScreenState == ScreenState.Active, 5);

            Assert.Equal(ScreenState.Active, credits.ScreenState);
            // The covered menu keeps the Active state and is still drawn, but IsActive is false,
            // so it gets no input.
            Assert.False(credits.IsActive);
            Assert.True(box.IsActive);

            ScreenManager.GET.RemoveScreen(box);
            ScreenManager.GET.RemoveScreen(credits);
        }

        class Menu : MenuScreen
        {
            /// <summary>
            /// Names of the entries whose Selected event fired, in the order they fired.
            /// </summary>
            public readonly List<string> Chosen = new List<string>();

            public Menu() : base("Menu")
            {
                foreach (string name in new[] { "First", "Second", "Third" })
                {
                    MenuEntry entry = new MenuEntry(name);
                    // C# foreach gives each pass a fresh name variable, so each handler records
                    // its own entry's label.
                    entry.Selected += delegate { Chosen.Add(name); };
                    MenuEntries.Add(entry);
                }
            }
        }

        /// <summary>
        /// Only slot 0 is filled, and the previous states stay at their defaults, so any key or
        /// button set here counts as a fresh press.
        /// </summary>
        static InputState Input(KeyboardState keys, GamePadState pad)
        {
            InputState input = new InputState();
            input.CurrentKeyboardStates[0] = keys;
            input.CurrentGamePadStates[0] = pad;
            return input;
        }

        static GamePadState Pad(Buttons buttons)
        {
            // Sticks and triggers are zero, so only the given buttons are down.
            return new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons);
        }

        [Fact]
        public void AMenuMovesItsSelectionAndChoosesFromTheKeyboardAndThePad()
        {
            Menu menu = new Menu();
            menu.HandleInput(Input(new KeyboardState(Keys.Down), new GamePadState()));
            menu.HandleInput(Input(new KeyboardState(Keys.Enter), new GamePadState()));
            // The selection starts on First, so Down moves it to Second and Enter picks Second.
            Assert.Equal(new[] { "Second" }, menu.Chosen);

            menu.HandleInput(Input(new KeyboardState(), Pad(Buttons.DPadUp)));
            // Up from Second goes to First, and Up again wraps round to Third.
            menu.HandleInput(Input(new KeyboardState(), Pad(Buttons.DPadUp)));
            menu.HandleInput(Input(new KeyboardState(), Pad(Buttons.A)));
            Assert.Equal(new[] { "Second", "Third" }, menu.Chosen);

            // A key held from the frame before is not a new press.
            InputState held = Input(new KeyboardState(Keys.Space), new GamePadState());
            held.LastKeyboardStates[0] = new KeyboardState(Keys.Space);
            menu.HandleInput(held);
            Assert.Equal(2, menu.Chosen.Count);
        }

        [Fact]
        public void EachCreationWindowEntryStartsThePlacementItNames()
        {
            Assert.True(game.EnterEditor());
            CreationMenuWindow window = CreationMenuWindow.GET;
            // The entries are read from MenuWindow's private menuEntries field through reflection.
            var entries = (List<WindowEntry>)typeof(MenuWindow).GetField("menuEntries", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
            var expected = new Dictionary<string, EditorPlaceState>
            {
                { "Box", EditorPlaceState.BOX }, { "Circle", EditorPlaceState.CIRCLE }, { "Ellipse", EditorPlaceState.ELIPSE },
                { "Custom Shape", EditorPlaceState.CUSTOM }, { "Gear", EditorPlaceState.GEAR }, { "Rag Doll", EditorPlaceState.RAGDOLL },
                { "Spring", EditorPlaceState.SPRING }, { "Pin", EditorPlaceState.PIN }, { "Fixed Pin", EditorPlaceState.PINFIXED },
                { "Spin Motor", EditorPlaceState.SPINMOTOR }, { "Fixed Motor", EditorPlaceState.MOTORFIXED },
                { "Unfixed Motor", EditorPlaceState.UNFIXEDMOTOR }, { "Object Emitter", EditorPlaceState.OBJECTEMITTER },
                { "Gravity Well", EditorPlaceState.GRAVITY }, { "Rocket", EditorPlaceState.ROCKET },
            };
            // Equal counts, together with a lookup that throws on any unknown label, make the
            // entries match the table exactly.
            Assert.Equal(expected.Count, entries.Count);
            foreach (WindowEntry entry in entries)
            {
                // The window is shown again and the state reset before each entry, because
                // choosing an entry closes the window.
                WindowManager.GET.ShowWindow(window);
                EditorScreen.GET.StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;
                entry.OnSelect();
                // Labels are trimmed before lookup, so any padding in them does not matter.
                Assert.Equal(expected[entry.GetText.Trim()], EditorScreen.GET.StatePhysicsPlace);
                Assert.True(window.IsExiting, "the window closes");
            }
        }
    }
}
