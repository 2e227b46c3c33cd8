/*
 * Derives per-button input states for the mouse from a history of mouse samples held by
 * g_Controller.GET.MouseStates, using the back buffer size from g_Camera.GET.Graphics as the valid
 * screen area. Each button property reads index 0 as the current sample and index 1 as the
 * previous one, and the hold checks look back over the first 16 entries. The struct keeps no state
 * of its own, so every property read queries those shared objects again. The history therefore
 * needs at least 16 samples before any button property is read.
 */
using StackIt.Code;
using CastleCrushers.Cameras;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace InputClassModifiables{
    /// <summary>
    /// Any default instance works, since all values come from the shared controller and camera
    /// objects rather than from fields.
    /// </summary>
    public struct MouseStateModifiable{
        /// <summary>
        /// Cursor outside the back buffer gives INACTIVE. A press edge gives PRESSED, and a release
        /// edge gives RELEASED. Otherwise the result is HELD only if all 16 samples show the button
        /// down, and INACTIVE if not.
        /// </summary>
        public ButtonStateAdvanced LeftButton{
            get
            {
                // Bounds tests come first, so a click outside the screen area is never reported,
                // even on a press edge.
                if (g_Controller.GET.MouseStates[0].X < 0)
                {
                    return ButtonStateAdvanced.INACTIVE;
                }
                else if (g_Controller.GET.MouseStates[0].X > g_Camera.GET.Graphics.PreferredBackBufferWidth)
                {
                    return ButtonStateAdvanced.INACTIVE;
                }
                else if (g_Controller.GET.MouseStates[0].Y < 0)
                {
                    return ButtonStateAdvanced.INACTIVE;
                }
                else if (g_Controller.GET.MouseStates[0].Y > g_Camera.GET.Graphics.PreferredBackBufferHeight)
                {
                    return ButtonStateAdvanced.INACTIVE;
                }
                else if (g_Controller.GET.MouseStates[0].LeftButton == ButtonState.Pressed && g_Controller.GET.MouseStates[1].LeftButton == ButtonState.Released)
                {
                    return ButtonStateAdvanced.PRESSED;
                }
                else if (g_Controller.GET.MouseStates[0].LeftButton == ButtonState.Released && g_Controller.GET.MouseStates[1].LeftButton == ButtonState.Pressed)
                {
                    return ButtonStateAdvanced.RELEASED;
                }
                else
                {
                    // Reaching this point means samples 0 and 1 match. If both are up, i = 0
                    // already returns INACTIVE. If both are down but, say, sample 9 is up, the
                    // button counts as not held yet and the result is INACTIVE.
                    for (int i = 0; i < 16; i++)
                    {
                        if (g_Controller.GET.MouseStates[i].LeftButton == ButtonState.Released)
                        {
                            return ButtonStateAdvanced.INACTIVE;
                        }
                    }
                    return ButtonStateAdvanced.HELD;
                }
            }
        }

        /// <summary>
        /// Outside the screen, and wherever any of the 16 samples shows the button up, this returns
        /// RELEASED rather than INACTIVE. No separate branch covers the release edge: a current up
        /// sample is caught by the loop at i = 0.
        /// </summary>
        public ButtonStateAdvanced RightButton
        {
            get
            {
                if (g_Controller.GET.MouseStates[0].X < 0)
                {
                    return ButtonStateAdvanced.RELEASED;
                }
                else if (g_Controller.GET.MouseStates[0].X > g_Camera.GET.Graphics.PreferredBackBufferWidth)
                {
                    return ButtonStateAdvanced.RELEASED;
                }
                else if (g_Controller.GET.MouseStates[0].Y < 0)
                {
                    return ButtonStateAdvanced.RELEASED;
                }
                else if (g_Controller.GET.MouseStates[0].Y > g_Camera.GET.Graphics.PreferredBackBufferHeight)
                {
                    return ButtonStateAdvanced.RELEASED;
                }
                else if (g_Controller.GET.MouseStates[0].RightButton == ButtonState.Pressed && g_Controller.GET.MouseStates[1].RightButton == ButtonState.Released)
                {
                    return ButtonStateAdvanced.PRESSED;
                }
                else
                {
                    // Down in samples 0 and 1 but up in any older sample still yields RELEASED.
                    // HELD needs 16 consecutive down samples.
                    for (int i = 0; i < 16; i++)
                    {
                        if (g_Controller.GET.MouseStates[i].RightButton == ButtonState.Released)
                        {
                            return ButtonStateAdvanced.RELEASED;
                        }
                    }
                    return ButtonStateAdvanced.HELD;
                }
            }
        }

        /// <summary>
        /// Follows the same rules as RightButton, applied to the middle button of each sample.
        /// </summary>
        public ButtonStateAdvanced MiddleButton
        {
            get
            {
                if (g_Controller.GET.MouseStates[0].X < 0)
                {
                    return ButtonStateAdvanced.RELEASED;
                }
                else if (g_Controller.GET.MouseStates[0].X > g_Camera.GET.Graphics.PreferredBackBufferWidth)
                {
                    return ButtonStateAdvanced.RELEASED;
                }
                else if (g_Controller.GET.MouseStates[0].Y < 0)
                {
                    return ButtonStateAdvanced.RELEASED;
                }
                else if (g_Controller.GET.MouseStates[0].Y > g_Camera.GET.Graphics.PreferredBackBufferHeight)
                {
                    return ButtonStateAdvanced.RELEASED;
                }
                else if (g_Controller.GET.MouseStates[0].MiddleButton == ButtonState.Pressed && g_Controller.GET.MouseStates[1].MiddleButton == ButtonState.Released)
                {
                    return ButtonStateAdvanced.PRESSED;
                }
                else
                {
                    for (int i = 0; i < 16; i++)
                    {
                        if (g_Controller.GET.MouseStates[i].MiddleButton == ButtonState.Released)
                        {
                            return ButtonStateAdvanced.RELEASED;
                        }
                    }
                    return ButtonStateAdvanced.HELD;
                }
            }
        }
        /// <summary>
        /// Follows the same rules as RightButton, applied to XButton1.
        /// </summary>
        public ButtonStateAdvanced XButton1
        {
            get
            {
                if (g_Controller.GET.MouseStates[0].X < 0)
                {
                    return ButtonStateAdvanced.RELEASED;
                }
                else if (g_Controller.GET.MouseStates[0].X > g_Camera.GET.Graphics.PreferredBackBufferWidth)
                {
                    return ButtonStateAdvanced.RELEASED;
                }
                else if (g_Controller.GET.MouseStates[0].Y < 0)
                {
                    return ButtonStateAdvanced.RELEASED;
                }
                else if (g_Controller.GET.MouseStates[0].Y > g_Camera.GET.Graphics.PreferredBackBufferHeight)
                {
                    return ButtonStateAdvanced.RELEASED;
                }
                else if (g_Controller.GET.MouseStates[0].XButton1 == ButtonState.Pressed && g_Controller.GET.MouseStates[1].XButton1 == ButtonState.Released)
                {
                    return ButtonStateAdvanced.PRESSED;
                }
                else
                {
                    for (int i = 0; i < 16; i++)
                    {
                        if (g_Controller.GET.MouseStates[i].XButton1 == ButtonState.Released)
                        {
                            return ButtonStateAdvanced.RELEASED;
                        }
                    }
                    return ButtonStateAdvanced.HELD;
                }
            }
        }
        /// <summary>
        /// Follows the same rules as RightButton, applied to XButton2.
        /// </summary>
        public ButtonStateAdvanced XButton2
        {
            get
            {
                if (g_Controller.GET.MouseStates[0].X < 0)
                {
                    return ButtonStateAdvanced.RELEASED;
                }
                else if (g_Controller.GET.MouseStates[0].X > g_Camera.GET.Graphics.PreferredBackBufferWidth)
                {
                    return ButtonStateAdvanced.RELEASED;
                }
                else if (g_Controller.GET.MouseStates[0].Y < 0)
                {
                    return ButtonStateAdvanced.RELEASED;
                }
                else if (g_Controller.GET.MouseStates[0].Y > g_Camera.GET.Graphics.PreferredBackBufferHeight)
                {
                    return ButtonStateAdvanced.RELEASED;
                }
                else if (g_Controller.GET.MouseStates[0].XButton2 == ButtonState.Pressed && g_Controller.GET.MouseStates[1].XButton2 == ButtonState.Released)
                {
                    return ButtonStateAdvanced.PRESSED;
                }
                else
                {
                    for (int i = 0; i < 16; i++)
                    {
                        if (g_Controller.GET.MouseStates[i].XButton2 == ButtonState.Released)
                        {
                            return ButtonStateAdvanced.RELEASED;
                        }
                    }
                    return ButtonStateAdvanced.HELD;
                }
            }
        }
        /// <summary>
        /// Returns the cumulative wheel value of the current sample, not a per-frame change. A
        /// caller needs to compare it with an earlier reading to get scroll movement.
        /// </summary>
        public int ScrollWheelValue
        {
            get
            {
                return g_Controller.GET.MouseStates[0].ScrollWheelValue;
            }
        }
        /// <summary>
        /// Returns the current cursor position in the sample's own coordinates, even when the
        /// cursor is outside the back buffer bounds used by the button checks.
        /// </summary>
        public Vector2 MousePosition
        {
            get
            {
                return new Vector2(g_Controller.GET.MouseStates[0].X, g_Controller.GET.MouseStates[0].Y);
            }
        }
    }
}
