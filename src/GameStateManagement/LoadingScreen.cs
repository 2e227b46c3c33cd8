/*
 * Shows a transition screen while a worker thread loads or unloads content for the requested
 * ContentType, then hands control to the screen given at construction. The first constructor
 * starts the thread and picks a tip to show. The second starts a thread only when loading is slow
 * and never sets up tips. The worker clears LoadingContentThread as its last loading step, and
 * Update polls that field: once it is null, this screen exits and adds the next screen for the
 * captured player. Draw renders a backplate, a rotating gear and either a changing tip or an
 * animated "Loading" caption, plus two warning lines.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CastleCrushers.Cameras;
using CyviRex.Phys;
using System.Diagnostics;
using CastleCrushers;
using CastleCrushers.Source;
using Library.Helper;
using Microsoft.Xna.Framework.Input;

namespace GameStateManagement
{
    /// This screen is shown whenever the game content is loading.
    internal class LoadingScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// The worker thread can replace this with an ErrorScreen if the Game load throws, so it is
        /// only read in Update once the thread has cleared LoadingContentThread.
        /// </summary>
        GameScreen ScreenToLoadAfterLoading;
        ContentType TypeToLoad;

        /// <summary>
        /// Captured once at construction, so the next screen is added for this player even if the
        /// global value changes while loading.
        /// </summary>
        PlayerIndex CurrentPlayer;

        bool otherScreensAreGone;

        /// <summary>
        /// Parallel lists: index i in both is one two-line tip, so both always get the same number
        /// of entries. They stay null for load types without tips, and Draw then shows the
        /// "Loading" caption instead.
        /// </summary>
        List<string> SmallTutorialsLine1;
        List<string> SmallTutorialsLine2;

        /// <summary>
        /// Also acts as the completion signal. The worker sets it to null after its work and
        /// padding, and Update reads null as "done". It is also null when the second constructor
        /// starts no thread.
        /// </summary>
        private Thread LoadingContentThread;
        private bool ThreadLoadingCompleted = false;

        /// <summary>
        /// Seconds accumulated in Update. It drives the gear angle and the dot count, and Draw
        /// resets it to 0 each time it swaps the tip after 4.1 s.
        /// </summary>
        private float TimeSpentLoadingOrSaving = 0;

        private int Alive;

        /// <summary>
        /// Index into both tip lists, drawn at random from 0 up to Count minus 1.
        /// </summary>
        private int TutorialToRender;
        #endregion

        #region Initialization

        /// <summary>
        /// Loading starts here, before the screen is added, so the worker may already be running or
        /// finished by the first Update.
        /// </summary>
        public LoadingScreen(GameScreen in_ScreenToLoadAfterLoading, ContentType in_TypeToLoad)
        {
            ScreenName = "LoadingScreen";
            TimeSpentLoadingOrSaving = 0;
            ScreenToLoadAfterLoading = in_ScreenToLoadAfterLoading;
            TypeToLoad = in_TypeToLoad;

            CurrentPlayer = g_Constants.GET.ControllingPlayer;
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            Alive = 0;

            //This is now thread
            StartLoadingContent();

            // Reads TypeToLoad, so it must run after that field is set. The worker never touches
            // the tip lists.
            SetupMiniTutorials();
        }

        /// <summary>
        /// This constructor loads nothing (ContentType.None). When loading slow, because None is in
        /// the sleep list, the thread still waits up to 4 s before finishing.
        /// </summary>
        public LoadingScreen(GameScreen in_ScreenToLoadAfterLoading, bool IsLoadingSlow)
        {
            ScreenName = "LoadingScreen";
            TimeSpentLoadingOrSaving = 0;
            ScreenToLoadAfterLoading = in_ScreenToLoadAfterLoading;
            TypeToLoad = ContentType.None;

            CurrentPlayer = g_Constants.GET.ControllingPlayer;
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            Alive = 0;

            if (IsLoadingSlow == false)
            {
                // No thread is started, so Update switches to the next screen on its first call.
                return;
            }

            //This is now thread
            StartLoadingContent();
        }

        /// <summary>
        /// Tips are built only for VideoTutorials, None, LevelSelect and MainMenu, the same types
        /// that get the minimum display time in the worker. Ten common tips plus five chosen by
        /// trial mode give 15 either way.
        /// </summary>
        private void SetupMiniTutorials()
        {
            if (TypeToLoad == ContentType.VideoTutorials || TypeToLoad == ContentType.None || TypeToLoad == ContentType.LevelSelect || TypeToLoad == ContentType.MainMenu)
            {
                SmallTutorialsLine1 = new List<string>();
                SmallTutorialsLine2 = new List<string>();

                SmallTutorialsLine1.Add("You can save the game by");
                SmallTutorialsLine2.Add("going to the edit world menu");

                SmallTutorialsLine1.Add("If you place 2 World Pins on");
                SmallTutorialsLine2.Add("one object it becomes static");

                SmallTutorialsLine1.Add("Hold (B) on a selected object/s");
                SmallTutorialsLine2.Add("to delete it/them");

                SmallTutorialsLine1.Add("You can drag out a selection box");
                SmallTutorialsLine2.Add("by holding (Accept) and dragging");

                SmallTutorialsLine1.Add("The right trigger is (Accept)");
                SmallTutorialsLine2.Add("Tapping (B) will deselect");

                SmallTutorialsLine1.Add("You can copy your selection");
                SmallTutorialsLine2.Add("by pressing (Right Bumper)");

                SmallTutorialsLine1.Add("You should try Zombies 2.0");
                SmallTutorialsLine2.Add("Avalible on indie games");

                SmallTutorialsLine1.Add("You should try Project Alpha");
                SmallTutorialsLine2.Add("Avalible on indie games");

                SmallTutorialsLine1.Add("Ideas, complaints and questions??");
                SmallTutorialsLine2.Add("Games@mail.example");

                SmallTutorialsLine1.Add("So... Last week I saw a mudcrab");
                SmallTutorialsLine2.Add("everyone has been talking about it");

                // Trial mode adds five tips about the full version. Otherwise it adds five usage
                // tips.
                if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode == true)
                {
                    SmallTutorialsLine1.Add("In the full game you can use");
                    SmallTutorialsLine2.Add("up to 200 objects at once !!");

                    SmallTutorialsLine1.Add("The trebuchet sample is avalible");
                    SmallTutorialsLine2.Add("in the full version");

                    SmallTutorialsLine1.Add("The full version has 10 save slots");
                    SmallTutorialsLine2.Add("and no time limit");

                    SmallTutorialsLine1.Add("The full version has access to the");
                    SmallTutorialsLine2.Add("codebox to unlock new features");

                    SmallTutorialsLine1.Add("The full version is much better");
                    SmallTutorialsLine2.Add("we recommend it");
                }
                else
                {
                    SmallTutorialsLine1.Add("Pressing (Accept) on most menu items");
                    SmallTutorialsLine2.Add("resets them to a default value");

                    SmallTutorialsLine1.Add("Object emmiters are powerful");
                    SmallTutorialsLine2.Add("but don't have too many");

                    SmallTutorialsLine1.Add("You can drag paste some copied objects");
                    SmallTutorialsLine2.Add("by holding (Accept) and dragging");

                    SmallTutorialsLine1.Add("You can undo deletion and creation");
                    SmallTutorialsLine2.Add("by tapping the left bumper");

                    SmallTutorialsLine1.Add("Heavy circles with high friction");
                    SmallTutorialsLine2.Add("make great wheels");
                }

                // Random.Next excludes its upper bound, so with 15 tips the index falls in 0..14.
                TutorialToRender = PeldezaMath.GET.GameRandom.Next(0, SmallTutorialsLine1.Count);                           
            }
        }

        /// <summary>
        /// Builds and starts the worker. It runs one switch on TypeToLoad, pads the time for some
        /// types so the screen stays up about 4 s, and then clears the thread field to signal
        /// Update.
        /// </summary>
        public void StartLoadingContent()
        {
            LoadingContentThread = new System.Threading.Thread(delegate()
                {
                    // Pins the worker to hardware thread 5 before any loading starts.
                    LoadingContentThread.SetProcessorAffinity(new int[] { 5 });

                    System.Diagnostics.Stopwatch LoadTime = new Stopwatch();
                    LoadTime.Start();

                    switch (TypeToLoad)
                    {
                        // Loads gameplay sprites and unloads the menu-side content managers, then
                        // switches the editor to edit mode. An exception from that last step swaps
                        // the next screen for an ErrorScreen, so the handoff in Update still
                        // happens.
                        case ContentType.Game: 
                            g_ContentLoader.GET.LoadGameplaySprites();

                            //Unload content not sure if this needs to be done
                            g_ContentLoader.ContentAdvertisements.Unload();
                            g_ContentLoader.ContentCodeBox.Unload();
                            g_ContentLoader.VideoContent.Unload();
                            g_ContentLoader.ContentTutorials.Unload();

                            //This will throw an exception if something goes wrong
                            try
                            {
                                EditorScreen.GET.ChangeToEditModeUnThreaded();
                            }
                            catch (System.Exception)
                            {
                                //Call an error screen
                                ScreenToLoadAfterLoading = new ErrorScreen();
                            }
                            break;
                        // Main menu sprites are loaded first, and gameplay content is unloaded
                        // afterward.
                        case ContentType.MainMenu:
                            //Unload and load context
                            g_ContentLoader.GET.LoadMainMenuSprites();

                            //Now unload all the content that's not needed by this screen
                            g_ContentLoader.GET.UnloadGameplayContent();
                            break;

                        case ContentType.Debug:
                            g_ContentLoader.GET.LoadDebugSprites();
                            break;

                        // Clears the other menu content managers and gameplay content before
                        // loading the videos.
                        case ContentType.VideoTutorials:

                            //I split these contents super uniquly for a reason so this is fine!!
                            //Unload content not sure if this needs to be done
                            g_ContentLoader.ContentAdvertisements.Unload();
                            g_ContentLoader.ContentCodeBox.Unload();
                            g_ContentLoader.ContentTutorials.Unload();

                            g_ContentLoader.GET.UnloadGameplayContent();
                            g_ContentLoader.GET.LoadVideos();
                            break;
                        case ContentType.CodeBox:
                            g_ContentLoader.GET.LoadCodeBoxStuff();
                            break;     
                        case ContentType.Advertisments:
                            g_ContentLoader.GET.LoadAdvertisementSprites();
                            break;
                        // None and Error load nothing, so only the padding sleep below can follow.
                        case ContentType.None:
                            break;
                        case ContentType.Error:
                            break;
                    }

                    LoadTime.Stop();

                    // Pads listed types to about 4 s in total. For example, a 1500 ms load gives
                    // SleepTime 2500, and the worker sleeps 2.5 s. A load over 4000 ms gives a
                    // negative value, and there is no sleep.
                    int SleepTime = 4000 - (int)LoadTime.ElapsedMilliseconds;

                    //Except any negative values or super positive values
                    if (SleepTime > 0 && SleepTime < 8000)
                    {
                        //Don't sleep if its the initial load
                        if (TypeToLoad == ContentType.VideoTutorials || TypeToLoad == ContentType.None || TypeToLoad == ContentType.LevelSelect || TypeToLoad == ContentType.MainMenu)
                        {
                            Thread.Sleep(SleepTime);
                        }
                    }

                    // Update treats this null as "loading finished". Anything the next screen
                    // needs has to be loaded before this line runs.
                    LoadingContentThread = null;                     
                    ThreadLoadingCompleted = true;
                });

            // Name and priority must be set before Start.
            LoadingContentThread.Name = "Loading Thread";
            LoadingContentThread.Priority = System.Threading.ThreadPriority.Normal;
            LoadingContentThread.Start();
        }
        #endregion

        #region Update and Draw

        /// <summary>
        /// Advances the animation timer every frame. Once the worker has cleared its thread field,
        /// or none was started, it exits and pushes the next screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
             // Converts frame time to seconds, so a 16 ms frame adds 0.016.
             TimeSpentLoadingOrSaving += gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
              
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            //If the thread is still loading don't be ready to allow screen change
            if (LoadingContentThread == null)
            {
                // The field is null only after the loader's final step, or when the second
                // constructor starts no thread.
                ExitScreen();
                // Uses the player captured at construction, together with
                // ScreenToLoadAfterLoading, which the worker may have replaced with an
                // ErrorScreen.
                ScreenManager.AddScreen(ScreenToLoadAfterLoading, CurrentPlayer);
            }
        }

        /// Draws the loading screen.
        public override void Draw(GameTime gameTime)
        {
            // If we are the only active screen, that means all the previous screens
            // must have finished transitioning off. We check for this in the Draw
            // method, rather than in Update, because it isn't enough to just test
            // ScreenState == TransitionOff: we only want to print the load message
            // once the previous screen has finished drawing one final time.
            if (ScreenState == ScreenState.Active &&
                ScreenManager.GetScreens().Length == 1)
            {
                otherScreensAreGone = true;
            }

            // The backplate's alpha follows TransitionAlpha, so it fades in with the 0.5 s
            // transition set in the constructors.
            Color drawColor = new Color(255, 255, 255, (int)TransitionAlpha);

            g_Camera.GET.BeginHudRender();
            g_Camera.GET.RenderSprite(g_ContentLoader.GET.GenericBackplate, new Vector2(640, 360), drawColor);
            g_Camera.GET.EndRender();

            Alive++;

                g_Camera.GET.BeginHudRender();

                // Gear angle is half the elapsed seconds, in radians. It jumps back to 0 whenever
                // the timer is reset for a new tip.
                g_Camera.GET.RenderSpriteScaledRotated(g_ContentLoader.GET.Gear4, new Vector2(640, -200), TimeSpentLoadingOrSaving / 2.0f, 1.0f, 1.0f);

                string TextToRender = "Loading";

                // Three dots per second, wrapped by subtraction. At t = 0.2 it gives 0 dots, at t
                // = 1.0 it gives 3, and at t = 1.5 the value is 4, which wraps to 1.
                int dots = (int)(TimeSpentLoadingOrSaving * 3);

                while (dots > 3)
                {
                    dots -= 3;
                }

                for (int i = 0; i < dots; i++)
                {
                    TextToRender += ".";
                }

                // Only screens built with tips show them in place of the "Loading" caption.
                if (SmallTutorialsLine1 != null)
                {
                    g_Camera.GET.RenderTextCentered(SmallTutorialsLine1[TutorialToRender], new Vector2(g_Camera.GET.ScreenSizeDiv2.X, 400), 0.8f, Color.White);
                    g_Camera.GET.RenderTextCentered(SmallTutorialsLine2[TutorialToRender], new Vector2(g_Camera.GET.ScreenSizeDiv2.X, 445), 0.8f, Color.White);

                    // After 4.1 s a new random tip is picked, possibly the same one, and the timer
                    // resets. This also restarts the gear angle and the dots.
                    if (TimeSpentLoadingOrSaving > 4.1f)
                    {
                        TutorialToRender = PeldezaMath.GET.GameRandom.Next(0, SmallTutorialsLine1.Count);
                        TimeSpentLoadingOrSaving = 0;
                    }
                }
                else
                {
                    g_Camera.GET.RenderTextCentered(TextToRender, new Vector2(g_Camera.GET.ScreenSizeDiv2.X, 400), 1, Color.White);
                }

                // Both warning lines are drawn on every frame, whatever is being loaded.
                g_Camera.GET.RenderTextCentered("Do not turn off your Xbox", new Vector2(g_Camera.GET.ScreenSizeDiv2.X, 590), 0.5f, Color.Red);
                g_Camera.GET.RenderTextCentered("Do not unplug your storage device", new Vector2(g_Camera.GET.ScreenSizeDiv2.X, 620), 0.5f, Color.Red);

                g_Camera.GET.EndRender();
        }
        #endregion
    }
}
