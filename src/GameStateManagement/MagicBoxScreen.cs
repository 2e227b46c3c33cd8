using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using CastleCrushers;
using Cameras = CastleCrushers.Cameras;

namespace GameStateManagement {
  /// <summary>
  /// The magic box screen lets the user enter new codes, view previously
  /// entered codes, view this game's codes or read the help.
  /// </summary>
  class MagicBoxScreen : MenuScreen {
    #region Initialization


    /// <summary>
    /// Constructor.
    /// </summary>
    public MagicBoxScreen()
        : base(" ") {
      // Create our menu entries.
      MenuEntry EnterCodeMenuEntry = new MenuEntry("Enter New Code" );
      EnterCodeMenuEntry.Selected += OnEnterCode;
      // The order of the Add calls sets each entry's index, and Draw uses that index for the
      // entry's row.
      MenuEntries.Add(EnterCodeMenuEntry);

      MenuEntry OldCodeMenuEntry = new MenuEntry( "Previosly Entered Codes" );
      OldCodeMenuEntry.Selected += OnPrevioslyEnteredCodes;
      MenuEntries.Add( OldCodeMenuEntry );

      MenuEntry gameCodeMenuEntry = new MenuEntry( "Physics Lab Codes" );
      gameCodeMenuEntry.Selected += OnThisGamesCodes;
      MenuEntries.Add(gameCodeMenuEntry);

      MenuEntry helpMenuEntry = new MenuEntry( "Help" );
      helpMenuEntry.Selected += OnHelp;
      MenuEntries.Add( helpMenuEntry );

      MenuEntry backMenuEntry = new MenuEntry( "Back" );
      backMenuEntry.Selected += OnCancel;
      MenuEntries.Add( backMenuEntry );

      // This runs each time the screen is built, before any of the code screens can be opened from
      // it.
      CodesManager.g_CodesManager.GET.Startup();
    }

    #endregion

    #region Handle Input

    /// <summary>
    /// Responds to user input, changing the selected entry and accepting
    /// or cancelling the menu.
    /// </summary>
    public override void HandleInput( InputState input ) {
      PlayerIndex playerIndex;

      if( input.IsMenuCancel( ControllingPlayer,
                              out playerIndex ) ) {

      }
      base.HandleInput( input );
    }

    #endregion

    #region Update and Draw

    /// <summary>
    /// Updates the screen.
    /// </summary>
    public override void Update( GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen) {
      base.Update( gameTime, otherScreenHasFocus, coveredByOtherScreen );
    }


    /// <summary>
    /// Draws the magic box screen.
    /// </summary>
    public override void Draw( GameTime gameTime ) {
      // Every HUD draw call below must stay between BeginHudRender and EndRender.
      Cameras.g_Camera.GET.BeginHudRender();
      // The background is drawn at the centre of the screen, before the text, so the entries
      // appear on top of it.
      Cameras.g_Camera.GET.RenderSprite( g_ContentLoader.GET.CodeBoxScreen, Cameras.g_Camera.GET.ScreenSizeDiv2, Color.White );


      // Each entry's row comes from its index: y = 125 + i * 60, so "Back" (index 4) is drawn at y
      // = 365, and every row is centred on x = 627.
      for( int i = 0; i < MenuEntries.Count; i++ ) {
        // The selected entry is drawn white at size 11 and the others gray at size 7. The colour
        // takes TransitionAlpha so the text fades in and out with the screen.
        if( MenuEntries[i].ISSELECTED ) {
          Cameras.g_Camera.GET.HudRenderTextCentered( MenuEntries[i].Text, new Vector2( 627f, 125 + i * 60 ), new Color( Color.White, TransitionAlpha ), 11 );
        }
        else {
          Cameras.g_Camera.GET.HudRenderTextCentered( MenuEntries[i].Text, new Vector2( 627f, 125 + i * 60 ), new Color( Color.Gray, TransitionAlpha ), 7 );
        }
      }
      Cameras.g_Camera.GET.EndRender();
    }


    #endregion

    #region Handle Option Pages

    /// <summary>
    /// This event handler handles "Previosly Entered Codes" user input.
    /// </summary>
    protected void OnPrevioslyEnteredCodes( object sender, PlayerIndexEventArgs e ) {
      // The sub-screen is given the index of the player who chose the entry.
      ScreenManager.AddScreen( new PrevioslyEnteredCodes(), e.PlayerIndex );
    }
    /// <summary>
    /// This event handler handles "Enter New Code" user input.
    /// </summary>
    protected void OnEnterCode( object sender, PlayerIndexEventArgs e ) {
      ScreenManager.AddScreen( new EnterCode(), e.PlayerIndex );
    }

    /// <summary>
    /// This event handler handles Help user input.
    /// </summary>
    protected void OnHelp( object sender, PlayerIndexEventArgs e ) {
      ScreenManager.AddScreen( new HelpScreen(), e.PlayerIndex );
    }
    /// <summary>
    /// This event handler handles "This Games Codes" user input.
    /// </summary>
    protected void OnThisGamesCodes( object sender, PlayerIndexEventArgs e ) {
      ScreenManager.AddScreen( new GamesCodes(), e.PlayerIndex );
    }

    #endregion

    #region Handle Back Input

    /// <summary>
    /// When the user cancels the magic box screen, return to the main menu.
    /// </summary>
    protected override void OnCancel( PlayerIndex playerIndex ) {
      // The main menu is queued behind a loading screen before this screen is cancelled.
      ScreenManager.AddScreen( new LoadingScreen( new MainMenuScreen(), ContentType.MainMenu ) );
      base.OnCancel( playerIndex );
    }
    #endregion  // Handle Back Input
  }
}
