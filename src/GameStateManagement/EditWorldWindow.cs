/*
 * Edits world-wide settings: a gravity slider, a speed slider, and buttons to cycle the world
 * type, clear the world, reset the camera and open the save window. ResetDataForMenu loads the
 * sliders and the type label from the physics simulator and g_Constants. The handlers write
 * changes straight back to those shared objects. Gravity is shown divided by 25.510204 and written
 * back multiplied by it, so a shown 9.8 is a simulator gravity Y of 250.
 */
using System;
using Microsoft.Xna.Framework;

using Tutorials.Source;
using Project_Universe_XNA.Source.Textors;
using CastleCrushers.Cameras;
using CastleCrushers;
using CastleCrushers.Source;


namespace GameStateManagement
{
    class EditWorldWindow : MenuWindow
    {
        /// <summary>
        /// Shared instance set by the constructor and read through GET.
        /// </summary>
        static EditWorldWindow Instance = null;
        static public EditWorldWindow GET { get { return Instance; } }

        public EditWorldWindow() : base("Edit World")
        {
            Instance = this;

            MainCat = CyviRex.Phys.CollisionCategory.Cat1;
            MenuPos = new Vector2(350, 0);

            float ents = 0;

            // Six entries one button height apart, starting at -(h/2)*6 + h = -2h; with h = 40
            // they sit at -80 through 120.
            ents = -(g_Constants.GET.MenuButtonHeight / 2f) * 6;
            ents += g_Constants.GET.MenuButtonHeight;
            Gravity = new WindowEntry("World Gravity", this, new Vector2(0 + 0, ents), EntryTypes.Slider);
            ents += g_Constants.GET.MenuButtonHeight;
            Speed = new WindowEntry("World Speed", this, new Vector2(0 + 0, ents), EntryTypes.Slider);
            ents += g_Constants.GET.MenuButtonHeight;
            WorldType = new WindowEntry("World Type", this, new Vector2(0 + 0, ents), EntryTypes.Button);
            ents += g_Constants.GET.MenuButtonHeight;
            ClearWorld = new WindowEntry("Clear World", this, new Vector2(0 + 0, ents), EntryTypes.Button);
            ents += g_Constants.GET.MenuButtonHeight;
            ResetCamera = new WindowEntry("Reset Camera", this, new Vector2(0 + 0, ents), EntryTypes.Button);
            ents += g_Constants.GET.MenuButtonHeight;
            SaveGame = new WindowEntry("Save Game", this, new Vector2(0 + 0, ents), EntryTypes.Button);
            
            // Only the world type entry is shifted horizontally, by -100.
            WorldType.HOffset = -100;

            Gravity.Selected += new EventHandler<PlayerIndexEventArgs>(GravityPressed);
            Speed.Selected += new EventHandler<PlayerIndexEventArgs>(SpeedPressed);
            WorldType.Selected += new EventHandler<PlayerIndexEventArgs>(WorldTypePressed);
            ClearWorld.Selected += new EventHandler<PlayerIndexEventArgs>(ClearWorldPressed);
            ResetCamera.Selected += new EventHandler<PlayerIndexEventArgs>(ResetCameraPressed);
            SaveGame.Selected += new EventHandler<PlayerIndexEventArgs>(SaveGamePressed);
            Gravity.Left += new EventHandler<PlayerIndexEventArgs>(GravityLeft);
            Speed.Left += new EventHandler<PlayerIndexEventArgs>(SpeedLeft);
            Gravity.Right += new EventHandler<PlayerIndexEventArgs>(GravityRight);
            Speed.Right += new EventHandler<PlayerIndexEventArgs>(SpeedRight);
            

            MenuEntries.Add(Gravity);
            MenuEntries.Add(Speed);
            MenuEntries.Add(WorldType);
            MenuEntries.Add(ClearWorld);
            MenuEntries.Add(ResetCamera);
            MenuEntries.Add(SaveGame);
        }

        WindowEntry Gravity;
        WindowEntry Speed;
        WindowEntry WorldType;
        WindowEntry ClearWorld;
        WindowEntry ResetCamera;
        WindowEntry SaveGame;

        /// <summary>
        /// Reloads every entry from live state each time it is called. Gravity is ranged 0 to 25
        /// with a default of 9.8, and speed 0 to 2 with a default of 1. A world type with no case
        /// leaves the label unchanged.
        /// </summary>
        public void ResetDataForMenu()
        {
            Gravity.ResetData(g_Game.GET.physicsSimulator.Gravity.Y / 25.510204f);
            Gravity.MaxNumberValue = 25;
            Gravity.MinNumberValue = 0;
            Gravity.DefaultValue = 9.8f;

            Speed.ResetData(g_Constants.GET.SlowMotion);
            Speed.MaxNumberValue = 2;
            Speed.MinNumberValue = 0;
            Speed.DefaultValue = 1;

            switch (g_Constants.GET.WorldType)
            {
                case WorldTypes.GrassyPlains: WorldType.ResetData("Grassy Plains"); break;
                case WorldTypes.Space: WorldType.ResetData("Space"); break;
                case WorldTypes.Void: WorldType.ResetData("The Void"); break;
                default: break;
            }
        }

        public override void Update(GameTime gameTime, bool otherWindowHasFocus, bool coveredByOtherWindow)
        {
            base.Update(gameTime, otherWindowHasFocus, coveredByOtherWindow);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        #region MyRegion
        void GravityPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry E = sender as WindowEntry;
            g_Game.GET.physicsSimulator.Gravity.Y = 25.510204f * E.NumberValue;
        }

        void SpeedPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry E = sender as WindowEntry;
            g_Constants.GET.SlowMotion = E.NumberValue;
        }

