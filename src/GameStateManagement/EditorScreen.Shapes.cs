/*
 * Interactive shape placement for the level editor, plus a few helpers that build shapes in code.
 * The Spawn methods work as state machines that advance one step per call. StatePhysicsPlace
 * records which tool is active, and StateObjectSpawn tracks the drag (DONE, BEGIN, HALFWAY). The
 * anchor point, size and radius live in g_EditorStats, and a custom polygon collects its vertices
 * in CurrentPoly. Every successful placement adds a PhysicsObject to the end of
 * g_Game.GET.WorldObjects, registers it with the physics simulator, and pushes an
 * UndoActionPlacement. The code then reaches the new object through the index Count - 1, so
 * nothing else may add to WorldObjects between those steps.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CastleCrushers.Source;
using CyviRex.Phys.Collisions;
using CyviRex.Phys.Dynamics;
using Tutorials.Source;
using Library.Profiling;
using Microsoft.Xna.Framework.Media;
using Library.Helper;
using NORTALOR;
using StackIt.Code;
using PhysicsObjects;
#endregion

namespace GameStateManagement
{
    #region Class Definitions    
    public partial class EditorScreen : GameScreen
    {
        /// <summary>
        /// Both profilers are static, so every EditorScreen instance shares this one pair.
        /// </summary>
        static readonly Profiler ProfilerRenderObjects = new Profiler("Draw World Objects");
        static readonly Profiler ProfilerEditorUpdate = new Profiler("Update Editor Logic");


        /// <summary>
        /// Convert from a list of Geoms to a list of physics objects
        /// by finding the physics object in their .Tag 
        /// </summary>
        public List<PhysicsObject> ConvertGeomListToPhysicsList(List<Geom> in_GeomList)
        {
            //Remove any copys
            for (int i = 0; i < in_GeomList.Count; i++)
            {
                // Duplicates are removed from the caller's list in place. For each geom, every
                // other geom on the same body is removed, so the first geom of each body stays.
                // Example: in [A1, B, A2], A1 and A2 share a body. At i = 0 and p = 2 they match,
                // so A2 is removed and p steps back to 1, which leaves [A1, B].
                for (int p = 0; p < in_GeomList.Count; p++)
                    if (i != p && in_GeomList[i].body == in_GeomList[p].body)
                    {
                        // After RemoveAt, the elements shift down one place. Stepping p back means
                        // the element that moved into slot p is still checked, and stepping i back
                        // keeps i on the same geom when an earlier slot was removed.
                        in_GeomList.RemoveAt(p);
                        p--;
                        if (p < i)
                            i--;
                    }
            }

            // The result follows the order of the deduplicated geoms, one entry per distinct body.
            List<PhysicsObject> List = new List<PhysicsObject>();
            for(int i = 0; i < in_GeomList.Count; i++)
            {
                // The body's Tag is cast to PhysicsObject. A Tag of another type throws
                // InvalidCastException, and a null Tag adds a null entry.
                List.Add((PhysicsObject)in_GeomList[i].body.Tag);
            }
            return List;
        }




        /// <summary>
        /// Builds a star as one polygon whose vertices alternate between an inner ring and an outer
        /// ring, so Points tips give 2 * Points vertices (5 points give 10 vertices).
        /// </summary>
        public void SpawnStar(Vector2 StarPos, float StarInnerSize, float StarOuterSize, int Points)
        {
            Vertices inside = Vertices.CreateCircle(StarInnerSize, Points);
            Vertices outside = Vertices.CreateCircle(StarOuterSize, Points);
            // The outer ring is turned back by PI / Points, which is 36 degrees for five points,
            // so each outer tip sits between its neighbouring inner vertices instead of in line
            // with one of them.
            outside.Rotate(-(float)(Math.PI / Points));
            Vertices StarShape = new Vertices();

            // Index i of both rings is taken together, so the vertex order goes inner, outer,
            // inner, outer around the star.
            for (int i = 0; i < Points; i++)
            {
                StarShape.Add(inside[i]);
                StarShape.Add(outside[i]);
            }

            // Each line that follows reaches the star through WorldObjects.Count - 1, so the star
            // must stay the last entry until this method ends.
            g_Game.GET.WorldObjects.Add(new PhysicsObjects.PhysicsObject(StarShape, StarPos, g_Game.GET.physicsSimulator));
            // Rotation and position are set on the body before AddToPhysics registers it with the
            // simulator.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod.Rotation = 1.1f;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod.Position = StarPos;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            // The texture and colour are set first, and UpdateColor is called after both.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.MyTexture = (TextureType.White);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush._color = Color.Gold;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddParticleEmitter(ParticleType.SparksPoly, Color.Red, 2, 2);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.UpdateColor();

            //Undo Action
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition));

        }

        /// <summary>
        /// Lays out a grid of CountUp by CountRight blocks centred on Offset. The block at (i, j)
        /// sits at Offset + ((i - CountUp/2) * BlockSizeUp, (j - CountRight/2) * BlockSizeRight).
        /// Example: CountUp = 4 and BlockSizeUp = 10 give X offsets of -20, -10, 0 and 10. The
        /// counts are floats, so CountUp / -2 uses float division.
        /// </summary>
        private void CreateBlockWall(float CountUp, float CountRight, float BlockSizeRight, float BlockSizeUp, Vector2 Offset)
        {
            for (int i = 0; i < CountUp; i++)
            {
                for (int j = 0; j < CountRight; j++)
                {
                    // The X component of both the block's size and its position comes from
                    // BlockSizeUp, and the Y component comes from BlockSizeRight.
                    g_Game.GET.WorldObjects.Add(new PhysicsObjects.PhysicsObject(new Vector2(BlockSizeUp, BlockSizeRight), Offset + new Vector2(CountUp / -2 * BlockSizeUp + i * BlockSizeUp, CountRight / -2 * BlockSizeRight + j * BlockSizeRight), g_Game.GET.physicsSimulator));
                    g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
                    // Random.Next excludes its upper bound, so the texture is picked from the enum
                    // values 0 through 10.
                    g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.MyTexture = (TextureType)PeldezaMath.GET.GameRandom.Next(0, 11);
                    g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod.mass = 15f;
                    // One undo record is pushed per block, with the block's index in WorldObjects
                    // and a count of 1.
                    g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));
                }
            }
        }


        /// <summary>
        /// Places one box of the given size at Offset, turned by RotationDegrees.
        /// </summary>
        private void MakeFullBox(float BlockSizeRight, float BlockSizeUp, float RotationDegrees, Vector2 Offset, TextureType TypeOfTexture)
        {
            // The angle is wrapped in degrees, through ref, before being turned into radians for
            // the body.
            PeldezaMath.GET.WrapAngleDegrees(ref RotationDegrees);
            g_Game.GET.WorldObjects.Add(new PhysicsObjects.PhysicsObject(new Vector2(BlockSizeRight, BlockSizeUp), Offset, g_Game.GET.physicsSimulator));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.MyTexture = TypeOfTexture;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod.Rotation = MathHelper.ToRadians(RotationDegrees);
            // The undo record stores the index of the new box and a count of 1, the same form
            // CreateBlockWall uses.
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));
        }



        /// <summary>
        /// A box is placed by press, drag and release. The first call after switching from another
        /// tool only selects BOX and resets the state to DONE. A held press while DONE sets the
        /// anchor, each call while BEGIN resizes the box, and the release creates it.
        /// </summary>
        public void SpawnBox()
        {
            if (StatePhysicsPlace != EditorPlaceState.BOX) //old placement was a diffrent shape reset the state
            {
                StateObjectSpawn = EditorSpawnObjectState.DONE;
                StatePhysicsPlace = EditorPlaceState.BOX;
            }
            else if (StateObjectSpawn != EditorSpawnObjectState.DONE)
            {
                // The size comes from anchor minus mouse on each axis. The sign shows which side
                // of the anchor the mouse is on, before the absolute value is taken below.
                g_EditorStats.GET.sizeObject.X = g_EditorStats.GET.FirstClick.X - g_Controller.GET.MousePositionEditor().X;
                g_EditorStats.GET.sizeObject.Y = g_EditorStats.GET.FirstClick.Y - g_Controller.GET.MousePositionEditor().Y;

                // XNeg and YNeg are -1 when the mouse is at a smaller coordinate than the anchor
                // and 1 when it is at a larger one. They push the centre from the anchor toward
                // the mouse. Example: anchor (100,100) and mouse (160,40) give size (60,60), XNeg
                // = 1 and YNeg = -1, so the centre is (130,70).
                int XNeg = -1;
                int YNeg = -1;

                if (g_EditorStats.GET.sizeObject.X < 0)
                {
                    g_EditorStats.GET.sizeObject.X *= -1;
                    XNeg = 1;
                }
                if (g_EditorStats.GET.sizeObject.Y < 0)
                {
                    g_EditorStats.GET.sizeObject.Y *= -1;
                    YNeg = 1;
                }

                // The clamp to at least 24 per axis happens after the sizes are made positive.
                CheckMinObjectSize();

                //is it done?
                if (!g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTHELD))
                {
                    //if a single block in size the make it 2
                    Vector2 NegativeBandaidFix = Vector2.Zero;
                    // When the mouse ends exactly on the anchor's coordinate, the difference is 0,
                    // the sign stays -1 and the clamp gives 24. The centre would then be anchor -
                    // 12, and this shift of 24 moves it to anchor + 12. Example: anchor X 100 and
                    // mouse X 100 give a centre X of 112, so the box spans 100 to 124.
                    if(g_Controller.GET.MousePositionEditor().X == g_EditorStats.GET.FirstClick.X && g_EditorStats.GET.sizeObject.X == 24f)
                    {
                        NegativeBandaidFix.X += 24f;
                    }
                    if (g_Controller.GET.MousePositionEditor().Y == g_EditorStats.GET.FirstClick.Y && g_EditorStats.GET.sizeObject.Y == 24f)
                    {
                        NegativeBandaidFix.Y += 24f;
                    }

                    //Undo Action
                    g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition));


                    // The centre is the anchor plus half the size in the direction of the mouse,
                    // plus any shift from above.
                    g_Game.GET.WorldObjects.Add(new PhysicsObjects.PhysicsObject(g_EditorStats.GET.sizeObject, g_EditorStats.GET.FirstClick + new Vector2(g_EditorStats.GET.sizeObject.X / 2 * XNeg, g_EditorStats.GET.sizeObject.Y / 2 * YNeg) + NegativeBandaidFix, g_Game.GET.physicsSimulator));
                    g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);


                    // Returning to DONE and zeroing the anchor and size makes the next held press
                    // start a new box from scratch.
                    StateObjectSpawn = EditorSpawnObjectState.DONE;
                    g_EditorStats.GET.FirstClick = Vector2.Zero;

                    g_EditorStats.GET.RedoListClear();

                    g_EditorStats.GET.FirstClick = Vector2.Zero;
                    g_EditorStats.GET.sizeObject = Vector2.Zero;

                    // Sound is played only once the box exists.
                    AudioManager.GET.PlaySound("Created");
                }
            }
            else if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTHELD))
            {
                StateObjectSpawn = EditorSpawnObjectState.BEGIN;
                g_EditorStats.GET.FirstClick = g_Controller.GET.MousePositionEditor();
            }
        }

        /// <summary>
        /// Clamps each component that lies strictly between -24 and 24 up to 24. Example: 10 or 0
        /// become 24, while 24 and -30 stay as they are. Every caller makes the sizes non-negative
        /// first, so in practice this is a lower bound.
        /// </summary>
        public void CheckMinObjectSize()
        {
            if (g_EditorStats.GET.sizeObject.X < 24f && g_EditorStats.GET.sizeObject.X > -24f)
                g_EditorStats.GET.sizeObject.X = 24f;

            if (g_EditorStats.GET.sizeObject.Y < 24f && g_EditorStats.GET.sizeObject.Y > -24f)
                g_EditorStats.GET.sizeObject.Y = 24f;
        }

        /// <summary>
        /// A circle is placed by press, drag and release, centred on the press point. The radius is
        /// the distance from that point to the mouse, with a floor of 24.
        /// </summary>
        public void SpawnCircle()
        {
            if (StatePhysicsPlace != EditorPlaceState.CIRCLE) //old placement was a diffrent shape reset the state
            {
                StateObjectSpawn = EditorSpawnObjectState.DONE;
                StatePhysicsPlace = EditorPlaceState.CIRCLE;
            }
            else if (StateObjectSpawn != EditorSpawnObjectState.DONE)
            {
                // The radius is recomputed on every call while dragging, so the value at the
                // moment of release is the one used.
                g_EditorStats.GET.CircleRadius = Vector2.Distance(g_EditorStats.GET.FirstClick, g_Controller.GET.MousePositionEditor());

                if (g_EditorStats.GET.CircleRadius < 24f)
                {
                    g_EditorStats.GET.CircleRadius = 24f;
                }

                //is it done?
                if (!g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTHELD))
                {
                    //Undo Action
                    g_EditorStats.GET.RedoListClear();
                    g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition));


                    // The centre is the anchor itself and not a midpoint. The number of edges
                    // comes from g_EditorStats.circleEdges.
                    g_Game.GET.WorldObjects.Add(new PhysicsObjects.PhysicsObject(g_EditorStats.GET.CircleRadius, g_EditorStats.GET.FirstClick, g_EditorStats.GET.circleEdges, g_Game.GET.physicsSimulator));
                    g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);


                    StateObjectSpawn = EditorSpawnObjectState.DONE;
                    g_EditorStats.GET.FirstClick = Vector2.Zero;

                    AudioManager.GET.PlaySound("Created");
                }
            }
            else if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTHELD))
            {
                // The radius is zeroed when a drag starts, so the value from the previous circle
                // is not carried over.
                g_EditorStats.GET.CircleRadius = 0;
                StateObjectSpawn = EditorSpawnObjectState.BEGIN;
                g_EditorStats.GET.FirstClick = g_Controller.GET.MousePositionEditor();
            }

        }


        /// <summary>
        /// An ellipse uses the same press, drag and release flow, centred on the press point. Its
        /// size is the absolute per-axis distance from the anchor to the mouse, clamped to at least
        /// 24.
        /// </summary>
        public void SpawnElipse()
        {
            if (StatePhysicsPlace != EditorPlaceState.ELIPSE) //old placement was a diffrent shape reset the state
            {
                StateObjectSpawn = EditorSpawnObjectState.DONE;
                StatePhysicsPlace = EditorPlaceState.ELIPSE;
            }
            else if (StateObjectSpawn != EditorSpawnObjectState.DONE)
            {
                g_EditorStats.GET.sizeObject.X = g_EditorStats.GET.FirstClick.X - g_Controller.GET.MousePositionEditor().X;
                g_EditorStats.GET.sizeObject.Y = g_EditorStats.GET.FirstClick.Y - g_Controller.GET.MousePositionEditor().Y;

                // No direction flags are needed here because the shape is centred on the anchor,
                // unlike the box, which is centred on the midpoint.
                if (g_EditorStats.GET.sizeObject.X < 0)
                {
                    g_EditorStats.GET.sizeObject.X *= -1;
                }
                if (g_EditorStats.GET.sizeObject.Y < 0)
                {
                    g_EditorStats.GET.sizeObject.Y *= -1;
                }

                CheckMinObjectSize();

                //is it done?
                if (!g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTHELD))
                {
                    //Undo Action
                    g_EditorStats.GET.RedoListClear();
                    g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition));


                    // The clamped size is passed as it stands to the PhysicsObject constructor
                    // that takes a size vector and an edge count.
                    g_Game.GET.WorldObjects.Add(new PhysicsObjects.PhysicsObject(g_EditorStats.GET.sizeObject, g_EditorStats.GET.FirstClick, g_EditorStats.GET.circleEdges, g_Game.GET.physicsSimulator));
                    g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);


                    StateObjectSpawn = EditorSpawnObjectState.DONE;
                    g_EditorStats.GET.FirstClick = Vector2.Zero;
                    g_EditorStats.GET.sizeObject = Vector2.Zero;

                    AudioManager.GET.PlaySound("Created");
                }
            }
            else if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTHELD))
            {
                StateObjectSpawn = EditorSpawnObjectState.BEGIN;
                g_EditorStats.GET.FirstClick = g_Controller.GET.MousePositionEditor();
            }

        }


        /// <summary>
        /// A free polygon is built one click at a time. The first click starts it, later clicks add
        /// vertices to CurrentPoly, and a click near the first vertex closes it into a physics
        /// object. IsPlaceingPoly records whether a polygon is in progress between calls.
        /// </summary>
        public void SpawnCustomObject() //shape
        {
            if (StatePhysicsPlace != EditorPlaceState.CUSTOM) //old placement was a diffrent shape reset the state
            {
                StateObjectSpawn = EditorSpawnObjectState.DONE;
                StatePhysicsPlace = EditorPlaceState.CUSTOM;
            }
            else
            {
                if (g_EditorStats.GET.IsPlaceingPoly)
                {
                    //mouse is released - add as possible vertex
                    if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT))
                    {
                        // To close the shape, the mouse must be under 10 units from CurrentPoly[0]
                        // and at least three vertices must already exist.
                        for (int i = 0; i < CurrentPoly.Count; i++)
                        {
                            //close to starting pos - create the poly
                            if (PeldezaMath.GET.GetActualDistance(g_Controller.GET.MousePositionEditor(), CurrentPoly[0]) < 10 && CurrentPoly.Count > 2)
                            {
                                g_EditorStats.GET.RedoListClear();
                                //done - create the poly
                                Vertices poly = new Vertices(CurrentPoly.ToArray());
                                g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition));
                                // The vertices are used as clicked, with the object position set
                                // to Vector2.Zero.
                                g_Game.GET.WorldObjects.Add(new PhysicsObjects.PhysicsObject(poly, Vector2.Zero, g_Game.GET.physicsSimulator));

                                // A CreationErrorCode of 0 means the polygon was accepted and can
                                // be added to physics. Any other code means it was rejected.
                                if (g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CreationErrorCode == 0)  //failed then delete it and say it failed
                                {
                                    g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
                                    AudioManager.GET.PlaySound("Created");
                                }
                                else
                                {
                                    //Errors
                                    if (g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CreationErrorCode == PhysicsObject.CreationHasFailedSelfIntersectingPolygon)
                                    {
                                        // A message is shown only for the two error codes tested
                                        // here. Every rejection still plays the invalid sound and
                                        // is removed.
                                        new Project_Universe_XNA.Source.Textors.TextorMessage("Creating that shape has failed", "Self intersection detected");
                                    }
                                    else if (g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CreationErrorCode == PhysicsObject.CreationHasFailedAngleTooSmall)
                                    {
                                        new Project_Universe_XNA.Source.Textors.TextorMessage("Creating that shape has failed", "An angle is too small");
                                    }

                                    AudioManager.GET.PlaySound("InvalidObject");
                                    // A rejected shape is taken out of physics, out of
                                    // WorldObjects and out of the undo list, so it leaves none behind.
                                    g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].RemoveFromPhysics(g_Game.GET.physicsSimulator);
                                    g_Game.GET.WorldObjects.RemoveAt(g_Game.GET.WorldObjects.Count-1);
                                    // The undo record pushed before construction is popped again,
                                    // so a rejected polygon leaves no undo entry.
                                    g_EditorStats.GET.UndoActions.RemoveAt(g_EditorStats.GET.UndoActions.Count - 1);
                                }

                                // Success and failure both clear the vertices and end placement,
                                // so the next click starts a new polygon.
                                CurrentPoly.Clear();
                                g_EditorStats.GET.IsPlaceingPoly = false;

                                // Leaves the loop once the shape has been handled. IsPlaceingPoly
                                // is now false, so the block that adds vertices below is skipped.
                                break;
                            }
                        }

                        //place a vertex at each point mouse is away from - until it hits vertex limit
                        if (g_EditorStats.GET.IsPlaceingPoly)
                        {
                            // A click 5 units or less from the last vertex adds nothing, which
                            // prevents stacked or zero-length edges.
                            if (!(PeldezaMath.GET.GetActualDistance(g_Controller.GET.MousePositionEditor(), CurrentPoly[CurrentPoly.Count - 1]) > 5))
                            {
                                return;
                            }

                            // Warnings appear at vertex counts 25 through 30, shown before the
                            // vertex for that click is added.
                            if (CurrentPoly.Count == 25)
                            {
                                new Project_Universe_XNA.Source.Textors.TextorMessage("Can only place 5 more points");
                            }
                            if (CurrentPoly.Count == 26)
                            {
                                new Project_Universe_XNA.Source.Textors.TextorMessage("Can only place 4 more points");
                            }
                            if (CurrentPoly.Count == 27)
                            {
                                new Project_Universe_XNA.Source.Textors.TextorMessage("Can only place 3 more points");
                            }
                            if (CurrentPoly.Count == 28)
                            {
                                new Project_Universe_XNA.Source.Textors.TextorMessage("Can only place 2 more points");
                            }
                            if (CurrentPoly.Count == 29)
                            {
                                new Project_Universe_XNA.Source.Textors.TextorMessage("Can only place 1 more point");
                            }
                            if (CurrentPoly.Count == 30)
                            {
                                new Project_Universe_XNA.Source.Textors.TextorMessage("Can't place anymore points");
                            }

                            // A vertex is added while the count is below 31, so a polygon holds at
                            // most 31 vertices. Further clicks only show the complexity message.
                            if (CurrentPoly.Count < 31)
                            {
                                CurrentPoly.Add(g_Controller.GET.MousePositionEditor());
                            }
                            else
                            {
                                new Project_Universe_XNA.Source.Textors.TextorMessage("Cannot place anymore points","Shape would be too complex");
                            }
                            // Returning here keeps a vertex-adding click from falling through to
                            // anything else in the method.
                            return;
                        }
                    }
                }
                else
                {
                    //place first one since mouse is clicked
                    if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT))
                    {
                        // The first click both starts placement and stores the first vertex, which
                        // the closing test later measures against.
                        g_EditorStats.GET.IsPlaceingPoly = true;
                        CurrentPoly.Add(g_Controller.GET.MousePositionEditor());
                    }
                }

            }
        }

        /// <summary>
        /// A gravity point is placed with two separate clicks. The first sets the centre, and the
        /// second sets the radius as the distance to the mouse at that moment. Unlike the other
        /// spawners, this one does not check or set StatePhysicsPlace.
        /// </summary>
        public void SpawnGravity()
        {
            if (StateObjectSpawn != EditorSpawnObjectState.DONE)
            {
                if (StateObjectSpawn == EditorSpawnObjectState.BEGIN)
                {
                    // The radius follows the mouse on every call between the two clicks, which
                    // lets it be previewed before the second click.
                    g_EditorStats.GET.CircleRadius = Vector2.Distance(g_EditorStats.GET.FirstClick, g_Controller.GET.MousePositionEditor());
                    if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT))
                    {
                        //Undo Action
                        g_EditorStats.GET.RedoListClear();
                        g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition));


                        // The force passed in is gravityPower multiplied by gravityForceMuliplier.
                        g_Game.GET.WorldObjects.Add(new PhysicsObjects.PhysicsObject(PhysicsTypes.POINTGRAVITY, g_EditorStats.GET.FirstClick, g_EditorStats.GET.CircleRadius, g_EditorStats.GET.gravityPower * g_EditorStats.GET.gravityForceMuliplier, false, g_Game.GET.physicsSimulator));
                        g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);


                        // The anchor is left as it is. The next click starting a new gravity point
                        // replaces it.
                        StateObjectSpawn = EditorSpawnObjectState.DONE;
                        AudioManager.GET.PlaySound("Created");
                    }
                }
            }
            else if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT)) //hold to place size
            {
                // A single click is enough to set the centre, and the radius drag begins on later
                // calls.
                StateObjectSpawn = EditorSpawnObjectState.BEGIN;
                g_EditorStats.GET.FirstClick = g_Controller.GET.MousePositionEditor();
            }
        }


        /// <summary>
        /// A gear is placed by press, drag and release, centred on the press point, with its radius
        /// equal to the distance to the mouse.
        /// </summary>
        public void SpawnGear()
        {
            if (StatePhysicsPlace != EditorPlaceState.GEAR) //old placement was a diffrent shape reset the state
            {
                StateObjectSpawn = EditorSpawnObjectState.DONE;
                StatePhysicsPlace = EditorPlaceState.GEAR;
            }
            else if (StateObjectSpawn != EditorSpawnObjectState.DONE)
            {
                if (StateObjectSpawn == EditorSpawnObjectState.BEGIN)
                {
                    g_EditorStats.GET.gearRadius = PeldezaMath.GET.GetActualDistance(g_EditorStats.GET.FirstClick, g_Controller.GET.MousePositionEditor());

                    //is it done?
                    if (!g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTHELD))
                    {
                        // A gear is created only when the radius is above gearMinSize. Otherwise
                        // nothing is added and the state stays at BEGIN.
                        if (g_EditorStats.GET.gearRadius > g_EditorStats.GET.gearMinSize)
                        {
                            //Undo Action
                            g_EditorStats.GET.RedoListClear();
                            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition));


                            // The tooth count is cast to int and the sharpness to float to match
                            // the constructor's parameters.
                            g_Game.GET.WorldObjects.Add(new PhysicsObjects.PhysicsObject(g_EditorStats.GET.FirstClick, g_EditorStats.GET.gearRadius, (int)g_EditorStats.GET.teeth, g_EditorStats.GET.toothwidth, (float)g_EditorStats.GET.ToothSharpness, g_Game.GET.physicsSimulator));
                            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);

                            AudioManager.GET.PlaySound("Created");

                            StateObjectSpawn = EditorSpawnObjectState.DONE;
                            // The radius is zeroed after creation, so the next gear starts from
                            // nothing.
                            g_EditorStats.GET.gearRadius = 0;
                        }
                    }
                }
            }
            else if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTHELD))
            {
                StateObjectSpawn = EditorSpawnObjectState.BEGIN;
                g_EditorStats.GET.FirstClick = g_Controller.GET.MousePositionEditor();
            }
        }


        /// <summary>
        /// A rocket is placed in two steps. First a press, drag and release sizes its body, exactly
        /// as a box is sized, and moves the state to HALFWAY. Then, in HALFWAY, the mouse sets the
        /// direction and power, and a click creates the rocket.
        /// </summary>
        public void SpawnRocket()
        {
            if (StatePhysicsPlace != EditorPlaceState.ROCKET) //old placement was a diffrent shape reset the state
            {
                StateObjectSpawn = EditorSpawnObjectState.DONE;
                StatePhysicsPlace = EditorPlaceState.ROCKET;
            }
            else if (StateObjectSpawn != EditorSpawnObjectState.DONE)
            {
                if (StateObjectSpawn == EditorSpawnObjectState.BEGIN)
                {
                    g_EditorStats.GET.sizeObject.X = g_EditorStats.GET.FirstClick.X - g_Controller.GET.MousePositionEditor().X;
                    g_EditorStats.GET.sizeObject.Y = g_EditorStats.GET.FirstClick.Y - g_Controller.GET.MousePositionEditor().Y;

                    // Xneg and Yneg are instance fields rather than locals, because the HALFWAY
                    // step needs them on later calls to find the body's centre again.
                    Xneg = -1;
                    Yneg = -1;

                    if (g_EditorStats.GET.sizeObject.X < 0)
                    {
                        g_EditorStats.GET.sizeObject.X *= -1;
                        Xneg = 1;
                    }
                    if (g_EditorStats.GET.sizeObject.Y < 0)
                    {
                        g_EditorStats.GET.sizeObject.Y *= -1;
                        Yneg = 1;
                    }

                    CheckMinObjectSize();

                    //is it done with step 1  (size)
                    if (!g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTHELD))
                    {
                        // The release ends only the sizing step, and no object is created yet.
                        StateObjectSpawn = EditorSpawnObjectState.HALFWAY;

                    }
                }
                else if (StateObjectSpawn == EditorSpawnObjectState.HALFWAY)
                {
                    rocketAngle = 0;
                    // The centre is worked out the same way as the box's, from the anchor, half
                    // the size and the sign flags. The angle is measured from that centre to the
                    // mouse.
                    float Angle = PeldezaMath.GET.AngleRadianReleventTo(g_Controller.GET.MousePositionEditor(), g_EditorStats.GET.FirstClick + new Vector2(g_EditorStats.GET.sizeObject.X / 2 * (int)Xneg, g_EditorStats.GET.sizeObject.Y / 2 * (int)Yneg));
                    // A quarter turn (PI / 2) is added to the angle, which is then wrapped.
                    rocketAngle = Angle + (float)(Math.PI / 2);
                    PeldezaMath.GET.WrapAngleRadians(ref rocketAngle);

                    // Power is the distance from the rocket's centre to the mouse, scaled by
                    // rocketForecMultiplier. Example: a distance of 50 and a multiplier of 2 give
                    // a power of 100.
                    rocketPower = Vector2.Distance(g_EditorStats.GET.FirstClick + new Vector2(g_EditorStats.GET.sizeObject.X / 2 * (int)Xneg, g_EditorStats.GET.sizeObject.Y / 2 * (int)Yneg), g_Controller.GET.MousePositionEditor());
                    rocketPower *= g_EditorStats.GET.rocketForecMultiplier;

                    //step 2 - angle
                    if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT))
                    {
                        g_EditorStats.GET.RedoListClear();
                        //Undo Action
                        g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition));
                        // The rocket is created at the same centre used for the angle and power,
                        // with the clamped size, the current angle and power, and rocketMaxSpeed.
                        g_Game.GET.WorldObjects.Add(new PhysicsObjects.PhysicsObject(PhysicsTypes.ROCKET, g_EditorStats.GET.FirstClick + new Vector2(g_EditorStats.GET.sizeObject.X / 2 * (int)Xneg, g_EditorStats.GET.sizeObject.Y / 2 * (int)Yneg), g_EditorStats.GET.sizeObject, rocketAngle, 0, rocketPower, rocketMaxSpeed, g_Game.GET.physicsSimulator));
                        g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);


                        StateObjectSpawn = EditorSpawnObjectState.DONE;
                        AudioManager.GET.PlaySound("Created");

                        // The anchor and size are reset so the next rocket starts a fresh sizing
                        // step.
                        g_EditorStats.GET.FirstClick = Vector2.Zero;
                        g_EditorStats.GET.sizeObject = Vector2.Zero;
                    }
                }
            }
            else if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTHELD))
            {
                // A held press while DONE starts the sizing step from the current mouse position.
                StateObjectSpawn = EditorSpawnObjectState.BEGIN;
                g_EditorStats.GET.FirstClick = g_Controller.GET.MousePositionEditor();
            }
        }
    }
}    
#endregion
