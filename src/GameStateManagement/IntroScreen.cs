using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Levels.Source.Save_and_load_system;
using StackIt.Code;

namespace GameStateManagement
{
    /// <summary>
    /// Shows the intro picture after the presents splash, then asks for the storage device and goes
    /// on to the main menu through a loading screen, when A, Start or Enter is pressed or after a
    /// few seconds.
    /// </summary>
    class IntroScreen : MenuScreen
    {
        public static IntroScreen GET = new IntroScreen();

        // Seconds the picture stays once it is fully shown.
        const float ShowTime = 3f;
        float timeShown;
        bool leaving;

        IntroScreen()
            : base("")
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(1.5);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (ScreenState == ScreenState.Active)
                timeShown += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (timeShown > ShowTime || g_Controller.GET.IsButtonDown(Button.A) || g_Controller.GET.IsButtonDown(Button.START))
                GoToMainMenu();
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex player;
            if (input.IsMenuSelect(null, out player))
                GoToMainMenu();
        }

        void GoToMainMenu()
        {
            if (leaving)
                return;
            leaving = true;
            // As at a console's press-start screen, the player chooses where the game saves.
            StorageDeviceManager.GET.PromptForDevice();
            ScreenManager.AddScreen(new LoadingScreen(new MainMenuScreen(), ContentType.MainMenu));
            ExitScreen();
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(g_ContentLoader.GET.IntroTexture, new Rectangle(0, 0, viewport.Width, viewport.Height), new Color(255, 255, 255, (int)TransitionAlpha));
            spriteBatch.End();
        }
    }
}