        /// <summary>
        /// Cycles the world type in the enum's value order, wrapping to Void on reaching
        /// MAXWORLDTYPES. Each type sets the background colour and the gravity vector, then reloads
        /// the gravity slider with that world's gravity as its default, so a reset returns to it.
        /// Space zeroes gravity. The slider's minimum is not touched here.
        /// </summary>
        void WorldTypePressed(object sender, PlayerIndexEventArgs e)
        {
            g_Constants.GET.WorldType++;
            if ((int)g_Constants.GET.WorldType == (int)WorldTypes.MAXWORLDTYPES) { g_Constants.GET.WorldType = WorldTypes.Void; }

            switch (g_Constants.GET.WorldType)
            {
                case WorldTypes.GrassyPlains: 
                    g_Constants.GET.BackGroundColor = new Color(0.3f, 0.3f, 1, 1);
                    g_Game.GET.physicsSimulator.Gravity = g_Constants.GET.GravityPlains;
                    Gravity.ResetData(g_Game.GET.physicsSimulator.Gravity.Y / 25.510204f);
                    Gravity.DefaultValue = g_Game.GET.physicsSimulator.Gravity.Y / 25.510204f;
                    Gravity.MaxNumberValue = 25;
                    break;
                case WorldTypes.Space:
                    g_Constants.GET.BackGroundColor = new Color(0, 0, 0, 1);
                    g_Game.GET.physicsSimulator.Gravity = Vector2.Zero;
                    Gravity.ResetData(0);
                    Gravity.DefaultValue = 0;
                    Gravity.MaxNumberValue = 25;
                    break;
                case WorldTypes.Void:
                    g_Constants.GET.BackGroundColor = new Color(0.3f, 0.3f, 0.5f, 1);
                    g_Game.GET.physicsSimulator.Gravity = g_Constants.GET.GravityVoid;
                    Gravity.ResetData(g_Game.GET.physicsSimulator.Gravity.Y / 25.510204f); 
                    Gravity.DefaultValue = g_Game.GET.physicsSimulator.Gravity.Y / 25.510204f;
                    Gravity.MaxNumberValue = 25;
                    break;
                default: break;
            }

            // The label is set after the switch; the third branch matches the integer 0 rather
            // than an enum name.
            if (g_Constants.GET.WorldType == WorldTypes.GrassyPlains) { WorldType.ResetData("Grassy Plains"); }
            else if (g_Constants.GET.WorldType == WorldTypes.Space) { WorldType.ResetData("Space"); }
            else if ((int)g_Constants.GET.WorldType == 0) { WorldType.ResetData("The Void"); }  
        }

        void ClearWorldPressed(object sender, PlayerIndexEventArgs e)
        {
            // Deletes the temporary save before loading it, so the load happens after the old
            // temporary save is gone; reversing the two calls would load before deleting.
            WindowEntry E = sender as WindowEntry;
            Levels.Source.g_SaveManager.GET.DeleteTempSave();
            Levels.Source.g_SaveManager.GET.LoadTempSave(true);
        }

        void ResetCameraPressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry E = sender as WindowEntry;
            g_Camera.GET.Position = Vector2.Zero;
            // Scale and its inverse are both set to 1 so they stay reciprocal; CreateTransform is
            // called last so it sees the reset position and scale.
            g_Camera.GET.scale = 1;
            g_Camera.GET.scaleInverse = 1;
            g_Camera.GET.CreateTransform();
        }

        void SaveGamePressed(object sender, PlayerIndexEventArgs e)
        {
            // Outside trial mode the save window's values are reset, and it opens with this window
            // passed as the second argument; in trial mode only a message is shown.
            if (g_Constants.GET.IsNotTrialMode == true)
            {
                SaveGameWindow.GET.ResetValues();
                WindowManager.GET.HideWindow(this);
                WindowManager.GET.ShowWindow(SaveGameWindow.GET, this);
            }
            else
            {
                new TextorMessage("Cannot save in trial mode");
            }
        }

        /// <summary>
        /// Gravity steps by 1, so a shown 9.8 becomes 10.8 and writes Y = 25.510204 × 10.8 ≈ 275.5.
        /// When IsNumberWithinBounds rejects the new value, the entry still moves but the
        /// simulator's gravity does not.
        /// </summary>
        void GravityLeft(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry E = sender as WindowEntry;
            E.NumberValue -= 1f;
            if (E.IsNumberWithinBounds())
            {
                g_Game.GET.physicsSimulator.Gravity.Y = 25.510204f * E.NumberValue;
            }
        }
        /// <summary>
        /// Speed steps by 0.1. The entry's value changes even when IsNumberWithinBounds rejects it,
        /// and in that case SlowMotion keeps its old value.
        /// </summary>
        void SpeedLeft(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry E = sender as WindowEntry;
            E.NumberValue -= 0.1f;
            if (E.IsNumberWithinBounds())
            {
                g_Constants.GET.SlowMotion = E.NumberValue;
            }
        }
        /// <summary>
        /// Mirrors GravityLeft with the 1 step added instead of subtracted.
        /// </summary>
        void GravityRight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry E = sender as WindowEntry;
            E.NumberValue += 1f;
            if (E.IsNumberWithinBounds())
            {
                g_Game.GET.physicsSimulator.Gravity.Y = 25.510204f * E.NumberValue;
            }
            
        }
        /// <summary>
        /// Mirrors SpeedLeft with the 0.1 step added.
        /// </summary>
        void SpeedRight(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry E = sender as WindowEntry;
            E.NumberValue += 0.1f;
            if (E.IsNumberWithinBounds())
            {
                g_Constants.GET.SlowMotion = E.NumberValue;
            }
        }
        #endregion
    }
}
