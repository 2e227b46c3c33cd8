/*
 * Defines a game screen with half-second on and off transitions that loads and frees no content
 * and updates as if no other screen ever covers it.
 */
namespace GameStateManagement
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    internal class BackgroundScreen : GameScreen
    {
        #region Constructor


        public BackgroundScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }


        #endregion

        #region Loading Abstract Methods Implementation


        public override void LoadContent()
        {
        }


        public override void UnloadContent()
        {
        }


        #endregion

        #region Update and Draw


        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Passes false for coveredByOtherScreen, so the base update always treats this screen
            // as uncovered, whatever screens are stacked above it.
            base.Update(gameTime, otherScreenHasFocus, false);
        }


        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            // Spans the whole viewport from the origin, so a 1280 by 720 viewport gives (0, 0,
            // 1280, 720).
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);
            byte fade = TransitionAlpha;
        }


        #endregion
    }
}
