/*
 * Help screen that lets the base menu draw first and then paints the help image, centred, over it
 * in a HUD pass; input is left entirely to the base class.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using CastleCrushers.Cameras;

namespace GameStateManagement
{
    
    class HelpScreen : MenuScreen
    {
       
        public HelpScreen()
            : base(" ")
        {  }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            g_Camera.GET.BeginHudRender();
            g_Camera.GET.RenderSprite(g_ContentLoader.GET.MagicBoxHelpScreen, g_Camera.GET.ScreenSizeDiv2, Color.White);
            g_Camera.GET.EndRender();
        }

        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);
        }

    }
}
