using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CyviRex.Phys;
using CyviRex.Phys.Dynamics;
using CyviRex.Phys.Collisions;
using Library.Profiling;

namespace GameStateManagement
{
    /// <summary>
    /// provides common methods for opening and exiting windows 
    /// </summary>
    public class WindowManager
    {
        //references
        /// <summary>
        /// single instance of the class for singleton
        /// </summary>
        static WindowManager Instance;

        /// <summary>
        /// collection of all windows
        /// </summary>
        readonly List<Window> Windows = new List<Window>();

        /// <summary>
        /// a temp containter while updating
        /// </summary>
        readonly List<Window> WindowsToUpdate = new List<Window>();

        /// <summary>
        /// used to track input across frames.
        /// </summary>
        InputState Input = new InputState();

        /// <summary>
        /// tells us if content is loaded.
        /// </summary>
        bool IsInitialized = true;

        /// <summary>
        /// used to trace windows
        /// </summary>
        bool TraceEnabled = true;

        /// <summary>
        /// enable this to draw windows, disable to not.
        /// </summary>
        public bool RenderWindows = true;

        public static WindowManager GET
        {
            get { return Instance; }
        }

        /// <summary>
        /// default windows size
        /// </summary>
        public Vector2 MenuSize;

        /// <summary>
        /// way of handling all the menu objects.... 
        /// </summary>
        public PhysicsSimulator physicsSimulator;


        /// <summary>
        /// 2 use the Menu Slide thing
        /// </summary>
        public int CurrentOpenWindowCount;

        /// <summary>
        /// this is the window we movin.
        /// </summary>
        private MenuWindow CurrentMovingWindow;

        /// <summary>
        /// are we movin a window?
        /// </summary>
        private bool IsMoving = false;

        /// <summary>
        /// this is used cos we gonna be calculting the delta the window has moved
        /// </summary>
        private Vector2 LastMousePos;

        /// <summary>
        /// all the geoms that are touched by the mouse.
        /// </summary>
        private List<Geom> PickedGeoms;
        #region performance

#if (DEBUG)

        static Profiler ProfilerMenus = new Profiler("Update Menus");
        static Profiler ProfilerMenuPhysics = new Profiler("Update Menu Physics");

#endif
        #endregion

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="game">Game</param>
        public WindowManager(Game game)
        {
            Instance = this;      
            SetupPhysics();
            MenuSize = new Vector2(1280, 720);
        }

        private void SetupPhysics()
        {
            physicsSimulator = new PhysicsSimulator(new Vector2(0, 500));
            physicsSimulator.Clear();

            physicsSimulator.AllowedPenetration = 0.01f;
            physicsSimulator.BiasFactor = 0.5f;
            physicsSimulator.Iterations = 10;
            physicsSimulator.MaxContactsToResolve = 10;

            //not needed, but, for general purpoes, diagnostic output
            physicsSimulator.EnableDiagnostics = false;

            physicsSimulator.NarrowPhaseCollider =
                NarrowPhaseCollider.SAT;
        }
        /// <summary>
        /// makes sure content is loaded, and sets up the window manager
        /// </summary>
        public void Initialize()
        {
            IsInitialized = true;
        }

        /// <summary>
        /// loads content for all windows
        /// </summary>
        public void LoadContent()
        {
            for (int i = 0; i < Windows.Count; i++)
            {
                Windows[i].LoadContent();
            }
        }

        public Vector2 GetPreviewRenderPos(Vector2 in_HudPosition)
        {
            //either have to get camera not uit position so that we can use str8 hud
            //or render its hud elements here indiviudally
            var zoom = CastleCrushers.Cameras.g_Camera.GET.scale * CastleCrushers.Cameras.g_Camera.GET.scale * CastleCrushers.Cameras.g_Camera.GET.scale;
            zoom = 1 / zoom;
            in_HudPosition *= zoom;
            in_HudPosition -= CastleCrushers.Cameras.g_Camera.GET.ScreenSizeDiv2 * zoom;
            in_HudPosition -= CastleCrushers.Cameras.g_Camera.GET.Position;

            return in_HudPosition;
        }

        /// <summary>
        /// tells all windows update, handle input etc
        /// also updates the physics
        /// </summary>
        /// <param name="gameTime">Game Time</param>
        public void Update(GameTime gameTime)
        {
#if (DEBUG)
            ProfilerMenuPhysics.Start();
            ProfilerMenus.Start();
#endif

            #region Update Physics
            if (StackIt.Code.g_Controller.GET.IsKeyHeld(Keys.NumPad9))
            {
                physicsSimulator.Update(0.00005f);
            }
            else
            {
                physicsSimulator.Update(0.001f);
            }
            #endregion

#if (DEBUG)
            ProfilerMenuPhysics.Stop();
#endif

            // Make a copy of the master window list, to avoid confusion if
            // the process of updating one window adds or removes others.
            WindowsToUpdate.Clear();

            foreach (Window Window in Windows)
            {
                WindowsToUpdate.Add(Window);
            }

            // Loop as long as there are windows waiting to be updated.
            bool otherWindowHasFocus = !CCNAMESPACE.CCMain.GET.IsActive;
            bool coveredByOtherWindow = false;

            CurrentOpenWindowCount = 0;
            // Pop the topmost Window off the waiting list.  
            while (WindowsToUpdate.Count > 0)
            {
                Window Window = WindowsToUpdate[WindowsToUpdate.Count - 1];
                WindowsToUpdate.RemoveAt(WindowsToUpdate.Count - 1);

                //ignore this one
                if (Window.WindowState == WindowStates.Hidden)
                {
                    continue;
                }
                else
                {
                    CurrentOpenWindowCount++;
                }
                    

                //do update
                Window.Update(gameTime, otherWindowHasFocus, coveredByOtherWindow);
            }
#if (DEBUG)
            ProfilerMenus.Stop();
#endif
        }



