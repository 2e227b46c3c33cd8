/*
 * Lists the saved levels on the storage device and opens the chosen one in the editor. LoadContent
 * fetches the save list, splits it through DecodeSaveData into parallel per-save lists and then
 * loads one preview picture per save; a failure at either stage shows a message box whose callback
 * replaces this screen with an ErrorScreen. Draw both reads the gamepad to scroll and select and
 * renders the slots, while HandleInput only watches for a disconnected pad and the back buttons.
 * All per-save lists are indexed together from 0 to SaveCount - 1.
 */
#region Using Statements
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using CastleCrushers.Source;
using Microsoft.Xna.Framework.Input;
using StackIt.Code;
using Project_Universe_XNA.Source.Textors;
#endregion
namespace GameStateManagement
{
    /// <summary>
    /// The save level selection screen change
    /// sub screens depending on how we are saving
    /// </summary>
    internal class LoadLevelScreen : MenuScreen
    {
        #region Fields
        /// <summary>
        /// Created on the first LoadContent call and released in UnloadContent.
        /// </summary>
        ContentManager content;

        

        /// <summary>
        /// Fractional scroll position measured in slots, kept between 0 and SaveCount by Draw; its
        /// whole part picks the highlighted slot.
        /// </summary>
        float ScrollCounter = 0f;    //trys to scroll onto distant save
        /// <summary>
        /// Counts the saves kept by DecodeSaveData and bounds every loop and index over the lists
        /// below.
        /// </summary>
        int SaveCount = 0;
        int CurrentSelected = 0;

        /// <summary>
        /// Preview pictures, in the same order as DataNames.
        /// </summary>
        List<Texture2D> DataPicture;
        List<string> DataNames;
        List<string> DataObjectCount;
        List<string> DataDateSaved;
        List<string> DataTimeSpent;
        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public LoadLevelScreen() : base("Load")
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }


        /// <summary>
        /// Loads graphics content for this screen.
        /// </summary>
        public override void LoadContent()
        {
            

            if (content == null)
            {
                // Built only once, so calling LoadContent again reuses the same manager.
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }

            // Keeps the time spent reading storage from being reported as one long frame.
            ScreenManager.Game.ResetElapsedTime();

            //try and load data if not inform user
            try
            {
                List<string> SaveData = Levels.Source.g_SaveManager.GET.LoadSaveListData();
                // Fills the name lists before the picture loop below, which looks up each picture
                // by the name at the same index.
                DecodeSaveData(SaveData);
                CurrentSelected = 0;
            }
            catch
            {
                // Returns at once, so no pictures are loaded after the save list fails.
                Guide.BeginShowMessageBox("Load Failed", "Level data could not be loaded. Ensure your storage device has not been disconnected", new string[] { "Ok" }, 0, MessageBoxIcon.Alert, new AsyncCallback(LoadDataFail), null);
                return;
            }

            try
            {
                DataPicture = new List<Texture2D>();

                for (int j = 0; j < SaveCount; j++)
                {
                    DataPicture.Add(Levels.Source.g_SaveManager.GET.LoadPicture(DataNames[j]));
                }
            }
            catch
            {
                Guide.BeginShowMessageBox("Load Failed", "Level preview images could not be loaded. Ensure your storage device has not been disconnected", new string[] { "Ok" }, 0, MessageBoxIcon.Alert, new AsyncCallback(LoadDataFail), null);
                return;
            }

        }


        /// <summary>
        /// Notification that the guide has closed down.
        /// </summary>
        void LoadDataFail(IAsyncResult ar)
        {
            // Runs once the user dismisses either failure message: the error screen is pushed
            // before this one exits.
            ScreenManager.AddScreen(new ErrorScreen());
            ExitScreen();
        }

