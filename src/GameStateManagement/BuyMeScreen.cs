/*
 * Shows a darkened background, a slowly turning gear and an overlay image, and acts on controller
 * buttons polled in Update. Back returns to the main menu through a loading screen, confirm exits
 * the game, and X opens the marketplace for the controlling player before returning to the menu.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace GameStateManagement
{
    class BuyMeScreen : MenuScreen
    {
        float rotation;

        public BuyMeScreen()
            : base("Buy Me Screen")
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(1.5);
        }

        public override void LoadContent()
        {
            
        }

        public override void UnloadContent()
        {
            
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // B or Back removes this screen and reloads the main menu with its content.
            if (StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.B) || StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.BACK))
            {
                ScreenManager.RemoveScreen(this);

                ScreenManager.AddScreen(new LoadingScreen(new MainMenuScreen(), ContentType.MainMenu));
            }

            if (StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.A) || StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.START))
            {
                ScreenManager.Game.Exit();
            }

            if (StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.X))
            {
                ScreenManager.RemoveScreen(this);
                // ControllingPlayer must hold a value here, or reading Value throws.
                Guide.ShowMarketplace(ControllingPlayer.Value);
                ScreenManager.AddScreen(new LoadingScreen(new MainMenuScreen(), ContentType.MainMenu));
            }

            // Adds one radian for every 3000 ms of game time, so a 16 ms frame adds about 0.0053.
            rotation += gameTime.ElapsedGameTime.Milliseconds / 3000.0f;
        }
        public override void Draw(GameTime gameTime)
        {
            CastleCrushers.Cameras.g_Camera.GET.BeginHudRender();

            Color temp = new Color(Color.White, (byte)(255));
            // A tint of 40 out of 255 on each channel darkens the background to about 16%
            // brightness.
            CastleCrushers.Cameras.g_Camera.GET.RenderSprite(g_ContentLoader.GET.Background, CastleCrushers.Cameras.g_Camera.GET.ScreenSizeDiv2, new Color(40, 40, 40, (255)));
            // The gear sits at the horizontal centre at y = -300 and turns in the opposite
            // direction to rotation.
            CastleCrushers.Cameras.g_Camera.GET.RenderSpriteScaledRotated(g_ContentLoader.GET.Gear4, new Vector2(CastleCrushers.Cameras.g_Camera.GET.ScreenSizeDiv2.X, -300), temp, Vector2.One, -rotation, true);
            CastleCrushers.Cameras.g_Camera.GET.RenderSprite(g_ContentLoader.GET.BuyMeScreen, CastleCrushers.Cameras.g_Camera.GET.ScreenSizeDiv2, temp);

            CastleCrushers.Cameras.g_Camera.GET.EndRender();
        }
    }
}
