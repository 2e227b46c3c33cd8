/*
 * Keeps last frame's and this frame's snapshot of the keyboard and of each of the four gamepads,
 * and answers whether a key or button went from up to down between them. Update must run once per
 * frame before any question is asked. The menu queries combine these edge tests for their own keys
 * and buttons.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GameStateManagement
{
    /// <summary>
    /// The keyboard and the four pads, this frame and last, with the menu questions asked of
    /// them. The keyboard counts for every player.
    /// </summary>
    public class InputState
    {
        public const int MaxInputs = 4;

        /// <summary>
        /// Indexed by (int)PlayerIndex, 0 to 3. Update writes the same keyboard snapshot into all
        /// four keyboard slots.
        /// </summary>
        public readonly KeyboardState[] CurrentKeyboardStates = new KeyboardState[MaxInputs];
        public readonly GamePadState[] CurrentGamePadStates = new GamePadState[MaxInputs];
        public readonly KeyboardState[] LastKeyboardStates = new KeyboardState[MaxInputs];
        public readonly GamePadState[] LastGamePadStates = new GamePadState[MaxInputs];
        /// <summary>
        /// Set true on the first frame a pad is seen connected and never cleared here, so it stays
        /// true after the pad is unplugged.
        /// </summary>
        public readonly bool[] GamePadWasConnected = new bool[MaxInputs];

        public void Update()
        {
            KeyboardState keyboard = Keyboard.GetState();
            for (int i = 0; i < MaxInputs; i++)
            {
                // Copying into the Last arrays must come before the new reads; otherwise Last and
                // Current would match and no press would ever count as new.
                LastKeyboardStates[i] = CurrentKeyboardStates[i];
                LastGamePadStates[i] = CurrentGamePadStates[i];
                CurrentKeyboardStates[i] = keyboard;
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
                if (CurrentGamePadStates[i].IsConnected)
                    GamePadWasConnected[i] = true;
            }
        }

        /// <summary>A key that went down this frame, for the given player or (null) any.</summary>
        public bool IsNewKeyPress(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // With no controlling player only slot One is checked, which is enough because every
            // slot holds the same keyboard; playerIndex then reports One.
            playerIndex = controllingPlayer ?? PlayerIndex.One;
            int i = (int)playerIndex;
            return CurrentKeyboardStates[i].IsKeyDown(key) && LastKeyboardStates[i].IsKeyUp(key);
        }

        /// <summary>A button that went down this frame, for the given player or (null) any.</summary>
        public bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // With no controlling player the pads are tried in order and the first fresh press
            // wins: if players Two and Three press A in the same frame, playerIndex comes back as
            // Two.
            for (int i = 0; i < MaxInputs; i++)
            {
                playerIndex = (PlayerIndex)i;
                if (controllingPlayer.HasValue && controllingPlayer.Value != playerIndex)
                    continue;
                if (CurrentGamePadStates[i].IsButtonDown(button) && LastGamePadStates[i].IsButtonUp(button))
                    return true;
            }
            // On no press the out value gets the same default as IsNewKeyPress.
            playerIndex = controllingPlayer ?? PlayerIndex.One;
            return false;
        }

        public bool IsMenuSelect(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // The tests short-circuit left to right, so playerIndex comes from the first true
            // test; when all fail it holds what the last button test set.
            return IsNewKeyPress(Keys.Space, controllingPlayer, out playerIndex)
                || IsNewKeyPress(Keys.Enter, controllingPlayer, out playerIndex)
                || IsNewButtonPress(Buttons.A, controllingPlayer, out playerIndex)
                || IsNewButtonPress(Buttons.Start, controllingPlayer, out playerIndex);
        }

        public bool IsMenuCancel(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return IsNewKeyPress(Keys.Escape, controllingPlayer, out playerIndex)
                || IsNewButtonPress(Buttons.B, controllingPlayer, out playerIndex)
                || IsNewButtonPress(Buttons.Back, controllingPlayer, out playerIndex);
        }

        public bool IsMenuUp(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            // The thumbstick direction is tested like a button, so holding it gives one step, not
            // a repeat.
            return IsNewKeyPress(Keys.Up, controllingPlayer, out playerIndex)
                || IsNewButtonPress(Buttons.DPadUp, controllingPlayer, out playerIndex)
                || IsNewButtonPress(Buttons.LeftThumbstickUp, controllingPlayer, out playerIndex);
        }

        public bool IsMenuDown(PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewKeyPress(Keys.Down, controllingPlayer, out playerIndex)
                || IsNewButtonPress(Buttons.DPadDown, controllingPlayer, out playerIndex)
                || IsNewButtonPress(Buttons.LeftThumbstickDown, controllingPlayer, out playerIndex);
        }
    }
}
