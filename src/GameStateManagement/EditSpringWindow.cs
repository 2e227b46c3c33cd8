/*
 * Builds an editor menu window with four sliders and one checkbox that are tied to the spring of
 * the currently selected editor object. The constructor lays the entries out vertically and
 * connects their Selected, Left and Right events to handlers. ResetData must run once a spring is
 * selected: it loads that spring's values into the entries and sets each slider's range. After
 * that, each Left or Right press moves the entry's number by a fixed step and then writes the new
 * number straight back onto the spring.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using CastleCrushers.Source;
#endregion

namespace GameStateManagement
{
    /// <summary>
    /// allows for the editing of the properties of the selected spring
    /// </summary>
    class EditSpringWindow : MenuWindow
    {
        /// <summary>
        /// Last constructed window, exposed through GET so other code can reach it; it stays null
        /// until the constructor has run.
        /// </summary>
        private static EditSpringWindow Instance;
        public static EditSpringWindow GET
        {
            get { return Instance; }
        }

        private readonly WindowEntry Strength;
        private readonly WindowEntry Softness;
        private readonly WindowEntry RestLength;
        private readonly WindowEntry BreakPoint;
        private readonly WindowEntry RenderWhenRunning;

        public EditSpringWindow() : base("Edit Spring")
        {
            Instance = this;

            MainCat = CyviRex.Phys.CollisionCategory.Cat1;

            MenuPos = new Vector2(350f, 0f);

            // Starts the first entry two and a half button heights above the window origin, so the
            // five entries are stacked evenly around it. With a button height of 40 the entries
            // sit at -100, -60, -20, 20 and 60.
            int height = -(int)((g_Constants.GET.MenuButtonHeight / 2f) * 5f);

            Strength = new WindowEntry("Strength", this,
                new Vector2(0f, height), EntryTypes.Slider);
            height += g_Constants.GET.MenuButtonHeight;

            Softness = new WindowEntry("Softness", this,
                new Vector2(0f, height), EntryTypes.Slider);
            height += g_Constants.GET.MenuButtonHeight;

            RestLength = new WindowEntry("Rest Length", this,
                new Vector2(0f, height), EntryTypes.Slider);
            height += g_Constants.GET.MenuButtonHeight;

            BreakPoint = new WindowEntry("Break Point", this,
                new Vector2(0f, height), EntryTypes.Slider);
            height += g_Constants.GET.MenuButtonHeight;

            RenderWhenRunning = new WindowEntry("Render When Running", this,
                new Vector2(0f, height), EntryTypes.CheckBox);
            
            // Selected pushes the entry's current value onto the spring. Only the sliders also get
            // Left and Right handlers, so the checkbox reacts only to being selected.
            Strength.Selected += new EventHandler<PlayerIndexEventArgs>(
                StrengthPressed);
            Softness.Selected += new EventHandler<PlayerIndexEventArgs>(
                SoftnessPressed);
            RestLength.Selected += new EventHandler<PlayerIndexEventArgs>(
                RestLengthPressed);
            BreakPoint.Selected += new EventHandler<PlayerIndexEventArgs>(
                BreakPointPressed);
            RenderWhenRunning.Selected += new EventHandler<PlayerIndexEventArgs>(
                RenderWhenRunningPressed);

            Strength.Left += new EventHandler<PlayerIndexEventArgs>(
                StrengthLeft);
            Softness.Left += new EventHandler<PlayerIndexEventArgs>(
                SoftnessLeft);
            RestLength.Left += new EventHandler<PlayerIndexEventArgs>(
                RestLengthLeft);
            BreakPoint.Left += new EventHandler<PlayerIndexEventArgs>(
                BreakPointLeft);
            
            Strength.Right += new EventHandler<PlayerIndexEventArgs>(
                StrengthRight);
            Softness.Right += new EventHandler<PlayerIndexEventArgs>(
                SoftnessRight);
            RestLength.Right += new EventHandler<PlayerIndexEventArgs>(
                RestLengthRight);
            BreakPoint.Right += new EventHandler<PlayerIndexEventArgs>(
                BreakPointRight);

            // Entries are added in top-to-bottom order to match the offsets computed above.
            MenuEntries.Add(Strength);
            MenuEntries.Add(Softness);
            MenuEntries.Add(RestLength);
            MenuEntries.Add(BreakPoint);
            MenuEntries.Add(RenderWhenRunning);
        }

        /// <summary>
        /// Reads every value from the selected object's spring, so a selected object with a spring
        /// must exist when this is called. Each slider's default becomes the spring's current
        /// value.
        /// </summary>
        public void ResetData()
        {
            Strength.ResetData(
                g_EditorStats.GET.CurrentSelectedObject.Spring.SpringConstant);
            
            // Strength is limited to 50 to 5000 and is stepped by 100 in the Left and Right
            // handlers.
            Strength.MaxNumberValue = 5000f;
            Strength.MinNumberValue = 50f;
            Strength.DefaultValue =
                g_EditorStats.GET.CurrentSelectedObject.Spring.SpringConstant;

            Softness.ResetData(
                g_EditorStats.GET.CurrentSelectedObject.Spring.DampingConstant);
            
            // Softness maps to the spring's damping constant, ranges from 5 to 500, and is stepped
            // by 3.
            Softness.MaxNumberValue = 500f;
            Softness.MinNumberValue = 5f;
            Softness.DefaultValue =
                g_EditorStats.GET.CurrentSelectedObject.Spring.DampingConstant;

            RestLength.ResetData(
                g_EditorStats.GET.CurrentSelectedObject.Spring.RestLength);
            
            // The rest length range is relative to the spring's proper rest length. If that length
            // is 200, the slider spans 50 to 800 and each step moves it by 2.
            RestLength.MaxNumberValue =
                g_EditorStats.GET.CurrentSelectedObject.Spring.GetProperRestLength() * 4f;
            RestLength.MinNumberValue = 
                g_EditorStats.GET.CurrentSelectedObject.Spring.GetProperRestLength() / 4f;
            RestLength.DefaultValue =
                g_EditorStats.GET.CurrentSelectedObject.Spring.RestLength;

            BreakPoint.ResetData(
                g_EditorStats.GET.CurrentSelectedObject.Spring.Breakpoint);

            // Break point ranges from 1 to 1000 and is stepped by 20.
            BreakPoint.MaxNumberValue = 1000f;
            BreakPoint.MinNumberValue = 1f;
            BreakPoint.DefaultValue = 
                g_EditorStats.GET.CurrentSelectedObject.Spring.Breakpoint;

            RenderWhenRunning.ResetData(
                g_EditorStats.GET.CurrentSelectedObject.Spring.renderwhenrunning);
        }

        /// <summary>
        /// Adds no behaviour of its own; updating is left entirely to MenuWindow.
        /// </summary>
        public override void Update(GameTime gameTime,
            bool otherWindowHasFocus, bool coveredByOtherWindow)
        {
            base.Update(gameTime, otherWindowHasFocus, coveredByOtherWindow);
        }

        /// <summary>
        /// Drawing is also left entirely to MenuWindow.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
        #region Handle Input

        /// <summary>
        /// Each handler casts the sender to WindowEntry, so it must only be attached to WindowEntry
        /// events.
        /// </summary>
        private void StrengthPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry We = (WindowEntry)sender;
            g_EditorStats.GET.CurrentSelectedObject.Spring.
                SpringConstant = We.NumberValue;
        }

        private void SoftnessPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry We = (WindowEntry)sender;
            g_EditorStats.GET.CurrentSelectedObject.Spring.
                DampingConstant = We.NumberValue;
        }

        /// <summary>
        /// Unlike the other Selected handlers, this one does not copy the slider value. It asks the
        /// spring to recalculate its own length instead.
        /// </summary>
        private void RestLengthPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry We = (WindowEntry)sender;
            g_EditorStats.GET.CurrentSelectedObject.Spring.
                ReCalcLength();
        }

        private void BreakPointPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry We = (WindowEntry)sender;
            g_EditorStats.GET.CurrentSelectedObject.Spring.
                Breakpoint = We.NumberValue;
        }

        /// <summary>
        /// Flips the checkbox first and then stores the new state, so the spring always matches
        /// what the box shows.
        /// </summary>
        private void RenderWhenRunningPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry We = (WindowEntry)sender;
            We.Checked = !We.Checked;
            g_EditorStats.GET.CurrentSelectedObject.Spring.
                RenderWhenRunning = We.Checked;
        }

        /// <summary>
        /// Left handlers lower the entry's number first and then copy it to the spring. Keeping
        /// this order means the spring receives the stepped value rather than the old one.
        /// </summary>
        private void StrengthLeft(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry We = (WindowEntry)sender;
            We.NumberValue -= (100f);
            g_EditorStats.GET.CurrentSelectedObject.Spring.
                SpringConstant = We.NumberValue;
        }

        private void SoftnessLeft(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry We = (WindowEntry)sender;
            We.NumberValue -= (3f);
            g_EditorStats.GET.CurrentSelectedObject.Spring.
                DampingConstant = We.NumberValue;
        }

        /// <summary>
        /// The step is one hundredth of the proper rest length, so a full sweep of the
        /// quarter-to-four-times range takes about 375 presses.
        /// </summary>
        private void RestLengthLeft(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry We = (WindowEntry)sender;
            We.NumberValue -= (
                g_EditorStats.GET.CurrentSelectedObject.Spring.GetProperRestLength() / 100f);
            g_EditorStats.GET.CurrentSelectedObject.Spring.
                RestLength = We.NumberValue;
        }

        private void BreakPointLeft(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry We = (WindowEntry)sender;
            We.NumberValue -= (20f);
            g_EditorStats.GET.CurrentSelectedObject.Spring.
                Breakpoint = We.NumberValue;
        }

        /// <summary>
        /// Right handlers mirror the Left ones, raising the value by the same step and then writing
        /// it to the spring.
        /// </summary>
        private void StrengthRight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry We = (WindowEntry)sender;
            We.NumberValue += (100f);
            g_EditorStats.GET.CurrentSelectedObject.Spring.
                SpringConstant = We.NumberValue;
        }

        private void SoftnessRight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry We = (WindowEntry)sender;
            We.NumberValue += (3f);
            g_EditorStats.GET.CurrentSelectedObject.Spring.
                DampingConstant = We.NumberValue;
        }

        /// <summary>
        /// The step is recomputed from the proper rest length on every press rather than cached
        /// from ResetData.
        /// </summary>
        private void RestLengthRight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry We = (WindowEntry)sender;
            We.NumberValue += (
                g_EditorStats.GET.CurrentSelectedObject.Spring.GetProperRestLength() / 100f);
            g_EditorStats.GET.CurrentSelectedObject.Spring.
                RestLength = We.NumberValue;
        }

        /// <summary>
        /// Raises the break point by 20 and copies it to the spring, matching the step used by
        /// BreakPointLeft.
        /// </summary>
        private void BreakPointRight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry We = (WindowEntry)sender;
            We.NumberValue += (20f);
            g_EditorStats.GET.CurrentSelectedObject.Spring.
                Breakpoint = We.NumberValue;
        }

        #endregion 
    }
}
