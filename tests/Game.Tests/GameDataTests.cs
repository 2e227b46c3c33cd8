using System.Linq;
using CastleCrushers.Source;
using CodesManager;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using PhysicsObjects.Components;
using StackIt.Code;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Sharing the "Game" collection keeps these tests from running in parallel with the others
    /// that drive the same running game.
    /// </summary>
    [Collection("Game")]
    public class GameDataTests
    {
        readonly GameFixture game;

        public GameDataTests(GameFixture game)
        {
            this.game = game;
            // The fixture is shared, so each test first goes back to the main menu.
            game.StartToMainMenu();
        }

        [Fact]
        public void ACodeThatIsNotInTheTableIsRefusedAndUnlocksNothing()
        {
            // Startup runs first so the count is a fresh baseline. The second Startup at the end
            // checks that the refused code was not kept.
            g_CodesManager.GET.Startup();
            int before = g_CodesManager.GET.EnteredCodes.Count;

            g_CodesManager.GET.AttemptAddCode("ABCD1234EFGH5678");
            g_CodesManager.GET.CheckUnlocks();

            Assert.Equal(before, g_CodesManager.GET.EnteredCodes.Count);
            Assert.False(g_CodesManager.GET.PlayerHasEnabledLevel);
            // The refusal leaves a message box on top. It is removed so later tests do not start
            // beneath it.
            MessageBoxScreen told = ScreenManager.GET.screens.OfType<MessageBoxScreen>().Last();
            ScreenManager.GET.RemoveScreen(told);
            g_CodesManager.GET.Startup();
            Assert.Equal(before, g_CodesManager.GET.EnteredCodes.Count);
        }

        static GamePadState Pad(params Buttons[] buttons)
        {
            // Both sticks are centred and both triggers are at zero, so only the listed buttons
            // differ from frame to frame.
            return new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons);
        }

        [Fact]
        public void APadButtonIsDownOnItsFirstFrameHeldWhileItStaysAndReleasedWhenItLifts()
        {
            g_Controller controller = g_Controller.GET;
            controller.Startup();
            // An empty frame goes first, so the next A is a fresh press. Down means pressed on
            // this frame and up on the one before.
            controller.GamePadStates.push(Pad());

            controller.GamePadStates.push(Pad(Buttons.A));
            Assert.True(controller.IsButtonDown(Button.A));
            Assert.False(controller.IsButtonHeld(Button.A));
            Assert.False(controller.IsButtonDown(Button.B));

            // A second frame with A still pressed makes it held and no longer down.
            controller.GamePadStates.push(Pad(Buttons.A));
            Assert.False(controller.IsButtonDown(Button.A));
            Assert.True(controller.IsButtonHeld(Button.A));

            controller.GamePadStates.push(Pad());
            Assert.True(controller.IsButtonReleased(Button.A));
            Assert.False(controller.IsButtonHeld(Button.A));

            // An object's pad control is on while its button is down and off once it lifts.
            ControllerObject control = new ControllerObject(SmoothButton.A_Button, ControllerObjectMode.Hold, ControllerObjectDirection.Positive, ControllerObjectType.Motor);
            controller.GamePadStates.push(Pad(Buttons.A));
            control.Update();
            Assert.Equal(1, control.ControllerValue);
            controller.GamePadStates.push(Pad());
            control.Update();
            Assert.Equal(0, control.ControllerValue);
        }

        [Fact]
        public void TheEditorControlsFollowTheirKeysAndButtons()
        {
            g_Controller controller = g_Controller.GET;
            controller.Startup();
            controller.GamePadStates.push(Pad());
            // Control is already down on the earlier frame, so only Z is new on the later one.
            controller.KeyboardStates.push(new KeyboardState(Keys.LeftControl));
            controller.KeyboardStates.push(new KeyboardState(Keys.LeftControl, Keys.Z));
            controller.CTRLHeld = true;
            Assert.True(controller.GameControllEditMode(ControlButton.UNDO));
            Assert.False(controller.GameControllEditMode(ControlButton.REDO));

            controller.CTRLHeld = false;
            controller.KeyboardStates.push(new KeyboardState(Keys.R));
            Assert.True(controller.GameControllEditMode(ControlButton.EDITORMODE));

            controller.GamePadStates.push(Pad(Buttons.X));
            // The same X press makes Create answer only while editing, not while the level runs.
            g_Constants.GET.EditorState = EditorStateType.RUNNING;
            Assert.False(controller.GameControllEditMode(ControlButton.CREATE));
            g_Constants.GET.EditorState = EditorStateType.EDITING;
            Assert.True(controller.GameControllEditMode(ControlButton.CREATE));
        }
    }
}