        /// <summary>
        /// draws all windows that have been set to visible
        /// </summary>
        /// <param name="gameTime">Game Time</param>
        public void Render(GameTime gameTime)
        {
            if (!RenderWindows)
            {
                return;
            }

            int count = 0;

            //draw the windows, and the preview objecst in each window.
            //slightly hacky im-sure... but it works, so be it.            
            for (int i = 0; i < Windows.Count; i++)
            {
                if (Windows[i].WindowState == WindowStates.Hidden)
                    continue;

                Windows[i].Draw(gameTime);

                //draw the preview object
                if (g_EditorStats.GET.CurrentSelectedObject != null)
                {
                    //hack our selected property so the object doesnt drawm a selecti in the HUD
                    var orignalSelectedValue = g_EditorStats.GET.CurrentSelectedObject.Selected;
                    g_EditorStats.GET.CurrentSelectedObject.Selected = false;
                    if (g_EditorStats.GET.CurrentSelectedObject.PhysicsEmitter != null)
                    {
                        g_EditorStats.GET.CurrentSelectedObject.PhysicsEmitter.Render(CastleCrushers.Source.g_Constants.GET.WindowPreviewEmmitterPosition);
                        if (g_EditorStats.GET.CurrentSelectedObject.PhysicsEmitter.ObjectToSpawn != null)
                        {
                            g_EditorStats.GET.CurrentSelectedObject.PhysicsEmitter.ObjectToSpawn.Bod.Rotation = 0;
                            g_EditorStats.GET.CurrentSelectedObject.PhysicsEmitter.ObjectToSpawn.RenderBodyAt(GetPreviewRenderPos(CastleCrushers.Source.g_Constants.GET.WindowPreviewEmmitterBulletPosition));
                        }
                    }
                    else
                    {
                        g_EditorStats.GET.CurrentSelectedObject.RenderBodyAt(GetPreviewRenderPos(CastleCrushers.Source.g_Constants.GET.WindowPreviewObjectPosition));
                    }
                    g_EditorStats.GET.CurrentSelectedObject.Selected = orignalSelectedValue;

                    count++;
                }
            }
        }





        #region TraceWindows
        /// <summary>
        /// helper for debugging to show all open windows
        /// </summary>
        void TraceWindows()
        {
            List<string> WindowNames = new List<string>();

            //build a string listing of all the Windows
            foreach (Window window in Windows)
                WindowNames.Add(window.GetType().Name);   
        }
        #endregion



        #region Window Control Methods
        /// <summary>
        /// exits all blocking Windows
        /// </summary>
        public void ExitAllWindows()
        {
            for (int i = 0; i < Windows.Count; i++)
            {
                Windows[i].ExitWindow();
            }
        }


        /// <summary>
        /// Adds a new Window to the screen manager.
        /// </summary>
        public void AddWindow(Window Window)
        {
            Window.IsExiting = false;

            // If we have a graphics device, tell the Window to load content.
            if (IsInitialized)
            {
                Window.LoadContent();
            }

            Windows.Add(Window);

            if (TraceEnabled)
                TraceWindows();
        }

        /// <summary>
        /// Shows a Window, remembering the Window it was called from.
        /// </summary>
        public void ShowWindow(Window in_Window, Window in_OldWindow)
        {
            in_Window.WindowState = WindowStates.TransitionOn;
            in_Window.IsExiting = false;
            in_Window.WindowToSwitchTo = (in_OldWindow == null ? null : in_OldWindow);

            if (in_OldWindow != null)
            {
                if (in_OldWindow.WindowName != null)
                {
                    Console.WriteLine("Show Window : " + in_Window.WindowName + "And Was Called From : " + in_OldWindow.WindowName);
                }
            }
            else
            {
                Console.WriteLine("Show Window : " + in_Window.WindowName + "And Was Called From : None");
            }
        }

        public void ShowWindow(Window in_Window)
        {
            in_Window.WindowState = WindowStates.TransitionOn;
            in_Window.IsExiting = false; //set this up for incase they exited previously
            Console.WriteLine("Show Window : " + in_Window.WindowName + "And Was Called From : None");
        }

        public void HideWindow(Window in_Window)
        {
            in_Window.ExitWindow();
            Console.WriteLine("Hide Window : " + in_Window.WindowName);
        }

        /// <summary>
        /// Removes a Window from the screen manager. You should normally
        /// use ShowWindow or ExitWindow instead of calling this directly, so
        /// the Window can transition off before being removed.
        /// </summary>
        public void RemoveWindowDontUse(Window in_Window)
        {
            // If we have a graphics device, tell the Window to unload content.
            if (IsInitialized)
            {
                in_Window.UnloadContent();
            }

            WindowsToUpdate.Remove(in_Window);
        }


        /// <summary>
        /// gets the window selected by name
        /// </summary>
        /// <param name="in_WindowName">Window Name</param>
        /// <returns></returns>
        public Window GetWindow(string in_WindowName)
        {
            for (int i = 0; i < Windows.Count; i++)
            {
                if (Windows[i].WindowName != null && Windows[i].WindowName == in_WindowName)
                {
                    return Windows[i];
                }
            }

            throw new Exception("Window: " + in_WindowName + " does not exist, OR Window is unnamed.");
        }
        #endregion
    }
}
