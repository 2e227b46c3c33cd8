using System;
using Microsoft.Xna.Framework;
using CastleCrushers.Source;

namespace GameStateManagement
{
    /// <summary>
    /// The editor's creation window (pad X): one entry per kind of object the editor places.
    /// Choosing one starts placing that kind once the window has closed.
    /// </summary>
    class CreationMenuWindow : MenuWindow
    {
        static CreationMenuWindow Instance = null;
        static public CreationMenuWindow GET { get { return Instance; } }

        static readonly string[] Names =
        {
            "Box", "Circle", "Ellipse", "Custom Shape", "Gear", "Rag Doll", "Spring", "Pin", "Fixed Pin",
            "Spin Motor", "Fixed Motor", "Unfixed Motor", "Object Emitter", "Gravity Well", "Rocket"
        };

        static readonly EditorPlaceState[] Kinds =
        {
            EditorPlaceState.BOX, EditorPlaceState.CIRCLE, EditorPlaceState.ELIPSE, EditorPlaceState.CUSTOM,
            EditorPlaceState.GEAR, EditorPlaceState.RAGDOLL, EditorPlaceState.SPRING, EditorPlaceState.PIN,
            EditorPlaceState.PINFIXED, EditorPlaceState.SPINMOTOR, EditorPlaceState.MOTORFIXED,
            EditorPlaceState.UNFIXEDMOTOR, EditorPlaceState.OBJECTEMITTER, EditorPlaceState.GRAVITY, EditorPlaceState.ROCKET
        };

        public CreationMenuWindow() : base("Creation")
        {
            Instance = this;

            MainCat = CyviRex.Phys.CollisionCategory.Cat1;
            MenuPos = new Vector2(350, 0);

            // Centres the entries as the other windows do, one button height apart.
            float ents = -(g_Constants.GET.MenuButtonHeight / 2f) * Kinds.Length;
            for (int i = 0; i < Kinds.Length; i++)
            {
                ents += g_Constants.GET.MenuButtonHeight;
                WindowEntry entry = new WindowEntry(Names[i], this, new Vector2(0, ents), EntryTypes.Button);
                entry.HOffset = -150;
                EditorPlaceState kind = Kinds[i];
                entry.Selected += delegate(object sender, PlayerIndexEventArgs e) { Place(kind); };
                MenuEntries.Add(entry);
            }
        }

        /// <summary>Starts placing the kind chosen, as its key does, and closes the window.</summary>
        public void Place(EditorPlaceState kind)
        {
            EditorScreen.GET.StatePhysicsPlace = kind;
            WindowManager.GET.HideWindow(this);
        }
    }
}
