using System.Collections.Generic;
using CodesManager;
using CastleCrushers.Cameras;
using Levels.Source;
using Microsoft.Xna.Framework;

namespace GameStateManagement
{
    /// <summary>
    /// The code box's list of this game's codes that the player holds, one tile each, as
    /// PrevioslyEnteredCodes shows all of them. Back returns to the code box.
    /// </summary>
    class GamesCodes : MenuScreen
    {
        const int TileSpacing = 225;

        readonly List<CodeTile> ThisGamesCodes = new List<CodeTile>();

        public GamesCodes()
            : base(" ")
        {
            MenuEntry back = new MenuEntry("Back");
            back.Selected += OnCancel;
            MenuEntries.Add(back);

            g_CodesManager.GET.Startup();
            // Saves are kept in a container named after the game, the title its codes carry.
            foreach (CodeData code in g_CodesManager.GET.EnteredCodes)
                if (code.TitleFrom == g_SaveManager.ContainerName)
                    ThisGamesCodes.Add(new CodeTile(code));
        }

        public override void Draw(GameTime gameTime)
        {
            g_Camera.GET.BeginHudRender();
            g_Camera.GET.RenderSprite(g_ContentLoader.GET.GenericBackplate, g_Camera.GET.ScreenSizeDiv2, Color.White);
            Color color = new Color(Color.White, TransitionAlpha);
            if (ThisGamesCodes.Count == 0)
                g_Camera.GET.HudRenderTextCentered("No codes for this game have been entered", g_Camera.GET.ScreenSizeDiv2, color, 5);
            for (int i = 0; i < ThisGamesCodes.Count; ++i)
                ThisGamesCodes[i].Draw(g_Camera.GET.ScreenSizeDiv2 + new Vector2(-13, i * TileSpacing), color);
            g_Camera.GET.EndRender();
        }
    }
}
