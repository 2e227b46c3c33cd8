/*
 * Shows a save-confirmation window for one save slot: a framed plate, the window title, a single
 * confirm button and the slot's stored picture. ResetValues picks the slot and loads its picture
 * before the window is used; until then the slot is 1 and no picture is drawn. Pressing the button
 * hides all window rendering, saves into the slot shortly after, and turns rendering back on
 * later.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using NORTALOR;
using Project_Universe_XNA.Source.Textors;

namespace GameStateManagement
{
    class SaveSlotWindow : MenuWindow
    {
        #region Fields

        private static SaveSlotWindow Instance;

        /// <summary>
        /// Set by the constructor, so this returns the most recently built window, or null before
        /// any is built.
        /// </summary>
        public static SaveSlotWindow GET { get { return Instance; } }

        /// <summary>
        /// Slot used if the button is pressed before ResetValues runs.
        /// </summary>
        int SaveSlotNumber = 1;

        readonly WindowEntry Save;

        /// <summary>
        /// Null until ResetValues loads it; Draw skips the picture while it is null.
        /// </summary>
        Texture2D CurrentSavePic;

        #endregion

        public SaveSlotWindow()
            : base("Save Game")
        {
            Instance = this;

            MainCat = CyviRex.Phys.CollisionCategory.Cat2;

            MenuPos = new Vector2(-350, 0);

            // Works out to 0: with a button height of 64, -(32 * 2) + 64 = 0, so the button sits
            // at the window's vertical origin.
            int MainEntryHeight = (int)(-(CastleCrushers.Source.g_Constants.GET.MenuButtonHeight/2f) * 2) + CastleCrushers.Source.g_Constants.GET.MenuButtonHeight;

            Save = new WindowEntry("Save Over This File ?", this, new Vector2(0, MainEntryHeight), EntryTypes.Button);
            Save.Selected += SelectedAttachedToPressed;
            Save.HOffset = -150;
            MenuEntries.Add(Save);

            MenuCountSizeOveride = 7;

        }

        public void ResetValues(int SaveSlot)
        {
            SaveSlotNumber = SaveSlot;

            // Builds the same name, for example "Save 3", that the button handler saves under, so
            // the picture shown matches the slot being overwritten.
            CurrentSavePic = Levels.Source.g_SaveManager.GET.LoadPicture("Save " + SaveSlot);
        }


        public override void Update(GameTime gameTime, bool otherWindowHasFocus, bool coveredByOtherWindow)
        {
            base.Update(gameTime, otherWindowHasFocus, coveredByOtherWindow);
        }

        public override void Draw(GameTime gameTime)
        {
            // The frame parts, title and entries share this tint, so they fade with the window's
            // transition; the save picture below uses plain white and does not fade.
            byte Alpha = TransitionAlpha;

            Color Tint = new Color(Color.White, Alpha);

            CastleCrushers.Cameras.g_Camera.GET.RenderSpriteEverythingWithRect(g_ContentLoader.GET.WindowManagerWindowPlate,
                Bod.Position + new Vector2(g_ReferenceManager.NativeScreenWidth / 2, g_ReferenceManager.NativeScreenHeight / 2),
                Tint, 0f, 1f, new Rectangle(0, 0, 600, (int)MenuSize.Y));

            // The top and bottom caps sit 32 units beyond the plate's half height, so they move
            // with MenuSize.Y.
            CastleCrushers.Cameras.g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.WindowManagerWindowPlateTop,
                Bod.Position + new Vector2(g_ReferenceManager.NativeScreenWidth / 2, g_ReferenceManager.NativeScreenHeight / 2 - MenuSize.Y / 2 - 32),
                Tint, 0f, 1f, 1f);

            CastleCrushers.Cameras.g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.WindowManagerWindowPlateBottom,
                Bod.Position + new Vector2(g_ReferenceManager.NativeScreenWidth / 2, g_ReferenceManager.NativeScreenHeight / 2 + MenuSize.Y / 2 + 32),
                Tint, 0f, 1f, 1f);

            // The title is centred on the same point as the top cap.
            CastleCrushers.Cameras.g_Camera.GET.RenderTextCentered(WindowName, Bod.Position + new Vector2(g_ReferenceManager.NativeScreenWidth / 2,
                g_ReferenceManager.NativeScreenHeight / 2 - MenuSize.Y / 2 - 32), 1f, Tint);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                WindowEntry Menu = menuEntries[i];

                // Only an active window highlights its selected entry.
                bool Sel = (IsActive && (i == selectedEntry));

                // X is forced to 0 on every frame before drawing, whatever it was set to
                // elsewhere.
                Menu.Bod.PositionX = 0;



                Menu.Draw(Sel, gameTime, Tint, new Vector2(0, -129));
            }

            if (CurrentSavePic != null)
            {
                // The picture is a strip. Rows 0–75 go to OutlineRect, drawn above, and rows
                // 76–143 go to NumberRect, drawn below.
                Rectangle NumberRect = new Rectangle(0, 76, 256, 68);
                Rectangle OutlineRect = new Rectangle(0, 0, 256, 76);

                // Subtracting half the scaled width centres the picture. For example, a width of
                // 256 gives 128 * 1.8 = 230.4. The 61.2 is half the picture's 68-row lower band,
                // scaled: 34 * 1.8; the lower band starts 76 rows further down (75.6 = 42 * 1.8).
                CastleCrushers.Cameras.g_Camera.GET.SpriteBatch.Draw(CurrentSavePic, Bod.Position + new Vector2(g_ReferenceManager.NativeScreenWidth / 2 - ((CurrentSavePic.Width / 2f)) * 1.8f)
                    + new Vector2(-1, -91) - new Vector2(0, 61.2f), OutlineRect, Color.White, 0, Vector2.Zero, 1.8f, SpriteEffects.None, 1);

                CastleCrushers.Cameras.g_Camera.GET.SpriteBatch.Draw(CurrentSavePic, Bod.Position + new Vector2(g_ReferenceManager.NativeScreenWidth / 2 -((CurrentSavePic.Width / 2f)) * 1.8f)
                    + new Vector2(-1, -91) + new Vector2(0, 75.6f), NumberRect, Color.White, 0, Vector2.Zero, 1.8f, SpriteEffects.None, 1);
            }
        }

#region Events

        void SelectedAttachedToPressed(object sender, PlayerIndexEventArgs e)
        {
            // Rendering stays off from the press until the 0.7-second timer restores it, so the
            // message and the save at 0.1 seconds both run while windows are hidden.
            WindowManager.GET.RenderWindows = false;

            Timer.CreateTimer(0.7f, () => { WindowManager.GET.RenderWindows = true; });
            Timer.CreateTimer(0.1f, () =>{new TextorMessage("Game Saved");});
            // SaveSlotNumber is read when the timer fires, not at the press, so a ResetValues call
            // in between changes which slot is written.
            Timer.CreateTimer(0.1f, () => { EditorScreen.GET.SaveGameWithPic("Save " + SaveSlotNumber); });
           
        }



#endregion
    }
}
