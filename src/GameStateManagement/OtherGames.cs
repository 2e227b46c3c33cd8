/*
 * Runs a screen that hosts the OtherGamesReflections display, with fade transitions, and leaves it
 * on the B or Back button. LoadContent builds and initializes that display, and Draw both updates
 * and draws it every frame. In trial-quit mode Draw also shows a quit prompt, and leaving exits
 * the whole game; otherwise leaving replaces this screen with a new MainMenuScreen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using GameStateManagement;
using Microsoft.Xna.Framework.Content;
using CastleCrushers.Source;


namespace GameStateManagement
{
    class OtherGames : GameScreen
    {
        #region Fields

        ContentManager content;
        OtherGamesReflectionsName.OtherGamesReflections Games;

        System.Random random = new System.Random();
        #endregion

        #region Initialization


        public OtherGames()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            // Created only once, so loading the screen again reuses the same content manager.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            // Resets the game clock so the game loop does not try to catch up for the time spent
            // loading.
            ScreenManager.Game.ResetElapsedTime();

            Games = new OtherGamesReflectionsName.OtherGamesReflections(CCNAMESPACE.CCMain.GET);
            Games.Initialize();
            Games.LoadContentReal();
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        #endregion

        #region Update and Draw

        public override void HandleInput(InputState input)
        {
            // Reads the controlling player's pad directly instead of using the InputState
            // argument, so a held button counts on every frame it stays down.
            GamePadState gp = GamePad.GetState(g_Constants.GET.ControllingPlayer);

            if (gp.Buttons.B == ButtonState.Pressed || GamePad.GetState(g_Constants.GET.ControllingPlayer).Buttons.Back == ButtonState.Pressed)
            {
                if (g_Constants.GET.TrialQuit)
                {
                    // Returning here skips ExitScreen and the new main menu, because the game is
                    // closing.
                    ScreenManager.Game.Exit();
                    return;
                }

                this.ExitScreen();

                GameStateManagement.ScreenManager.GET.AddScreen(new MainMenuScreen());
            }
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.CornflowerBlue, 0, 0);

            // The hosted display is updated from Draw, so it advances once per drawn frame rather
            // than once per Update call.
            Games.Update(gameTime);

            Games.Draw(gameTime);

            // A TransitionPosition above zero means the screen is still fading in or out; 255 -
            // TransitionAlpha gives the fade amount.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);

            if (g_Constants.GET.TrialQuit)
            {
                ScreenManager.SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

                // The quit prompt is drawn 240 pixels below the centre of the screen.
                CastleCrushers.Cameras.g_Camera.GET.RenderSprite(g_ContentLoader.GET.BtoQuit, CastleCrushers.Cameras.g_Camera.GET.ScreenSizeDiv2 + new Vector2(0, 240), .01f);
                
                ScreenManager.SpriteBatch.End();
            }
        }

        #endregion
    }
}
