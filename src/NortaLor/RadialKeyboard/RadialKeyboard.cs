#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using CastleCrushers.Cameras;
using CastleCrushers.Source;

#endregion

namespace NortaLor.RadialKeyboard
{
    /// <summary>
    /// Circular on-screen keyboard. Update reads stick direction and buttons only when the keyboard
    /// is visible and the fade has ended. returnState is -1 while open and 1 once closed. After
    /// closing, an empty currentText means the entry was cancelled.
    /// </summary>
    public class RadialKeyboard : Microsoft.Xna.Framework.DrawableGameComponent
    {
        #region PROPERTIES
        /// <summary>
        /// Amount of items apart of the selected keyboard type
        /// </summary>
        public int nItems { get; protected set; }

        /// <summary>
        /// Current Index on nItems
        /// </summary>
        public int curItem { get; protected set; }

        /// <summary>
        /// The virtual origin of the keyboard, default are half the width and half the height of the keyboard base
        /// </summary>
        public Vector2 origin { get; protected set; }

        /// <summary>
        /// The location (relative to the keyboard origin) where the keyboard will be drawn
        /// </summary>
        public Vector2 position { get; protected set; }

        /// <summary>
        /// How far will the keys be apart of the keyboard origin (think radius)
        /// </summary>
        public int keyDistance { get; protected set; }

        /// <summary>
        /// Fade amount (alpha already occupied in the graphic objects)
        /// </summary>
        protected int fade;

        /// <summary>
        /// Fading speed
        /// </summary>
        public int fadeSpeed = 24;

        /// <summary>
        /// Keyboards types
        /// </summary>
        public List<string> keySet = new List<string>() { "ABCDEFGHIJKLMNOPQRSTUVWXYZ", "0123456789" };

        /// <summary>
        /// Returned state
        /// </summary>
        public int returnState { get; private set; }

        /// <summary>
        /// Are we visible or not?
        /// </summary>
        public bool isVisible { get; set; }

        /// <summary>
        /// Current keyboard selected
        /// </summary>
        public int currentKeyboard { get; set; }

        /// <summary>
        /// Keyboard base
        /// </summary>
        public Texture2D keyboardBase { get; protected set; }

        /// <summary>
        /// Selected item base
        /// </summary>
        public Texture2D selectedItem { get; protected set; }

        /// <summary>
        /// Font used to draw the letter 
        /// </summary>
        public SpriteFont keyFont { get; protected set; }

        /// <summary>
        /// Shown during keyboard so you know how to accept the action
        /// </summary>
        public Texture2D acceptButton { get; protected set; }

        /// <summary>
        /// Font color
        /// </summary>
        public Color fontColor { get; protected set; }

        /// <summary>
        /// Label to describe what you're doing
        /// </summary>
        public string descriptionText { get; protected set; }

        /// <summary>
        /// Label to say how to accept the action
        /// </summary>
        public string acceptText { get; protected set; }

        /// <summary>
        /// What you have typed so far
        /// </summary>
        public string currentText { get; protected set; }

        /// <summary>
        /// Precision to discern when an item has been selected
        /// </summary>
        public int precision = 1;

        /// <summary>
        /// Show the current text?
        /// </summary>
        public bool showCurrentText = true;

        /// <summary>
        /// Previous Controller State - 360
        /// </summary>
        private GamePadState pGPS;
        #endregion

        #region CONSTRUCTORS
        public RadialKeyboard(Game game, Vector2 _origin, Vector2 _position, int _keyDistance, Texture2D _keyboardBase, Texture2D _selectedItem, Texture2D _acceptButton, SpriteFont _keyFont, Color _fontColor, string _descriptionText, string _acceptText)
            : base(game)
        {
            this.position = _position;
            this.keyDistance = _keyDistance;
            this.keyboardBase = _keyboardBase;
            this.selectedItem = _selectedItem;
            this.acceptButton = _acceptButton;
            this.keyFont = _keyFont;
            this.fontColor = _fontColor;
            this.descriptionText = _descriptionText;
            this.acceptText = _acceptText;
            this.currentText = "";

            this.isVisible = false;
            this.curItem = -1;

            // -1 in either coordinate means the centre of the base texture on that axis. For
            // example, a 512-wide base gives origin.X = 256.
            this.origin = new Vector2(_origin.X == -1 ? keyboardBase.Width >> 1 : _origin.X, _origin.Y == -1 ? keyboardBase.Height >> 1 : _origin.Y);

            this.currentKeyboard = 0;

            // Seeds the previous state so the first Update's "pressed this frame" checks have
            // something to compare against.
            pGPS = GamePad.GetState(PlayerIndex.One);
        }
        #endregion

