/*
 * Builds a ragdoll in the level editor out of thirteen world objects placed around the editor
 * mouse position. SpawnRagDoll is called repeatedly: the first call only switches the editor into
 * ragdoll placement, and later calls spawn on an accept press. Each part is added to
 * g_Game.GET.WorldObjects, registered with the shared physicsSimulator, given a collision category
 * and flesh texture, and logged as its own undo entry. Pins join parts by looking back a fixed
 * distance in WorldObjects, so the order in which parts are added is load-bearing.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using StackIt.Code;
using NORTALOR;
using CyviRex.Phys;
using Tutorials.Source;
using PhysicsObjects;
using ProjectMercury.Emitters;
using ProjectMercury;
using Tutorials;
using RalriDor.SimpleSamplesXNA.RenderingSystem;


namespace GameStateManagement
{
    public partial class EditorScreen : GameScreen
    {

        #region Ragdolls

        /// <summary>
        /// Places seven textured parts (indices N to N+12 at even steps, with N the list count on
        /// entry) and six pins (the odd steps) joining them. Every offset below is relative to the
        /// editor mouse position, with negative Y above the cursor.
        /// </summary>
        public void SpawnRagDoll()
        {
            // Entering ragdoll mode takes one call on its own. A call made from any other
            // placement state only sets the two editor states and returns, and nothing is spawned
            // until a later call finds the state already RAGDOLL.
            if (StatePhysicsPlace != EditorPlaceState.RAGDOLL)
            {
                StateObjectSpawn = EditorSpawnObjectState.DONE;
                StatePhysicsPlace = EditorPlaceState.RAGDOLL;
                return;
            }

            // While in ragdoll mode, a call with no ACCEPT press in edit mode does nothing, so one
            // ragdoll is spawned per accept.
            if (!g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT))
                return;


            // A fresh placement empties the redo list before any undo entries are pushed, the
            // usual undo/redo rule that a new edit ends the redo history.
            g_EditorStats.GET.RedoListClear();
            AudioManager.GET.PlaySound("Created");

            // Part at index N, built from Vector2(15, 30) at offset (0, -90), placed in Cat1, the
            // only part given that category.
            g_Game.GET.WorldObjects.Add(new PhysicsObject(new Vector2(15f, 30f), g_Controller.GET.MousePositionEditor() + new Vector2(0, -90), g_Game.GET.physicsSimulator));
            g_Game.GET.WorldObjects.Last().AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects.Last().CollisionLayer = CollisionCategory.None;
            g_Game.GET.WorldObjects.Last().CollisionLayer = CollisionCategory.Cat1;
            g_Game.GET.WorldObjects.Last().Brush.MyTexture = TextureType.Translusntflesh;
            // Count - 1 is read right after the Add, so it is the index of the part just created
            // (N here). The ragdoll ends up as thirteen separate Addition entries of count 1, not
            // one grouped entry.
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));


            // Part at index N+1, made with the (35, position, 32) constructor at offset (0, -130),
            // the highest part. It is the only one given two categories, Cat2 | Cat3.
            g_Game.GET.WorldObjects.Add(new PhysicsObject(35, g_Controller.GET.MousePositionEditor() + new Vector2(0, -130), 32, g_Game.GET.physicsSimulator));
            g_Game.GET.WorldObjects.Last().AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects.Last().CollisionLayer = CollisionCategory.None;
            g_Game.GET.WorldObjects.Last().CollisionLayer = CollisionCategory.Cat2 | CollisionCategory.Cat3;
            g_Game.GET.WorldObjects.Last().Brush.MyTexture = TextureType.Translusntflesh;
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));

            // The arguments are evaluated before Add, so Count is N+2 here. Count - 1 is therefore
            // N+1 and Count - 2 is N, pinning the two parts above at (0, -100).
            g_Game.GET.WorldObjects.Add(new PhysicsObject(PhysicsTypes.PIN, g_Controller.GET.MousePositionEditor() + new Vector2(0, -100),
                                                                            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod,
                                                                            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 2].Bod));
            g_Game.GET.WorldObjects.Last().AddToPhysics(g_Game.GET.physicsSimulator);
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));


            // Part at index N+3, built from Vector2(70, 100) at (0, -40), in Cat2. Every later pin
            // attaches to this part.
            g_Game.GET.WorldObjects.Add(new PhysicsObject(new Vector2(70, 100), g_Controller.GET.MousePositionEditor() + new Vector2(0, -40), g_Game.GET.physicsSimulator));
            g_Game.GET.WorldObjects.Last().AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects.Last().CollisionLayer = CollisionCategory.None;
            g_Game.GET.WorldObjects.Last().CollisionLayer = CollisionCategory.Cat2;
            g_Game.GET.WorldObjects.Last().Brush.MyTexture = TextureType.Translusntflesh;
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));


            // Count is N+4 here, so Count - 1 is the N+3 part and Count - 4 reaches back to the N
            // part. The pin at (0, -80) joins those two.
            g_Game.GET.WorldObjects.Add(new PhysicsObject(PhysicsTypes.PIN, g_Controller.GET.MousePositionEditor() + new Vector2(0,-80),
                                                g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod,
                                                g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 4].Bod));
            g_Game.GET.WorldObjects.Last().AddToPhysics(g_Game.GET.physicsSimulator);
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));



            // Part at index N+5, built from Vector2(30, 80) at (25, 25), below and right of the
            // N+3 part, in Cat3.
            g_Game.GET.WorldObjects.Add(new PhysicsObject(new Vector2(30, 80), g_Controller.GET.MousePositionEditor() + new Vector2(25, 25), g_Game.GET.physicsSimulator));
            g_Game.GET.WorldObjects.Last().AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects.Last().CollisionLayer = CollisionCategory.None;
            g_Game.GET.WorldObjects.Last().CollisionLayer =  CollisionCategory.Cat3;
            g_Game.GET.WorldObjects.Last().Brush.MyTexture = TextureType.Translusntflesh;
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));


            // Count is N+6 here, so Count - 3 is N+3. The pin at (25, -5) joins the N+5 part to
            // it. Inserting or removing any earlier Add would shift these look-back offsets onto
            // the wrong parts.
            g_Game.GET.WorldObjects.Add(new PhysicsObject(PhysicsTypes.PIN, g_Controller.GET.MousePositionEditor() + new Vector2(25, -5),
                                              g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod,
                                              g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 3].Bod));
            g_Game.GET.WorldObjects.Last().AddToPhysics(g_Game.GET.physicsSimulator);
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));


            // Part at index N+7, the mirror of the N+5 part at (-25, 25), in Cat3.
            g_Game.GET.WorldObjects.Add(new PhysicsObject(new Vector2(30, 80), g_Controller.GET.MousePositionEditor() + new Vector2(-25, 25), g_Game.GET.physicsSimulator));
            g_Game.GET.WorldObjects.Last().AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects.Last().CollisionLayer = CollisionCategory.None;
            g_Game.GET.WorldObjects.Last().CollisionLayer = CollisionCategory.Cat3;
            g_Game.GET.WorldObjects.Last().Brush.MyTexture = TextureType.Translusntflesh;
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));


            // Count is N+8 here, so Count - 5 again lands on N+3. The pin sits at (-25, -5),
            // mirroring the previous one.
            g_Game.GET.WorldObjects.Add(new PhysicsObject(PhysicsTypes.PIN, g_Controller.GET.MousePositionEditor() + new Vector2(-25, -5),
                                              g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod,
                                              g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 5].Bod));
            g_Game.GET.WorldObjects.Last().AddToPhysics(g_Game.GET.physicsSimulator);
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));



            // Part at index N+9, built from Vector2(65, 20) at (50, -60), in Cat3.
            g_Game.GET.WorldObjects.Add(new PhysicsObject(new Vector2(65, 20), g_Controller.GET.MousePositionEditor() + new Vector2(50, -60), g_Game.GET.physicsSimulator));
            g_Game.GET.WorldObjects.Last().AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects.Last().CollisionLayer = CollisionCategory.None;
            g_Game.GET.WorldObjects.Last().CollisionLayer = CollisionCategory.Cat3;
            g_Game.GET.WorldObjects.Last().Brush.MyTexture = TextureType.Translusntflesh;
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));


            // Count is N+10 here, so Count - 7 is N+3. The pin at (30, -60) sits 20 units inward
            // from the N+9 part's centre, toward the middle part.
            g_Game.GET.WorldObjects.Add(new PhysicsObject(PhysicsTypes.PIN, g_Controller.GET.MousePositionEditor() + new Vector2(30, -60),
                                                                            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod,
                                                                            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 7].Bod));
            g_Game.GET.WorldObjects.Last().AddToPhysics(g_Game.GET.physicsSimulator);
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));


            // Part at index N+11, the mirror of the N+9 part at (-50, -60), in Cat3.
            g_Game.GET.WorldObjects.Add(new PhysicsObject(new Vector2(65, 20), g_Controller.GET.MousePositionEditor() + new Vector2(-50, -60), g_Game.GET.physicsSimulator));
            g_Game.GET.WorldObjects.Last().AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects.Last().CollisionLayer = CollisionCategory.None;
            g_Game.GET.WorldObjects.Last().CollisionLayer = CollisionCategory.Cat3;
            g_Game.GET.WorldObjects.Last().Brush.MyTexture = TextureType.Translusntflesh;
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));

            // Count is N+12 here, so Count - 9 is N+3. This last pin at (-30, -60) completes the
            // six joints: two on the N part, four on the N+3 part. The list ends at index N+12
            // with thirteen new objects.
            g_Game.GET.WorldObjects.Add(new PhysicsObject(PhysicsTypes.PIN, g_Controller.GET.MousePositionEditor() + new Vector2(-30, -60),
                                                                                g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod,
                                                                                g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 9].Bod));
            g_Game.GET.WorldObjects.Last().AddToPhysics(g_Game.GET.physicsSimulator);
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));

        }
        #endregion

    }
}
