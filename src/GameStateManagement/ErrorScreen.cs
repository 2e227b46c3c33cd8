/*
 * Shows a recovery screen after a storage error and returns to the main menu once a connected
 * storage device is available. On each Update, pressing A, B or Start while no device is connected
 * opens the forced device prompt, unless the system Guide is already showing. Once a device is
 * present and connected, the temporary save is deleted at most once and the screen replaces itself
 * with MainMenuScreen. Draw renders a backplate, a slowly turning gear and the explanatory text,
 * all inside one HUD render pass.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using CastleCrushers.Source;
using Tutorials.Source;
using Levels;
using Levels.Source;
using CastleCrushers;
using CastleCrushers.Cameras;
using Library.Helper;
using NORTALOR;
using StackIt.Code;
using Levels.Source.Save_and_load_system;
namespace GameStateManagement
{
    class ErrorScreen : MenuScreen
    {

        #region Fields

        float TimeAlive=0;
        /// <summary>
        /// Guards DeleteTempSave so it runs at most once for this screen instance.
        /// </summary>
        bool hasCheckSave = false;
        NORTALOR.Timer ExitThis;
        NORTALOR.Timer CreateIntro;
        float rotation = 0;
        #endregion

        #region Initialization


        ///<summary>
        /// Constructor.
        ///</summary>
        public ErrorScreen()
            : base("Error Screen")
        {
            this.TransitionOnTime = TimeSpan.FromSeconds(1.5);
            this.TransitionOffTime = TimeSpan.FromSeconds(1.5);

        }



        #endregion

        #region Load/UnloadContent

        ///<summary>
        /// Load graphics content for the game.
        ///</summary>
        public override void LoadContent()
        {


        }


        ///<summary>
        /// Unload graphics content when the game comes off the error screen.
        ///</summary>
        public override void UnloadContent()
        {

        }
        #endregion

        #region Update and Draw


        ///<summary>
        /// Updates the error screen.
        ///</summary>
        public override void Update(GameTime gameTime,
                                    bool otherScreenHasFocus, 
                                    bool coveredByOtherScreen)
        {

            if (g_Controller.GET.IsButtonDown(Button.A) || g_Controller.GET.IsButtonDown(Button.START) || g_Controller.GET.IsButtonDown(Button.B))
            {
                // A null device and a disconnected device are treated the same: either one needs a
                // new prompt. The button check repeats every frame while a button is held.
                if (StorageDeviceManager.GetDevice == null || !StorageDeviceManager.GetDevice.IsConnected)
                {
                    // The prompt is not opened while a Guide dialog is already on screen.
                    if (!Guide.IsVisible)
                    {
                        StorageDeviceManager.GET.PromptForDeviceForced();
                    }
                }               
            }

            if (StorageDeviceManager.GetDevice != null && StorageDeviceManager.GetDevice.IsConnected)
            {
                // If the Guide is visible on the frame the device becomes available, the deletion
                // is skipped, but the menu switch below still happens.
                if(!hasCheckSave && !Guide.IsVisible)
                {
                    g_SaveManager.GET.DeleteTempSave();
                    hasCheckSave = true;
                }

                // This runs on any Update in which the device is connected. The screen removes
                // itself right after adding the menu, so the switch happens once.
                this.ScreenManager.AddScreen(new MainMenuScreen());
                this.ScreenManager.RemoveScreen(this);
            }


            // Milliseconds is only the millisecond part of the elapsed time. A 16 ms frame adds
            // 16/3000 ≈ 0.0053 radians, which is about one radian every three seconds.
            rotation += gameTime.ElapsedGameTime.Milliseconds / (3000f);
        }

        public override void Draw(GameTime gameTime)
        {
            // Every sprite and text call below must stay between BeginHudRender and EndRender.
            g_Camera.GET.BeginHudRender();
            g_Camera.GET.RenderSprite(g_ContentLoader.GET.GenericBackplate, g_Camera.GET.ScreenSizeDiv2, Color.White);

            g_Camera.GET.RenderSpriteScaledRotated(g_ContentLoader.GET.Gear4, new Vector2(g_Camera.GET.ScreenSizeDiv2.X, 1000), rotation, 1, 1);
            
            g_Camera.GET.RenderTextCentered("Recovery Screen", new Vector2(g_Camera.GET.ScreenSizeDiv2.X, 200), 1.2f, Color.Red);
            g_Camera.GET.RenderTextCentered("A recoverable error has occured", new Vector2(g_Camera.GET.ScreenSizeDiv2.X, 300), 0.7f, Color.White);
            g_Camera.GET.RenderTextCentered("Please ensure your storage device is still connected", new Vector2(g_Camera.GET.ScreenSizeDiv2.X, 340), 0.7f, Color.White);
            g_Camera.GET.RenderTextCentered("If you were saving, it may have been lost.", new Vector2(g_Camera.GET.ScreenSizeDiv2.X, 380), 0.7f, Color.White);

            g_Camera.GET.RenderTextCentered("Press A to return to the main menu", new Vector2(g_Camera.GET.ScreenSizeDiv2.X, 450), 0.7f, Color.LightGreen);

            g_Camera.GET.EndRender();

        }


        #endregion
    }
}
