/*
 * Runs menu windows that appear and disappear through a transition position and carry a physics
 * body that springs back to the origin. The WindowState setter is the hub: entering TransitionOn
 * from Hidden calls Setup then AddToPhysics, and entering Hidden calls RemoveFromPhysics, which
 * may show a follow-on window. Update assigns a state every frame from the exiting and covered
 * flags and also switches the editor between MENU and EDITING. MenuWindow sizes its body from its
 * entries, reads controller input and forwards select, hover, left and right to the chosen entry.
 * CreateControllerWindow is a four-entry menu that cycles the control, direction and mode choices,
 * and on Finish adds a controller object to the editor's selected object.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CastleCrushers.Cameras;
using CastleCrushers.Source;
using CastleCrushers;
using StackIt.Code;
using CyviRex.Phys;
using CyviRex.Phys.Factories;
using CyviRex.Phys.Dynamics;
using Microsoft.Xna.Framework.Input;
using NORTALOR;
using CyviRex.Phys.Collisions;

namespace GameStateManagement
{
    /// <summary>
    /// Update picks one of these each frame, and the WindowState setter acts only when the value
    /// changes between particular pairs.
    /// </summary>
    public enum WindowStates
    {
        TransitionOn = 0,
        Active = 1,
        TransitionOff = 2,
        Hidden = 3
    }

    public abstract class Window
    {
        public Body Bod;
        public Geom Geo;
        public TimeSpan TransitionOffTime = TimeSpan.Zero;
        public TimeSpan TransitionOnTime = TimeSpan.Zero;
        /// <summary>
        /// 1 means fully off and 0 means fully on. UpdateTransition clamps the value to 0..1 when a
        /// transition ends.
        /// </summary>
        public float TransitionPosition = 1;
        /// <summary>
        /// Starting at Hidden means the first assignment of TransitionOn runs Setup and
        /// AddToPhysics.
        /// </summary>
        private WindowStates WindowStatePrivate = WindowStates.Hidden;
        public WindowStates WindowState
        {
            get { return WindowStatePrivate; }
            set 
            {
                // The old state is kept so Setup and AddToPhysics run only when entering
                // TransitionOn from Hidden. Update assigns TransitionOn every
                // frame, and that must not rebuild the body.
                WindowStates temp = WindowStatePrivate;

                WindowStatePrivate = value;

                if (WindowStatePrivate == WindowStates.TransitionOn && temp == WindowStates.Hidden)
                {
                    // Setup must run first because, in MenuWindow, it creates the Bod and Geo that
                    // AddToPhysics hands to the simulator.
                    Setup();
                    AddToPhysics();
                    Console.WriteLine(WindowName + " Menu Has Been Set To Transition On");
                }
                // This runs only on the change into Hidden.
                if (WindowStatePrivate == WindowStates.Hidden && temp != WindowStates.Hidden)
                {
                    RemoveFromPhysics();
                    Console.WriteLine(WindowName + " Menu Has Been Set To Hidden");
                }
            }
        }
        public bool IsExiting = false;
        public string WindowName;
        public bool IsPopup = false;
        /// <summary>
        /// When true, hiding or exiting shows WindowToSwitchTo. Setup and AddToPhysics set it back
        /// to true each time the window opens.
        /// </summary>
        public bool SwapToOldMenu = true;
        public Window WindowToSwitchTo;
        public byte TransitionAlpha
        {
            get
            {
                // Inverts the position: 0 gives 255 (opaque), 1 gives 0, and 0.5 gives 127.5,
                // which is truncated to 127.
                return (byte)(255f - TransitionPosition * 255);
            }
        }
        public Vector2 MenuSize;

        public bool OtherWindowHasFocus;


        /// <summary>
        /// True only while no other window has focus and the state is TransitionOn or Active. Menu
        /// entries are drawn as selected only when this holds.
        /// </summary>
        protected bool IsActive
        {
            get
            {
                return !OtherWindowHasFocus &&
                       (WindowState == WindowStates.TransitionOn ||
                        WindowState == WindowStates.Active);
            }
        }
        
        
        /// <summary>
        /// MenuWindow overrides this to build the body and size the menu.
        /// </summary>
        protected virtual void Setup()
        {
            Console.WriteLine(WindowName + "THIS SHOULD NOT GET CALLED");
            SwapToOldMenu = true;
        }
        /// <summary>
        /// The follow-on window is shown and the reference is cleared, so a later hide does not
        /// show it again. If SwapToOldMenu is false, the reference is kept.
        /// </summary>
        public virtual void RemoveFromPhysics()
        {

            if (WindowToSwitchTo != null)
            {
                if (SwapToOldMenu == true)
                {
                    WindowManager.GET.ShowWindow(WindowToSwitchTo);
                    Console.WriteLine(WindowName + " Menu Has Been Removed From The Physics And " + WindowToSwitchTo.WindowName + " Has Been Set To Show");
                    WindowToSwitchTo = null;
                }
            }
            else
            {
                Console.WriteLine(WindowName + " Menu Has Been Removed From The Physics");
            }
        }

        public virtual void AddToPhysics()
        {
            Console.WriteLine(WindowName + " Menu Has Been Added To The Physics");
            SwapToOldMenu = true;
        }



        public void LoadContent()
        {
            Console.WriteLine(WindowName + " Menu Has Had Its Content Loaded");
        }
        public void UnloadContent()
        {
            Console.WriteLine(WindowName + " Menu Has Been Its Content Unloaded");
        }
        /// <summary>
        /// The parameter shares the field's name, so the field is set through this. Because the
        /// setter reacts only to edges, assigning the same state every frame is harmless.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool OtherWindowHasFocus, bool coveredByOtherWindow)
        {
            this.OtherWindowHasFocus = OtherWindowHasFocus;
            if (IsExiting)
            {
                // If the window is going away, so keep transitioning off.
                WindowState = WindowStates.TransitionOff;

                // A false result means the off transition reached 1, so the window is hidden and
                // the setter removes its physics.
                if (!UpdateTransition(gameTime, TransitionOffTime, 1))
                {
                    // When the transition has finished, remove the window.
                    g_Constants.GET.EditorState = EditorStateType.EDITING;
                    WindowState = WindowStates.Hidden;
                }
            }
            else if (coveredByOtherWindow)
            {
                // If the window is being covered by another, so keep transitioning off.
                if (UpdateTransition(gameTime, TransitionOffTime, 1))
                {
                    // Still busy transitioning.
                    g_Constants.GET.EditorState = EditorStateType.EDITING;
                    WindowState = WindowStates.TransitionOff;
                }
                else
                {
                    // Transition finished!
                    g_Constants.GET.EditorState = EditorStateType.EDITING;
                    WindowState = WindowStates.Hidden;
                }
            }
            else
            {
                // Otherwise the window is transitioning on and becoming active.
                if (UpdateTransition(gameTime, TransitionOnTime, -1))
                {
                    // Still busy transitioning.
                    g_Constants.GET.EditorState = EditorStateType.MENU;
                    WindowState = WindowStates.TransitionOn;
                }
                else
                {
                    // Transition finished!
                    g_Constants.GET.EditorState = EditorStateType.MENU;
                    WindowState = WindowStates.Active;
                }
            }
        }
        /// <summary>
        /// Direction -1 moves the position toward 0 (on) and +1 toward 1 (off). The result is true
        /// while still moving. The step is the elapsed milliseconds divided by the Milliseconds
        /// component of the chosen TimeSpan: a 0.5 s span gives 500, so a 16 ms frame adds 0.032.
        /// Whenever IsExiting is false, the on time sets the step, even while the window is covered
        /// and moving off.
        /// </summary>
        private bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            // How much should we move by?
            float transitionDelta = 0.0f;

            // A zero duration gives a step of 1, so the transition finishes in a single call.
            if (time == TimeSpan.Zero)
                transitionDelta = 1.0f;
            else if (IsExiting)
                transitionDelta = (gameTime.ElapsedGameTime.Milliseconds / (1000f * (TransitionOffTime.Milliseconds / 1000f)));
            else
                transitionDelta = (gameTime.ElapsedGameTime.Milliseconds / (1000f * (TransitionOnTime.Milliseconds / 1000f)));

            // Update the transition position.
            TransitionPosition += transitionDelta * direction;

            // Did we reach the end of the transition?
            if (((direction < 0) && (TransitionPosition <= 0)) ||
                ((direction > 0) && (TransitionPosition >= 1)))
            {
                // Snaps an overshoot such as -0.02 back to 0 so alpha and drawing offsets stay in
                // range.
                TransitionPosition = MathHelper.Clamp(TransitionPosition, 0, 1);
                return false;
            }

            // Otherwise we are still busy transitioning.
            return true;
        }
        public virtual void Draw(GameTime gameTime)
        {
        }

        /// <summary>
        /// With no off transition, the window is removed at once and the follow-on window is shown.
        /// Otherwise IsExiting makes Update animate it off and then set Hidden.
        /// </summary>
        public void ExitWindow()
        {
            if (TransitionOffTime == TimeSpan.Zero)
            {
                WindowManager.GET.RemoveWindowDontUse(this);
                if (WindowToSwitchTo != null && SwapToOldMenu == true)
                {
                    WindowManager.GET.ShowWindow(WindowToSwitchTo);
                }
                Console.WriteLine(WindowName + "This shouldn't get called...");
            }
            else
            {
                IsExiting = true;
            }
        }



        protected Window()
        {

        }
    }

    /// <summary>
    /// Menu window whose plate is positioned by a physics body. selectedEntry indexes menuEntries,
    /// which must hold at least one entry, because input and dispatch index it without a check.
    /// </summary>
    abstract class MenuWindow : Window
    {
        protected IList<WindowEntry> MenuEntries
        {
            get { return menuEntries; }
        }
        protected List<WindowEntry> menuEntries = new List<WindowEntry>();

        protected int selectedEntry = 0;
        /// <summary>
        /// Handed to each entry's ResetPhysics during Setup.
        /// </summary>
        protected Vector2 MenuPos = new Vector2(350, 0);

        /// <summary>
        /// Collision category handed to each entry's ResetPhysics during Setup.
        /// </summary>
        protected CollisionCategory MainCat;

        /// <summary>
        /// Body position from the previous frame, used for the damping term in GetNewPosition.
        /// </summary>
        private Vector2 LastPosition = Vector2.Zero;

        public MenuWindow(string menuTitle)
        {
            WindowName = menuTitle;
        }

        /// <summary>
        /// When non-zero, this count sets the menu height in place of the number of entries.
        /// </summary>
        protected int MenuCountSizeOveride = 0;

        protected override void Setup()
        {
            Console.WriteLine("Setup has just been called And The Physics have been removed and added");
            
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.3);

            if (MenuCountSizeOveride == 0)
            {
                // The height is count × (button height + buffer). For example, a height of 40 and
                // a buffer of 8 with four entries give 4 × 48 = 192.
                MenuSize = new Vector2(g_Constants.GET.MenuButtonWidth, MenuEntries.Count * (g_Constants.GET.MenuButtonHeight + g_Constants.GET.MenuButtonHeightBuffer));
            }
            else
            {
                MenuSize = new Vector2(g_Constants.GET.MenuButtonWidth, MenuCountSizeOveride * (g_Constants.GET.MenuButtonHeight + g_Constants.GET.MenuButtonHeightBuffer));
            }

            float MenuMass = 1000;

            // A new body and geometry are made on every Setup, and so on every reopen from Hidden.
            // The old ones are removed in RemoveFromPhysics.
            Bod = BodyFactory.Instance.CreateRectangleBody(MenuSize.X, MenuSize.Y, MenuMass);
            Geo = GeomFactory.Instance.CreateRectangleGeom(Bod, MenuSize.X, MenuSize.Y, WindowManager.GET.physicsSimulator);

            Bod.Position = Vector2.Zero;

            Bod.IsStatic = false;
            // With auto-idle off and no idle time, the body keeps answering the spring impulses
            // every frame instead of going to sleep.
            Bod.IsAutoIdle = false;
            Bod.MinimumVelocity = 0.0001f;
            Bod.IdleTime = 0.0f;

            Bod.IgnoreGravity = true;
            Bod.Enabled = true;
            Bod.Tag = this;


            Geo.RestitutionCoefficient = 0.2f;
            Geo.FrictionCoefficient = 0.6f;
            // Collision is switched off and the categories are None, so the geometry never touches
            // anything. The body moves only through the impulses in GetNewPosition.
            Geo.CollisionEnabled = false;
            Geo.CollisionResponseEnabled = false;
            Geo.CollisionCategories = CollisionCategory.None;
            Geo.CollidesWith = CollisionCategory.None;
            Geo.Tag = this;

            // Each entry rebuilds its own physics using this window's category and menu position.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                menuEntries[i].ResetPhysics(MainCat, MenuPos);
            }

            Console.WriteLine(WindowName + " Menu Has Been Setup");
            SwapToOldMenu = true;
        }






        /// <summary>
        /// Plays the close sound, removes the body, geometry and every entry from the simulator,
        /// then lets the base class show any follow-on window. The null checks allow a call before
        /// Setup has made them.
        /// </summary>
        public override void RemoveFromPhysics()
        {
            AudioManager.GET.PlaySound("WindowClose");
            if (Bod != null)
            {
                WindowManager.GET.physicsSimulator.Remove(Bod);
            }
            if (Geo != null)
            {
                WindowManager.GET.physicsSimulator.Remove(Geo);
            }

            for (int i = 0; i < menuEntries.Count; i++)
            {
                menuEntries[i].RemoveFromPhysics();
            }

            base.RemoveFromPhysics();
        }

        public override void AddToPhysics()
        {
            AudioManager.GET.PlaySound("WindowOpen");
            // Needs Bod and Geo from Setup. The WindowState setter calls Setup just before this.
            WindowManager.GET.physicsSimulator.Add(Bod);
            WindowManager.GET.physicsSimulator.Add(Geo);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                menuEntries[i].AddToPhysics();
            }
           
            base.AddToPhysics();
        }





        /// <summary>
        /// These handlers act on the currently selected entry.
        /// </summary>
        protected virtual void OnSelect(int entryIndex)
        {
            menuEntries[selectedEntry].OnSelect();
        }

        protected virtual void OnHover(int entryIndex)
        {
            menuEntries[selectedEntry].OnHover();
        }

        protected virtual void OnLeft(int entryIndex)
        {
            menuEntries[selectedEntry].OnLeft();
        }
        protected virtual void OnRight(int entryIndex)
        {
            menuEntries[selectedEntry].OnRight();
        }

        /// <summary>
        /// Cancelling starts the normal exit, which is either immediate or animated depending on
        /// TransitionOffTime.
        /// </summary>
        protected virtual void OnCancel()
        {
            ExitWindow();
        }

        /// <summary>
        /// Overload with a sender argument, so cancel can be wired where a handler taking a sender
        /// is expected.
        /// </summary>
        protected void OnCancel(object sender)
        {
            OnCancel();
        }

        /// <summary>
        /// The base update runs first so state and IsActive are current, then the body is moved,
        /// then input is read, then each entry is updated with its selected flag.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherWindowHasFocus, bool coveredByOtherWindow)
        {
            base.Update(gameTime, otherWindowHasFocus, coveredByOtherWindow);

            GetNewPosition(gameTime);
            HandleInput();

            // Update each nested MenuEntry object.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                bool isSelected = IsActive && (i == selectedEntry);

                //Window Enties
                menuEntries[i].Update(isSelected, gameTime);
            }
        }

        void GetNewPosition(GameTime gameTime)
        {
            //Springiness
            Bod.ApplyImpulse(((-Bod.Position) * ((float)(gameTime.ElapsedGameTime.Milliseconds / (float)(40f))) * 1000f) + ((-(Bod.Position - LastPosition)) * ((float)(gameTime.ElapsedGameTime.Milliseconds / (float)(40f))) * 100000f));
            LastPosition = Bod.Position;
        }

        public override void Draw(GameTime gameTime)
        {
            byte fade = TransitionAlpha;

            Color color = new Color(Color.White, fade);

            // The plate body is drawn from a source rectangle 600 wide and MenuSize.Y tall at the
            // body position plus a fixed (640,360) offset. Everything is faded by TransitionAlpha.
            g_Camera.GET.RenderSpriteEverythingWithRect(g_ContentLoader.GET.WindowManagerWindowPlate, Bod.Position + new Vector2(640, 360), color, 0, 1, new Rectangle(0, 0, 600, (int)MenuSize.Y));

            // The top and bottom caps sit half the menu height plus 32 above and below the centre,
            // and the title is drawn on the top cap.
            g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.WindowManagerWindowPlateTop, Bod.Position + new Vector2(640, 360) - new Vector2(0, (MenuSize.Y / 2) + 32), color, 0, 1, 1);
            g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.WindowManagerWindowPlateBottom, Bod.Position + new Vector2(640, 360) + new Vector2(0, (MenuSize.Y / 2) + 32), color, 0, 1, 1);
            g_Camera.GET.RenderTextCentered(WindowName, Bod.Position + new Vector2(640, 360) - new Vector2(0, (MenuSize.Y / 2) + 32), 1, color);


            // Draw each menu entry in turn.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                //Window entries
                WindowEntry menuEntry = menuEntries[i];
                bool isSelected = IsActive && (i == selectedEntry);
                menuEntry.Draw(isSelected, gameTime, color);
            }
        }

        /// <summary>
        /// A down or up press moves the selection with wraparound and steps past one disabled
        /// entry. A is select and B is cancel. OnHover is called on every pass.
        /// </summary>
        void HandleInput()
        {

            // Move to the next menu entry?
            if (g_Controller.GET.IsButtonDown(Button.LTDOWN) || g_Controller.GET.IsButtonDown(Button.DDOWN))
            {
                selectedEntry++;

                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;

                // Only one further step is taken, so the selection still lands on the second of
                // two disabled entries in a row.
                if (!menuEntries[selectedEntry].Enabled)
                {
                    selectedEntry++;
                    if (selectedEntry >= menuEntries.Count)
                        selectedEntry = 0;                  
                }

            }

            // Move to the previous menu entry?
            else if (g_Controller.GET.IsButtonDown(Button.LTUP)  || g_Controller.GET.IsButtonDown(Button.DUP) )
            {
                selectedEntry--;

                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;

                if (!menuEntries[selectedEntry].Enabled)
                {
                    selectedEntry--;
                    if (selectedEntry < 0)
                        selectedEntry = menuEntries.Count - 1;
                }

            }


     
            // Accept or cancel the menu?
            if (g_Controller.GET.IsButtonDown(Button.A))
            {
                OnSelect(selectedEntry);
            }
            //Call on select if it's a button
            else if(!menuEntries[selectedEntry].IsLeft() && !menuEntries[selectedEntry].IsRight())
            { 
                if(g_Controller.GET.IsButtonDown(Button.LT))
                    OnSelect(selectedEntry);

                if (g_Controller.GET.IsButtonDown(Button.RT))
                    OnSelect(selectedEntry);

            }

            // Held triggers, not single presses, repeat OnLeft or OnRight on every frame while
            // down.
            if (g_Controller.GET.IsButtonHeld(Button.LT) || g_Controller.GET.IsButtonHeld(Button.RTLEFT))
            {
                OnLeft(selectedEntry);
            }

            if (g_Controller.GET.IsButtonHeld(Button.RT) || g_Controller.GET.IsButtonHeld(Button.RTRIGHT))
            {
                OnRight(selectedEntry);
            }

            OnHover(selectedEntry);

            if (g_Controller.GET.IsButtonDown(Button.B))
            {
                OnCancel();
            }
        }

    }



    /// <summary>
    /// Editor window for creating a controller object. Each press on the first three entries
    /// changes one choice, and Finish applies them.
    /// </summary>
    class CreateControllerWindow : MenuWindow
    {


        /// <summary>
        /// Set by the constructor, so GET returns the most recently constructed window.
        /// </summary>
        static CreateControllerWindow Instance;

        public static CreateControllerWindow GET
        {
            get
            {
                return Instance;
            }
        }

        PhysicsObjects.Components.ControllerObjectType ControllerType;
        SmoothButton SmoothButtonType;
        PhysicsObjects.Components.ControllerObjectMode ControllerObjectModeType;
        PhysicsObjects.Components.ControllerObjectDirection ControllerObjectDirectionType;


        WindowEntry SelectedControl;
        WindowEntry SelectedDirection;
        WindowEntry SelectedMode;
        WindowEntry SelectedFinish;



        public CreateControllerWindow() : base("New Controller")
        {
            Instance = this;
            MainCat = CollisionCategory.Cat2;
           
            MenuPos = new Vector2(-350, 0);

            // -(h/2) × 4 + h equals -h. With h = 40 the four entries sit at -40, 0, 40 and 80.
            int Offset = (int)(-(g_Constants.GET.MenuButtonHeight / 2f) * 4) + g_Constants.GET.MenuButtonHeight;

            SelectedMode = new WindowEntry("When I :", this, new Vector2(0, Offset), EntryTypes.Button); Offset += g_Constants.GET.MenuButtonHeight;
            SelectedControl = new WindowEntry("The :", this, new Vector2(0, Offset), EntryTypes.Button); Offset += g_Constants.GET.MenuButtonHeight;
            SelectedDirection = new WindowEntry("I Will Spin :", this, new Vector2(0, Offset), EntryTypes.Button); Offset += g_Constants.GET.MenuButtonHeight;
            SelectedFinish = new WindowEntry("Finish", this, new Vector2(0, Offset), EntryTypes.Button);

            SelectedControl.Selected += SelectedControlPressed;
            SelectedDirection.Selected += SelectedDirectionPressed;
            SelectedMode.Selected += SelectedModePressed;
            SelectedFinish.Selected += SelectedFinishPressed;

            // Every entry is shifted 150 units to the left.
            SelectedControl.HOffset = -150.0f;
            SelectedDirection.HOffset = -150.0f;
            SelectedMode.HOffset = -150.0f;
            SelectedFinish.HOffset = -150.0f;

            MenuEntries.Add(SelectedMode);
            MenuEntries.Add(SelectedControl);
            MenuEntries.Add(SelectedDirection);
            MenuEntries.Add(SelectedFinish);
        }

        /// <summary>
        /// Restores the defaults Left_Trigger, Hold and Backward and rewrites the entries' text to
        /// match, so the fields and the displayed values agree.
        /// </summary>
        public void ResetValues(PhysicsObjects.Components.ControllerObjectType in_Type)
        {
            ControllerType = in_Type;
            SmoothButtonType = SmoothButton.Left_Trigger;
            ControllerObjectModeType = PhysicsObjects.Components.ControllerObjectMode.Hold;
            ControllerObjectDirectionType = PhysicsObjects.Components.ControllerObjectDirection.Backward;

            SelectedControl.ResetData(SmoothButton.Left_Trigger.ToString());
            SelectedDirection.ResetData(PhysicsObjects.Components.ControllerObjectDirection.Backward.ToString());
            SelectedMode.ResetData(PhysicsObjects.Components.ControllerObjectMode.Hold.ToString());
        }

        public override void Update(GameTime gameTime, bool otherWindowHasFocus, bool coveredByOtherWindow)
        {


            base.Update(gameTime, otherWindowHasFocus, coveredByOtherWindow);
        }

        public override void Draw(GameTime gameTime)
        {   
            base.Draw(gameTime);
        }


        /// <summary>
        /// Finds a value's index by comparing enum names over the first 16 values. Any other text
        /// gives -1, which the press handler turns into 0.
        /// </summary>
        public int GetIntOfSmoothButton(String in_Value)
        {
            for (int i = 0; i < 16; i++)
            {
                if (in_Value == ((SmoothButton)i).ToString())
                {
                    return i;
                }
            }
            return -1;
        }
        public int GetIntOfControllerObjectMode(String in_Value)
        {
            for (int i = 0; i < 2; i++)
            {
                if (in_Value == ((PhysicsObjects.Components.ControllerObjectMode)i).ToString())
                {
                    return i;
                }
            }
            return -1;
        }
        public int GetIntOfControllerObjectDirection(String in_Value)
        {
            for (int i = 0; i < 2; i++)
            {
                if (in_Value == ((PhysicsObjects.Components.ControllerObjectDirection)i).ToString())
                {
                    return i;
                }
            }
            return -1;
        }



        /// <summary>
        /// Steps the control choice to the next enum value and wraps, so 15 becomes 16 and then 0,
        /// and unknown text goes from -1 to 0.
        /// </summary>
        void SelectedControlPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry asd = (WindowEntry)sender;
            int CurrentVal = GetIntOfSmoothButton(asd.TextValue);
            CurrentVal++;

            if (CurrentVal == 16)
                CurrentVal = 0;

            SelectedControl.ResetData(((SmoothButton)CurrentVal).ToString());

            SmoothButtonType = (SmoothButton)CurrentVal;

        }
        void SelectedDirectionPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry asd = (WindowEntry)sender;
            int CurrentVal = GetIntOfControllerObjectDirection(asd.TextValue);
            CurrentVal++;

            if (CurrentVal == 2)
                CurrentVal = 0;

            SelectedDirection.ResetData(((PhysicsObjects.Components.ControllerObjectDirection)CurrentVal).ToString());

            ControllerObjectDirectionType = (PhysicsObjects.Components.ControllerObjectDirection)CurrentVal;
        }
        /// <summary>
        /// Every press sets the mode to the enum value 0, whatever is currently shown.
        /// </summary>
        void SelectedModePressed(object sender, PlayerIndexEventArgs e)
        {
            int CurrentVal = 0;

            SelectedMode.ResetData(((PhysicsObjects.Components.ControllerObjectMode)CurrentVal).ToString());

            ControllerObjectModeType = (PhysicsObjects.Components.ControllerObjectMode)CurrentVal;
        }

        /// <summary>
        /// Sends the chosen button, direction, mode and the type given to ResetValues to the
        /// editor's selected object, then hides this window.
        /// </summary>
        void SelectedFinishPressed(object sender, PlayerIndexEventArgs e)
        {
            g_EditorStats.GET.CurrentSelectedObject.AddControllerObject(SmoothButtonType, ControllerObjectDirectionType, ControllerObjectModeType, ControllerType);
            WindowManager.GET.HideWindow(this);
        }
    }
}
