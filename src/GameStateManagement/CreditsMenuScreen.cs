/*
 * Shows the credits as a menu screen with heading entries, two blank spacer entries and a Back
 * entry, but draws only one full-screen credits image in place of the menu text. Choosing Back or
 * cancelling adds a new main menu screen, and the base handler then exits this screen.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CastleCrushers.Cameras;
using CastleCrushers.Source;
using CastleCrushers;
#endregion

namespace GameStateManagement
{
    /// <summary>
    /// The credits screen lists the people who made the game.
    /// </summary>
    internal class CreditsMenuScreen : MenuScreen
    {
        readonly MenuEntry Programmers;
        readonly MenuEntry Zenlebex;
        readonly MenuEntry Garvelio;
        readonly MenuEntry Artist;
        readonly MenuEntry Garvelio2;
        readonly MenuEntry Blank2;
        readonly MenuEntry Blank3;
        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public CreditsMenuScreen() : base("Credits")
        {
            Programmers = new MenuEntry("Programmers");
            Zenlebex = new MenuEntry("Morgan");
            Garvelio = new MenuEntry("Casey");
            Garvelio2 = new MenuEntry("Casey");
            Artist = new MenuEntry("Artist");
            // The single-space entries only add a gap, but the base menu's up and down navigation
            // still stops on them.
            Blank3 = new MenuEntry(" ");
            Blank2 = new MenuEntry(" ");
            // Create our menu entries.
            MenuEntry backMenuEntry = new MenuEntry("Back");


            // Uses the base class's event-handler overload of OnCancel, so choosing Back acts
            // exactly like pressing cancel.
            backMenuEntry.Selected += OnCancel;


            // Add entries to the menu.
            MenuEntries.Add(Programmers);
                MenuEntries.Add(Zenlebex);
                MenuEntries.Add(Garvelio);
                MenuEntries.Add(Blank2);
                MenuEntries.Add(Artist);
                MenuEntries.Add(Garvelio2);
                MenuEntries.Add(Blank3);
            MenuEntries.Add(backMenuEntry);
        }
        /// <summary>
        /// Does not call the base Draw, so the entries' text is never drawn; only the image below
        /// appears.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            g_Camera.GET.BeginHudRender();
            // The image is centred on half the screen size in HUD space.
            g_Camera.GET.RenderSprite(g_ContentLoader.GET.CreditsScreen, g_Camera.GET.ScreenSizeDiv2, Color.White);
            g_Camera.GET.EndRender();
        }
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // The main menu is added before the base handler calls ExitScreen, so it is already in
            // place while this screen transitions off.
            ScreenManager.AddScreen(new MainMenuScreen());
            base.OnCancel(playerIndex);
        }
    }
}
