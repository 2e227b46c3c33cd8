/*
 * A menu window for editing the gravity settings of the editor's currently selected object. Two
 * checkboxes toggle its body's IgnoreGravity and IsStatic flags. A button passes pointers to the
 * object's CustomGravity X and Y into the shared vector editor window and switches to that window.
 * ResetDataForMenu copies the object's current values into the three entries.
 */
using System;
using CastleCrushers.Source;
using Microsoft.Xna.Framework;
using CyviRex.Phys;

namespace GameStateManagement
{
    class EditObjectGravityWindow : MenuWindow
    {
        #region Fields
        /// <summary>
        /// Set by the constructor, so GET returns the most recently constructed window and is null
        /// before any is built.
        /// </summary>
        private static EditObjectGravityWindow Instance;

        private readonly WindowEntry CustomGravity;
        private readonly WindowEntry GravityOn;
        private readonly WindowEntry Static;

        #endregion

        #region Properties
        public static EditObjectGravityWindow GET
        {
            get { return Instance; }
        }
        #endregion


        public EditObjectGravityWindow()
            : base("Edit Gravity")
        {
            Instance = this;
            //set up our main category
            MainCat = CollisionCategory.Cat2;

            MenuPos = new Vector2(-350, 0);

            // Starting offset is about half a button above centre: with a height of 40, (int)(-20
            // * 3) + 40 = -20, so the entries sit at -20, 20 and 60.
            int ButtonCount = (int)(-(g_Constants.GET.MenuButtonHeight / 2f) * 3) + g_Constants.GET.MenuButtonHeight;

            GravityOn = new WindowEntry("Ignore Gravity", this, new Vector2(0, ButtonCount), EntryTypes.CheckBox);
            ButtonCount += g_Constants.GET.MenuButtonHeight;

            Static = new WindowEntry("Is Static", this, new Vector2(0, ButtonCount), EntryTypes.CheckBox);
            ButtonCount += g_Constants.GET.MenuButtonHeight;
            CustomGravity = new WindowEntry("Custom Gravity", this, new Vector2(0, ButtonCount), EntryTypes.Button);


            GravityOn.Selected += new EventHandler<PlayerIndexEventArgs>(GravityPressed);
            Static.Selected += new EventHandler<PlayerIndexEventArgs>(StaticPressed);
            CustomGravity.Selected += new EventHandler<PlayerIndexEventArgs>(CustomGravityPressed);

            MenuEntries.Add(GravityOn);
            MenuEntries.Add(Static);
            MenuEntries.Add(CustomGravity);

        }

        /// <summary>
        /// Reads the selected object without a null check, so it expects an object to be selected
        /// when called.
        /// </summary>
        public void ResetDataForMenu()
        {
            GravityOn.ResetData(g_EditorStats.GET.CurrentSelectedObject.Bod.IgnoreGravity);
            Static.ResetData(g_EditorStats.GET.CurrentSelectedObject.Bod.IsStatic);         

            // Shows the current custom gravity as text, for example "X:0 Y:5".
            CustomGravity.ResetData("X:" + g_EditorStats.GET.CurrentSelectedObject.CustomGravity.X + " Y:" + g_EditorStats.GET.CurrentSelectedObject.CustomGravity.Y);
        }

        public override void Update(GameTime gameTime, bool otherWindowHasFocus, bool coveredByOtherWindow)
        {
            base.Update(gameTime, otherWindowHasFocus, coveredByOtherWindow);
            
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }



        #region Button Events
        static void GravityPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry CheckBox = (WindowEntry)sender;
            // The checkbox flips before the selection check, so its state changes even when no
            // object is selected.
            CheckBox.Checked = (CheckBox.Checked ? false : true);

            if (g_EditorStats.GET.CurrentSelectedObject != null)
            {
                g_EditorStats.GET.CurrentSelectedObject.Bod.IgnoreGravity = CheckBox.Checked;
            }
        }

        static void StaticPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry CheckBox = (WindowEntry)sender;
            CheckBox.Checked = (CheckBox.Checked ? false : true);

            if (g_EditorStats.GET.CurrentSelectedObject != null)
            {
                g_EditorStats.GET.CurrentSelectedObject.Bod.IsStatic = CheckBox.Checked;
            }
        }



        /// <summary>
        /// Uses unsafe code so the vector editor can receive raw pointers into the selected
        /// object's CustomGravity fields rather than copies of the values.
        /// </summary>
        unsafe void CustomGravityPressed(object sender, PlayerIndexEventArgs e)
        {
            if (g_EditorStats.GET.CurrentSelectedObject == null)
            {
                //dont need to do anything.
                return;
            }

            fixed (float* pX = &g_EditorStats.GET.CurrentSelectedObject.CustomGravity.X)
            fixed (float* pY = &g_EditorStats.GET.CurrentSelectedObject.CustomGravity.Y)
            {
                EditVectorWindow.GET.ResetDataForMenu(pX, pY, 0, -100, 100);
            }

            // Passing this as the old window makes the vector editor record it as its
            // WindowToSwitchTo.
            WindowManager.GET.HideWindow(this);
            WindowManager.GET.ShowWindow(EditVectorWindow.GET, this);
            SwapToOldMenu = false;
        }        
        #endregion



    }
}
