/*
 * Plays tutorial videos through the Tutorials object, drawing and advancing it each frame along
 * with a faded controls image. Back or B stops the videos, exits the screen, queues a loading
 * screen for the main menu and disposes the video object. A controller that was connected and is
 * now gone shows a reconnect message.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameStateManagement;
using CastleCrushers.Cameras;
using CastleCrushers.Source;
using CastleCrushers;
using NORTALOR;
using Microsoft.Xna.Framework.Storage;
using StackIt.Code;
using Project_Universe_XNA.Source.Textors;
using System.Xml.Serialization;
using CyviRex.Phys.Collisions;
using CyviRex.Phys.Factories;
using CyviRex.Phys.Dynamics;
using ProjectMercury.Emitters;



#endregion

namespace TutorialstateManagement
{
    /// <summary>
    /// Screen that plays the tutorial videos and returns to the main menu on Back or B.
    /// </summary>
    class TutorialsScreen : GameScreen
    {

        /// <summary>
        /// A shared instance is created when the type is first used. Tutorials is left null until
        /// it is assigned.
        /// </summary>
        public static TutorialsScreen GET = new TutorialsScreen();
        public ReflectionsName.Reflections Tutorials;
        
        public TutorialsScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }
        public override void LoadContent()
        {              
        }
        public override void HandleInput(InputState input)
        {

            if (input == null)
                throw new ArgumentNullException("input");


            // Reading Value throws if ControllingPlayer is null, so this screen needs a specific
            // controlling player.
            int playerIndex = (int)ControllingPlayer.Value;

            KeyboardState keyboardState   = input.CurrentKeyboardStates[playerIndex];
            GamePadState  gamepadState    = input.CurrentGamePadStates[playerIndex];
            if (gamepadState.Buttons.Back == ButtonState.Pressed || gamepadState.Buttons.B == ButtonState.Pressed)
            {

                // The videos are stopped before disposal, and the field is then set to null, which
                // makes Draw skip it.
                Tutorials.StopAllVids();
                ExitScreen();
                ScreenManager.AddScreen(new LoadingScreen(new MainMenuScreen(), ContentType.MainMenu), ControllingPlayer);
                this.Tutorials.Dispose();
                this.Tutorials = null;
            }

            // True only on the first frame after a controller that was connected is now
            // disconnected.
            bool gamePadDisconnected = !gamepadState.IsConnected &&
                   input.GamePadWasConnected[playerIndex];

            if (gamePadDisconnected)
            {
                new TextorMessage("Please Reconnect The Controller");
            }
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.DarkGray, 0, 0);
            if (Tutorials != null)
            {
                // The video object is advanced inside Draw as well as drawn.
                Tutorials.Update(gameTime);
                Tutorials.Draw(gameTime);
            }
            // During a transition the back buffer is darkened by 255 − TransitionAlpha.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);


            g_Camera.GET.BeginHudRender();

            // The overlay's alpha follows the transition but is capped at 128, so the image never
            // goes above about half opacity.
            byte sf = TransitionAlpha;
            if (sf > 128)
                sf = 128;

            // Subtracting (0,-270) places the image 270 pixels below the screen centre.
            g_Camera.GET.RenderSprite(g_ContentLoader.GET.VideoControlls, g_Camera.GET.ScreenSizeDiv2 - new Vector2(0, -270), new Color(Color.White, sf));
            g_Camera.GET.EndRender();
        }         
    }
}
