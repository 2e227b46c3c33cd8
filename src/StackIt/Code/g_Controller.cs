/*
 * Collects per-frame gamepad and keyboard input for one controlling player into short histories,
 * and answers edge questions (pressed this frame, held, released) by comparing entry 0, read as
 * the newest state, with entry 1, the state before it. Update must run once per frame after
 * Startup. Each Update pushes a gamepad reading, converts the on-screen cursor to world space and
 * clamps it, moves the cursor with the left stick, pushes a keyboard reading, and pushes a
 * synthetic MouseState built from the cursor and gamepad buttons. So the mouse history filled here
 * describes the gamepad-driven cursor. GameControllEditMode maps editor actions such as undo,
 * accept, grab and delete onto these queries, with a Ctrl modifier that comes from either Ctrl key
 * or a held left trigger. Camera position, scale and screen size, grid size and editor state are
 * read from other singletons on each call.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using HistoryGeneric;
using CastleCrushers.Source;
using CastleCrushers.Cameras;
using GameStateManagement;
using Tutorials.Source;

namespace StackIt.Code
{
    /// <summary>
    /// Shared as one instance through GET. Queries that index entry 1 without a Count check need
    /// two entries in that history. The gamepad history has them after the first Update; the
    /// keyboard and mouse histories have them from the second Update onward.
    /// </summary>
    public class g_Controller
    {
        //read only Instance value for other classes to access this class
        private static readonly g_Controller instance = new g_Controller();

        //property to access this class via g_Controller.GET
        public static g_Controller GET
        {
            get
            {
                // Returns the same instance on every call; the GET.MouseStates reads in the mouse
                // queries resolve through it.
                return g_Controller.instance;
            }
        }

        //max distance in joystick that counts as button pressed
        private float StickButtonSensitivity = 0.3f;

        //max distance in trigger that counts as button pressed
        private float TriggerButtonSensitivity = 0.1f;

        /// <summary>
        /// Recomputed at the end of every Update. It is true when the left trigger was above 0.1 on
        /// both of the last two gamepad frames, or either Ctrl key was down on both of the last two
        /// keyboard frames. GameControllEditMode uses it to switch the undo, redo and delete
        /// bindings.
        /// </summary>
        public bool CTRLHeld;

        //history of gamepad states
        public History<GamePadState> GamePadStates;

        //history of keyboard states
        public History<KeyboardState> KeyboardStates;

        //history of mouse states
        public History<MouseState> MouseStates;

        /// <summary>
        /// Edges of the visible area in world space, rebuilt by each KeepCursorInBounds call; only
        /// Y is compared for top and base and only X for left and right.
        /// </summary>
        private Vector2 Ltop;
        private Vector2 Lbase;
        private Vector2 Lleft;
        private Vector2 Lright = Vector2.Zero;
        /// <summary>
        /// Holds 1 / scale³ of the camera, set by MousePositionEditorNoGrid. It converts screen
        /// pixels to world units and scales the half screen size used by KeepCursorInBounds; a
        /// camera scale of 2 gives 0.125. It starts at 1 until the first conversion.
        /// </summary>
        public float multi = 1;

        /// <summary>
        /// Cursor position in screen pixels. FakeMouseUpdate moves it with the left stick and
        /// KeepCursorInBounds pushes it inward. It is the source of both the synthetic mouse X/Y
        /// and the editor world position.
        /// </summary>
        private Vector2 MousePositionOnScreen;

        /// <summary>
        /// Last unsnapped world position written by MousePositionEditorNoGrid. MousePositionEditor
        /// declares a local of the same name, so its snapped result is only returned and never
        /// stored here.
        /// </summary>
        private Vector2 mousePosEditor = Vector2.Zero;

        //when using the thumbstick as primary controller
        private bool useThumbstick;

        //used for accelerating the cursor
        //the faster the player moves the more sensitivity
        //the cursor gets to make it easier to move ontop of other windows
        public bool SlowCursorEnabled;

        /// <summary>
        /// Sets the shared controlling player to player one. Every GamePad.GetState and
        /// Keyboard.GetState call in Update reads that player, so creating another instance resets
        /// it.
        /// </summary>
        public g_Controller()
        {
            g_Constants.GET.ControllingPlayer = PlayerIndex.One;
        }

        /// <summary>
        /// Must run before the first Update or any query, because the histories stay null until
        /// here. The gamepad history is seeded with a default state, with no buttons pressed and
        /// triggers at zero, so it holds one entry before Update runs.
        /// </summary>
        public void Startup()
        {
            //initialize histories
            MouseStates = new History<MouseState>(32);
            GamePadStates = new History<GamePadState>(32);
            KeyboardStates = new History<KeyboardState>(32);

            //initialize the cursor position
            MousePositionOnScreen = Vector2.Zero;

            //push the 1st gamepad state to history
            GamePadStates.push(new GamePadState());
        }

        /// <summary>
        /// Set when the SLOW action toggles SlowCursorEnabled and cleared at the start of each
        /// Update. This limits the toggle to once per frame however many callers ask for SLOW.
        /// </summary>
        private bool updatedSlowThisFrame;

        /// <summary>
        /// Call once per frame, and keep the order. The gamepad state goes first so the RT edge and
        /// the slow toggle see this frame. Cursor conversion and movement come next, then the
        /// keyboard state. Last come the synthetic mouse state and the Ctrl flag, which depend on
        /// the earlier steps.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            updatedSlowThisFrame = false;

            // While only the seed state is stored, one extra live reading is pushed, so entries 0
            // and 1 both come from this frame's hardware. The first frame then compares identical
            // states and reports no press or release edges.
            if (GamePadStates.Count < 2)
                GamePadStates.push(GamePad.GetState(g_Constants.GET.ControllingPlayer, GamePadDeadZone.IndependentAxes));

            //push gamepad states
            GamePadStates.push(GamePad.GetState(g_Constants.GET.ControllingPlayer, GamePadDeadZone.IndependentAxes));

            // Called only for its side effects, since the return value is dropped. It refreshes
            // multi and runs KeepCursorInBounds, which nudges MousePositionOnScreen 15 pixels back
            // from any screen edge before the stick adds this frame's movement.
            MousePositionEditor();
            //update the mouse position
            FakeMouseUpdate();

            //push keyboard states
            KeyboardStates.push(Keyboard.GetState(g_Constants.GET.ControllingPlayer));

            // True only on the frame the right trigger rises above 0.1, so the synthetic left
            // button is pressed for a single frame per pull. In the MouseState built below, the
            // cursor is rounded to whole pixels and the scroll wheel is 0. The middle button
            // mirrors the gamepad X button one frame late, the right button mirrors B on this
            // frame, and both extra buttons stay released.
            ButtonState rTrigger = this.IsButtonDown(Button.RT) ? ButtonState.Pressed : ButtonState.Released;

            //create an updated mousestate from the controller
            MouseState controllerMouse = new MouseState(
                (int)Math.Round(MousePositionOnScreen.X), (int)Math.Round(MousePositionOnScreen.Y),
                0, rTrigger, GamePadStates[1].Buttons.X, GamePadStates[0].Buttons.B,
                ButtonState.Released, ButtonState.Released);

            //push the updated mousestate
            MouseStates.push(controllerMouse);

            // Held needs two consecutive samples, so the flag turns true one frame after LT or
            // Ctrl goes down. It stays false while the keyboard history has only one entry.
            if (IsButtonHeld(Button.LT) || IsKeyHeld(Keys.LeftControl) || IsKeyHeld(Keys.RightControl))
                CTRLHeld = true;
            else
                CTRLHeld = false;
        }

        /// <summary>
        /// Clamps a world position to the visible rectangle, which is centred on the negated camera
        /// position with half-extents ScreenSizeDiv2 × multi; this matches where the screen edges
        /// land in MousePositionEditorNoGrid. Each edge touched or crossed moves the screen cursor
        /// 15 pixels back inward. Example: camera (0,0), half size (640,360), multi 1: a Y of -400
        /// becomes -360, screen Y gains 15, and true is returned. It reads the current multi, so it
        /// belongs after a conversion.
        /// </summary>
        public bool KeepCursorInBounds(ref Vector2 in_MousePos)
        {
            bool onTop = false;
            Vector2 pos = g_Camera.GET.Position;
            // Top Y is -camera.Y - halfHeight×multi and base Y is -camera.Y + halfHeight×multi;
            // left and right follow the same pattern on X.
            Ltop = (pos + new Vector2(0, g_Camera.GET.ScreenSizeDiv2.Y * multi)) * -1;
            Lbase = (pos - new Vector2(0, g_Camera.GET.ScreenSizeDiv2.Y * multi)) * -1;
            Lleft = (pos + new Vector2(g_Camera.GET.ScreenSizeDiv2.X * multi, 0)) * -1;
            Lright = (pos - new Vector2(g_Camera.GET.ScreenSizeDiv2.X * multi, 0)) * -1;

            // The comparisons include equality, so a position exactly on an edge also counts and
            // also triggers the 15-pixel nudge.
            if (in_MousePos.Y <= Ltop.Y)
            {
                onTop = true;
                in_MousePos.Y = Ltop.Y;
                MousePositionOnScreen.Y += 15;
            }
            if (in_MousePos.Y >= Lbase.Y)
            {
                onTop = true;
                in_MousePos.Y = Lbase.Y;
                MousePositionOnScreen.Y -= 15;
            }
            if (in_MousePos.X <= Lleft.X)
            {
                onTop = true;
                in_MousePos.X = Lleft.X;
                MousePositionOnScreen.X += 15;
            }
            if (in_MousePos.X >= Lright.X)
            {
                onTop = true;
                in_MousePos.X = Lright.X;
                MousePositionOnScreen.X -= 15;
            }

            // True when any of the four edges was hit; at a corner both axes are clamped in the
            // same call.
            return onTop;
        }
        /// <summary>
        /// Averages the right trigger over every entry in the gamepad history, which spreads a
        /// quick pull over several frames. The default seed state from Startup adds 0 while it is
        /// still stored. With zero entries the float division yields NaN rather than throwing.
        /// </summary>
        private float RightTriggerSmoothed()
        {
            float returner = 0f;
            for (int i = 0; i < GamePadStates.Count; i++)
            {
                returner += GamePadStates[i].Triggers.Right;
            }
            returner /= GamePadStates.Count;
            return returner;
        }
        public static float RTS()
        {
            // Static shortcut to the singleton's smoothed right trigger, which stays within the 0
            // to 1 trigger range.
            return g_Controller.GET.RightTriggerSmoothed();
        }

        /// <summary>
        /// Same averaging as RightTriggerSmoothed, applied to the left trigger.
        /// </summary>
        private float LeftTriggerSmoothed()
        {
            float returner = 0f;
            for (int i = 0; i < GamePadStates.Count; i++)
            {
                returner += GamePadStates[i].Triggers.Left;
            }
            returner /= GamePadStates.Count;
            return returner;
        }
        public static float LTS()
        {
            // Static shortcut to the singleton's smoothed left trigger.
            return g_Controller.GET.LeftTriggerSmoothed();
        }

        //gets the smoothed out right thumbstick
        public Vector2 RightThumbStick()
        {
            // Averages this frame's and the previous frame's right stick; a previous (1,0) and
            // current (0,0) give (0.5,0).
            return (GamePadStates[1].ThumbSticks.Right + GamePadStates[0].ThumbSticks.Right) / 2;
        }

        /// <summary>
        /// Y is negated because stick up is positive in GamePadState while screen Y grows downward.
        /// The result is scaled by Multiplyer, and FakeMouseUpdate adds it to the screen cursor
        /// each frame as a per-frame pixel step.
        /// </summary>
        public Vector2 LeftThumbStickReverseY(float Multiplyer)
        {
            return Multiplyer * new Vector2((GamePadStates[1].ThumbSticks.Left.X + GamePadStates[0].ThumbSticks.Left.X / 2), (-GamePadStates[1].ThumbSticks.Left.Y + -GamePadStates[0].ThumbSticks.Left.Y / 2));
        }

        public Vector2 RightThumbStickReverseX(float Multiplyer)
        {
            // Negates X of the right-stick combination and scales it by Multiplyer, leaving Y as
            // the stick reports it.
            return Multiplyer * new Vector2((-GamePadStates[1].ThumbSticks.Right.X + -GamePadStates[0].ThumbSticks.Right.X / 2), (GamePadStates[1].ThumbSticks.Right.Y + GamePadStates[0].ThumbSticks.Right.Y / 2));
        }

        //returns true, if the given button was pressed this frame
        public bool IsButtonDown(Button in_Button)
        {
            // Edge test: entry 1, the previous frame, must be released or at or below the
            // threshold, and entry 0, this frame, pressed or past it. No Count check is made. For
            // LT, a previous 0.05 and current 0.4 give true, while 0.4 then 0.6 give false because
            // the trigger was already past 0.1.
            switch (in_Button)
            {
                case Button.A:
                    return GamePadStates[1].Buttons.A == ButtonState.Released && GamePadStates[0].Buttons.A == ButtonState.Pressed;
                case Button.B:
                    return GamePadStates[1].Buttons.B == ButtonState.Released && GamePadStates[0].Buttons.B == ButtonState.Pressed;
                case Button.X:
                    return GamePadStates[1].Buttons.X == ButtonState.Released && GamePadStates[0].Buttons.X == ButtonState.Pressed;
                case Button.Y:
                    return GamePadStates[1].Buttons.Y == ButtonState.Released && GamePadStates[0].Buttons.Y == ButtonState.Pressed;
                case Button.LB:
                    return GamePadStates[1].Buttons.LeftShoulder == ButtonState.Released && GamePadStates[0].Buttons.LeftShoulder == ButtonState.Pressed;
                case Button.RB:
                    return GamePadStates[1].Buttons.RightShoulder == ButtonState.Released && GamePadStates[0].Buttons.RightShoulder == ButtonState.Pressed;
                case Button.LT:
                    return GamePadStates[1].Triggers.Left <= TriggerButtonSensitivity && GamePadStates[0].Triggers.Left > TriggerButtonSensitivity;
                case Button.RT:
                    return GamePadStates[1].Triggers.Right <= TriggerButtonSensitivity && GamePadStates[0].Triggers.Right > TriggerButtonSensitivity;
                case Button.DUP:
                    return GamePadStates[0].DPad.Up == ButtonState.Released && GamePadStates[1].DPad.Up == ButtonState.Pressed;
                case Button.DLEFT:
                    return GamePadStates[0].DPad.Left == ButtonState.Released && GamePadStates[1].DPad.Left == ButtonState.Pressed;
                case Button.DDOWN:
                    return GamePadStates[0].DPad.Down == ButtonState.Released && GamePadStates[1].DPad.Down == ButtonState.Pressed;
                case Button.DRIGHT:
                    return GamePadStates[0].DPad.Right == ButtonState.Released && GamePadStates[1].DPad.Right == ButtonState.Pressed;
                case Button.START:
                    return GamePadStates[1].Buttons.Start == ButtonState.Released && GamePadStates[0].Buttons.Start == ButtonState.Pressed;
                case Button.BACK:
                    return GamePadStates[1].Buttons.Back == ButtonState.Released && GamePadStates[0].Buttons.Back == ButtonState.Pressed;
                case Button.LTCLICK:
                    return (GamePadStates[1].Buttons.LeftStick == ButtonState.Released && GamePadStates[0].Buttons.LeftStick == ButtonState.Pressed);
                case Button.RTCLICK:
                    return GamePadStates[1].Buttons.RightStick == ButtonState.Released && GamePadStates[0].Buttons.RightStick == ButtonState.Pressed;
                case Button.LTUP:
                    // A stick direction becomes a press by threshold: up needs Left.Y to reach 0.3
                    // this frame after being below 0.3 last frame. Left and down use -0.3 with the
                    // comparisons mirrored.
                    return GamePadStates[0].ThumbSticks.Left.Y >= StickButtonSensitivity && GamePadStates[1].ThumbSticks.Left.Y < StickButtonSensitivity;
                case Button.LTLEFT:
                    return GamePadStates[0].ThumbSticks.Left.X <= -StickButtonSensitivity && GamePadStates[1].ThumbSticks.Left.X > -StickButtonSensitivity;
                case Button.LTDOWN:
                    return GamePadStates[0].ThumbSticks.Left.Y <= -StickButtonSensitivity && GamePadStates[1].ThumbSticks.Left.Y > -StickButtonSensitivity;
                case Button.LTRIGHT:
                    return GamePadStates[0].ThumbSticks.Left.X >= StickButtonSensitivity && GamePadStates[1].ThumbSticks.Left.X < StickButtonSensitivity;
                case Button.RTUP:
                    return GamePadStates[0].ThumbSticks.Right.Y >= StickButtonSensitivity && GamePadStates[1].ThumbSticks.Right.Y < StickButtonSensitivity;
                case Button.RTLEFT:
                    return GamePadStates[0].ThumbSticks.Right.X <= -StickButtonSensitivity && GamePadStates[1].ThumbSticks.Right.X > -StickButtonSensitivity;
                case Button.RTDOWN:
                    return GamePadStates[0].ThumbSticks.Right.Y <= -StickButtonSensitivity && GamePadStates[1].ThumbSticks.Right.Y > -StickButtonSensitivity;
                case Button.RTRIGHT:
                    return GamePadStates[0].ThumbSticks.Right.X >= StickButtonSensitivity && GamePadStates[1].ThumbSticks.Right.X < StickButtonSensitivity;
                // Unlisted Button values report false rather than throwing.
                default:
                    return false;
            }
        }
        //returns true, if the given button is held down
        public bool IsButtonHeld(Button in_Button)
        {
            // Held means pressed on both of the last two frames, so it turns true one frame after
            // the press edge. With fewer than two gamepad states it returns false instead of
            // indexing entry 1.
            if (GamePadStates.Count > 1)
            {
                switch (in_Button)
                {
                    case Button.A:
                        return GamePadStates[1].Buttons.A == ButtonState.Pressed && GamePadStates[0].Buttons.A == ButtonState.Pressed;
                    case Button.B:
                        return GamePadStates[1].Buttons.B == ButtonState.Pressed && GamePadStates[0].Buttons.B == ButtonState.Pressed;
                    case Button.X:
                        return GamePadStates[1].Buttons.X == ButtonState.Pressed && GamePadStates[0].Buttons.X == ButtonState.Pressed;
                    case Button.Y:
                        return GamePadStates[1].Buttons.Y == ButtonState.Pressed && GamePadStates[0].Buttons.Y == ButtonState.Pressed;
                    case Button.LB:
                        return GamePadStates[1].Buttons.LeftShoulder == ButtonState.Pressed && GamePadStates[0].Buttons.LeftShoulder == ButtonState.Pressed;
                    case Button.RB:
                        return GamePadStates[1].Buttons.RightShoulder == ButtonState.Pressed && GamePadStates[0].Buttons.RightShoulder == ButtonState.Pressed;
                    case Button.LT:
                        // Both frames must exceed 0.1: 0.2 then 0.5 is held, while 0.05 then 0.5
                        // is only a press edge.
                        return GamePadStates[1].Triggers.Left > TriggerButtonSensitivity && GamePadStates[0].Triggers.Left > TriggerButtonSensitivity;
                    case Button.RT:
                        return GamePadStates[1].Triggers.Right > TriggerButtonSensitivity && GamePadStates[0].Triggers.Right > TriggerButtonSensitivity;
                    case Button.DUP:
                        return GamePadStates[1].DPad.Up == ButtonState.Pressed && GamePadStates[0].DPad.Up == ButtonState.Pressed;
                    case Button.DLEFT:
                        return GamePadStates[1].DPad.Left == ButtonState.Pressed && GamePadStates[0].DPad.Left == ButtonState.Pressed;
                    case Button.DDOWN:
                        return GamePadStates[1].DPad.Down == ButtonState.Pressed && GamePadStates[0].DPad.Down == ButtonState.Pressed;
                    case Button.DRIGHT:
                        return GamePadStates[1].DPad.Right == ButtonState.Pressed && GamePadStates[0].DPad.Right == ButtonState.Pressed;
                    case Button.START:
                        return GamePadStates[1].Buttons.Start == ButtonState.Pressed && GamePadStates[0].Buttons.Start == ButtonState.Pressed;
                    case Button.BACK:
                        return GamePadStates[1].Buttons.Back == ButtonState.Pressed && GamePadStates[0].Buttons.Back == ButtonState.Pressed;
                    case Button.LTCLICK:
                        return GamePadStates[1].Buttons.LeftStick == ButtonState.Pressed && GamePadStates[0].Buttons.LeftStick == ButtonState.Pressed;
                    case Button.RTCLICK:
                        return GamePadStates[1].Buttons.RightStick == ButtonState.Pressed && GamePadStates[0].Buttons.RightStick == ButtonState.Pressed;
                    case Button.LTUP:
                        // The previous frame may sit exactly on 0.3, but the newest must exceed
                        // it.
                        return GamePadStates[1].ThumbSticks.Left.Y >= StickButtonSensitivity && GamePadStates[0].ThumbSticks.Left.Y > StickButtonSensitivity;
                    case Button.LTLEFT:
                        return GamePadStates[1].ThumbSticks.Left.X <= -StickButtonSensitivity && GamePadStates[0].ThumbSticks.Left.X < -StickButtonSensitivity;
                    case Button.LTDOWN:
                        return GamePadStates[1].ThumbSticks.Left.Y <= -StickButtonSensitivity && GamePadStates[0].ThumbSticks.Left.Y < -StickButtonSensitivity;
                    case Button.LTRIGHT:
                        return GamePadStates[1].ThumbSticks.Left.X >= StickButtonSensitivity && GamePadStates[0].ThumbSticks.Left.X > StickButtonSensitivity;
                    case Button.RTUP:
                        return GamePadStates[1].ThumbSticks.Right.Y >= StickButtonSensitivity && GamePadStates[0].ThumbSticks.Right.Y > StickButtonSensitivity;
                    case Button.RTLEFT:
                        return GamePadStates[1].ThumbSticks.Right.X <= -StickButtonSensitivity && GamePadStates[0].ThumbSticks.Right.X < -StickButtonSensitivity;
                    case Button.RTDOWN:
                        return GamePadStates[1].ThumbSticks.Right.Y <= -StickButtonSensitivity && GamePadStates[0].ThumbSticks.Right.Y < -StickButtonSensitivity;
                    case Button.RTRIGHT:
                        return GamePadStates[1].ThumbSticks.Right.X >= StickButtonSensitivity && GamePadStates[0].ThumbSticks.Right.X > StickButtonSensitivity;
                    default:
                        return false;
                }
            }
            else return false;
        }
        //returns true, if the given button was released this frame
        public bool IsButtonReleased(Button in_Button)
        {
            // Release edge: pressed or past the threshold on entry 1, then released or back inside
            // it on entry 0. Like IsButtonDown, it indexes entry 1 without a Count check.
            switch (in_Button)
            {
                case Button.A:
                    return GamePadStates[1].Buttons.A == ButtonState.Pressed && GamePadStates[0].Buttons.A == ButtonState.Released;
                case Button.B:
                    return GamePadStates[1].Buttons.B == ButtonState.Pressed && GamePadStates[0].Buttons.B == ButtonState.Released;
                case Button.X:
                    return GamePadStates[1].Buttons.X == ButtonState.Pressed && GamePadStates[0].Buttons.X == ButtonState.Released;
                case Button.Y:
                    return GamePadStates[1].Buttons.Y == ButtonState.Pressed && GamePadStates[0].Buttons.Y == ButtonState.Released;
                case Button.LB:
                    return GamePadStates[1].Buttons.LeftShoulder == ButtonState.Pressed && GamePadStates[0].Buttons.LeftShoulder == ButtonState.Released;
                case Button.RB:
                    return GamePadStates[1].Buttons.RightShoulder == ButtonState.Pressed && GamePadStates[0].Buttons.RightShoulder == ButtonState.Released;
                case Button.LT:
                    // The trigger counts as released once it drops below 0.1 after being at or
                    // above it; 0.3 then 0.05 gives true.
                    return GamePadStates[1].Triggers.Left >= TriggerButtonSensitivity && GamePadStates[0].Triggers.Left < TriggerButtonSensitivity;
                case Button.RT:
                    return GamePadStates[1].Triggers.Right >= TriggerButtonSensitivity && GamePadStates[0].Triggers.Right < TriggerButtonSensitivity;
                case Button.DUP:
                    return GamePadStates[1].DPad.Up == ButtonState.Pressed && GamePadStates[0].DPad.Up == ButtonState.Released;
                case Button.DLEFT:
                    return GamePadStates[1].DPad.Left == ButtonState.Pressed && GamePadStates[0].DPad.Left == ButtonState.Released;
                case Button.DDOWN:
                    return GamePadStates[1].DPad.Down == ButtonState.Pressed && GamePadStates[0].DPad.Down == ButtonState.Released;
                case Button.DRIGHT:
                    return GamePadStates[1].DPad.Right == ButtonState.Pressed && GamePadStates[0].DPad.Right == ButtonState.Released;
                case Button.START:
                    return GamePadStates[1].Buttons.Start == ButtonState.Pressed && GamePadStates[0].Buttons.Start == ButtonState.Released;
                case Button.BACK:
                    return GamePadStates[1].Buttons.Back == ButtonState.Pressed && GamePadStates[0].Buttons.Back == ButtonState.Released;
                case Button.LTCLICK:
                    return GamePadStates[1].Buttons.LeftStick == ButtonState.Pressed && GamePadStates[0].Buttons.LeftStick == ButtonState.Released;
                case Button.RTCLICK:
                    return GamePadStates[1].Buttons.RightStick == ButtonState.Pressed && GamePadStates[0].Buttons.RightStick == ButtonState.Released;
                case Button.LTUP:
                    // A stick direction is released when the axis returns inside ±0.3; Left.Y of
                    // 0.5 then 0.1 releases up.
                    return GamePadStates[1].ThumbSticks.Left.Y >= StickButtonSensitivity && GamePadStates[0].ThumbSticks.Left.Y < StickButtonSensitivity;
                case Button.LTLEFT:
                    return GamePadStates[1].ThumbSticks.Left.X <= -StickButtonSensitivity && GamePadStates[0].ThumbSticks.Left.X > -StickButtonSensitivity;
                case Button.LTDOWN:
                    return GamePadStates[1].ThumbSticks.Left.Y <= -StickButtonSensitivity && GamePadStates[0].ThumbSticks.Left.Y > -StickButtonSensitivity;
                case Button.LTRIGHT:
                    return GamePadStates[1].ThumbSticks.Left.X >= StickButtonSensitivity && GamePadStates[0].ThumbSticks.Left.X < StickButtonSensitivity;
                case Button.RTUP:
                    return GamePadStates[1].ThumbSticks.Right.Y >= StickButtonSensitivity && GamePadStates[0].ThumbSticks.Right.Y < StickButtonSensitivity;
                case Button.RTLEFT:
                    return GamePadStates[1].ThumbSticks.Right.X <= -StickButtonSensitivity && GamePadStates[0].ThumbSticks.Right.X > -StickButtonSensitivity;
                case Button.RTDOWN:
                    return GamePadStates[1].ThumbSticks.Right.Y <= -StickButtonSensitivity && GamePadStates[0].ThumbSticks.Right.Y > -StickButtonSensitivity;
                case Button.RTRIGHT:
                    return GamePadStates[1].ThumbSticks.Right.X >= StickButtonSensitivity && GamePadStates[0].ThumbSticks.Right.X < StickButtonSensitivity;
                default:
                    return false;
            }
        }
        //gets keyboard key state
        public bool IsKeyDown(Keys in_Key)
        {
            // True only on the frame a key goes down. It needs two keyboard states, which exist
            // from the second Update onward.
            return KeyboardStates[0].IsKeyDown(in_Key) && KeyboardStates[1].IsKeyUp(in_Key);
        }
        //gets if a keyboard key is held down
        public bool IsKeyHeld(Keys in_Key)
        {
            // Down on both of the last two keyboard frames. It returns false while only one
            // keyboard state exists, as on the first Update.
            if (KeyboardStates.Count > 1)
                return KeyboardStates[0].IsKeyDown(in_Key) && KeyboardStates[1].IsKeyDown(in_Key);
            else return false;
        }
        public bool IsKeyReleased(Keys in_Key)
        {
            // Reads only the newest keyboard state, so it is true on every frame the key is up,
            // not only on the frame it comes up.
            return !KeyboardStates[0].IsKeyDown(in_Key);
        }

        //gets the mouse position on the screen
        public Vector2 MousePosition()
        {
            // Screen-pixel cursor, not a world position; MousePositionEditor gives world
            // coordinates.
            return MousePositionOnScreen;
        }

        public Vector2 MousePositionEditor()
        {
            // No snapping while the game is running or when the grid size is 1. Otherwise the
            // unsnapped world position is rounded to the nearest multiple of the grid size.
            if (g_Constants.GET.EditorStateReal == EditorStateType.RUNNING || g_EditorStats.GET.GridSize == 1)
            {
                return MousePositionEditorNoGrid();
            }
            Vector2 mousePosEditor = MousePositionEditorNoGrid();
            int gridsize = g_EditorStats.GET.GridSize;
            // Divide, round, multiply. With grid 16, (23, -9) becomes (1.4375, -0.5625), rounds to
            // (1, -1) and returns (16, -16). Math.Round rounds halves to even, so 24 → 1.5 → 2 →
            // 32 but 8 → 0.5 → 0 → 0.
            mousePosEditor /= gridsize;
            mousePosEditor = new Vector2((float)Math.Round(mousePosEditor.X), (float)Math.Round(mousePosEditor.Y));
            mousePosEditor *= gridsize;
            return mousePosEditor;
        }

        /// <summary>
        /// Snaps any point with the same divide-round-multiply steps as MousePositionEditor. It
        /// ignores the running state, so it also snaps during play when the grid size is above 1.
        /// </summary>
        public Vector2 ConvertPointToGrid(Vector2 in_Vector2)
        {
            if (g_EditorStats.GET.GridSize == 1)
            {
                return in_Vector2;
            }
            Vector2 mousePosNew = in_Vector2;
            int gridSize = g_EditorStats.GET.GridSize;
            mousePosNew /= gridSize;
            mousePosNew = new Vector2((float)Math.Round(mousePosNew.X), (float)Math.Round(mousePosNew.Y));
            mousePosNew *= gridSize;
            return mousePosNew;
        }

        public Vector2 MousePositionEditorNoGrid()
        {
            // Converts the screen cursor to world space as (screen − halfScreen) × multi − camera
            // position, then clamps it. Example: scale 1, half size (640,360), camera (100,0) and
            // cursor (740,360) give (100,0) − (100,0) = (0,0).
            mousePosEditor = MousePositionOnScreen;

            // multi is 1 / scale³; a scale of 2 gives 0.125, so 8 screen pixels cover one world
            // unit. The math is in float, so a scale of 0 gives an infinite multi instead of an
            // exception.
            multi = (g_Camera.GET.scale * g_Camera.GET.scale * g_Camera.GET.scale);
            multi = 1 / multi;
            mousePosEditor *= multi;

            mousePosEditor -= (g_Camera.GET.ScreenSizeDiv2) * multi;

            // Subtracting the camera position here is why KeepCursorInBounds centres its rectangle
            // on the negated camera position.
            mousePosEditor -= g_Camera.GET.Position;

            // This also moves the screen cursor: an out-of-view result is clamped and
            // MousePositionOnScreen is nudged 15 pixels inward. So every call to this method,
            // including through MousePositionEditor, can shift the cursor.
            KeepCursorInBounds(ref mousePosEditor);

            return mousePosEditor;
        }

        //returns true, if the button was pressed this frame
        public bool IsButtonDown(MouseButton in_Button)
        {
            // Reads the synthetic mouse states built in Update. LEFTMOUSE follows the
            // right-trigger edge, MIDDLEMOUSE the gamepad X one frame late, and RIGHTMOUSE the
            // gamepad B. Every case except LEFTMOUSE first rejects a cursor outside
            // 0..PreferredBackBufferWidth by 0..PreferredBackBufferHeight. As filled by Update,
            // the extra buttons stay released, so those cases return false.
            switch (in_Button)
            {
                //LEFT MOUSE BUTTON
                case MouseButton.LEFTMOUSE:
                    // Pressed now and released before. Because the left button comes from the
                    // trigger edge, this is true on the frame RT rises above 0.1.
                    if (MouseStates[0].LeftButton == ButtonState.Pressed && MouseStates[1].LeftButton == ButtonState.Released)
                        return true; else return false;
                //MIDDLE MOUSE BUTTON
                case MouseButton.MIDDLEMOUSE:
                    // The bounds are inclusive: X equal to the back buffer width still passes, and
                    // only values beyond it or below zero are rejected.
                    if (MouseStates[0].X < 0)
                        return false;
                    if (GET.MouseStates[0].X > g_Camera.GET.Graphics.PreferredBackBufferWidth)
                        return false;
                    if (MouseStates[0].Y < 0)
                        return false;
                    if (MouseStates[0].Y > g_Camera.GET.Graphics.PreferredBackBufferHeight)
                        return false;

                    // The middle button holds the gamepad X of the previous frame, so this fires
                    // one frame after X is pressed.
                    if (MouseStates[0].MiddleButton == ButtonState.Pressed && MouseStates[1].MiddleButton == ButtonState.Released)
                        return true; else return false;
                //RIGHT MOUSE BUTTON
                case MouseButton.RIGHTMOUSE:
                    if (MouseStates[0].X < 0)
                        return false;
                    if (GET.MouseStates[0].X > g_Camera.GET.Graphics.PreferredBackBufferWidth)
                        return false;
                    if (MouseStates[0].Y < 0)
                        return false;
                    if (MouseStates[0].Y > g_Camera.GET.Graphics.PreferredBackBufferHeight)
                        return false;

                    // The right button follows B on the same frame, so this matches a B press made
                    // while the cursor is inside the back buffer.
                    if (MouseStates[0].RightButton == ButtonState.Pressed && MouseStates[1].RightButton == ButtonState.Released)
                        return true; else return false;
                //XBUTTON1
                case MouseButton.XBUTON1:
                    if (MouseStates[0].X < 0)
                        return false;
                    if (GET.MouseStates[0].X > g_Camera.GET.Graphics.PreferredBackBufferWidth)
                        return false;
                    if (MouseStates[0].Y < 0)
                        return false;
                    if (MouseStates[0].Y > g_Camera.GET.Graphics.PreferredBackBufferHeight)
                        return false;

                    if (MouseStates[0].XButton1 == ButtonState.Pressed && MouseStates[1].XButton1 == ButtonState.Released)
                        return true; else return false;
                //XBUTTON2
                case MouseButton.XBUTTON2:
                    if (MouseStates[0].X < 0)
                        return false;
                    if (GET.MouseStates[0].X > g_Camera.GET.Graphics.PreferredBackBufferWidth)
                        return false;
                    if (MouseStates[0].Y < 0)
                        return false;
                    if (MouseStates[0].Y > g_Camera.GET.Graphics.PreferredBackBufferHeight)
                        return false;

                    if ((MouseStates[0].XButton2 == ButtonState.Pressed && MouseStates[1].XButton2 == ButtonState.Released))
                        return true; else return false;
                default:
                    return false;
            }
        }
        //returns true, if the button is being held down
        public bool IsButtonHeld(MouseButton in_Button)
        {
            // Held means pressed on both of the last two mouse states, after the same back-buffer
            // bounds check.
            switch (in_Button)
            {
                //LEFT MOUSE BUTTON
                case MouseButton.LEFTMOUSE:
                    // Holding is read from the trigger, because the synthetic left button is
                    // pressed for only one frame per pull. If RT rises above 0.1 on frame t, frame
                    // t+1 has the states pressed then released and returns false. From frame t+2
                    // both are released, so IsButtonHeld(Button.RT) makes this true, before and
                    // regardless of the bounds check.
                    if (MouseStates[0].LeftButton == ButtonState.Released && MouseStates[1].LeftButton == ButtonState.Released && this.IsButtonHeld(Button.RT))
                        return true;
                    if (MouseStates[0].X < 0)
                        return false;
                    if (GET.MouseStates[0].X > g_Camera.GET.Graphics.PreferredBackBufferWidth)
                        return false;
                    if (MouseStates[0].Y < 0)
                        return false;
                    if (MouseStates[0].Y > g_Camera.GET.Graphics.PreferredBackBufferHeight)
                        return false;

                    if (MouseStates[0].LeftButton == ButtonState.Pressed && MouseStates[1].LeftButton == ButtonState.Pressed)
                        return true; else return false;
                //MIDDLE MOUSE BUTTON
                case MouseButton.MIDDLEMOUSE:
                    if (MouseStates[0].X < 0)
                        return false;
                    if (GET.MouseStates[0].X > g_Camera.GET.Graphics.PreferredBackBufferWidth)
                        return false;
                    if (MouseStates[0].Y < 0)
                        return false;
                    if (MouseStates[0].Y > g_Camera.GET.Graphics.PreferredBackBufferHeight)
                        return false;

                    // Middle held tracks the gamepad X button being held, one frame late.
                    if (MouseStates[0].MiddleButton == ButtonState.Pressed && MouseStates[1].MiddleButton == ButtonState.Pressed)
                        return true; else return false;
                //RIGHT MOUSE BUTTON
                case MouseButton.RIGHTMOUSE:
                    if (MouseStates[0].X < 0)
                        return false;
                    if (GET.MouseStates[0].X > g_Camera.GET.Graphics.PreferredBackBufferWidth)
                        return false;
                    if (MouseStates[0].Y < 0)
                        return false;
                    if (MouseStates[0].Y > g_Camera.GET.Graphics.PreferredBackBufferHeight)
                        return false;

                    // Right held tracks the gamepad B button being held while the cursor is inside
                    // the back buffer.
                    if (MouseStates[0].RightButton == ButtonState.Pressed && MouseStates[1].RightButton == ButtonState.Pressed)
                        return true; else return false;
                //XBUTTON1
                case MouseButton.XBUTON1:
                    if (MouseStates[0].X < 0)
                        return false;
                    if (GET.MouseStates[0].X > g_Camera.GET.Graphics.PreferredBackBufferWidth)
                        return false;
                    if (MouseStates[0].Y < 0)
                        return false;
                    if (MouseStates[0].Y > g_Camera.GET.Graphics.PreferredBackBufferHeight)
                        return false;

                    if (MouseStates[0].XButton1 == ButtonState.Pressed && MouseStates[1].XButton1 == ButtonState.Pressed)
                        return true; else return false;
                //XBUTTON2
                case MouseButton.XBUTTON2:
                    if (MouseStates[0].X < 0)
                        return false;
                    if (GET.MouseStates[0].X > g_Camera.GET.Graphics.PreferredBackBufferWidth)
                        return false;
                    if (MouseStates[0].Y < 0)
                        return false;
                    if (MouseStates[0].Y > g_Camera.GET.Graphics.PreferredBackBufferHeight)
                        return false;

                    if ((MouseStates[0].XButton2 == ButtonState.Pressed && MouseStates[1].XButton2 == ButtonState.Pressed))
                        return true; else return false;
                default:
                    return false;
            }
        }
        //returns true, if the button was released this frame
        public bool IsButtonReleased(MouseButton in_Button)
        {
            // Release edge on the synthetic buttons, with the bounds check applied to all five
            // buttons.
            switch (in_Button)
            {
                //LEFT MOUSE BUTTON
                case MouseButton.LEFTMOUSE:
                    if (MouseStates[0].X < 0)
                        return false;
                    if (GET.MouseStates[0].X > g_Camera.GET.Graphics.PreferredBackBufferWidth)
                        return false;
                    if (MouseStates[0].Y < 0)
                        return false;
                    if (MouseStates[0].Y > g_Camera.GET.Graphics.PreferredBackBufferHeight)
                        return false;

                    // With the trigger-edge left button, this turns true on the frame after RT
                    // rises above 0.1, not when the trigger is let go.
                    if (MouseStates[0].LeftButton == ButtonState.Released && MouseStates[1].LeftButton == ButtonState.Pressed)
                        return true; else return false;
                //MIDDLE MOUSE BUTTON
                case MouseButton.MIDDLEMOUSE:
                    if (MouseStates[0].X < 0)
                        return false;
                    if (GET.MouseStates[0].X > g_Camera.GET.Graphics.PreferredBackBufferWidth)
                        return false;
                    if (MouseStates[0].Y < 0)
                        return false;
                    if (MouseStates[0].Y > g_Camera.GET.Graphics.PreferredBackBufferHeight)
                        return false;

                    if (MouseStates[0].MiddleButton == ButtonState.Released && MouseStates[1].MiddleButton == ButtonState.Pressed)
                        return true; else return false;
                //RIGHT MOUSE BUTTON
                case MouseButton.RIGHTMOUSE:
                    if (MouseStates[0].X < 0)
                        return false;
                    if (GET.MouseStates[0].X > g_Camera.GET.Graphics.PreferredBackBufferWidth)
                        return false;
                    if (MouseStates[0].Y < 0)
                        return false;
                    if (MouseStates[0].Y > g_Camera.GET.Graphics.PreferredBackBufferHeight)
                        return false;

                    // Fires on the frame B is let go, while the cursor is inside the back buffer.
                    if (MouseStates[0].RightButton == ButtonState.Released && MouseStates[1].RightButton == ButtonState.Pressed)
                        return true; else return false;
                //XBUTTON1
                case MouseButton.XBUTON1:
                    if (MouseStates[0].X < 0)
                        return false;
                    if (GET.MouseStates[0].X > g_Camera.GET.Graphics.PreferredBackBufferWidth)
                        return false;
                    if (MouseStates[0].Y < 0)
                        return false;
                    if (MouseStates[0].Y > g_Camera.GET.Graphics.PreferredBackBufferHeight)
                        return false;

                    if (MouseStates[0].XButton1 == ButtonState.Released && MouseStates[1].XButton1 == ButtonState.Pressed)
                        return true; else return false;
                //XBUTTON2
                case MouseButton.XBUTTON2:
                    if (MouseStates[0].X < 0)
                        return false;
                    if (GET.MouseStates[0].X > g_Camera.GET.Graphics.PreferredBackBufferWidth)
                        return false;
                    if (MouseStates[0].Y < 0)
                        return false;
                    if (MouseStates[0].Y > g_Camera.GET.Graphics.PreferredBackBufferHeight)
                        return false;

                    if ((MouseStates[0].XButton2 == ButtonState.Released && MouseStates[1].XButton2 == ButtonState.Pressed))
                        return true; else return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Moves the screen cursor by the left stick once per frame, but only when a WindowManager
        /// exists and has no windows open. The step is LeftThumbStickReverseY(10) with the slow
        /// toggle on and LeftThumbStickReverseY(4) with it off.
        /// </summary>
        private void FakeMouseUpdate()
        {
            //no mouse can be controlled without a WindowManager
            if (WindowManager.GET != null && WindowManager.GET.CurrentOpenWindowCount == 0)
            {
                bool skipMouseMovement = false;
                // Scans every world object, skipping null slots, and keeps scanning after a match.
                // Any object with a controller bound to one of the four left-stick directions
                // marks the stick as taken.
                for (int i = 0; i < g_Game.GET.WorldObjects.Count; i++)
                {
                    if (g_Game.GET.WorldObjects.Count <= i)
                        break;
                    if (g_Game.GET.WorldObjects[i] == null)
                        continue;
                    if (g_Game.GET.WorldObjects[i].DoIHaveAcontrollerUsingThisButton(SmoothButton.Left_Stick_Down))
                    {
                        skipMouseMovement = true;
                    }
                    if (g_Game.GET.WorldObjects[i].DoIHaveAcontrollerUsingThisButton(SmoothButton.Left_Stick_Up))
                    {
                        skipMouseMovement = true;
                    }
                    if (g_Game.GET.WorldObjects[i].DoIHaveAcontrollerUsingThisButton(SmoothButton.Left_Stick_Left))
                    {
                        skipMouseMovement = true;
                    }
                    if (g_Game.GET.WorldObjects[i].DoIHaveAcontrollerUsingThisButton(SmoothButton.Left_Stick_Right))
                    {
                        skipMouseMovement = true;
                    }
                }
                // Only in play mode does a stick-bound object take the stick away from the cursor;
                // in any other editor state the cursor moves regardless of skipMouseMovement.
                if (g_Constants.GET.EditorStateReal == EditorStateType.RUNNING)
                {
                    if (!skipMouseMovement)
                    {
                        // Asking for SLOW here also performs this frame's left-stick-click toggle
                        // when this branch is reached, since Update cleared updatedSlowThisFrame
                        // just before.
                        if (g_Controller.GET.GameControllEditMode(ControlButton.SLOW))
                        {
                            MousePositionOnScreen += LeftThumbStickReverseY(10f);
                        }
                        else
                        {
                            MousePositionOnScreen += LeftThumbStickReverseY(4);
                        }
                    }
                }
                else
                {

                    if (g_Controller.GET.GameControllEditMode(ControlButton.SLOW))
                    {
                        MousePositionOnScreen += LeftThumbStickReverseY(10f);
                    }
                    else
                    {
                        MousePositionOnScreen += LeftThumbStickReverseY(4);
                    }
                }
            }
        }

        /// <summary>
        /// Maps an editor action to the raw queries above and returns whether it fires this frame.
        /// While running, ACCEPT, GRABRUNNING and GRABRUNNINGHELD return false if any world object
        /// has a controller bound to the right trigger, which leaves the trigger to that object.
        /// Otherwise they fall through to the main switch.
        /// </summary>
        public bool GameControllEditMode(ControlButton in_ControllButton)
        {
            if (g_Constants.GET.EditorStateReal == EditorStateType.RUNNING)
            {
                switch (in_ControllButton)
                {
                    case ControlButton.ACCEPT:
                    case ControlButton.GRABRUNNING:
                    case ControlButton.GRABRUNNINGHELD:
                        // The first matching object ends the search with false; with no match the
                        // break leads to the shared switch below.
                        for (int i_Index = 0; i_Index < g_Game.GET.WorldObjects.Count; i_Index += 1)
                        {
                            if (g_Game.GET.WorldObjects[i_Index].DoIHaveAcontrollerUsingThisButton(SmoothButton.Right_Trigger))
                            {
                                return false;
                            }
                        }
                        break;
                }
            }
            switch (in_ControllButton)
            {
                case ControlButton.UNDO:
                    // With the modifier, undo is Ctrl+Z only; without it, an LB press undoes. So
                    // LB alone undoes, while LB with LT held redoes.
                    if (CTRLHeld) return IsKeyDown(Keys.Z);
                    else return IsButtonDown(Button.LB);

                case ControlButton.REDO:
                    // Redo needs the modifier: Ctrl+Y, or LB while CTRLHeld is true.
                    if (CTRLHeld) return IsKeyDown(Keys.Y) || IsButtonDown(Button.LB);
                    else return false;

                case ControlButton.ACCEPT:
                    // Both operands come from the right trigger rising above 0.1 on this frame,
                    // the first through the synthetic left button.
                    return IsButtonDown(MouseButton.LEFTMOUSE) || IsButtonDown(Button.RT);

                case ControlButton.ACCEPTHELD:
                    // Either a held trigger or the mouse-path hold, which itself reports a held RT
                    // from its second frame after the crossing.
                    return IsButtonHeld(MouseButton.LEFTMOUSE) || IsButtonHeld(Button.RT);

                case ControlButton.ACCEPTRELEASED:
                    // Only the trigger release edge, not the synthetic mouse button.
                    return IsButtonReleased(Button.RT);

                case ControlButton.GRABRUNNING:
                    // Grabbing requires EditorState to be RUNNING, while the right-trigger
                    // reservation above applies only when EditorStateReal is RUNNING.
                    if (g_Constants.GET.EditorState == EditorStateType.RUNNING)
                    {
                        // The right mouse here is the synthetic one, a B press inside the back
                        // buffer, so B or an RT press grabs.
                        if (IsButtonDown(MouseButton.RIGHTMOUSE))
                        {
                            return true;
                        }
                        return IsButtonDown(Button.RT);
                    }
                    return false;
                case ControlButton.GRABRUNNINGHELD:
                    if (g_Constants.GET.EditorState == EditorStateType.RUNNING)
                    {
                        if (IsButtonHeld(MouseButton.RIGHTMOUSE))
                        {
                            return true;
                        }
                        return IsButtonHeld(Button.RT);
                    }
                    return false;
                case ControlButton.CANCEL:
                    // A B press counts whether or not the cursor is inside the back buffer,
                    // through the second test. With CTRLHeld the same press also fires DELETE.
                    if (IsButtonDown(MouseButton.RIGHTMOUSE))
                    {
                        return true;
                    }
                    return IsButtonDown(Button.B);

                case ControlButton.ZOOMIN:
                    // Zoom uses held D-pad states, so it repeats every frame while the direction
                    // stays down, starting one frame after the press.
                    return IsButtonHeld(Button.DUP);

                case ControlButton.ZOOMOUT:
                    return IsButtonHeld(Button.DDOWN);

                case ControlButton.STATICTOGGLE:
                    // An S key press or a D-pad left edge toggles static.
                    if (IsKeyDown(Keys.S))
                    {
                        return true;
                    }
                    return IsButtonDown(Button.DLEFT);
                case ControlButton.ROTATIONRESET:
                    return IsButtonDown(Button.DRIGHT);

                case ControlButton.EDITORMODE:
                    // An R key press or a Start press switches editor mode.
                    if (IsKeyDown(Keys.R))
                    {
                        return true;
                    }
                    return IsButtonDown(Button.START);

                case ControlButton.CREATE:
                    // Works only in the editing state. An X press also clears the editor
                    // selection, so each call made on that frame clears it again.
                    if (g_Constants.GET.EditorStateReal != EditorStateType.EDITING)
                    {
                        return false;
                    }
                    if (IsButtonDown(Button.X))
                    {
                        g_EditorStats.GET.ClearSelection(true);

                        return true;
                    }
                    return false;
                case ControlButton.EDIT:
                    if (g_Constants.GET.EditorStateReal != EditorStateType.EDITING)
                    {
                        return false;
                    }
                    // A Y press, in the editing state only.
                    return IsButtonDown(Button.Y);
                case ControlButton.SLOW:
                    // A left-stick click flips the toggle once per frame. Later SLOW calls in the
                    // same frame see updatedSlowThisFrame and return the current value, so two
                    // calls in one frame cannot flip it back.
                    if (this.IsButtonDown(Button.LTCLICK) && !this.updatedSlowThisFrame)
                    {
                        SlowCursorEnabled = !SlowCursorEnabled;
                        this.updatedSlowThisFrame = true;
                    }
                    return SlowCursorEnabled;
                case ControlButton.GRIDTOGGLE:
                    // Outside play mode an A press toggles the grid; when a WindowManager exists,
                    // only while no window is open.
                    if (g_Constants.GET.EditorStateReal != EditorStateType.RUNNING)
                    {
                        if (WindowManager.GET != null)
                            return IsButtonDown(Button.A) && WindowManager.GET.CurrentOpenWindowCount == 0;
                        else
                            return IsButtonDown(Button.A);
                    }
                    return false;
                case ControlButton.DELETE:
                    // A Delete key press, or a B press with CTRLHeld.
                    if (IsKeyDown(Keys.Delete))
                        return true;
                    else
                    {
                        if (CTRLHeld) return IsButtonDown(Button.B);
                        else return false;
                    }
            }
            // Any ControlButton value without a case in this switch ends here with an exception
            // naming that value.
            throw new Exception("Button Controll: " + in_ControllButton + " not implemented");
        }
    }
}
