/*
 * Builds preset editor content by appending physics objects to the shared list
 * g_Game.GET.WorldObjects, registering each with g_Game.GET.physicsSimulator and pushing one undo
 * entry per object onto g_EditorStats.GET.UndoActions. SpawnRagDoll assembles a jointed figure
 * from bodies and pin joints. SpawnSampleLevel1 places six SpawnStar calls on a grid.
 * SpawnSampleLevel2 stacks brick rows through SpawnHouseLayer and adds a block and a triangular
 * floor. Each object follows the same order: add it to the list, call AddToPhysics, set its layer,
 * texture and color, then record its undo entry at index Count - 1; joints find their bodies by
 * counting back from the list's end, so nothing else may be added to the list while these methods
 * run.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Tutorials.Source;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;
using Library.Helper;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Tutorials.Source;
using PhysicsObjects;
using CyviRex.Phys.Factories;
using CyviRex.Phys;
using Microsoft.Xna.Framework.Input;
using CyviRex.Phys.Collisions;
using Microsoft.Xna.Framework.Input.Touch;
using CyviRex.Phys.Dynamics;
using CyviRex.Phys.Dynamics.Joints;
using GameStateManagement;


namespace GameStateManagement
{
    public partial class EditorScreen : GameScreen
    {
        #region MemberVariables

        /// <summary>
        /// Appends fourteen objects: seven bodies (hips, chest, a 70 by 100 piece, two 30 by 80
        /// pieces and two 65 by 20 arms), six PIN joints and one FIXEDPIN, all placed at offsets
        /// from pos. With n objects in the list beforehand, the pins join chest to hips, the 70 by
        /// 100 piece to hips, and the four remaining bodies to that 70 by 100 piece at index n + 3.
        /// Inserting or removing any step shifts every later back offset.
        /// </summary>
        public void SpawnRagDoll(Vector2 pos)
        {
            //Hips
            g_Game.GET.WorldObjects.Add(new PhysicsObject(new Vector2(15, 30), pos + new Vector2(0, -90),
                                                            g_Game.GET.physicsSimulator));
            // Every statement until the undo entry reaches the new object through Count - 1, so no
            // other object may be added in between.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.None;
            // The hips end on Cat1 alone; the chest takes Cat2|Cat3, the 70 by 100 piece Cat2 and
            // the smaller pieces and arms Cat3. The None assignment before each of these is
            // replaced on the next line.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.Cat1;

            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.MyTexture = TextureType.Translusntflesh;
            // The entry stores the index of the object just added (n for the hips) with 1 as its
            // third argument; each of the fourteen objects gets its own entry.
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));

            //Chest
            g_Game.GET.WorldObjects.Add(new PhysicsObject(35f, pos + new Vector2(0, -130), 32,
                                                g_Game.GET.physicsSimulator));
            // Unlike the other bodies, which take a size vector, the chest is built with the
            // (float, Vector2, int, simulator) overload, at pos + (0, -130).
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.None;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.Cat2|CollisionCategory.Cat3;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.MyTexture = TextureType.Translusntflesh;
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));

            //Pin
            g_Game.GET.WorldObjects.Add(new PhysicsObject(PhysicsTypes.PIN,
             pos + new Vector2(0, -100), g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod, g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 2].Bod));
            // The pin was constructed while Count was n + 2, so Count - 1 was the chest and Count
            // - 2 the hips; it sits at pos + (0, -100), between the hips at -90 and the chest at
            // -130.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));

            //Left Shoulder
            g_Game.GET.WorldObjects.Add(new PhysicsObject(new Vector2(70, 100), pos + new Vector2(0, -40),
                                                g_Game.GET.physicsSimulator));
            // This 70 by 100 body lands at index n + 3, the anchor that the next four pins and
            // elbows connect to.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.None;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.Cat2;

            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.MyTexture = TextureType.Translusntflesh;
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));

            //Pin
            g_Game.GET.WorldObjects.Add(new PhysicsObject(PhysicsTypes.PIN,
            pos + new Vector2(0, -80), g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod, g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 4].Bod));
            // Count was n + 4 when the pin was built: Count - 1 is the 70 by 100 body and Count -
            // 4 is the hips at n.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));

            //Right Shoulder
            g_Game.GET.WorldObjects.Add(new PhysicsObject(new Vector2(30, 80), 
                                                pos + new Vector2(2*12 + 1, 20 + 5), g_Game.GET.physicsSimulator));
            // 2*12 + 1 and 20 + 5 give an offset of (25, 25); the matching piece further down uses
            // (-25, 25).
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.None;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.Cat3;

            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.MyTexture = TextureType.Translusntflesh;
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));

            //Pin
            g_Game.GET.WorldObjects.Add(new PhysicsObject(PhysicsTypes.PIN,
            pos + new Vector2(2*12 + 1, -5), g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod, g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 3].Bod));
            // Count was n + 6, so Count - 3 reaches back to the 70 by 100 body at n + 3; the pin
            // at (25, -5) lies 30 units from this piece's centre in y.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));

            //Left Shoulder
            g_Game.GET.WorldObjects.Add(new PhysicsObject(new Vector2(30, 80),
                                                pos + new Vector2(-2*12 - 1, 20 + 5), g_Game.GET.physicsSimulator));
            // This second 30 by 80 piece lands at index n + 7, mirroring the one at n + 5.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.None;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.Cat3;

            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.MyTexture = TextureType.Translusntflesh;
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));

            //Pin
            g_Game.GET.WorldObjects.Add(new PhysicsObject(PhysicsTypes.PIN,
            pos + new Vector2(-2 * 12 - 1, -5), g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod, g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 5].Bod));
            // Count was n + 8, and Count - 5 again lands on n + 3; the back offset grows by two
            // per limb because each body-and-pin pair adds two entries.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));

            //Right Arm
            g_Game.GET.WorldObjects.Add(new PhysicsObject(new Vector2(65, 20),
                                                pos + new Vector2(2 * 25, -2 * 30), g_Game.GET.physicsSimulator));
            // Right arm at (50, -60) from pos, index n + 9.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.None;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.Cat3;

            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.MyTexture = TextureType.Translusntflesh;
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));
            
            //Elbow
            g_Game.GET.WorldObjects.Add(new PhysicsObject(PhysicsTypes.PIN,
            pos + new Vector2(1 * 30, -2 * 30), g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod, g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 7].Bod));
            // Count was n + 10, so Count - 7 is n + 3; the elbow at (30, -60) lies 20 units from
            // the arm centre at (50, -60).
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));
            

            //Fixed Hand
            g_Game.GET.WorldObjects.Add(new PhysicsObject(PhysicsTypes.FIXEDPIN,
            pos + new Vector2(2*30, -2 * 30), g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 2].Bod, null));
            // FIXEDPIN gets one body, Count - 2, which is the right arm at n + 9 because the elbow
            // at n + 10 is now last; null fills the second body slot. It sits at (60, -60), 10
            // units past the arm centre on the side away from the elbow.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));

            //Left Arm
            g_Game.GET.WorldObjects.Add(new PhysicsObject(new Vector2(65, 20), 
             pos + new Vector2(-2 * 25, -2 * 30), g_Game.GET.physicsSimulator));
            // Left arm at (-50, -60), index n + 12, mirroring the right arm.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.None;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.Cat3;

            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.MyTexture = TextureType.Translusntflesh;
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));

            //Elbow
            g_Game.GET.WorldObjects.Add(new PhysicsObject(PhysicsTypes.PIN,
            pos + new Vector2(-1 * 30, -2 * 30), g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod, g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 10].Bod));
            // Count was n + 13, so Count - 10 is once more n + 3. The left arm gets no fixed pin,
            // unlike the right one.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));
        }  
        
        /// <summary>
        /// Calls SpawnStar on a grid of three columns at x = -200, 0 and 200 and two rows at y = 0
        /// and 200.
        /// </summary>
        public void SpawnSampleLevel1()
        {
            // The second and third arguments stay 20 and 100 in every call, while the last runs
            // from 3 to 8, one value per call.
            SpawnStar(new Vector2(-200, 0), 20, 100, 3);
            SpawnStar(new Vector2(0, 0), 20, 100, 4);
            SpawnStar(new Vector2(200, 0), 20, 100, 5);

            SpawnStar(new Vector2(-200, 200), 20, 100, 6);
            SpawnStar(new Vector2(0, 200), 20, 100, 7);
            SpawnStar(new Vector2(200, 200), 20, 100, 8);
        }
        public void SpawnSampleLevel2()
        {
            // Every part of this level is placed relative to this base at (0, 260).
            Vector2 pos = new Vector2(0, 260);
            for (int x = 0; x < 4; x++)
            {
                // in_Height goes 0, -100, -200, -300, and each call lays two rows 50 apart, giving
                // eight rows at offsets 0 to -350 in steps of 50 and twenty bricks in all, each
                // with its own undo entry.
                SpawnHouseLayer(-(x * 100), 50, 200, 150, 200, pos, CollisionCategory.Cat2);
            }

            // A 140 by 300 block at pos + (200, -120) = (200, 140), on Cat4 while the bricks and
            // the floor use Cat2.
            g_Game.GET.WorldObjects.Add(new PhysicsObject(new Vector2(140, 300), pos + new Vector2(200, -120), g_Game.GET.physicsSimulator));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.None;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.Cat4;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.MyTexture = TextureType.GraniteTile;

            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));

            //Floor
            Vertices Verts = new Vertices();
            Verts.Add(new Vector2(-50, 0));
            Verts.Add(new Vector2(450, 0));
            Verts.Add(new Vector2(200, -200));

            // Moves each vertex by pos + (-50, -375) = (-50, -115), turning (-50, 0), (450, 0),
            // (200, -200) into (-100, -115), (400, -115), (150, -315).
            for (int x = 0; x < Verts.Count; x++)
            {
                Verts[x] = Verts[x] + pos + new Vector2(-50, 0 - 25 - 350);
            }

            // The offset is already added into the vertices, so the position argument is
            // Vector2.Zero.
            g_Game.GET.WorldObjects.Add(new PhysicsObject(Verts, Vector2.Zero, g_Game.GET.physicsSimulator));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.None;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.Cat2;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.MyTexture = TextureType.CheckerBoard;

            // The entry only holds the index, so the color being set after it does not affect it.
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush._color = Color.DarkRed;
            // Setting _color is paired with UpdateColor here and for every brick in
            // SpawnHouseLayer; keep the two together.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.UpdateColor();
        }
        /// <summary>
        /// Adds five bricks in two rows: at in_Height a half-width brick at x 0, a full brick at x
        /// 150 and a half-width brick at x 300; at in_Height - 50 full bricks at x 50 and 250. The
        /// centre at 150 falls midway between 50 and 250, so the rows are staggered. The x offsets
        /// and the 50 step are literals and do not scale with in_BrickWidth or in_BrickThickness.
        /// </summary>
        private static void SpawnHouseLayer(float in_Height, float in_BrickThickness, float in_BrickWidth, int in_MinBrickColor, int in_MaxBrickColor, Vector2 in_HouseBasePosition, CollisionCategory in_CollisionCategory)
        {
            // pos is a Vector2 copy, so the caller's base position is left as it was.
            Vector2 pos = in_HouseBasePosition;
            float thickness = in_BrickThickness;
            //Bottom Layer
            g_Game.GET.WorldObjects.Add(new PhysicsObject(new Vector2(in_BrickWidth / 2, thickness), pos + new Vector2(0, 0 + in_Height), g_Game.GET.physicsSimulator));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            // The layer comes straight from the argument, with no None assignment first.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = in_CollisionCategory;

            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.MyTexture = TextureType.WornMetal;
            // Red, green and blue are drawn separately from GameRandom.Next(in_MinBrickColor,
            // in_MaxBrickColor), so bricks differ in tint; alpha is always 255. The byte cast
            // leaves a value unchanged only while both bounds stay within 0 to 255.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush._color = new Color((byte)PeldezaMath.GET.GameRandom.Next(in_MinBrickColor, in_MaxBrickColor),
                                                                                                        (byte)PeldezaMath.GET.GameRandom.Next(in_MinBrickColor, in_MaxBrickColor),
                                                                                                        (byte)PeldezaMath.GET.GameRandom.Next(in_MinBrickColor, in_MaxBrickColor), (byte)255);
            // Applies the new _color to the brush, as at the end of SpawnSampleLevel2.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.UpdateColor();
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));

            // Full-width brick 150 to the side of the first, on the same in_Height row.
            g_Game.GET.WorldObjects.Add(new PhysicsObject(new Vector2(in_BrickWidth, thickness), pos + new Vector2(150, 0 + in_Height), g_Game.GET.physicsSimulator));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = in_CollisionCategory;

            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.MyTexture = TextureType.WornMetal;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush._color = new Color((byte)PeldezaMath.GET.GameRandom.Next(in_MinBrickColor, in_MaxBrickColor),
                                                                                                (byte)PeldezaMath.GET.GameRandom.Next(in_MinBrickColor, in_MaxBrickColor),
                                                                                                (byte)PeldezaMath.GET.GameRandom.Next(in_MinBrickColor, in_MaxBrickColor), (byte)255);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.UpdateColor();
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));

            //Top Layer
            g_Game.GET.WorldObjects.Add(new PhysicsObject(new Vector2(in_BrickWidth / 2, thickness), pos + new Vector2(300, 0 + in_Height), g_Game.GET.physicsSimulator));
            // Third brick of the in_Height row, half width again, at x 300.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = in_CollisionCategory;

            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.MyTexture = TextureType.WornMetal;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush._color = new Color((byte)PeldezaMath.GET.GameRandom.Next(in_MinBrickColor, in_MaxBrickColor),
                                                                                                (byte)PeldezaMath.GET.GameRandom.Next(in_MinBrickColor, in_MaxBrickColor),
                                                                                                (byte)PeldezaMath.GET.GameRandom.Next(in_MinBrickColor, in_MaxBrickColor), (byte)255);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.UpdateColor();
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));

            // First brick of the second row, at in_Height - 50 and x 50.
            g_Game.GET.WorldObjects.Add(new PhysicsObject(new Vector2(in_BrickWidth, thickness), pos + new Vector2(50, -50 + in_Height), g_Game.GET.physicsSimulator));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = in_CollisionCategory;

            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.MyTexture = TextureType.WornMetal;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush._color = new Color((byte)PeldezaMath.GET.GameRandom.Next(in_MinBrickColor, in_MaxBrickColor),
                                                                                                (byte)PeldezaMath.GET.GameRandom.Next(in_MinBrickColor, in_MaxBrickColor),
                                                                                                (byte)PeldezaMath.GET.GameRandom.Next(in_MinBrickColor, in_MaxBrickColor), (byte)255);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.UpdateColor();
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));

            // Last brick at x 250; its 200-unit distance from the brick at 50 equals the Level2
            // brick width of 200.
            g_Game.GET.WorldObjects.Add(new PhysicsObject(new Vector2(in_BrickWidth, thickness), pos + new Vector2(250, -50 + in_Height), g_Game.GET.physicsSimulator));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = in_CollisionCategory;

            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.MyTexture = TextureType.WornMetal;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush._color = new Color((byte)PeldezaMath.GET.GameRandom.Next(in_MinBrickColor, in_MaxBrickColor),
                                                                                                (byte)PeldezaMath.GET.GameRandom.Next(in_MinBrickColor, in_MaxBrickColor),
                                                                                                (byte)PeldezaMath.GET.GameRandom.Next(in_MinBrickColor, in_MaxBrickColor), (byte)255);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.UpdateColor();
            // Each brick's undo entry is pushed right after it, so the five entries hold
            // consecutive indexes.
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));
        }
        #endregion
    }
}