        /// <summary>
        /// Control the data the decoding of save data and storage to list as required
        /// </summary>
        void DecodeSaveData(List<string> in_Data)
        {

            DataNames = new List<string>(0);
            DataObjectCount = new List<string>(0);
            DataDateSaved = new List<string>(0);
            DataTimeSpent = new List<string>(0);

            // Reads the data as records of five strings: name at 0, object count at 1, time spent
            // at 2, date saved at 3, and index 4 is not read. For example, 10 strings give records
            // at i = 0 and i = 5.
            for (int i = 0; i < in_Data.Count; i += 5)
            {
                // A record with no date saved is skipped and not counted.
                if (in_Data[i + 3] != null)
                {
                    SaveCount++;

                    DataNames.Add(in_Data[i]);
                    DataObjectCount.Add(in_Data[i + 1]);
                    DataDateSaved.Add(in_Data[i + 3]);
                    // Time spent is taken from index 2 even though it is added after the date from
                    // index 3.
                    DataTimeSpent.Add(in_Data[i + 2]);
                }
            }
        }

        /// <summary>
        /// Unload graphics content used by the screen.
        /// </summary>
        public override void UnloadContent()
        {
            content.Unload();
        }


        #endregion

        #region Update and Draw


        /// <summary>
        /// Responds to user input, changing between the different screens as required.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // Requires a controlling player to be set on this screen, since Value is read without
            // a check.
            int playerIndex = (int)ControllingPlayer.Value;

            KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];

            // True only on the frame where the pad that was connected before is found
            // disconnected.
            bool gamePadDisconnected = !gamePadState.IsConnected &&
                                       input.GamePadWasConnected[playerIndex];

            if (gamePadDisconnected)
            {
                new TextorMessage("Please Reconnect The Controller");
            }


            // Go back screen:
            if (GamePad.GetState(g_Constants.GET.ControllingPlayer).Buttons.B == ButtonState.Pressed 
                || GamePad.GetState(g_Constants.GET.ControllingPlayer).Buttons.Back == ButtonState.Pressed)
            {
                // The back check reads the pad named in g_Constants directly, not the InputState
                // passed in.
                ScreenManager.AddScreen(new LoadingScreen(new MainMenuScreen(), ContentType.MainMenu));
    
            }
        }


        /// <summary>
        /// Draws the save level selection screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            

            ScreenManager.SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            ScreenManager.SpriteBatch.Draw(g_ContentLoader.GET.GenericBackplate, Vector2.Zero, null, Color.White, 0.0f, Vector2.Zero, 1f, SpriteEffects.None, 1);

            // With no saves the list and selection logic is skipped, so the accept button has no
            // slot to open.
            if (SaveCount == 0)
            {
                ScreenManager.SpriteBatch.DrawString(g_ContentLoader.GET.GameFont, "Warning there are", new Vector2(440, 220), Color.White, 0.0f, Vector2.Zero, 0.9f, SpriteEffects.None, 1.0f);
                ScreenManager.SpriteBatch.DrawString(g_ContentLoader.GET.GameFont, "no save files on", new Vector2(440, 290), Color.White, 0.0f, Vector2.Zero, 0.9f, SpriteEffects.None, 1.0f);
                ScreenManager.SpriteBatch.DrawString(g_ContentLoader.GET.GameFont, "this storage device", new Vector2(440, 360), Color.White, 0.0f, Vector2.Zero, 0.9f, SpriteEffects.None, 1.0f);
                ScreenManager.SpriteBatch.DrawString(g_ContentLoader.GET.GameFont, "press B to exit.", new Vector2(440, 430), Color.White, 0.0f, Vector2.Zero, 0.9f, SpriteEffects.None, 1.0f);
            }
            else
            {


                // Stick Y is positive when pushed up, so dividing by -7 makes up scroll toward
                // earlier saves; a stick held fully down adds about 0.14 per frame.
                ScrollCounter += GamePad.GetState(g_Constants.GET.ControllingPlayer).ThumbSticks.Left.Y / -7;
                ScrollCounter += GamePad.GetState(g_Constants.GET.ControllingPlayer).ThumbSticks.Right.Y / -7;

                if (GamePad.GetState(g_Constants.GET.ControllingPlayer).DPad.Down == ButtonState.Pressed)
                {
                    ScrollCounter += 0.05f;
                }

                if (GamePad.GetState(g_Constants.GET.ControllingPlayer).DPad.Up == ButtonState.Pressed)
                {
                    ScrollCounter -= 0.05f;
                }

                if (ScrollCounter < 0)
                {
                    ScrollCounter = 0;
                }

                // Allowing the counter to reach SaveCount lets the last slot be scrolled fully
                // into place.
                if (ScrollCounter > SaveCount)
                {
                    ScrollCounter = SaveCount;
                }

                CurrentSelected = (int)ScrollCounter;
                
                // Only happens when ScrollCounter sits exactly at SaveCount, e.g. with 3 saves a
                // counter of 3.0 gives 3, which becomes 2, so the index stays inside the lists.
                if (CurrentSelected == SaveCount)
                {
                    CurrentSelected--;
                }

                if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT) || g_Controller.GET.GameControllEditMode(ControlButton.GRIDTOGGLE))
                {

                    // The temporary save is cleared before the selected level is opened in the
                    // editor.
                    Levels.Source.g_SaveManager.GET.DeleteTempSave();


                    ScreenManager.RemoveScreen(this);
                    ScreenManager.AddScreen(new LoadingScreen(new EditorScreen(DataNames[CurrentSelected]), ContentType.Game));

                }



                // An exception on any slot, such as a list shorter than SaveCount, stops drawing
                // the remaining slots for this frame but still lets SpriteBatch.End run below.
                try
                {
                    for (int i = 0; i < SaveCount; i++)
                    {
                        Color in_Color = new Color(70, 70, 70, 255);

                        if (i == CurrentSelected) 
                            in_Color = Color.White;


                        string DataText = DataNames[i];
                        // Drops the first five characters of the stored name before it is shown.
                        DataText = DataText.Remove(0, 5);

                        // Slots are 200 pixels apart but scroll 140 pixels per unit, so the
                        // selected slot drifts down as the counter grows: slot 0 at counter 0 sits
                        // at y 100, slot 2 at counter 2 sits at y 220.
                        Vector2 DrawLocation = new Vector2(310, 100 + (200 * i) - (140 * ScrollCounter));
                        ScreenManager.SpriteBatch.DrawString(g_ContentLoader.GET.GameFont, "Save Slot : " + DataText, DrawLocation + new Vector2(23, 13), in_Color, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 1.0f);
                        ScreenManager.SpriteBatch.DrawString(g_ContentLoader.GET.GameFont, "Object Count : " + DataObjectCount[i], DrawLocation + new Vector2(288, 75), in_Color, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 1.0f);
                        ScreenManager.SpriteBatch.DrawString(g_ContentLoader.GET.GameFont, "Saved At : " + DataDateSaved[i], DrawLocation + new Vector2(288, 110), in_Color, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 1.0f);
                        ScreenManager.SpriteBatch.DrawString(g_ContentLoader.GET.GameFont, "Time Spent : " + DataTimeSpent[i], DrawLocation + new Vector2(288, 145), in_Color, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 1.0f);


                        // Each preview is drawn in two bands: source rows 0 to 75 above rows 76 to
                        // 143, in the order the picture was taken.
                        Rectangle SourceRect = new Rectangle(0, 76, 256, 68);
                        // The top band is drawn 53 pixels below DrawLocation and is 76 rows tall,
                        // so the lower band, drawn at 129, starts exactly where it ends.
                        Rectangle CutRect = new Rectangle(0, 0, 256, 76);


                        ScreenManager.SpriteBatch.Draw(DataPicture[i], DrawLocation + new Vector2(20, 10 + 77) - new Vector2(0, 34), CutRect, in_Color, 0.0f, Vector2.Zero, 1f, SpriteEffects.None, 1.0f);
                        ScreenManager.SpriteBatch.Draw(DataPicture[i], DrawLocation + new Vector2(20, 10 + 77) + new Vector2(0, 42), SourceRect, in_Color, 0.0f, Vector2.Zero, 1f, SpriteEffects.None, 1.0f);
                        // The tile frame is drawn after the preview with the same tint, so
                        // unselected slots are dimmed as a whole.
                        ScreenManager.SpriteBatch.Draw(g_ContentLoader.GET.SaveTile, DrawLocation + new Vector2(10, 40), null, in_Color, 0.0f, Vector2.Zero, 1f, SpriteEffects.None, 1.0f);
                    }
                }
                catch
                {
                    Console.WriteLine("Load preview images have changed. Crash prevented");
                }
               
            }

          

            ScreenManager.SpriteBatch.End();

            // Fades the screen while it is transitioning on or off.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }


        #endregion
    }
}