        #region FUNCTIONS
        public void ToggleVisibility()
        {
            this.isVisible = !this.isVisible;
            // Starts a fade. Update adds fadeSpeed until fade reaches 255, then sets it to 0,
            // which unlocks input. With speed 24 the values run 1, 25, ..., 241, 265, and fade
            // becomes 0 after 11 updates.
            this.fade = 1;
            // A speed of 0 leaves fade stuck at 1, so input never unlocks.
            this.fadeSpeed = (int)MathHelper.Clamp(this.fadeSpeed, 0, 255);
            if (this.isVisible)
                this.returnState = -1;
            else this.returnState = 1;
        }

        public void Show()
        {
            // Every Show starts on the letter set.
            this.currentKeyboard = 0;
            this.isVisible = true;
            this.fade = 1;
            this.fadeSpeed = (int)MathHelper.Clamp(this.fadeSpeed, 0, 255);
            if (this.isVisible)
                this.returnState = -1;
        }

        public void Hide()
        {
            this.isVisible = false;
            this.fade = 1;
            this.fadeSpeed = (int)MathHelper.Clamp(this.fadeSpeed, 0, 255);
            this.returnState = 1;
        }
        #endregion

        #region INITIALIZATION
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            LoadContentReal();
        }

        public void LoadContentReal()
        {
            base.LoadContent();
        }
        #endregion

