/*
 * Shows a menu of five checkboxes that mirror and change the collision categories of the object
 * selected in the editor. The constructor builds the boxes, stacks them vertically, hooks one
 * handler per box and adds them to the menu entries. ResetDataForMenu must be called while an
 * object with at least one geometry is selected, to load the box states from that geometry's first
 * entry. Each handler flips its own box and edits the selected object's collision layer. The most
 * recently built window is kept in a static field and reached through GET.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using CyviRex.Phys;

namespace GameStateManagement
{
    class EditLayerWindow : MenuWindow
    {
        /// <summary>
        /// Set by every constructor call, so GET returns the most recently built window, or null
        /// before any is built.
        /// </summary>
        static EditLayerWindow Instance;

        /// <summary>
        /// Holds the five checkboxes in layer order; index i is tied to category Cat(i+1) in both
        /// ResetDataForMenu and the handlers.
        /// </summary>
        readonly List<WindowEntry> LayerButtons;

        public static EditLayerWindow GET
        {
            get { return Instance; }
        }

        public EditLayerWindow()
            : base("Edit Layers")
        {
            Instance = this;

            MainCat = CollisionCategory.Cat2;
            MenuPos = new Vector2(-350, 0);

            // Offset of the first box: with a button height of 40 this is (int)(-(20)*5)+40 = -60,
            // so the loop below places the five boxes at -60, -20, 20, 60 and 100.
            int posSpacing = (int)(-(CastleCrushers.Source.g_Constants.GET.MenuButtonHeight / 2f) * 5f) + CastleCrushers.Source.g_Constants.GET.MenuButtonHeight;
            LayerButtons = new List<WindowEntry>();

            for (int i = 0; i < 5; i++)
            {
                // Labels are 1-based while the list index is 0-based, so "Layer 1" is
                // LayerButtons[0] and maps to Cat1.
                LayerButtons.Add(new WindowEntry(("Layer " + (i + 1)), this, new Vector2(0, posSpacing), EntryTypes.CheckBox));
                posSpacing += CastleCrushers.Source.g_Constants.GET.MenuButtonHeight;
            }

            // Handlers are attached by index, so the order of LayerButtons must match the Cat1 to
            // Cat5 order that each handler tests.
            LayerButtons[0].Selected += Layer0Pressed;
            LayerButtons[1].Selected += Layer1Pressed;
            LayerButtons[2].Selected += Layer2Pressed;
            LayerButtons[3].Selected += Layer3Pressed;
            LayerButtons[4].Selected += Layer4Pressed;

            for (int i = 0; i < 5; i++)
            {
                MenuEntries.Add(LayerButtons[i]);
            }
        }

        /// <summary>
        /// Syncs each checkbox with the selected object: a box is checked when its category bit is
        /// set on the first geometry and unchecked otherwise. It assumes CurrentSelectedObject is
        /// not null and Geo has at least one entry; only Geo[0] is read, so other geometries of the
        /// object do not affect the boxes.
        /// </summary>
        public void ResetDataForMenu()
        {
            if ((g_EditorStats.GET.CurrentSelectedObject.Geo[0].CollisionCategories & CollisionCategory.Cat1) == CollisionCategory.Cat1)
            {
                LayerButtons[0].ResetData(true);
            }
            else
            {
                LayerButtons[0].ResetData(false);
            }

            if ((g_EditorStats.GET.CurrentSelectedObject.Geo[0].CollisionCategories & CollisionCategory.Cat2) == CollisionCategory.Cat2)
            {
                LayerButtons[1].ResetData(true);
            }
            else
            {
                LayerButtons[1].ResetData(false);
            }

            if ((g_EditorStats.GET.CurrentSelectedObject.Geo[0].CollisionCategories & CollisionCategory.Cat3) == CollisionCategory.Cat3)
            {
                LayerButtons[2].ResetData(true);
            }
            else
            {
                LayerButtons[2].ResetData(false);
            }

            if ((g_EditorStats.GET.CurrentSelectedObject.Geo[0].CollisionCategories & CollisionCategory.Cat4) == CollisionCategory.Cat4)
            {
                LayerButtons[3].ResetData(true);
            }
            else
            {
                LayerButtons[3].ResetData(false);
            }

            if ((g_EditorStats.GET.CurrentSelectedObject.Geo[0].CollisionCategories & CollisionCategory.Cat5) == CollisionCategory.Cat5)
            {
                LayerButtons[4].ResetData(true);
            }
            else
            {
                LayerButtons[4].ResetData(false);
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

        /// <summary>
        /// Flips the checkbox first, then branches on the Cat1 bit of the first geometry rather
        /// than on the new checkbox state: if the bit is set there, 1 is subtracted from
        /// CollisionLayer, otherwise Cat1 is ORed into it. The other four handlers follow the same
        /// pattern with 2, 4, 8 and 16 and Cat2 to Cat5.
        /// </summary>
        static void Layer0Pressed(object sender, PlayerIndexEventArgs e)
        {
            // The cast assumes the handler is attached only to WindowEntry instances, as the
            // constructor does.
            WindowEntry C = (WindowEntry)sender;
            C.Checked = !C.Checked;

            if ((g_EditorStats.GET.CurrentSelectedObject.Geo[0].CollisionCategories & CollisionCategory.Cat1) == CollisionCategory.Cat1)
            {
                g_EditorStats.GET.CurrentSelectedObject.CollisionLayer -= 1;
            }
            else
            {
                g_EditorStats.GET.CurrentSelectedObject.CollisionLayer |= CollisionCategory.Cat1;
            }
        }

        static void Layer1Pressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry C = (WindowEntry)sender;
            C.Checked = !C.Checked;

            if ((g_EditorStats.GET.CurrentSelectedObject.Geo[0].CollisionCategories & CollisionCategory.Cat2) == CollisionCategory.Cat2)
            {
                g_EditorStats.GET.CurrentSelectedObject.CollisionLayer -= 2;
            }
            else
            {
                g_EditorStats.GET.CurrentSelectedObject.CollisionLayer |= CollisionCategory.Cat2;
            }
        }

        static void Layer2Pressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry C = (WindowEntry)sender;
            C.Checked = !C.Checked;
            if ((g_EditorStats.GET.CurrentSelectedObject.Geo[0].CollisionCategories & CollisionCategory.Cat3) == CollisionCategory.Cat3)
            {
                g_EditorStats.GET.CurrentSelectedObject.CollisionLayer -= 4;
            }
            else
            {
                g_EditorStats.GET.CurrentSelectedObject.CollisionLayer |= CollisionCategory.Cat3;
            }
        }

        static void Layer3Pressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry C = (WindowEntry)sender;
            C.Checked = !C.Checked;

            if ((g_EditorStats.GET.CurrentSelectedObject.Geo[0].CollisionCategories & CollisionCategory.Cat4) == CollisionCategory.Cat4)
            {
                g_EditorStats.GET.CurrentSelectedObject.CollisionLayer -= 8;
            }
            else
            {
                g_EditorStats.GET.CurrentSelectedObject.CollisionLayer |= CollisionCategory.Cat4;
            }
        }

        static void Layer4Pressed(object sender, PlayerIndexEventArgs e)
        {
            WindowEntry C = (WindowEntry)sender;
            C.Checked = !C.Checked;
            if ((g_EditorStats.GET.CurrentSelectedObject.Geo[0].CollisionCategories & CollisionCategory.Cat5) == CollisionCategory.Cat5)
            {
                g_EditorStats.GET.CurrentSelectedObject.CollisionLayer -= 16;
            }
            else
            {
                g_EditorStats.GET.CurrentSelectedObject.CollisionLayer |= CollisionCategory.Cat5;
            }
        }
    }
}
