/*
 * Splash screen that fades a full-viewport image in and out and then hands off to the intro
 * screen. Two timers created in the constructor exit the screen at 2.5 seconds and add the intro
 * screen at 3.8 seconds. Pressing A or START skips ahead: both timers are invalidated, the screen
 * exits at once, and a new 1.3-second timer adds the intro instead.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement
{
    class PresentsScreen : MenuScreen
    {
        float TimeAlive = 0;
        bool Skipped = false;
        NORTALOR.Timer ExitThis;
        NORTALOR.Timer CreateIntro;

        public PresentsScreen()
            : base("Presents Screen")
        {
            g_ContentLoader.GET.LoadIntroSprites();

            // Both transitions last 1.5 seconds, which sets how fast TransitionAlpha ramps up and
            // down; Draw uses that value as the image alpha.
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(1.5);

            ExitThis = NORTALOR.Timer.CreateTimer(2.5f, delegate() { ExitScreen(); });
            CreateIntro = NORTALOR.Timer.CreateTimer(3.8f, delegate() { ScreenManager.AddScreen(IntroScreen.GET); });
        }

        public override void LoadContent() { }
        public override void UnloadContent() { }
        
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Skipped lets this branch run at most once, so holding the button over several frames
            // does not schedule the intro more than once.
            if (!Skipped && (StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.A) || StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.START)))
            {
                Skipped = true;
                ExitThis.Invalidate();
                CreateIntro.Invalidate();
                ExitScreen();
                NORTALOR.Timer.CreateTimer(1.3f, delegate() { ScreenManager.AddScreen(IntroScreen.GET); });
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);

            byte fade = TransitionAlpha;
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            spriteBatch.Draw(g_ContentLoader.GET.PresentsTexture, fullscreen, new Color(255, 255, 255, (int)fade));

            spriteBatch.End();
        }
    }
}