        #region UPDATE & DRAW
        public override void Update(GameTime gameTime)
        {
            // Circular dead zone, and both sticks are summed, so either stick can point at a key.
            GamePadState GPS = GamePad.GetState(g_Constants.GET.ControllingPlayer, GamePadDeadZone.Circular);
            if (this.isVisible && fade == 0)
            {
                // First, see hat the direction of the controller is
                Vector2 dir = GPS.ThumbSticks.Right + GPS.ThumbSticks.Left; dir.Normalize();
                // Normalizing a zero vector yields NaN. NaN fails all four comparisons, so a
                // centred stick falls to the else branch and clears the selection.
                if (dir.X > 0 || dir.X < 0 || dir.Y > 0 || dir.Y < 0)
                {
                    // Get the angle [0 .. Pi] where the controller is pointed at
                    float angle = (float)Math.Acos(dir.Y);
                    angle = (float)Math.Round(angle, precision);
                    // Then get a conversion value from angle to know which item to pick

                    // This is slow but it is only done when the user is pressing a direction in the controller so it is ok.
                    // I know some vector maths can solve this but this is needed for precision reasons (i.e. a user can press the correct angle but even so be mistaken)

                    for (int i = 0; i < nItems; i++)
                    {
                        // 0.017453292 converts degrees to radians. With 26 letters, item 1 is
                        // 13.85 degrees, 0.2417 rad, which rounds to 0.2. The match needs exact
                        // equality after rounding, and the first match wins. If nothing matches,
                        // curItem keeps its last value. nItems is set in Draw, so before the first
                        // Draw this loop does not run.
                        float angleItem = (float)Math.Round(((360.0f / (float)nItems) * i) * 0.017453292f, precision);
                        // Matches?
                        if (angleItem == angle)
                        {
                            if (dir.X < 0)
                            {
                                // Mirrors to the left side. Match i=1 with X<0 gives item 25 of
                                // 26, which is drawn at 346 degrees. When i=0 this wraps to item 0.
                                curItem = (keySet[this.currentKeyboard].Length - i) % keySet[this.currentKeyboard].Length;
                                break;
                            }
                            else
                            {
                                curItem = i;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    curItem = -1;
                }

                // Edge-triggered: down now and up last frame. With no key pointed, this confirms
                // only if some text exists. An empty entry cannot be confirmed.
                if (GPS.IsButtonDown(Buttons.A) && pGPS.IsButtonUp(Buttons.A))
                {
                    if (curItem == -1 && this.currentText.Length != 0)
                    {
                        this.Hide();
                    }
                    if (curItem >= 0 && curItem < keySet[this.currentKeyboard].Length)
                    {
                        this.currentText += keySet[this.currentKeyboard].Substring(curItem, 1);
                    }
                }
                if (GPS.IsButtonDown(Buttons.RightTrigger) && pGPS.IsButtonUp(Buttons.RightTrigger))
                {
                    if (curItem == -1 && this.currentText.Length != 0)
                    {
                        this.Hide();
                    }
                    if (curItem >= 0 && curItem < keySet[this.currentKeyboard].Length)
                    {
                        this.currentText += keySet[this.currentKeyboard].Substring(curItem, 1);
                    }
                }
                else if (GPS.IsButtonDown(Buttons.B) && pGPS.IsButtonUp(Buttons.B))
                {
                    // Cancel empties the text, which tells the caller this close was not a
                    // confirm.
                    this.currentText = "";
                    this.Hide();
                }
                if (GPS.IsButtonDown(Buttons.Y) && pGPS.IsButtonUp(Buttons.Y) && this.currentText.Length > 0)
                {
                    this.currentText = this.currentText.Substring(0, this.currentText.Length - 1);
                }

                if (GPS.IsButtonDown(Buttons.RightShoulder) && pGPS.IsButtonUp(Buttons.RightShoulder))
                {
                    // Steps forward with wrap-around. With 2 sets, index 1 goes to 0.
                    this.currentKeyboard = (this.currentKeyboard = this.currentKeyboard + 1) % keySet.Count;
                }
                if (GPS.IsButtonDown(Buttons.LeftShoulder) && pGPS.IsButtonUp(Buttons.LeftShoulder))
                {
                    // Steps back. Index 0 becomes -1 and wraps to Count-1.
                    this.currentKeyboard = (this.currentKeyboard = this.currentKeyboard - 1) < 0 ? keySet.Count - 1 : this.currentKeyboard;
                }
            }

            // Stored on every frame, including hidden and fading ones. A button held through the
            // fade therefore does not register as a new press when the fade ends.
            pGPS = GPS;


            // We are fading?
            if (fade < 255 && fade > 0) fade += fadeSpeed;
            if (fade >= 255) fade = 0;

            base.Update(gameTime);
        }

        /// <summary>
        /// An overload that takes the screen's transition alpha. Only this overload renders the
        /// keyboard.
        /// </summary>
        public void Draw(GameTime gameTime, byte TransitionAlpha)
        {
            if (this.isVisible)
            {
                g_Camera.GET.RenderSprite(keyboardBase, position, new Color(Color.White, TransitionAlpha));

                if (curItem == -1 && fade == 0)
                {
                    g_Camera.GET.RenderSprite(acceptButton, position, new Color(Color.White, TransitionAlpha));
                }
                if (fade == 0)
                {
                    Vector2 tSize = keyFont.MeasureString(acceptText);
                    g_Camera.GET.HudRenderText(acceptText, new Vector2(position.X - tSize.X / 2.0f, position.Y - tSize.Y / 2.0f), 8, fontColor);
                }
                // Draw the letters
                nItems = keySet[this.currentKeyboard].Length;
                float angleRelation = 360.0f / nItems;

                // Draw the two texts
                Vector2 tSizeDescription = keyFont.MeasureString(descriptionText);
                g_Camera.GET.HudRenderTextCentered(descriptionText, new Vector2((position.X + keyboardBase.Width + origin.X) / 2.0f - tSizeDescription.X / 2.0f, origin.Y - tSizeDescription.Y / 2.0f), fontColor, 8);
                // Text condition
                Vector2 tSizeCurrent = keyFont.MeasureString(currentText);

                // Cut out the number of letters if they exceed a certain threshold
                if (currentText.Length > 16)
                {
                    char[] c = new char[16];
                    for (int i = 0; i < 16; i++)
                    {
                        c[i] = currentText[i];
                    }
                    currentText = new string(c);
                }
                // Dash!
                char[] chrs = new char[(int)(currentText.Length + currentText.Length / 4.01f)];
                int k = 0;
                for (int j = 0; j < chrs.Length; j++)
                {
                    // The dash slots split the text into groups of four, for example
                    // ABCD-EFGH-IJKL-MNOP.
                    if (j == 4 || j == 9 || j == 14)
                    {
                        chrs[j] = '-';
                    }
                    else
                    {
                        chrs[j] = currentText[k];
                        k++;
                    }
                }
                // The entry is drawn at a fixed screen point, not relative to position.
                g_Camera.GET.HudRenderTextCentered(new string(chrs), new Vector2(640.0f, 624.0f), new Color(Color.White, TransitionAlpha), 3);
                for (int i = 0; i < nItems; i++)
                {
                    // Letter i
                    string str = keySet[this.currentKeyboard].Substring(i, 1);
                    // Measure it
                    Vector2 tSize2 = keyFont.MeasureString(str);
                    Vector2 stringMiddlePoint = new Vector2(tSize2.X / 2.0f, tSize2.Y / 2.0f);

                    // Find the letter position
                    Vector2 letterPosition = new Vector2((float)(position.X + 15.0f + keyDistance * Math.Sin((Math.PI * (angleRelation * i)) / 180.0)),
                                                            (float)(position.Y + 35.0f - keyDistance * Math.Cos((Math.PI * (angleRelation * i)) / 180.0)));

                    if (curItem == i && fade == 0)
                    {
                        // General hud draw bit
                        g_Camera.GET.HudRenderTextCentered(str, letterPosition - stringMiddlePoint, Color.White, 13);
                    }
                    // Unselected letters appear once the fade passes its midpoint.
                    if (fade > 127 || fade == 0)
                    {
                        if (curItem != i)
                        {
                            g_Camera.GET.HudRenderTextCentered(str, letterPosition - stringMiddlePoint, Color.Gray, 7);
                        }
                    }
                }
            }
            base.Draw(gameTime);
        }
        #endregion        
    }
}
