/*
 * Shows a full-screen image of the controller layout with one Back entry wired to cancel. Draw
 * renders only the image in a HUD pass and never calls the base Draw. Cancelling pushes a fresh
 * main menu screen before the base cancel handling runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using CastleCrushers.Cameras;

namespace GameStateManagement
{
    class ControllerLayoutScreen : MenuScreen
    {
        #region Entries

        MenuEntry Programmers;
        MenuEntry Zenlebex;
        MenuEntry Garvelio;
        MenuEntry Blank2;
        MenuEntry Artist;
        MenuEntry Garvelio2;
        MenuEntry Blank3;
        #endregion


        public ControllerLayoutScreen()
            : base("Credits")
        {
            MenuEntry take = new MenuEntry("Back");
            take.Selected += OnCancel;

            MenuEntries.Add(take);
        }

        void SetMenuEntryText()
        {  }

        public override void Draw(GameTime gameTime)
        {
            g_Camera.GET.BeginHudRender();
            g_Camera.GET.RenderSprite(g_ContentLoader.GET.ControllerLayout, g_Camera.GET.ScreenSizeDiv2, Color.White);
            g_Camera.GET.EndRender();
        }

        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // The main menu is added before base.OnCancel, so it is already on the screen stack
            // when this screen's own cancel handling proceeds.
            ScreenManager.AddScreen(new MainMenuScreen());


            base.OnCancel(playerIndex);
        }
    }
}
