/*
 * A two-slider window that edits a pair of floats in place through raw pointers. ResetDataForMenu
 * must be called first to point it at the X and Y values and to set their default and range. After
 * that, pressing a slider writes the default back. Left or right steps the value by one, clamps it
 * to the range and refreshes the slider's display. GET returns the last instance constructed.
 */
using Microsoft.Xna.Framework;
namespace GameStateManagement
{
    class EditVectorWindow : MenuWindow
    {
        private static EditVectorWindow Instance;

        private readonly WindowEntry EditX;
        private readonly WindowEntry EditY;

        private unsafe float* XPtr;
        private unsafe float* YPtr;

        private float Default, Min, Max;

        public static EditVectorWindow GET
        {
            get
            {
                return Instance;
            }
        }

        public EditVectorWindow()
            : base("Edit Vector")
        {
            Instance = this;

            MainCat = CyviRex.Phys.CollisionCategory.Cat3;

            MenuPos = new Vector2(0, -320);

            // Places X half a button height above the window origin and Y half a button height
            // below it. With a height of 60, (int)(-90) + 60 gives -30, and Y then sits at +30.
            int Offset = (int)(-(CastleCrushers.Source.g_Constants.GET.MenuButtonHeight / 2f) * 3f) + CastleCrushers.Source.g_Constants.GET.MenuButtonHeight;

            EditX = new WindowEntry("X", this, new Vector2(0, Offset), EntryTypes.ValueSlider);
            Offset += CastleCrushers.Source.g_Constants.GET.MenuButtonHeight;

            EditY = new WindowEntry("Y", this, new Vector2(0, Offset), EntryTypes.ValueSlider);

            EditX.Selected += EditXPressed;
            EditY.Selected += EditYPressed;

            EditX.Left += EditXLeft;
            EditY.Left += EditYLeft;

            EditX.Right += EditXRight;
            EditY.Right += EditYRight;

            MenuEntries.Add(EditX);
            MenuEntries.Add(EditY);
        }

        public unsafe void ResetDataForMenu(float* x, float* y, float in_Default, float in_Min, float in_Max)
        {
            // The floats these pointers address must stay valid and unmoved for as long as the
            // slider events can fire, because every handler writes through them.
            XPtr = x;
            YPtr = y;

            EditX.ResetData(*XPtr);
            EditY.ResetData(*YPtr);

            // Both axes share one default and one range.
            Default = in_Default;
            Min = in_Min;
            Max = in_Max;
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime, bool otherWindowHasFocus, bool coveredByOtherWindow)
        {
            base.Update(gameTime, otherWindowHasFocus, coveredByOtherWindow);
        }

        public override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        #region SliderEvents

        /// <summary>
        /// Writes the default without clamping it, then shows the new value.
        /// </summary>
        private unsafe void EditXPressed(object sender, PlayerIndexEventArgs e)
        {
            *XPtr = Default;
            EditX.ResetData(*XPtr);
        }

        private unsafe void EditYPressed(object sender, PlayerIndexEventArgs e)
        {
            *YPtr = Default;
            EditY.ResetData(*YPtr);
        }

        /// <summary>
        /// Steps down by one, then clamps. With Min 0, a value of 0.5 becomes -0.5 and then 0.
        /// </summary>
        private unsafe void EditXLeft(object sender, PlayerIndexEventArgs e)
        {
            *XPtr -= 1;
            CapNumber(XPtr);
            EditX.ResetData(*XPtr);
        }

        private unsafe void EditYLeft(object sender, PlayerIndexEventArgs e)
        {
            *YPtr -= 1;
            CapNumber(YPtr);
            EditY.ResetData(*YPtr);
        }

        private unsafe void EditXRight(object sender, PlayerIndexEventArgs e)
        {
            *XPtr += 1;
            CapNumber(XPtr);
            EditX.ResetData(*XPtr);
        }

        private unsafe void EditYRight(object sender, PlayerIndexEventArgs e)
        {
            *YPtr += 1;
            CapNumber(YPtr);
            EditY.ResetData(*YPtr);
        }

        #endregion

        #region MathFunctions
        /// <summary>
        /// Clamps the value in place, checking Min before Max.
        /// </summary>
        private unsafe void CapNumber(float* Number)
        {
            if (*Number < Min)
                *Number = Min;
            if (*Number > Max)
                *Number = Max;
        }
        #endregion
    }
}
