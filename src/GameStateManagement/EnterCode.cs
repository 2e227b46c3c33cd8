/*
 * Lets the player type a code on a radial on-screen keyboard, then checks its length once the
 * keyboard closes. The constructor builds and shows the keyboard and records itself as the static
 * instance. Update polls the keyboard each frame. Empty input returns to MagicBoxScreen, a length
 * other than 16 shows a message box whose callbacks reopen the keyboard, and exactly 16 characters
 * go to the codes manager.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameStateManagement;

using CCNAMESPACE;
using CastleCrushers.Cameras;
using CastleCrushers.Source;

using NortaLor.RadialKeyboard;

namespace GameStateManagement
{
    class EnterCode : MenuScreen
    {
        //-------------------------------//
        //			Data Members		 //
        //-------------------------------//
        private readonly string message = "Code Entered Was Too Short";
        /// <summary>
        /// One message box instance serves both the too-short and too-long cases, and its Accepted
        /// and Cancelled events both reopen the keyboard.
        /// </summary>
        private MessageBoxScreen CodeEnteredWasOutOfRangeMessageBox;

        /// <summary>
        /// The constructor overwrites this, so GET returns the most recently constructed screen, or
        /// null before the first one.
        /// </summary>
        private static EnterCode instance;
        private RadialKeyboard KeyBoard;
        /// <summary>
        /// True while waiting for the keyboard to close, so Update acts on the typed text only once
        /// per keyboard session.
        /// </summary>
        private bool IsTypeingCode;

        //-------------------------------//
        //		Singleton methods		 //
        //-------------------------------//
        public static EnterCode GET
        {
            get { return instance; }
        }

        //-------------------------------//
        //			Methods				 //
        //-------------------------------//
        public EnterCode()
            : base(" ")
        {
            instance = this;
            KeyBoard = new RadialKeyboard(CCMain.GET, -Vector2.One, new Vector2(627f, 340f), 192, g_ContentLoader.GET.BaseKeyboardImage, 
                g_ContentLoader.GET.SelectedItemImage, g_ContentLoader.GET.OkButtonImage, g_ContentLoader.GET.GameFont, Color.White, "", "");         

            KeyBoard.Initialize();
            KeyBoard.LoadContentReal();

            CodeEnteredWasOutOfRangeMessageBox = new MessageBoxScreen(message);
            CodeEnteredWasOutOfRangeMessageBox.Accepted += OnCodeEnteredWasOutOfRange;
            CodeEnteredWasOutOfRangeMessageBox.Cancelled += OnCodeEnteredWasOutOfRange;

            KeyBoard.Show();
            IsTypeingCode = true;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            KeyBoard.Update(gameTime);

            // Example: 15 or 17 characters add the message box; 16 submits the code and leaves the
            // keyboard hidden; 0 opens MagicBoxScreen and exits.
            if (IsTypeingCode &&
                KeyBoard.isVisible == false)
            {
                if (KeyBoard.currentText.Length == 0)
                {
                    this.ScreenManager.AddScreen(new MagicBoxScreen(), g_Constants.GET.ControllingPlayer);
                    ExitScreen();
                }
                else if (KeyBoard.currentText.Length < 16)
                {
                    this.ScreenManager.AddScreen(CodeEnteredWasOutOfRangeMessageBox, ControllingPlayer);                    
                }
                else if (KeyBoard.currentText.Length > 16)
                {
                    this.ScreenManager.AddScreen(CodeEnteredWasOutOfRangeMessageBox, ControllingPlayer);
                }
                else if (KeyBoard.currentText.Length == 16)
                {
                    //test code
                    CodesManager.g_CodesManager.GET.AttemptAddCode(KeyBoard.currentText);
                }

                // Cleared after any branch so the message box isn't added again every frame; only
                // OnCodeEnteredWasOutOfRange sets it back to true.
                IsTypeingCode = false;
            }
            
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            // Background and keyboard draw between BeginHudRender and EndRender, both faded by
            // TransitionAlpha during screen transitions.
            g_Camera.GET.BeginHudRender();

            g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.MagicBoxEnterBackground, new Vector2(640, 360), 
                new Color(Color.White, TransitionAlpha), 0.0f, 1.0f, .5f);

            // Render the texture
            KeyBoard.Draw(gameTime, TransitionAlpha);

            g_Camera.GET.EndRender();
        }

        public override void HandleInput(InputState input)
        {
                base.HandleInput(input);
        }

        /// <summary>
        /// Shared handler for accept and cancel: reshows the keyboard and resumes waiting for
        /// input.
        /// </summary>
        private void OnCodeEnteredWasOutOfRange(object sender, PlayerIndexEventArgs e)
        {
            KeyBoard.Show();
            IsTypeingCode = true;
        }

		protected override void OnCancel(PlayerIndex playerIndex)
		{
			// Backing out opens MagicBoxScreen before the base class handles the cancel.
			ScreenManager.AddScreen(new MagicBoxScreen());
			base.OnCancel(playerIndex);
		}
    }

    internal class PlayerIndexEventArgs : EventArgs
    {
        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }
        private PlayerIndex playerIndex;
    }
}
