#region File Description
//-----------------------------------------------------------------------------
// MessageBoxScreen.cs
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
#if WINDOWS_PHONE
using Microsoft.Phone.Tasks;
#endif
#endregion

namespace GameStateManagement
{
    /// <summary>
    /// A popup message box screen, used to display "are you sure?"
    /// confirmation messages.
    /// </summary>
    class MessageBoxScreen : GameScreen
    {
        #region Fields

        protected string message;

        #endregion

        #region Events

        public event EventHandler<PlayerIndexEventArgs> Accepted;
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        #endregion

        #region Initialization

        public MessageBoxScreen(string message)
            : this(message, true)
        { }


        public MessageBoxScreen(string message, bool includeUsageText)
        {

            if (includeUsageText)
            {
                this.message = message + "\n" +
                    "(A) OK\n" +
                    "(B) Cancel";
            }
            else
            {
                this.message = message;
            }

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        #endregion

        #region Handle Input

        public override void LoadContent()
        {
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // We pass in our ControllingPlayer, which may either be null (to
            // accept input from any player) or a specific index. If we pass a null
            // controlling player, the InputState helper returns to us which player
            // actually provided the input. We pass that through to our Accepted and
            // Cancelled events, so they can tell which player triggered them.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                // Raise the accepted event, then exit the message box.
                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));

                //if we are doing a notice to kick them from pground. ie. as a guest then do input                                  
                if (message.Contains("No gamer signed in"))
                {
                    Guide.ShowSignIn(1, false);
                }  

                ExitScreen();
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                // Raise the cancelled event, then exit the message box.
                if (Cancelled != null)
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }

        }


        #endregion

        #region Draw


        /// <summary>
        /// Draws the message box.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Darken down any other screens that were drawn beneath the popup.

            // Center the message text in the viewport.
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            Vector2 textPosition = (viewportSize - textSize) / 2;

            // The background includes a border somewhat larger than the text itself.
            const int hPad = 32;
            const int vPad = 16;

            Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - hPad,
                                                          (int)textPosition.Y - vPad,
                                                          (int)textSize.X + hPad * 2,
                                                          (int)textSize.Y + vPad * 2);

            // Fade the popup alpha during transitions.
            Color color = new Color(255, 255, 255, (int)TransitionAlpha);


            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);                      
            spriteBatch.Draw(g_ContentLoader.GET.MessageBoxBackplate, backgroundRectangle, color);
            spriteBatch.DrawString(font, message, textPosition, color);
            spriteBatch.End();
        }


        #endregion
    }
    class CannotBuyMeScreen : MessageBoxScreen
    {
        #region Fields
        public bool GuestFail;

        #endregion
        #region Events

        public new event EventHandler<PlayerIndexEventArgs> Cancelled;

        #endregion

        #region Initialization

        public CannotBuyMeScreen(bool in_GuestFail)
            : base(" ", false)
        {
            GuestFail = in_GuestFail;
        }
        

        #endregion
        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;            
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // We pass in our ControllingPlayer, which may either be null (to
            // accept input from any player) or a specific index. If we pass a null
            // controlling player, the InputState helper returns to us which player
            // actually provided the input. We pass that through to our Accepted and
            // Cancelled events, so they can tell which player triggered them.
            if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                // Raise the cancelled event, then exit the message box.
                if (Cancelled != null)
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }

        }
        public override void Draw(GameTime gameTime)
        {
            // Darken down any other screens that were drawn beneath the popup.

            // Center the message text in the viewport.
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            Vector2 textPosition = (viewportSize - textSize) / 2;

          


            // Fade the popup alpha during transitions.
            Color color = new Color(255, 255, 255, (int)TransitionAlpha);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            Vector2 textPosition2 = CastleCrushers.Cameras.g_Camera.GET.ScreenSizeDiv2;
            textPosition2.X -= g_ContentLoader.GET.GuestBackplate.Width / 2;
            textPosition2.Y -= g_ContentLoader.GET.GuestBackplate.Height / 2;

            if (GuestFail)
            {
                spriteBatch.Draw(g_ContentLoader.GET.GuestBackplate,textPosition2,color);
            }
            else
            {
                spriteBatch.Draw(g_ContentLoader.GET.GeneralBuyFailBackplate,textPosition2,color);
            }
            spriteBatch.End();
           
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (Guide.IsTrialMode == false)
            {
                ExitScreen();
            }
        }
    }
}
