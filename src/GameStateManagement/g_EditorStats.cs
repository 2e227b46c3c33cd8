/*
 * Holds the level editor's shared state and the editing operations that act on the physics world.
 * These cover click, pile and box selection, joint picking, copy and tiled paste with a preview,
 * group drag and rotation, reattaching joints after a move, and undo/redo. Callers reach one
 * instance through GET. Most methods read and change g_Game.GET.WorldObjects and the physics
 * simulator directly, and keep SelectedObjectsList in step with each object's Selected flag. Copy
 * stores detached clones plus an ID map in idReference, and paste clones them again into the
 * world. Undo and redo pair entries in UndoActions and RedoActions with objects parked in UndoList
 * and RedoList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyviRex.Phys.Collisions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using CastleCrushers.Cameras;
using NORTALOR;
using PhysicsObjects;
using StackIt.Code;
using Library.Helper;
using Microsoft.Xna.Framework.Graphics;
using Project_Universe_XNA.Source.Textors;
using CastleCrushers.Source;
using Microsoft.Xna.Framework.GamerServices;
using CyviRex.Phys;
using CyviRex.Phys.Dynamics;
using CyviRex.Phys.Dynamics.Joints;
using CyviRex.Phys.Dynamics.Springs;
using CyviRex.Phys.Factories;
using Tutorials.Source;

namespace GameStateManagement
{
    /// <summary>
    /// Several members, such as circleEdges, PasteDragPhysicsObjects and the Seek helpers, read and
    /// write fields through GET rather than through this. They therefore act on the shared instance
    /// whichever instance they are called on.
    /// </summary>
    public class g_EditorStats
    {
        public float Area;
        /// <summary>
        /// Object currently highlighted by pile picking. PilePick and ReversePilePick step it
        /// through physicsPile, and PinPilePick pairs it with ChosenTwo. ClearPilePick(true)
        /// commits it to SelectedObjectsList and nulls it.
        /// </summary>
        PhysicsObjects.PhysicsObject ChosenOne = null;
        /// <summary>
        /// Partner of ChosenOne when picking two objects for a pair pin. Only PinPilePick assigns
        /// it, and it is chosen from pile entries whose collision layer differs from ChosenOne's.
        /// </summary>
        PhysicsObjects.PhysicsObject ChosenTwo = null;
        /// <summary>
        /// Derives a polygon edge count from GET.CircleRadius. It resets GET.circleEdgesReal to 16
        /// and then adds one edge per 31 units of radius, because the body adds 30 to i and the
        /// loop header adds 1. For a radius of 100, i takes 0, 31, 62 and 93 before the test fails,
        /// giving 20 edges. A radius of 0 leaves 16. The result is capped at 55, and the read
        /// stores it in circleEdgesReal as a side effect.
        /// </summary>
        public int circleEdges
        {
            get
            {
                g_EditorStats.GET.circleEdgesReal = 16;
                float LocalCircleRadius = g_EditorStats.GET.CircleRadius;

                for (int i = 0; i < LocalCircleRadius; i++)
                {
                    i += 30;
                    g_EditorStats.GET.circleEdgesReal++;
                }

                if (circleEdgesReal > 55)
                {
                    circleEdgesReal = 55;
                }

                return circleEdgesReal;
            }
        }

        /// <summary>
        /// Holds the last count computed by circleEdges. Its initial 8 is replaced with 16 or more
        /// on the first read of that property.
        /// </summary>
        public int circleEdgesReal = 8;
        public float CircleRadius;

        public Vector2 FirstClick;
        public float gearRadius;
        public bool HasUndone;
        public bool HelpMode;
        public bool IsPlaceingPoly;
        public bool MakeStatic;
        public float motorPower;
        public float MouseHeld;
        public bool ParticleCloudsOn;
        public bool ParticleRainOn;
        public bool ParticleSnowOn;
        public Geom PickedGeomEnd;
        public Geom PickedGeomStart;
        public Geom PickedMouseGeom;
        /// <summary>
        /// The current selection. Index 0 acts as the primary object for SelectedObjectFirst and
        /// the EditItem properties. The methods here that add or remove entries mostly set each
        /// object's Selected flag to match, but SelectChosen sets flags without touching the list.
        /// </summary>
        public List<PhysicsObject> SelectedObjectsList;
        public bool ShowLoadMenu;
        public bool ShowSaveMenu;
        public Vector2 sizeObject;
        /// <summary>
        /// Set when more than one object lies under the click, and by GrabSelection when a click is
        /// released in place. PilePickUpdate clears it once the cursor has moved more than 6 units
        /// from mousPosPilePick.
        /// </summary>
        public bool PilePicking;

        public float rocketForecMultiplier = 10;
        public float teeth = 5;
        public int ToothSharpness = 8;
        public float toothwidth = 30;
        public float ToothWidthMuliplier = 0.2f;

        /// <summary>
        /// The objects under the cursor when a pile pick started, one entry per body. The pick
        /// methods cycle ChosenOne and ChosenTwo through it by index, wrapping at the ends, and
        /// ClearPilePick empties it.
        /// </summary>
        List<PhysicsObject> physicsPile = new List<PhysicsObject>();

        /// <summary>
        /// fakeLineList has a null initializer and first gets a list here, so this constructor must
        /// run before any selection or spring code touches it.
        /// </summary>
        public g_EditorStats()
        {
            UndoList = new List<PhysicsObjects.PhysicsObject>();
            RedoList = new List<PhysicsObjects.PhysicsObject>();
            UndoActions = new List<UndoActionPlacement>();
            RedoActions = new List<UndoActionPlacement>();
            SelectedObjectsList = new List<PhysicsObjects.PhysicsObject>();
            fakeLineList = new List<FakeLine>();
        }

        public float gearMinSize = 20;
        public float gravityForceMuliplier = 20000;

        /// <summary>
        /// Grid size is -:0 none, 1:normal, 2:more
        /// </summary>
        public int GridSize = 1;
        public float gravityMax = 1000000;
        public float gravityPower = 1;
        /// <summary>
        /// Rebuilt from scratch by each JointsCursorCollision call. SelectJoints, SelectObjects and
        /// GrabSelection read its entries right after that call, so its contents describe the
        /// cursor position of the latest call only.
        /// </summary>
        public List<PhysicsObject> JointCollidedCursorList = new List<PhysicsObject>();
        public int maxCircleEdges = 32;

        public int minCircleEdges = 5;
        /// <summary>
        /// The getter returns null for an empty selection instead of throwing. The setter appends
        /// when the list is empty and otherwise replaces entry 0 in place, so the rest of the
        /// selection is kept. It does not change any Selected flag; callers set that themselves.
        /// </summary>
        public PhysicsObject SelectedObjectFirst
        {
            get
            {
                if (SelectedObjectsList.Count == 0)
                {
                    return null;
                }
                else
                {
                    return SelectedObjectsList[0];
                }
            }
            set
            {
                if (SelectedObjectsList.Count == 0)
                {
                    SelectedObjectsList.Add(value);
                }
                else
                {
                    SelectedObjectsList[0] = value;
                }
            }
        }
        
        /// <summary>
        /// Returns the selected object when exactly one is selected and null otherwise. With two
        /// entries it gives null, although SelectedObjectFirst would still return the first of
        /// them.
        /// </summary>
        public PhysicsObject CurrentSelectedObject
        {
            get
            {
                if (SelectedObjectsList.Count != 0)
                {
                    if (SelectedObjectsList.Count <= 1)
                    {
                        return SelectedObjectsList[0];
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        public float motorForceMultiplier = 1000;

        public Vector2 mousPosPilePick = Vector2.Zero;

        /// <summary>
        /// Prefers the primary object's Bod and falls back to PointGravityBod when Bod is null. It
        /// requires a selection: with an empty list, SelectedObjectFirst is null and the member
        /// access throws a NullReferenceException.
        /// </summary>
        public CyviRex.Phys.Dynamics.Body EditItemBody
        {
            get
            {
                if (SelectedObjectFirst.Bod != null)
                {
                    return SelectedObjectFirst.Bod;
                }
                else
                {
                    return SelectedObjectFirst.PointGravityBod;
                }
            }
            // Which field is written depends on whether Bod is null at the time of the write. Once
            // Bod has been set to null, later reads and writes both go to PointGravityBod.
            set
            {
                if (SelectedObjectFirst.Bod != null)
                {
                    SelectedObjectFirst.Bod = value;
                }
                else
                {
                    SelectedObjectFirst.PointGravityBod = value;
                }
            }
        }

        public bool EditItemHasRocket
        {
            get
            {
                if (SelectedObjectFirst.Rocket != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Concatenates every entry of the primary object's Types with a trailing space after each,
        /// so two types produce "First Second " and no types produce an empty string.
        /// </summary>
        public string EditItemName
        {
            get
            {
                string str = "";

                foreach (PhysicsTypes type in SelectedObjectFirst.Types )
                {
                    str += type + " ";
                }

                return str;
            }
        }

        /// <summary>
        /// Writes into in_AABB a box around the selected non-joint objects and returns true, or
        /// returns false when no box can be formed. The cases are an empty selection, a single
        /// joint, a single object without geoms, or a selection made only of joints. Joints are
        /// skipped because they carry no geoms of their own.
        /// </summary>
        public bool GetSelectedGroupAABB(ref CyviRex.Phys.Collisions.AABB in_AABB)
        {
            Vector2 min;
            Vector2 max = Vector2.Zero;

            if (SelectedObjectsList.Count == 0)
            {
                return false;
            }
            else if (SelectedObjectsList.Count == 1)
            {
                // A lone joint has no box, so in_AABB is left untouched.
                if (SelectedObjectsList[0].IsJoint)
                {
                    return false;
                }

                if (!SelectedObjectsList[0].GetTotalAABB(ref in_AABB))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                // With several entries, at least one must be a body. A selection of pins and
                // springs alone yields no box.
                bool allJoints = true;
                for (int i = 0; i < SelectedObjectsList.Count; i++)
                {
                    if (!SelectedObjectsList[i].IsJoint)
                    {
                        allJoints = false;
                        break;
                    }
                }

                if (allJoints)
                {
                    return false;
                }
            }

            // Seeds min and max from entry 0, then grows them in the loop below, which revisits
            // entry 0 without changing the result.
            CyviRex.Phys.Collisions.AABB temp = new CyviRex.Phys.Collisions.AABB();
            SelectedObjectsList[0].GetTotalAABB(ref temp);
            min = temp.min;
            max = temp.max;

            // Grows the box to cover every non-joint entry. Boxes (0,0)-(10,10) and (5,-5)-(20,8)
            // combine into (0,-5)-(20,10).
            for (int i = 0; i < SelectedObjectsList.Count; i++)
            {
                if (!SelectedObjectsList[i].IsJoint)
                {
                    if (!SelectedObjectsList[i].GetTotalAABB(ref temp))
                    {
                        // In a multi-object selection, any non-joint without geoms is treated as
                        // an error and throws rather than being skipped.
                        throw new Exception("Physics object has no geoms. GetSelectedGroup()");
                    }

                    if (temp.min.X < min.X)
                    {
                        min.X = temp.min.X;
                    }

                    if (temp.min.Y < min.Y)
                    {
                        min.Y = temp.min.Y;
                    }

                    if (temp.max.X > max.X)
                    {
                        max.X = temp.max.X;
                    }

                    if (temp.max.Y > max.Y)
                    {
                        max.Y = temp.max.Y;
                    }
                }
            }

            in_AABB = new CyviRex.Phys.Collisions.AABB(ref min, ref max);
            return true;
        }

        /// <summary>
        /// Does the same as GetSelectedGroupAABB over the copy buffer. copyListObjects is filled
        /// only with body clones, so there is no joint filtering. CopyAABBSize is later derived
        /// from this box.
        /// </summary>
        public bool GetCopyGroupAABB(ref CyviRex.Phys.Collisions.AABB in_AABB)
        {
            Vector2 min;
            Vector2 max = Vector2.Zero;

            if (copyListObjects.Count == 0)
            {
                return false;
            }
            else if (copyListObjects.Count == 1)
            {
                if (!copyListObjects[0].GetTotalAABB(ref in_AABB))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            CyviRex.Phys.Collisions.AABB temp = new CyviRex.Phys.Collisions.AABB();
            copyListObjects[0].GetTotalAABB(ref temp);
            min = temp.min;
            max = temp.max;

            // Starts at 0 again, which repeats entry 0 but cannot shrink the seeded box.
            for (int i = 0; i < copyListObjects.Count; i++)
            {
                copyListObjects[i].GetTotalAABB(ref temp);

                if (temp.min.X < min.X)
                {
                    min.X = temp.min.X;
                }

                if (temp.min.Y < min.Y)
                {
                    min.Y = temp.min.Y;
                }

                if (temp.max.X > max.X)
                {
                    max.X = temp.max.X;
                }

                if (temp.max.Y > max.Y)
                {
                    max.Y = temp.max.Y;
                }
            }

            in_AABB = new CyviRex.Phys.Collisions.AABB(ref min, ref max);
            return true;
        }

        #region Central Place Calc
        /// <summary>
        /// True when the last copy was a single spring. In that case copyFakeLine holds its
        /// snapshot, and PastePhysicsObjects recreates it between whatever bodies lie under its new
        /// ends.
        /// </summary>
        public bool PasteOnlyOneSpring 
        {
            get
            {
                if (copyFakeLine != null)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Clones of bodies at the ends of copied springs that were not themselves selected. The
        /// preview positions them with the group so the spring has something to attach to.
        /// </summary>
        public List<PhysicsObject> copyListSpringParents = new List<PhysicsObject>();
        /// <summary>
        /// Cloned joints whose body IDs were remapped to the cloned bodies at copy time.
        /// PastePhysicsObjects clones them again and maps them onto the pasted bodies.
        /// </summary>
        public List<PhysicsObject> copyListJoints = new List<PhysicsObject>();
        /// <summary>
        /// Detached clones of the selected bodies, disabled and removed from the simulator. Each
        /// paste clones them again, so the buffer can be pasted any number of times.
        /// </summary>
        public List<PhysicsObject> copyListObjects = new List<PhysicsObject>();
        /// <summary>
        /// Fills the copy buffer from the current selection and returns true when something was
        /// stored. It first clones bodies, recording original-to-clone IDs in idReference, and then
        /// clones joints whose bodies were copied. The joint pass depends on the body pass having
        /// filled idReference. A lone motor or pin is not copied; it switches the placement tool to
        /// that joint type instead.
        /// </summary>
        public bool CopyPhysicsObjects()
        {
            //reset
            copyListSpringParents.Clear();
            copyListJoints.Clear();
            copyListObjects.Clear();

            // Every earlier copy is discarded before the selection is checked, so a copy that
            // returns false still leaves an empty buffer.
            copyCenterPoint = Vector2.Zero;
            idReference.Clear();
            copyFakeLine = null;
            copyFakeLineList.Clear();

            if (SelectedObjectsList.Count == 0)
            {
                return false;
            }

            // A single selected joint gets special handling. A lone body falls through to the
            // general path below.
            if (SelectedObjectsList.Count == 1)
            {
                // Copying a lone motor switches EditorScreen's placement state to SPINMOTOR and
                // stores nothing, so the next placement creates a fresh motor instead of a paste.
                if (SelectedObjectFirst.UnfixedMotor != null)
                {
                    EditorScreen.GET.StatePhysicsPlace = EditorPlaceState.SPINMOTOR;
                    return false;
                }
                else if (SelectedObjectFirst.Pin != null)
                {
                    // A lone pin selects the UNFIXEDMOTOR tool when it has a motor and the PIN
                    // tool otherwise. The selection is left as it is.
                    if (SelectedObjectFirst.Pin.HasAMotor)
                    {
                        EditorScreen.GET.StatePhysicsPlace = EditorPlaceState.UNFIXEDMOTOR;
                    }
                    else
                    {
                        EditorScreen.GET.StatePhysicsPlace = EditorPlaceState.PIN;
                    }

                    return false;
                }
                else if (SelectedObjectFirst.FixedPin != null)
                {
                    // A lone fixed pin selects MOTORFIXED or PINFIXED the same way, and also
                    // clears the selection.
                    if (SelectedObjectFirst.FixedPin.HasAMotor)
                    {
                        EditorScreen.GET.StatePhysicsPlace = EditorPlaceState.MOTORFIXED;
                    }
                    else
                    {
                        EditorScreen.GET.StatePhysicsPlace = EditorPlaceState.PINFIXED;
                    }

                    ClearSelection(true);
                    return false;
                }
                else if (SelectedObjectFirst.Spring != null)
                {
                    copyFakeLine = new FakeLine(SelectedObjectFirst.Spring);
                    idReference.Add(SelectedObjectFirst.Spring.Body1.id, SelectedObjectFirst.Spring.Body2.id);
                    ClearSelection(true);
                    return true;
                }
            }

            // Joints alone cannot be copied without their bodies. Because this check passes only
            // when at least one body is selected, the average below never divides by zero.
            bool allJoints = true;
            for (int i = 0; i < SelectedObjectsList.Count; i++)
            {
                if (!SelectedObjectsList[i].IsJoint)
                {
                    allJoints = false;
                    break;
                }
            }

            if (allJoints)
            {
                return false;
            }

            // Each body is cloned, disabled and removed from the simulator so the buffer does not
            // take part in the simulation. Its position is added to the running sum for the group
            // center, and its original ID is mapped to the clone's ID.
            for (int i = 0; i < SelectedObjectsList.Count; i++)
            {
                if (!SelectedObjectsList[i].IsJoint)
                {
                    PhysicsObject toBeCopy = SelectedObjectsList[i];

                    copyListObjects.Add(SelectedObjectsList[i].CloneObject(ref toBeCopy, g_Game.GET.physicsSimulator));
                    copyListObjects[copyListObjects.Count - 1].Bod.Enabled = false;
                    copyListObjects[copyListObjects.Count - 1].RemoveFromPhysics(g_Game.GET.physicsSimulator);

                    copyCenterPoint += SelectedObjectsList[i].Position;

                    idReference.Add(toBeCopy.ID, copyListObjects[copyListObjects.Count - 1].ID);
                }
            }

            // Averages the summed positions. Bodies at (0,0), (10,0) and (20,30) give a center of
            // (10,10), and later pastes place each clone at its offset from this point.
            copyCenterPoint /= copyListObjects.Count;

            // Joints are handled in a second pass so that idReference already holds every copied
            // body when their ends are remapped.
            for (int i = 0; i < SelectedObjectsList.Count; i++)
            {
                if (SelectedObjectsList[i].IsJoint)
                {
                    PhysicsObject toBeCopy = SelectedObjectsList[i];
                    if (toBeCopy.Spring != null)
                    {
                        if (SelectedObjectsList.Count != 1)
                        {
                            copyFakeLineList.Add(new FakeLine(SelectedObjectsList[i].Spring));

                            PhysicsObject b1 = (PhysicsObject)SelectedObjectsList[i].Spring.Body1.Tag;
                            PhysicsObject b2 = (PhysicsObject)SelectedObjectsList[i].Spring.Body2.Tag;

                            // An end body outside the selection is cloned once into
                            // copyListSpringParents and mapped in idReference. The Contains and
                            // ContainsKey checks stop a body shared by several springs from being
                            // cloned twice.
                            if (!SelectedObjectsList.Contains(b1) && !copyListSpringParents.Contains(b1) && !idReference.ContainsKey(b1.ID))
                            {
                                copyListSpringParents.Add(b1.CloneObject(ref b1, g_Game.GET.physicsSimulator));
                                copyListSpringParents[copyListSpringParents.Count - 1].RemoveFromPhysics(g_Game.GET.physicsSimulator);
                                idReference.Add(b1.ID, copyListSpringParents[copyListSpringParents.Count - 1].ID);
                            }

                            if (!SelectedObjectsList.Contains(b2) && !copyListSpringParents.Contains(b2) && !idReference.ContainsKey(b2.ID))
                            {
                                copyListSpringParents.Add(b2.CloneObject(ref b2, g_Game.GET.physicsSimulator));
                                copyListSpringParents[copyListSpringParents.Count - 1].RemoveFromPhysics(g_Game.GET.physicsSimulator);
                                idReference.Add(b2.ID, copyListSpringParents[copyListSpringParents.Count - 1].ID);
                            }

                            // CloneJoint receives spring parents first and then copied bodies.
                            // Both kinds can be spring ends.
                            List<PhysicsObject> tempList = new List<PhysicsObject>();
                            for (int y = 0; y < copyListSpringParents.Count; y++)
                            {
                                tempList.Add(copyListSpringParents[y]);
                            }
                            for (int y = 0; y < copyListObjects.Count; y++)
                            {
                                tempList.Add(copyListObjects[y]);
                            }

                            copyListJoints.Add(SelectedObjectsList[i].CloneJoint(ref toBeCopy, g_Game.GET.physicsSimulator, tempList, idReference[toBeCopy.Spring.Body1.id], idReference[toBeCopy.Spring.Body2.id]));
                            // Points the fake line at the cloned joint's end bodies so
                            // RenderPastePreview can draw the spring between clones.
                            copyFakeLineList[copyFakeLineList.Count - 1].BodyID1 = copyListJoints[copyListJoints.Count - 1].Spring.Body1.id;
                            copyFakeLineList[copyFakeLineList.Count - 1].BodyID2 = copyListJoints[copyListJoints.Count - 1].Spring.Body2.id;
                        }
                    }

                    // A fixed pin or motor is copied only when its one body was copied. Only that
                    // body's ID is mapped; the second ID argument is a constant.
                    if (toBeCopy.FixedPin != null && idReference.ContainsKey(toBeCopy.FixedPin.Body.id))
                    {
                        copyListJoints.Add(SelectedObjectsList[i].CloneJoint(ref toBeCopy, g_Game.GET.physicsSimulator, copyListObjects, idReference[toBeCopy.FixedPin.Body.id], -1337));
                    }
                    else if (toBeCopy.UnfixedMotor != null && idReference.ContainsKey(toBeCopy.UnfixedMotor.TargetBod.id))
                    {
                        copyListJoints.Add(SelectedObjectsList[i].CloneJoint(ref toBeCopy, g_Game.GET.physicsSimulator, copyListObjects, idReference[toBeCopy.UnfixedMotor.TargetBod.id], -1337));
                    }
                    else if (toBeCopy.Pin != null)
                    {
                        if (idReference.ContainsKey(toBeCopy.Pin.Body1.id) && idReference.ContainsKey(toBeCopy.Pin.Body2.id))
                        {
                            copyListJoints.Add(SelectedObjectsList[i].CloneJoint(ref toBeCopy, g_Game.GET.physicsSimulator, copyListObjects, idReference[toBeCopy.Pin.Body1.id], idReference[toBeCopy.Pin.Body2.id]));
                        }
                    }
                }
            }
            return true;
        }
        #endregion

        #region Paste Objects Logic
        /// <summary>
        /// Average position of the copied bodies at copy time. Preview and paste place every clone
        /// at in_Position plus its offset from this point.
        /// </summary>
        Vector2 copyCenterPoint = Vector2.Zero;
        /// <summary>
        /// Filled by CopyPhysicsObjects with original-to-clone IDs, then cleared and refilled by
        /// each paste with clone-to-world IDs. After a paste, RenderPastePreview's purple fallback
        /// sees that newer mapping.
        /// </summary>
        Dictionary<int, int> idReference = new Dictionary<int, int>();
        /// <summary>
        /// Scratch list of positions saved by RenderPastePreview. It holds body clones first and
        /// spring parents after them.
        /// </summary>
        List<Vector2> objPosBackups = new List<Vector2>();

        /// <summary>
        /// Moves the buffered clones to cursor-relative spots, draws them, and moves them back
        /// before returning, so the buffer's positions are unchanged afterwards. A true
        /// in_DrawObjects draws bodies only. A false in_DrawObjects draws non-spring joints and
        /// spring lines, so a frame calls this twice to show everything.
        /// </summary>
        public void RenderPastePreview(Vector2 in_Position, bool in_DrawObjects)
        {
            int howMany = 0;

            // Caps the preview at the same 20 or 200 objects that IsLabAtObjectCap enforces.
            // howMany counts preview items drawn so far, so the preview stops drawing once the
            // world count plus previewed items reaches the cap.
            int MaxObj; 
            if (Guide.IsTrialMode)
            {
                MaxObj = 20;
            }
            else
            {
                MaxObj = 200;
            }

            objPosBackups.Clear();
            for (int i = 0; i < copyListObjects.Count; i++)
            {
                //offset the position
                Vector2 offset = copyListObjects[i].Position - copyCenterPoint;
                objPosBackups.Add(copyListObjects[i].Position);
                copyListObjects[i].Position = in_Position + offset;

                // Objects beyond the cap are still moved and restored, just not rendered. With 195
                // world objects in the full version and 10 bodies, only the first 5 are drawn.
                if (in_DrawObjects)
                {
                    if (g_Game.GET.WorldObjects.Count + howMany < MaxObj)
                    {
                        copyListObjects[i].Render();
                    }

                    howMany++;
                }
            }
            for (int i = 0; i < copyListSpringParents.Count; i++)
            {
                Vector2 offset = copyListSpringParents[i].Position - copyCenterPoint;
                objPosBackups.Add(copyListSpringParents[i].Position);
                copyListSpringParents[i].Position = (in_Position + offset);
            }

            // Springs are skipped here and drawn through their fake lines below. Other joints are
            // shifted, drawn and restored one at a time using oldPos.
            for (int i = 0; i < copyListJoints.Count; i++)
            {
                if (copyListJoints[i].Spring == null)
                {
                    Vector2 offset = Vector2.Zero;
                    offset = copyListJoints[i].Position - copyCenterPoint;
                    Vector2 oldPos = copyListJoints[i].Position;
                    copyListJoints[i].Position = (in_Position + offset);

                    if (!in_DrawObjects)
                    {
                        if (g_Game.GET.WorldObjects.Count + howMany < MaxObj)
                        {
                            copyListJoints[i].RenderJoints();
                        }

                        howMany++;
                    }

                    copyListJoints[i].Position = oldPos;
                }
            }

            // Spring lines are drawn in the joint pass only, either the lone copied spring
            // tracking the mouse or each group spring between its end bodies.
            if (!in_DrawObjects)
            {
                if (copyFakeLine != null)
                {
                    copyFakeLine.Draw(Color.White, true);
                }

                if (copyFakeLineList.Count != 0)
                {
                    for (int i = 0; i < copyFakeLineList.Count; i++)
                    {
                        if (g_Game.GET.WorldObjects.Count + howMany < MaxObj)
                        {
                            // White is used when both end IDs resolve through
                            // FindPhysicsObjectFromID. Otherwise, if both IDs are keys in
                            // idReference, the line is drawn purple between the mapped IDs; when
                            // neither holds, nothing is drawn.
                            if (g_Game.GET.FindPhysicsObjectFromID(copyFakeLineList[i].BodyID1) != null && g_Game.GET.FindPhysicsObjectFromID(copyFakeLineList[i].BodyID2) != null)
                            {
                                copyFakeLineList[i].Draw(copyFakeLineList[i].BodyID1, copyFakeLineList[i].BodyID2, Color.White);
                            }
                            else if (idReference.ContainsKey(copyFakeLineList[i].BodyID1) && idReference.ContainsKey(copyFakeLineList[i].BodyID2))
                            {
                                copyFakeLineList[i].Draw(idReference[copyFakeLineList[i].BodyID1], idReference[copyFakeLineList[i].BodyID2], Color.Purple);
                            }
                        }

                        howMany++;
                    }
                }
            }

            //BACK TO NORMAL
            for (int i = 0; i < copyListObjects.Count; i++)
            {
                copyListObjects[i].Position = objPosBackups[i];
            }

            // Spring-parent backups sit after the body backups, so entry i here is read at i +
            // copyListObjects.Count.
            for (int i = 0; i < copyListSpringParents.Count; i++)
            {
                copyListSpringParents[i].Position = objPosBackups[i + copyListObjects.Count];
            }
        }

        /// <summary>
        /// Called on DRAGPASTE
        /// </summary>
        /// <returns></returns>
        public int PasteDragPhysicsObjects()
        {
            // Stamps a grid of copies from FirstClick toward the cursor, one tile per CopyAABBSize
            // step. UpdateCopyAABBSize must have run after the last copy, since the tile size is
            // read from CopyAABBSize rather than from the box computed here.
            AudioManager.GET.PlaySound("Stamp");
            Vector2 currentMousePos = g_Controller.GET.MousePositionEditor();
            // Vector from the cursor back to FirstClick. Its absolute components, divided by the
            // tile size, give the number of extra columns and rows.
            Vector2 fakeFirst = GET.FirstClick - currentMousePos;

            int x = 0, y = 0;

            CyviRex.Phys.Collisions.AABB aabb = new CyviRex.Phys.Collisions.AABB();
            // This call only decides whether the buffer has a box; the aabb it fills is not used
            // afterwards.
            if (GET.GetCopyGroupAABB(ref aabb))
            {
                //   (current Pos - First Click   ) /  Size
                x = (int)Math.Abs((fakeFirst.X) / GET.CopyAABBSize.X);
                y = (int)Math.Abs((fakeFirst.Y) / GET.CopyAABBSize.Y);

                // With CopyAABBSize (50,40), FirstClick (0,0) and the cursor at (130,-90), x =
                // |-130/50| = 2 and y = |90/40| = 2, truncated. That gives 3 by 3 tiles, with
                // column offsets 0, 50 and 100 from FirstClick.
                for (int i = 0; i < x + 1; i++)
                {
                    for (int j = 0; j < y + 1; j++)
                    {
                        Vector2 posToPaste = new Vector2(i * GET.CopyAABBSize.X, j * GET.CopyAABBSize.Y);
                        // Offsets are flipped on each axis where the cursor is left of or above
                        // FirstClick, so in the example above the rows go to Y = 0, -40 and -80.
                        if (currentMousePos.X < FirstClick.X)
                        {
                            posToPaste.X *= -1;
                        }
                        if (currentMousePos.Y < FirstClick.Y)
                        {
                            posToPaste.Y *= -1;
                        }

                        posToPaste += FirstClick;

                        // Offset of this tile measured from the far tile. With x = 2 and a width
                        // of 50, column 0 gets -100 and column 2 gets 0. It is handed to spring
                        // cloning.
                        Vector2 offsetSpring = new Vector2(i * GET.CopyAABBSize.X, j * GET.CopyAABBSize.Y);
                        offsetSpring.X -= x * GET.CopyAABBSize.X;
                        offsetSpring.Y -= y * GET.CopyAABBSize.Y;

                        // A tile is pasted only while buffer size plus world count stays within
                        // MaxObjectsPro. Tiles past the limit are skipped without a message.
                        if (GET.copyListObjects.Count + GET.copyListJoints.Count + g_Game.GET.WorldObjects.Count <= g_Constants.GET.MaxObjectsPro)
                        {
                            PastePhysicsObjects(posToPaste, true, true, offsetSpring);
                        }
                    }
                }
            }

            return x * y;
        }

        /// <summary>
        /// Pastes with no spring offset. This is the single-paste path used outside drag tiling.
        /// </summary>
        public bool PastePhysicsObjects(Vector2 in_Position, bool in_PasteBodies, bool in_PasteJoints)
        {
            return PastePhysicsObjects(in_Position, in_PasteBodies, in_PasteJoints, Vector2.Zero);
        }

        /// <summary>
        /// Adds one copy of the buffer to the world, centered so clones keep their offsets from
        /// copyCenterPoint. A stored lone spring is handled first and ends the call. Otherwise
        /// bodies are pasted first, recording clone-to-world IDs, and joints after, reading those
        /// IDs to find their new bodies.
        /// </summary>
        public bool PastePhysicsObjects(Vector2 in_Position, bool in_PasteBodies, bool in_PasteJoints, Vector2 in_SpringOffset)
        {
            // Clearing here means that, within this call, idReference maps clone IDs to the IDs of
            // the world objects just added.
            idReference.Clear();

            if (in_PasteJoints)
            {
                // The lone spring's new ends are NewLineStart and NewLineEnd, which follow the
                // mouse. Each end attaches to whatever single geom the simulator finds under it.
                if (copyFakeLine != null)
                {
                    Geom StartCollide = g_Game.GET.physicsSimulator.Collide(copyFakeLine.NewLineStart, g_Game.GET.physicsSimulator);
                    Geom EndCollide = g_Game.GET.physicsSimulator.Collide(copyFakeLine.NewLineEnd, g_Game.GET.physicsSimulator);

                     // Both ends must land on a geom. Otherwise nothing is added and false is
                     // returned.
                     if (StartCollide == null || EndCollide == null)
                     {
                         return false;
                     }

                     // The new spring stores its ends in each body's local space, so it moves with
                     // those bodies afterwards.
                     Vector2 local1 = StartCollide.body.GetLocalPosition(copyFakeLine.NewLineStart);
                     Vector2 local2 = EndCollide.body.GetLocalPosition(copyFakeLine.NewLineEnd);

                     PhysicsObject toBePhys = new PhysicsObject(PhysicsTypes.SPRING, local1, local2, StartCollide.body, EndCollide.body, copyFakeLine.Strength, copyFakeLine.Softness);

                     g_Game.GET.WorldObjects.Add(toBePhys);
                     g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);

                     return true;
                }
            }

            // Bodies are cloned again rather than moved out of the buffer, so the same copy can be
            // pasted repeatedly.
            if (in_PasteBodies)
            {
                for (int i = 0; i < copyListObjects.Count; i++)
                {
                    PhysicsObject toBeCopied = copyListObjects[i];
                    g_Game.GET.WorldObjects.Add(copyListObjects[i].CloneObject(ref toBeCopied, g_Game.GET.physicsSimulator));
                    g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);

                    //offset the position
                    Vector2 offset = copyListObjects[i].Position - copyCenterPoint;
                    // Position is set after AddToPhysics. With a center of (10,10), a clone at
                    // (20,30) and a paste at (100,100), the body lands at (110,120).
                    g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Position = (in_Position + offset);

                    // Only the last pasted body's undo entry carries the pasted body count as its
                    // quantity; every other entry carries 1.
                    if (i == copyListObjects.Count - 1)
                    {
                        GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, copyListObjects.Count));
                    }
                    else
                    {
                        GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));
                    }

                    // Lets the joint pass below turn a joint's stored clone IDs into the IDs of
                    // the bodies just pasted.
                    idReference.Add(toBeCopied.ID, g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].ID);
                }
            }

            if (in_PasteJoints)
            {
                // Each joint is cloned again and attached to the mapped world bodies. Springs are
                // also shifted by in_SpringOffset.
                for (int i = 0; i < copyListJoints.Count; i++)
                {
                    PhysicsObject toBeCopied = copyListJoints[i];
                    PhysicsObject toBeCopied2 = null;
                    if (copyListJoints[i].Spring != null)
                    {
                        // A spring end whose body was not pasted in this call keeps the -99999
                        // default when handed to CloneJoint.
                        int first = -99999;
                        int second = -99999;
                        if (idReference.ContainsKey(toBeCopied.Spring.Body1.id))
                        {
                            first = idReference[toBeCopied.Spring.Body1.id];
                        }
                        if (idReference.ContainsKey(toBeCopied.Spring.Body2.id))
                        {
                            second = idReference[toBeCopied.Spring.Body2.id];
                        }

                        toBeCopied2 = copyListJoints[i].CloneJoint(ref toBeCopied, g_Game.GET.physicsSimulator, null, first, second, in_SpringOffset);
                    }
                    else if (copyListJoints[i].FixedPin != null)
                    {
                        // Fixed pins, motors and pins use the indexer directly, so their bodies
                        // must have been pasted in this same call. Pasting these joints with
                        // in_PasteBodies false finds no key and throws.
                        toBeCopied2 = copyListJoints[i].CloneJoint(ref toBeCopied, g_Game.GET.physicsSimulator, null, idReference[toBeCopied.FixedPin.Body.id], -1);
                        toBeCopied2.FixedPin.FirstObjectID = idReference[toBeCopied.FixedPin.Body.id];
                    }
                    else if (copyListJoints[i].UnfixedMotor != null)
                    {
                        toBeCopied2 = copyListJoints[i].CloneJoint(ref toBeCopied, g_Game.GET.physicsSimulator, null, idReference[toBeCopied.UnfixedMotor.TargetBod.id], -1); 
                        toBeCopied2.UnfixedMotor.TargetID = idReference[toBeCopied.UnfixedMotor.TargetBod.id];
                    }
                    else if (copyListJoints[i].Pin != null)
                    {
                        toBeCopied2 = copyListJoints[i].CloneJoint(ref toBeCopied, g_Game.GET.physicsSimulator, null, idReference[toBeCopied.Pin.Body1.id], idReference[toBeCopied.Pin.Body2.id]);
                    }

                    // Only joints that CloneJoint produced are added to the world and simulator.
                    // Pasted joints get no undo entry here.
                    if (toBeCopied2 != null)
                    {
                        g_Game.GET.WorldObjects.Add(toBeCopied2);
                        g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
                    }
                }

                // The result reports whether the joint pass ran. A bodies-only paste returns false
                // even though bodies were added.
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Refreshes SelectedAABBSize from the selection's box. When no box can be formed, the
        /// previous size is kept.
        /// </summary>
        public void UpdateSelectedObjectsAABBSize()
        {
            //DRAGPASTE            
            CyviRex.Phys.Collisions.AABB aabb = new CyviRex.Phys.Collisions.AABB();
            if (GET.GetSelectedGroupAABB(ref aabb))
            {
                SelectedAABBSize.X = aabb.Width;
                SelectedAABBSize.Y = aabb.Height;
            }
        }

        /// <summary>
        /// Refreshes CopyAABBSize, the tile size PasteDragPhysicsObjects reads. When the buffer has
        /// no box, the previous size is kept.
        /// </summary>
        public void UpdateCopyAABBSize()
        {
            CyviRex.Phys.Collisions.AABB aabb = new CyviRex.Phys.Collisions.AABB();
            if (!GET.GetCopyGroupAABB(ref aabb))
            {
                return;
            }

            CopyAABBSize.X = aabb.Width;
            CopyAABBSize.Y = aabb.Height;
        }

        /// <summary>
        /// Ends a pile pick. It unhighlights every pile entry and forgets the layers PinPilePick
        /// had tried. With in_ClearChosen true, ChosenOne and ChosenTwo are committed: each is
        /// marked selected, added to SelectedObjectsList once, and then nulled.
        /// </summary>
        private void ClearPilePick(bool in_ClearChosen)
        {
            for (int Pile = 0; Pile < physicsPile.Count; Pile++)
            {
                physicsPile[Pile].Selected = false;
            }

            chosenOneTriedTypes.Clear();
            chosenTwoTriedTypes.Clear();
            physicsPile.Clear();

            // With in_ClearChosen false the chosen objects survive, which the pick methods use
            // when they rebuild the pile but keep cycling.
            if (in_ClearChosen)
            {
                if (ChosenOne != null)
                {
                    ChosenOne.Selected = true;
                    if (!SelectedObjectsList.Contains(ChosenOne))
                    {
                        SelectedObjectsList.Add(ChosenOne);
                    }
                    ChosenOne = null;
                }

                if (ChosenTwo != null)
                {
                    ChosenTwo.Selected = true;
                    if (!SelectedObjectsList.Contains(ChosenTwo))
                    {
                        SelectedObjectsList.Add(ChosenTwo);
                    }
                    ChosenTwo = null;
                }
            }
        }

        /// <summary>
        /// Updates highlighting only. Pile entries go dark and the chosen ones light up, but
        /// SelectedObjectsList is not touched; ClearPilePick(true) later adds the chosen objects to
        /// it.
        /// </summary>
        private void SelectChosen(bool in_ClearChosen)
        {
            for (int Pile = 0; Pile < physicsPile.Count; Pile++)
            {
                physicsPile[Pile].Selected = false;
            }

            // When a pair is being picked, the whole previous selection is cleared before both
            // chosen objects are flagged.
            if (ChosenTwo != null)
            {
                ClearSelection(true);
                ChosenTwo.Selected = true;
            }

            if (ChosenOne != null)
            {
                ChosenOne.Selected = true;
            }

            if (in_ClearChosen)
            {
                ChosenOne = null;
                ChosenTwo = null;
            }
        }

        List<Geom> tempGeomList = new List<Geom>();
        /// <summary>
        /// Returns true and shows a message when the world holds 20 objects in trial mode or 200
        /// otherwise. With 19 trial objects it returns false and one more may be placed. Only the
        /// full-version branch plays the CapReached sound.
        /// </summary>
        public bool IsLabAtObjectCap()
        {
            if (Guide.IsTrialMode)
            {
                if (g_Game.GET.WorldObjects.Count < 20)
                {
                    return false;
                }
                new TextorMessage("Only 20 objects in trial", "200 objects after purchase");
                return true;
            }
            else //pro
            {
                if (g_Game.GET.WorldObjects.Count < 200)
                {
                    return false;
                }
                else
                {
                    new TextorMessage("Reached object limit");
                    AudioManager.GET.PlaySound("CapReached");
                    return true;
                }
            }
        }

        /// <summary>
        /// True if pin can be assigned
        /// </summary>
        /// <param name="in_Position"></param>
        public bool PinAssignableHere(Vector2 in_Position, bool in_SelectObjects)
        {
            //That can be paired, different collision groups

            List<PhysicsObject> localPile = ConvertGeomListToPhysicsList(g_Game.GET.physicsSimulator.CollideAll(in_Position, g_Game.GET.physicsSimulator));
            if (localPile == null)
            {
                new TextorMessage("Pair pins need to be placed on 2 objects", "That share no layers", 7);
                return false;
            }

            // A pair pin needs exactly two distinct bodies under the point. Because
            // ConvertGeomListToPhysicsList merges geoms of the same body, a body with two geoms
            // still counts once.
            if (localPile.Count != 2)
            {
                new TextorMessage("Pair pins need to be placed on 2 objects", "That share no layers", 7);
                return false;
            }

            // Two objects both on layer 0 may always be paired. A pair on layer 0 and layer 2 also
            // passes because the layers differ.
            if ((int)localPile[0].CollisionLayer == 0 && (int)localPile[1].CollisionLayer == 0)
            {
                //null group
                if (in_SelectObjects)
                {
                    ClearSelection(true);
                    localPile[0].Selected = true;
                    localPile[1].Selected = true;

                    SelectedObjectsList.Add(localPile[0]);
                    SelectedObjectsList.Add(localPile[1]);
                }
                return true;
            }

            // Two objects on the same non-zero layer are rejected, for example both on layer 2.
            if (localPile[0].CollisionLayer == localPile[1].CollisionLayer)
            {
                new TextorMessage("Cannot place a pair pin though these objects", "Because they share a layer", 7);
                return false;
            }

            // With in_SelectObjects true, the selection is replaced by exactly these two objects;
            // otherwise this only answers whether a pin fits.
            if (in_SelectObjects)
            {
                ClearSelection(true);
                localPile[0].Selected = true;
                localPile[1].Selected = true;

                SelectedObjectsList.Add(localPile[0]);
                SelectedObjectsList.Add(localPile[1]);
            }
            return true;
        }

        /// <summary>
        /// Cycles the pile in the direction opposite to PilePick. The first call, with no
        /// ChosenOne, builds the pile at the cursor and picks its last entry; each later call steps
        /// one entry back. This pile keeps CollideAll's order and is not reordered by world index
        /// the way PilePick orders it.
        /// </summary>
        public bool ReversePilePick()
        {
            int index = 0;

            // Starting a new cycle records the cursor position so PilePickUpdate can end the cycle
            // when the mouse moves away.
            if (ChosenOne == null)
            {
                mousPosPilePick = g_Controller.GET.MousePositionEditor();

                ClearPilePick(false);

                physicsPile = ConvertGeomListToPhysicsList(g_Game.GET.physicsSimulator.CollideAll(mousPosPilePick, g_Game.GET.physicsSimulator));

                switch (physicsPile.Count)
                {
                    case 0:
                        return false;
                    case 1:
                        ChosenOne = physicsPile[0];
                        break;
                    default:
                        ChosenOne = physicsPile[physicsPile.Count - 1];
                        break;
                }

                ChosenOne.Selected = true;
                SelectedObjectsList.Add(ChosenOne);
                return true;
            }

            // Finds ChosenOne's pile index. If it is no longer in the pile, index stays 0 and the
            // step below wraps to the last entry.
            for (int Pile = 0; Pile < physicsPile.Count; Pile++)
            {
                if (physicsPile[Pile] == ChosenOne)
                {
                    index = Pile;
                    break;
                }
            }

            ChosenOne.Selected = false;
            SelectedObjectsList.Remove(ChosenOne);

            // Steps back and wraps around. In a pile of 3, an entry at index 0 moves to index 2.
            if (index - 1 >= 0)
            {
                ChosenOne = physicsPile[index - 1];
            }
            else
            {
                ChosenOne = physicsPile[physicsPile.Count - 1];
            }

            ChosenOne.Selected = true;
            SelectedObjectsList.Add(ChosenOne);

            return true; //meant to return true
        }

        /// <summary>
        /// Set by GrabSelection when a click on a single selected object is released without
        /// moving. The next SelectObjects then skips clearing the selection and continues the pile
        /// cycle, and resets this flag.
        /// </summary>
        public bool continuePilePick = false;
        /// <summary>
        /// Ends a pile pick once the cursor is more than 3 * 2 = 6 units from where the pick
        /// started. ClearPilePick(true) then commits the chosen objects to the selection. It
        /// returns true on the frame the pick ends.
        /// </summary>
        public bool PilePickUpdate()
        {
            if (Vector2.Distance(mousPosPilePick, g_Controller.GET.MousePositionEditor()) > 3 * 2)
            {
                PilePicking = false;
                ClearPilePick(true);
                SelectChosen(true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Picks among overlapping objects, one per click. The first call builds the pile and
        /// chooses an entry; each later call, while ChosenOne is set, steps to the next entry and
        /// wraps from the last to the first. The chosen object is the only pile entry kept in
        /// SelectedObjectsList.
        /// </summary>
        public bool PilePick()
        {
            int index = 0;

            if (ChosenOne == null)
            {
                mousPosPilePick = g_Controller.GET.MousePositionEditor();

                ClearPilePick(false);

                // The pile is ordered from the end of WorldObjects backwards, so the most recently
                // added object comes first. With a world of [A, B, C] and A and C under the
                // cursor, the pile is [C, A].
                List<PhysicsObject> tempList = ConvertGeomListToPhysicsList(g_Game.GET.physicsSimulator.CollideAll(mousPosPilePick, g_Game.GET.physicsSimulator));
                physicsPile.Clear();
                for (int i = g_Game.GET.WorldObjects.Count - 1; i >= 0; i--)
                {                    
                    for (int j = 0; j < tempList.Count; j++)
                    {
                        if (g_Game.GET.WorldObjects[i] == tempList[j])
                        {
                            physicsPile.Add(tempList[j]);
                        }
                    }
                }

                if (physicsPile.Count > 1)
                {
                    PilePicking = true;
                }

                // If a pile entry is already selected, it is deselected and the next entry is
                // chosen, wrapping to 0. Repeated fresh clicks on the same spot therefore walk
                // down the stack.
                for (int i = 0; i < physicsPile.Count; i++)
                {
                    if (SelectedObjectsList.Contains(physicsPile[i]))
                    {
                        physicsPile[i].Selected = false;
                        SelectedObjectsList.Remove(physicsPile[i]);

                        if (physicsPile.Count - 1 >= i + 1)
                        {
                            ChosenOne = physicsPile[i + 1];
                            ChosenOne.Selected = true;
                            index = i + 1;
                        }
                        else 
                        {
                            ChosenOne = physicsPile[0];
                            ChosenOne.Selected = true;
                            index = 0;
                        }

                        SelectedObjectsList.Add(ChosenOne);
                        return true;
                    }
                }

                //New one
                if (physicsPile.Count == 0)
                {
                    return false;
                }
                else
                {
                    ChosenOne = physicsPile[0];
                }
                ChosenOne.Selected = true;
                SelectedObjectsList.Add(ChosenOne);
                return true;
            }

            if (physicsPile.Count > 1)
            {
                PilePicking = true;
            }

            #region old
            // Continuing a cycle: locate ChosenOne, deselect it, then move to the following entry.
            // If ChosenOne is missing from the pile, index stays 0 and the next entry is pile[1].
            for (int Pile = 0; Pile < physicsPile.Count; Pile++)
            {
                if (physicsPile[Pile] == ChosenOne)
                {
                    index = Pile;
                    break;
                }
            }

            ChosenOne.Selected = false;
            SelectedObjectsList.Remove(ChosenOne);

            // Wraps past the end. In a pile of 3, an entry at index 2 moves to index 0.
            if (index + 1 <= physicsPile.Count - 1)
            {
                ChosenOne = physicsPile[index + 1];
            }
            else
            {
                ChosenOne = physicsPile[0];
            }

            ChosenOne.Selected = true;
            SelectedObjectsList.Add(ChosenOne);
            #endregion
            return true;
        }

        #region tempForjoint picking
        /// <summary>
        /// Collision layers already tried as ChosenOne's and ChosenTwo's layer during one
        /// PinPilePick cycle. They prevent the search from offering the same layer pairing twice
        /// before it restarts.
        /// </summary>
        List<CollisionCategory> chosenOneTriedTypes = new List<CollisionCategory>();
        List<CollisionCategory> chosenTwoTriedTypes = new List<CollisionCategory>();
        #endregion

        /// <summary>
        /// Picks two overlapping objects on different collision layers, for placing a pair pin, and
        /// offers another pairing on each call. It has three branches: a fresh pick, the state with
        /// only ChosenOne set, and the state with both set. It returns false when no pair is
        /// possible.
        /// </summary>
        public bool PinPilePick()
        {
            int index = 0;
            int index2 = 0;

            if (ChosenOne == null || ChosenTwo == null)
            {
                //only one present
                if (ChosenOne != null && ChosenTwo == null)
                {
                    //don't need to clear selected because of the following function
                    chosenOneTriedTypes.Clear();
                    chosenTwoTriedTypes.Clear();

                    // With only ChosenOne set, at least two pile entries are needed. The search
                    // continues only when every pile entry shares ChosenOne's layer, in which case
                    // ChosenOne just steps to the next entry, wrapping as PilePick does.
                    if (physicsPile.Count < 2)
                    {
                        //nothing to paire up
                        ClearPilePick(true);
                        return false;
                    }
                    for (int i = 0; i < physicsPile.Count; i++)
                    {
                        // Any entry on a different layer ends the pick here. ClearPilePick(true)
                        // commits ChosenOne to the selection before returning false.
                        if (physicsPile[i].CollisionLayer != ChosenOne.CollisionLayer)
                        {
                            ClearPilePick(true);
                            return false;
                        }
                    }

                    for (int Pile = 0; Pile < physicsPile.Count; Pile++)
                    {
                        if (physicsPile[Pile] == ChosenOne)
                        {
                            index = Pile;
                            break;
                        }
                    }

                    ChosenOne.Selected = false;
                    if (index + 1 <= physicsPile.Count - 1)
                    {
                        ChosenOne = physicsPile[index + 1];
                    }
                    else
                    {
                        ChosenOne = physicsPile[0];
                    }
                        
                    SelectChosen(false);

                    return true;
                }
                else
                {
                    // Fresh pick: clear the selection and rebuild the pile at the cursor, with at
                    // least two objects required. ChosenOne becomes pile[0] and ChosenTwo the
                    // first entry on another layer. With layers [1, 1, 2], that gives indexes 0
                    // and 2. If no layer differs, ChosenTwo stays null.
                    ClearSelection(true);
                    mousPosPilePick = g_Controller.GET.MousePositionEditor();

                    ClearPilePick(false);

                    physicsPile = ConvertGeomListToPhysicsList(g_Game.GET.physicsSimulator.CollideAll(mousPosPilePick, g_Game.GET.physicsSimulator));
                    
                    if (physicsPile.Count < 2)
                    {
                        ClearPilePick(true);
                        //nothing to paire up
                        return false;
                    }

                    ChosenOne = physicsPile[0];
                    index = 0;
                    for (int j = 0; j < physicsPile.Count; j++)
                    {
                        if (physicsPile[j].CollisionLayer != ChosenOne.CollisionLayer)
                        {
                            ChosenTwo = physicsPile[j];
                            index2 = j;
                            break;
                        }
                    }

                    if (ChosenOne == null)
                    {
                        ClearPilePick(true);
                        return false;
                    }

                    SelectChosen(false);
                }
            }
            else //both ChosenOne and ChosenTwo are objects
            {
                // With both set, moving the cursor more than 6 units from the pick start commits
                // the pair to the selection and ends the cycle.
                if (Vector2.Distance(mousPosPilePick, g_Controller.GET.MousePositionEditor()) > 3 * 2)
                {
                    ClearPilePick(true);
                    SelectChosen(true);
                    return true;
                }

                for (int Pile = 0; Pile < physicsPile.Count; Pile++)
                {
                    if (physicsPile[Pile] == ChosenOne)
                    {
                        index = Pile;
                        break;
                    }
                }

                // First try a different object on ChosenOne's layer later in the pile, keeping
                // ChosenTwo.
                bool loop = true;
                for (int i = index + 1; i < physicsPile.Count; i++)
                {
                    if (physicsPile[i].CollisionLayer == ChosenOne.CollisionLayer)
                    {
                        loop = false;
                        ChosenOne = physicsPile[i];
                        index = i;
                        break;
                    }
                }

                if (!loop)
                {
                    SelectChosen(false);
                    return true;
                }

                // No later match, so ChosenOne wraps to the first entry on its layer, and
                // ChosenTwo advances to its next same-layer entry instead.
                for (int i = 0; i < physicsPile.Count; i++)
                {
                    if (physicsPile[i].CollisionLayer == ChosenOne.CollisionLayer)
                    {
                        ChosenOne = physicsPile[i];
                        index = i;
                        break;
                    }
                }

                for (int Pile = 0; Pile < physicsPile.Count; Pile++)
                {
                    if (physicsPile[Pile] == ChosenTwo)
                    {
                        index2 = Pile;
                        break;
                    }
                }

                bool looper2 = true;
                for (int i = index2 + 1; i < physicsPile.Count; i++)
                {
                    if (physicsPile[i].CollisionLayer == ChosenTwo.CollisionLayer)
                    {
                        index2 = i;
                        looper2 = false;

                        ChosenTwo = physicsPile[i];
                        break;
                    }
                }

                if (!looper2)
                {
                    SelectChosen(false);
                    return true;
                }

                #region
                // Both same-layer walks are exhausted. ChosenTwo's layer is marked as tried, and
                // the search moves to any untried layer other than ChosenOne's.
                chosenTwoTriedTypes.Add(ChosenTwo.CollisionLayer);
                for (int i = 0; i < physicsPile.Count; i++)
                {
                    if (!chosenTwoTriedTypes.Contains(physicsPile[i].CollisionLayer))
                    {
                        if (physicsPile[i].CollisionLayer != ChosenOne.CollisionLayer)
                        {
                            ChosenTwo = physicsPile[i];
                            index2 = i;
                            SelectChosen(false);
                            return true;
                        }                    
                    }
                }

                // No new partner layer is left, so ChosenOne's layer is marked as tried and
                // ChosenOne moves to the first object on an untried layer.
                chosenOneTriedTypes.Add(ChosenOne.CollisionLayer);
                for (int i = 0; i < physicsPile.Count; i++)
                {
                    if (!chosenOneTriedTypes.Contains(physicsPile[i].CollisionLayer))
                    {
                        ChosenOne = physicsPile[i];
                        index = i;
                        break;
                    }
                }

                // A partner for the new ChosenOne must avoid every layer ChosenOne has used, as
                // well as its own current one.
                chosenTwoTriedTypes.Clear();
                for (int i = 0; i < chosenOneTriedTypes.Count; i++)
                {
                    chosenTwoTriedTypes.Add(chosenOneTriedTypes[i]);
                }
                chosenTwoTriedTypes.Add(ChosenOne.CollisionLayer);
                for (int i = 0; i < physicsPile.Count; i++)
                {
                    if (!chosenTwoTriedTypes.Contains(physicsPile[i].CollisionLayer))
                    {
                        if (ChosenOne.CollisionLayer != physicsPile[i].CollisionLayer)
                        {
                            ChosenTwo = physicsPile[i];
                            index = i;
                            SelectChosen(false);
                            return true;
                        }
                    }
                }
                #endregion

                // Everything is exhausted, so the cycle restarts. For pile [A(1), B(1), C(2)] the
                // pairs run (A,C), (B,C), and then back to (A,C) through this restart.
                // ClearPilePick(true) nulls both chosen objects, so the recursive call takes the
                // fresh-pick branch.
                ClearPilePick(true);
                return PinPilePick();
            }
            return true;
        }

        /// <summary>
        /// Turns a geom hit list into one PhysicsObject per body, read from each body's Tag.
        /// Duplicates are removed from in_GeomList itself, so the caller's list is modified. Geoms
        /// [g1 on A, g2 on B, g3 on A] leave [g1, g2] and give [A, B].
        /// </summary>
        public List<PhysicsObject> ConvertGeomListToPhysicsList(List<Geom> in_GeomList)
        {
            int count;
            int count2;

            for (count = 0; count < in_GeomList.Count; count++)
            {
                for (count2 = 0; count2 < in_GeomList.Count; count2++)
                { 
                    if (count != count2)
                    {
                        if (in_GeomList[count].body == in_GeomList[count2].body)
                        {
                            // After removing at count2, the inner index steps back, and the outer
                            // one too when the removed entry lay before it, so no element is
                            // skipped.
                            in_GeomList.RemoveAt(count2);
                            if (count2 < count)
                            {
                                count--;
                            }
                            count2--;
                        }
                    }
                }
            }

            // Each remaining body's Tag is cast to PhysicsObject, so every body reached here must
            // carry its owning object as Tag.
            List<PhysicsObject> physicsList = new List<PhysicsObject>();

            for (int i = 0; i < in_GeomList.Count; i++)
            {
                physicsList.Add((PhysicsObject)in_GeomList[i].body.Tag);
            }

            return physicsList;
        }

        /// <summary>
        /// Same in-place removal of duplicates as ConvertGeomListToPhysicsList, but it returns the
        /// bodies themselves, which ReAttatchJoints compares against a joint's current body.
        /// </summary>
        public List<CyviRex.Phys.Dynamics.Body> ConvertGeomListToBodyList(List<Geom> in_GeomList)
        {
            int count;
            int count2;

            for (count = 0; count < in_GeomList.Count; count++)
            {
                for (count2 = 0; count2 < in_GeomList.Count; count2++)
                {
                    if (count != count2)
                    {
                        if (in_GeomList[count].body == in_GeomList[count2].body)
                        {
                            in_GeomList.RemoveAt(count2);
                            if (count2 < count)
                            {
                                count--;
                            }
                            count2--;
                        }
                    }
                }
            }

            List<CyviRex.Phys.Dynamics.Body> physicsList = new List<CyviRex.Phys.Dynamics.Body>();

            for (int i = 0; i < in_GeomList.Count; i++)
            {
                physicsList.Add(in_GeomList[i].body);
            }

            return physicsList;
        }

        /// <summary>
        /// Positions of the selected objects at the start of each drag frame, one per non-spring
        /// entry in selection order. GrabSelection reads them with an index that skips springs.
        /// </summary>
        List<Vector2> objectOriginalPositions = new List<Vector2>();
        /// <summary>
        /// Anchor snapshots parallel to pinsList. Entry j belongs to pinsList[j], and both lists
        /// shrink together when a joint has been moved.
        /// </summary>
        List<Vector2> pinOriginalPositions = new List<Vector2>();
        List<PhysicsObject> pinsList = new List<PhysicsObject>();
        List<PhysicsObject> tempObjectList = new List<PhysicsObject>(); //temp_list
        /// <summary>
        /// Objects caught by the box in the current frame. It is cleared at the end of each
        /// box-select frame that reaches the end of the method.
        /// </summary>
        readonly List<PhysicsObject> potentialAddList = new List<PhysicsObject>();
        /// <summary>
        /// Set when a grab press missed the selection. While true, GrabSelection skips its hit test
        /// and goes straight to the drag step.
        /// </summary>
        public bool cursorSlipped = false;

        /// <summary>
        /// Runs one frame of a rubber-band selection and returns true on the frame it finishes. A
        /// held press starts it at FirstClick; while it is held the box is redrawn, with hits
        /// highlighted but not committed; on release, hits are toggled into SelectedObjectsList.
        /// Without Ctrl, the earlier selection is dropped.
        /// </summary>
        public bool BoxSelect()
        {
            if (g_Controller.GET.CTRLHeld && g_Controller.GET.RightThumbStick() != Vector2.Zero)
            {
                ClearSelectedJoints();
                return false;
            }

            if (!g_Constants.GET.ShowBoxSelect)
            {
                // The first frame only records the start corner. Nothing is tested until the next
                // frame.
                if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTHELD))
                {
                    //First Held Down
                    g_Constants.GET.ShowBoxSelect = true;
                    FirstClick = g_Controller.GET.MousePositionEditor();
                }
            }
            else
            {
                Vector2 MousePos = g_Controller.GET.MousePositionEditor();
                Vector2 FirstClickPos = FirstClick;

                // Releasing the button turns ShowBoxSelect off, and this same frame then takes the
                // commit branches below.
                if (!g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT) && !g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTHELD))
                {
                    g_Constants.GET.ShowBoxSelect = false;
                }

                //Change the points if you go negative
                if (!g_Controller.GET.CTRLHeld)
                {
                    // Without Ctrl, the old selection is dropped on every box frame, so only what
                    // lies inside the final box survives.
                    for (int i = 0; i < SelectedObjectsList.Count; i++)
                    {
                        SelectedObjectsList[i].Selected = false;
                    }
                    for (int i = 0; i < g_Game.GET.WorldObjects.Count; i++)
                    {
                        g_Game.GET.WorldObjects[i].Selected = false;
                    }
                    SelectedObjectsList.Clear();
                }
                else
                {
                    // With Ctrl, every highlight is reset and then restored from the list, so last
                    // frame's box hits stop showing once they leave the box.
                    for (int i = 0; i < g_Game.GET.WorldObjects.Count; i++)
                    {
                        g_Game.GET.WorldObjects[i].Selected = false;
                    }
                    for (int i = 0; i < SelectedObjectsList.Count; i++)
                    {
                        SelectedObjectsList[i].Selected = true;
                    }
                }

                // Normalizes the corners. A first click at (100,50) with the mouse at (40,80)
                // gives the box (40,50)-(100,80).
                if (g_Controller.GET.MousePositionEditor().X < GET.FirstClick.X)
                {
                    MousePos.X = FirstClickPos.X;
                    FirstClickPos.X = g_Controller.GET.MousePositionEditor().X;
                }
                if (g_Controller.GET.MousePositionEditor().Y < GET.FirstClick.Y)
                {
                    MousePos.Y = FirstClickPos.Y;
                    FirstClickPos.Y = g_Controller.GET.MousePositionEditor().Y;
                }

                CyviRex.Phys.Collisions.AABB in_AABB = new CyviRex.Phys.Collisions.AABB(ref FirstClickPos, ref MousePos);

                // A temporary rectangle body, with a selection-box geom one unit larger than the
                // box and centered on it, is used to find every overlapping geom.
                Body body = BodyFactory.Instance.CreateRectangleBody((MousePos.X - FirstClickPos.X) + 1, (MousePos.Y - FirstClickPos.Y) + 1, 100);
                Geom geom = GeomFactory.Instance.CreateSelectionBoxGeom(body, (MousePos.X - FirstClickPos.X) + 1, (MousePos.Y - FirstClickPos.Y) + 1, Vector2.Zero, 0, 10, g_Game.GET.physicsSimulator);
                body.Position = (MousePos + FirstClickPos) / 2f;

                List<object> tagList = new List<object>();

                // Geoms of one object share its Tag, so tagList keeps each object once.
                for (int i = 0; i < g_Game.GET.physicsSimulator.GeomList.Count; i++)
                {
                    if (geom.Collide(g_Game.GET.physicsSimulator.GeomList[i], g_Game.GET.physicsSimulator))
                    {
                        if (!tagList.Contains(g_Game.GET.physicsSimulator.GeomList[i].Tag))
                        {
                            tagList.Add(g_Game.GET.physicsSimulator.GeomList[i].Tag);
                        }
                    }
                }

                for (int i = 0; i < tagList.Count; i++)
                {
                    potentialAddList.Add((PhysicsObject)tagList[i]);
                }
                // Bodies outside the box are deselected when Ctrl is not held. Springs outside the
                // box and not in the selection keep their Selected flag.
                for (int i = 0; i < g_Game.GET.physicsSimulator.BodyList.Count; i++)
                {
                    if (!tagList.Contains(g_Game.GET.physicsSimulator.BodyList[i].Tag))
                    {
                        PhysicsObject localObje = (PhysicsObject)g_Game.GET.physicsSimulator.BodyList[i].Tag;

                        if (!g_Controller.GET.CTRLHeld)
                        {
                            if (!SelectedObjectsList.Contains(localObje))
                            {
                                if (localObje.Spring == null)
                                {
                                    localObje.Selected = false;
                                }
                            }
                            else
                            {
                                SelectedObjectsList.Remove(localObje);
                                localObje.Selected = false;
                            }
                        }
                    }
                }

                // Joints have no geoms, so the geometry test cannot see them. Fixed pins, motors
                // and pair pins are caught instead when their anchor point lies inside the box.
                for (int i = 0; i < g_Game.GET.physicsSimulator.JointList.Count; i++)
                {
                    PhysicsObject copy = (PhysicsObject)g_Game.GET.physicsSimulator.JointList[i].Tag;
                    if (copy.FixedPin != null)
                    {
                        if (in_AABB.Contains(copy.FixedPin.Anchor))
                        {
                            potentialAddList.Add(copy);
                        }
                    }
                }
                for (int i = 0; i < g_Game.GET.WorldObjects.Count; i++)
                {
                    if (g_Game.GET.WorldObjects[i].UnfixedMotor != null)
                    {
                        if (in_AABB.Contains(g_Game.GET.WorldObjects[i].UnfixedMotor.AnchorPoint))
                        {
                            potentialAddList.Add(g_Game.GET.WorldObjects[i]);
                        }
                    }
                }
                for (int i = 0; i < g_Game.GET.WorldObjects.Count; i++)
                {
                    if (g_Game.GET.WorldObjects[i].Pin != null)
                    {
                        if (in_AABB.Contains(g_Game.GET.WorldObjects[i].Pin.Anchor))
                        {
                            potentialAddList.Add(g_Game.GET.WorldObjects[i]);
                        }
                    }
                }

                // A spring counts as WHOLE when its center is inside the box. Otherwise it counts
                // as START or END when just that tip is inside. The part is stored on the spring
                // for the drag code.
                for (int i = 0; i < g_Game.GET.physicsSimulator.SpringList.Count; i++)
                {
                    PhysicsObject localObje = (PhysicsObject)g_Game.GET.physicsSimulator.SpringList[i].Tag;
                    if (localObje.Spring != null)
                    {
                        if (in_AABB.Contains(localObje.Spring.GetGlobalCenter))
                        {
                            localObje.Spring.PartSelected = SpringCollisionArea.WHOLE;
                            potentialAddList.Add(localObje);
                        }
                        else if (in_AABB.Contains(localObje.Spring.GetGlobalStart))
                        {
                            localObje.Spring.PartSelected = SpringCollisionArea.START;
                            potentialAddList.Add(localObje);
                        }
                        else if (in_AABB.Contains(localObje.Spring.GetGlobalEnd))
                        {
                            localObje.Spring.PartSelected = SpringCollisionArea.END;
                            potentialAddList.Add(localObje);
                        }
                    }
                }

                // Drops last frame's temporary box-select lines, so only lines for springs still
                // in the box are re-added below.
                for (int i = 0; i < fakeLineList.Count; i++)
                {
                    if (fakeLineList[i].BoxSelectTempDraw)
                    {
                        fakeLineList.RemoveAt(i);
                    }
                } 

                // Adds a temporary fake line for each caught spring that has none yet. Its offset
                // runs from the spring's center to the cursor.
                for (int i = 0; i < potentialAddList.Count; i++)
                {
                    if (potentialAddList[i].Spring != null)
                    {
                        bool isPhysicsObjectIDDuplicate = false;
                        for (int j = 0; j < fakeLineList.Count; j++)
                        {
                            if (fakeLineList[j].SpringID == potentialAddList[i].Spring.ID)
                            {
                                isPhysicsObjectIDDuplicate = true;
                            }
                        }

                        if (!isPhysicsObjectIDDuplicate)
                        {
                            fakeLineList.Add(new FakeLine(potentialAddList[i].Spring, g_Controller.GET.MousePositionEditor() - potentialAddList[i].Spring.GetGlobalCenter));                        
                        }
                    }
                }

                // Commit: every caught object is toggled. With A already selected and the box over
                // A and B, A is deselected and B becomes selected.
                if (!g_Constants.GET.ShowBoxSelect)
                {
                    for (int i = 0; i < potentialAddList.Count; i++)
                    {
                        if (SelectedObjectsList.Contains(potentialAddList[i]))
                        {
                            potentialAddList[i].Selected = false;
                            SelectedObjectsList.Remove(potentialAddList[i]);
                        }
                        else
                        {
                            potentialAddList[i].Selected = true;
                            SelectedObjectsList.Add(potentialAddList[i]);
                        }
                    }
                }
                else
                {
                    // While dragging, caught objects are only highlighted; the list is untouched
                    // until release.
                    for (int i = 0; i < potentialAddList.Count; i++)
                    {
                        if (SelectedObjectsList.Contains(potentialAddList[i]))
                        {
                            if (potentialAddList[i].Selected)
                            {
                                potentialAddList[i].Selected = true;
                            }
                            else
                            {
                                potentialAddList[i].Selected = false;
                            }
                        }
                        else
                        {
                            potentialAddList[i].Selected = true;
                        }
                    }

                    potentialAddList.Clear();
                }


                // Fake lines of springs that ended up selected become permanent, by clearing
                // BoxSelectTempDraw, so later box frames do not delete them.
                if (!g_Constants.GET.ShowBoxSelect)
                {
                    for (int i = 0; i < SelectedObjectsList.Count; i++)
                    {
                        if (SelectedObjectsList[i].Spring != null)
                        {
                            for (int j = 0; j < fakeLineList.Count; j++)
                            {
                                if (SelectedObjectsList[i].Spring.ID == fakeLineList[j].SpringID)
                                {
                                    fakeLineList[j].BoxSelectTempDraw = false;
                                }
                            }
                        }
                    }

                    // Removes fake lines belonging to springs in the world that did not end up
                    // selected.
                    for (int i = 0; i < g_Game.GET.WorldObjects.Count; i++)
                    {
                        bool doNotClear = false;
                        if (!SelectedObjectsList.Contains(g_Game.GET.WorldObjects[i]))
                        {
                            if (g_Game.GET.WorldObjects[i].Spring != null)
                            {
                                doNotClear = true;
                            }
                        }

                        if (doNotClear)
                        {
                            for (int j = 0; j < fakeLineList.Count; j++)
                            {
                                if (fakeLineList[j].SpringID == g_Game.GET.WorldObjects[i].Spring.ID)
                                {
                                    fakeLineList.RemoveAt(j);
                                }
                            }
                        }
                    }

                    tagList.Clear();
                    potentialAddList.Clear();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Takes radians, assuming SelectedObjectsList is full.
        /// </summary>
        /// <param name="in_AngleChange"></param>
        public bool RotateSelection(float in_AngleChange)
        {
            // Rotates the selection by in_AngleChange radians about the mean position of its
            // bodies. Joints attached to those bodies are first pulled into the selection so they
            // orbit too, and springs are dropped from it. Rotation is applied to bodies only,
            // while every remaining entry is moved around the center.
            Vector2 groupCenter = Vector2.Zero;
            int count = 0;
            // SeekAndSelectJoints with true ignores springs, so attached pins and motors join the
            // selection. Entries appended during this loop are joints, so they are not counted.
            for (int i = 0; i < SelectedObjectsList.Count; i++)
            {
                if (!SelectedObjectsList[i].IsJoint)
                {
                    count++;
                    groupCenter += SelectedObjectsList[i].Position;
                    SeekAndSelectJoints(SelectedObjectsList[i], true);
                }
            }
            // Springs are removed from the selection; they follow their bodies instead of being
            // moved themselves.
            for (int i = 0; i < SelectedObjectsList.Count; i++)
            {
                if (SelectedObjectsList[i].Spring != null)
                {
                    SelectedObjectsList[i].Selected = false;
                    SelectedObjectsList.RemoveAt(i);
                    i--;
                }
            }
            // Only bodies count toward the center.
            groupCenter /= count;

            // Each body's own angle changes by in_AngleChange and is then wrapped by
            // WrapAngleRadians.
            for (int i = 0; i < SelectedObjectsList.Count; i++)
            {
                if (!SelectedObjectsList[i].IsJoint)
                {
                    float newAngle = SelectedObjectsList[i].Bod.Rotation + in_AngleChange;
                    PeldezaMath.GET.WrapAngleRadians(ref newAngle);
                    SelectedObjectsList[i].Bod.Rotation = newAngle; //Add change

                }
                Vector2 finalPoint = Vector2.Zero;
                float Distance = (PeldezaMath.GET.GetActualDistance(SelectedObjectsList[i].Position, groupCenter));
                Distance = Vector2.Distance(SelectedObjectsList[i].Position, groupCenter);
                // The entry's bearing from the center, less a quarter turn, is wrapped and
                // advanced by in_AngleChange. GetOffset turns it back into a vector at the same
                // distance, and the new position is the group center minus that vector.
                float currentAngle = PeldezaMath.GET.AngleRadianReleventTo(SelectedObjectsList[i].Position, groupCenter) - (float)Math.PI / 2f;

                PeldezaMath.GET.WrapAngleRadians(ref currentAngle);

                Vector2 offset = PeldezaMath.GET.GetOffset(currentAngle + in_AngleChange, Distance);
                finalPoint = offset - groupCenter;

                SelectedObjectsList[i].Position = finalPoint * -1;
            }

            return true;
        }

        /// <summary>
        /// Fills JointCollidedCursorList with the joint objects from the simulator's joint and
        /// spring lists and with world objects that carry an UnfixedMotor. Entries with no joint
        /// part are removed. With in_TrimJointsOutOfRange true, only joints within reach of the
        /// cursor remain. Returns whether any remain.
        /// </summary>
        public bool JointsCursorCollision(bool in_TrimJointsOutOfRange)
        {
            JointCollidedCursorList.Clear();

            for (int i = 0; i < g_Game.GET.physicsSimulator.JointList.Count; i++)
            {
                PhysicsObject copy = (PhysicsObject)g_Game.GET.physicsSimulator.JointList[i].Tag;
                JointCollidedCursorList.Add(copy);
            }

            for (int i = 0; i < g_Game.GET.physicsSimulator.SpringList.Count; i++)
            {
                PhysicsObject copy = (PhysicsObject)g_Game.GET.physicsSimulator.SpringList[i].Tag;
                JointCollidedCursorList.Add(copy);
            }

            for (int i = 0; i < g_Game.GET.WorldObjects.Count; i++)
            {
                if (g_Game.GET.WorldObjects[i].UnfixedMotor != null)
                {
                    JointCollidedCursorList.Add(g_Game.GET.WorldObjects[i]);
                }
            }


            // Removing an entry steps i back so the next entry is not skipped.
            for (int i = 0; i < JointCollidedCursorList.Count; i++)
            {
                if (JointCollidedCursorList[i] == null)
                {
                    JointCollidedCursorList.RemoveAt(i);
                    i--;
                    Console.WriteLine("Element: " + i + " in JointCollidedCursorList was completely null. This should not happen.");
                }

                if (JointCollidedCursorList[i].FixedPin == null && JointCollidedCursorList[i].Spring == null 
                    && JointCollidedCursorList[i].UnfixedMotor == null && JointCollidedCursorList[i].Pin == null)
                {
                    JointCollidedCursorList.RemoveAt(i);
                    i--;
                }

                // Pins, fixed pins and motors stay when their anchor is within 16 units of the
                // cursor. Springs stay when CursorSpringCollision reports a grabbed part.
                if (in_TrimJointsOutOfRange)
                {
                    if (JointCollidedCursorList[i].Pin != null)
                    {
                        if (Vector2.Distance(JointCollidedCursorList[i].Pin.Anchor, g_Controller.GET.MousePositionEditor()) > 16)
                        {
                            JointCollidedCursorList.RemoveAt(i);
                            i--;
                        }
                    }
                    else if (JointCollidedCursorList[i].FixedPin != null)
                    {
                        if (Vector2.Distance(JointCollidedCursorList[i].FixedPin.Anchor, g_Controller.GET.MousePositionEditor()) > 16)
                        {
                            JointCollidedCursorList.RemoveAt(i);
                            i--;
                        }
                    }
                    else if (JointCollidedCursorList[i].UnfixedMotor != null)
                    {
                        if (Vector2.Distance(JointCollidedCursorList[i].UnfixedMotor.AnchorPoint, g_Controller.GET.MousePositionEditor()) > 16)
                        {
                            JointCollidedCursorList.RemoveAt(i);
                            i--;
                        }
                    }
                    else if (JointCollidedCursorList[i].Spring != null)
                    {
                        if (CursorSpringCollision(JointCollidedCursorList[i]) == SpringCollisionArea.NONE)
                        {
                            JointCollidedCursorList.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }

            if (JointCollidedCursorList.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Results of the last CursorSpringCollision call: the padded bounds, the estimated point
        /// on the line, and the corners and center of the box. They are kept public for other code
        /// to read.
        /// </summary>
        public CyviRex.Phys.Collisions.AABB springBounds;
        public Vector2 finalPoint;        
        public Vector2 pointA;
        public Vector2 pointB;
        public Vector2 pointC = Vector2.Zero;
        /// <summary>
        /// Tells which part of a spring is under the cursor. START and END mean the cursor is
        /// within 16 units of that end; START is checked first and wins when both ends are in
        /// reach. WHOLE means the cursor is near the line between them; NONE means neither.
        /// </summary>
        public CyviRex.Phys.Dynamics.Springs.SpringCollisionArea CursorSpringCollision(PhysicsObject in_Spring)
        {
            Vector2 EditorCursor = g_Controller.GET.MousePositionEditorNoGrid();

            Vector2 center = in_Spring.Spring.Body1.GetWorldPosition(in_Spring.Spring.AttachPoint1);
            Vector2 end = in_Spring.Spring.Body2.GetWorldPosition(in_Spring.Spring.AttachPoint2);

            Vector2 midLine = (center + end) / 2f;

            Vector2 min = Vector2.Zero;
            Vector2 max = Vector2.Zero;

            if (center.X < end.X)
            {
                min.X = center.X;
                max.X = end.X;
            }
            else
            {
                min.X = end.X;
                max.X = center.X;
            }

            if (center.Y < end.Y)
            {
                min.Y = center.Y;
                max.Y = end.Y;
            }
            else
            {
                min.Y = end.Y;
                max.Y = center.Y;
            }

            #region Min and Max Padding and Edge Cases
            // A nearly vertical spring has a thin box, so it is widened by 8 on each side. Ends
            // (0,0) and (10,100) give an x range of -8 to 18. When X is padded, Y is not, even if
            // both spans are under 16.
            Vector2 diameter = max - min;

            if (diameter.X < 16) // height smaller
            {
                min.X -= 8;
                max.X += 8;
            }
            else if (diameter.Y < 16) //width smaller
            {
                min.Y -= 8;
                max.Y += 8;
            }
            #endregion

            springBounds = new CyviRex.Phys.Collisions.AABB(ref min, ref max);

            // Ends take priority over the line, so a click near a tip always grabs just that tip.
            if (Vector2.Distance(EditorCursor, center) < 16)
            {
                finalPoint = center;
                return CyviRex.Phys.Dynamics.Springs.SpringCollisionArea.START;
            }
            else if (Vector2.Distance(EditorCursor, end) < 16)
            {
                finalPoint = end;
                return CyviRex.Phys.Dynamics.Springs.SpringCollisionArea.END;
            }
            else if (springBounds.Contains(EditorCursor))
            {
                pointA = min;
                pointB = max;
                pointC = Vector2.Lerp(pointA, pointB, 0.5f);

                Vector2 offsetLine = (springBounds.Position - EditorCursor) * -1;

                // A box with zero width or height falls through to NONE. For other boxes,
                // PercentMultiplier relates the cursor's X offset to the box width. The result is
                // negated when the line runs down-left or up-right, and scaled by the height to
                // estimate the line's Y at the cursor.
                if (springBounds.Width != 0 && springBounds.Height != 0)
                {
                    float percentage = PeldezaMath.GET.PercentMultiplier(springBounds.Width, (float)offsetLine.X);
                    if (center.X > end.X && center.Y < end.Y)
                    {
                        percentage *= -1;
                    }
                    else if (center.X < end.X && center.Y > end.Y)
                    {
                        percentage *= -1;
                    }

                    finalPoint.X = offsetLine.X;
                    finalPoint.Y = springBounds.Height * percentage;
                    finalPoint += midLine;

                    // The cursor counts as on the line when it lies within 16 units of that
                    // estimated point.
                    if (Vector2.Distance(finalPoint, g_Controller.GET.MousePositionEditorNoGrid()) < 16)
                    {
                        return CyviRex.Phys.Dynamics.Springs.SpringCollisionArea.WHOLE;
                    }
                    else
                    {
                        return CyviRex.Phys.Dynamics.Springs.SpringCollisionArea.NONE;
                    }
                }
            }

            return CyviRex.Phys.Dynamics.Springs.SpringCollisionArea.NONE;
        }

        /// <summary>
        /// Handles a click on joints and returns true when any joint was under the cursor. The
        /// method acts only on the press frame. A click on an already selected joint keeps the
        /// selection so it can be dragged. Otherwise the hit joints are selected exclusively, or
        /// toggled with Ctrl, and SelectedObjectsList and fakeLineList are then brought in line
        /// with the Selected flags.
        /// </summary>
        public bool SelectJoints()
        {
            if (!g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT))
            {
                return false;
            }

            if (g_Controller.GET.CTRLHeld && g_Controller.GET.RightThumbStick() != Vector2.Zero)
            {
                ClearSelectedJoints();
                return false;
            }

            // Records the click for later drag code. This uses the non-grid cursor position,
            // unlike BoxSelect.
            FirstClick = g_Controller.GET.MousePositionEditorNoGrid();
            if (JointsCursorCollision(true))
            {
                //clicking an already selected joint keeps the selection
                for (int i = 0; i < JointCollidedCursorList.Count; i++)
                {
                    if (JointCollidedCursorList[i].Pin != null && Vector2.Distance(JointCollidedCursorList[i].Pin.Anchor, g_Controller.GET.MousePositionEditorNoGrid()) < 16
                        && !g_Controller.GET.CTRLHeld && JointCollidedCursorList[i].Selected)
                    {
                        return true;
                    }

                    if (JointCollidedCursorList[i].FixedPin != null)
                    {
                        if (Vector2.Distance(JointCollidedCursorList[i].FixedPin.Anchor, g_Controller.GET.MousePositionEditorNoGrid()) < 16
                            && !g_Controller.GET.CTRLHeld && JointCollidedCursorList[i].Selected)
                        {
                            return true;
                        }
                    }
                    else if (JointCollidedCursorList[i].UnfixedMotor != null)
                    {
                        if (Vector2.Distance(JointCollidedCursorList[i].UnfixedMotor.AnchorPoint, g_Controller.GET.MousePositionEditorNoGrid()) < 16
                            && !g_Controller.GET.CTRLHeld && JointCollidedCursorList[i].Selected)
                        {
                            return true;
                        }
                    }
                    else if (JointCollidedCursorList[i].Spring != null && CursorSpringCollision(JointCollidedCursorList[i]) != SpringCollisionArea.NONE
                        && JointCollidedCursorList[i].Selected)
                    {
                        // Grabbing a selected spring refreshes every fake line. Each line gets the
                        // part under the cursor and a DrawOffset measured from the cursor to its
                        // center, so NewLineStart and NewLineEnd follow the mouse from here.
                        for (int j = 0; j < fakeLineList.Count; j++)
                        {
                            Spring realSpring = g_Game.GET.physicsSimulator.FindSpringFromID(fakeLineList[j].SpringID);
                            if (realSpring == null)
                            {
                                // Every fake line must still match a spring in the simulator. A
                                // stale one throws rather than being skipped.
                                throw new Exception("Fake line does not correspond to spring");
                            }

                            PhysicsObject springObject = (PhysicsObject)realSpring.Tag;
                            SpringCollisionArea grabbedArea = CursorSpringCollision(springObject);
                            if (grabbedArea != SpringCollisionArea.NONE)
                            {
                                fakeLineList[j].PartSelected = grabbedArea;
                                JointCollidedCursorList[i].Spring.PartSelected = grabbedArea;
                            }

                            fakeLineList[j].DrawOffset = g_Controller.GET.MousePositionEditorNoGrid() - fakeLineList[j].LineCenter;
                        }

                        // With Ctrl, the refresh is followed by the toggle logic below instead of
                        // returning.
                        if (g_Controller.GET.CTRLHeld)
                        {
                            break;
                        }

                        return true;
                    }
                }

                // Selects by proximity. Without Ctrl, the first joint within reach clears the
                // selection, becomes the only selected joint, and stops the loop, while joints out
                // of reach are deselected. With Ctrl, each joint within reach is toggled.
                for (int i = 0; i < JointCollidedCursorList.Count; i++)
                {
                    if (JointCollidedCursorList[i].Pin != null)
                    {
                        if (Vector2.Distance(JointCollidedCursorList[i].Pin.Anchor, g_Controller.GET.MousePositionEditorNoGrid()) < 16)
                        {
                            if (g_Controller.GET.CTRLHeld)
                            {
                                JointCollidedCursorList[i].Selected = (JointCollidedCursorList[i].Selected == true) ? false : true;
                            }
                            else
                            {
                                ClearSelection(true);
                                JointCollidedCursorList[i].Selected = true;
                                break;
                            }
                        }
                        else if (!g_Controller.GET.CTRLHeld)
                        {
                            JointCollidedCursorList[i].Selected = false;
                        }
                    }

                    if (JointCollidedCursorList[i].FixedPin != null)
                    {
                        if (Vector2.Distance(JointCollidedCursorList[i].FixedPin.Anchor, g_Controller.GET.MousePositionEditorNoGrid()) < 16)
                        {
                            if (g_Controller.GET.CTRLHeld)
                            {
                                JointCollidedCursorList[i].Selected = (JointCollidedCursorList[i].Selected == true) ? false : true;
                                continue;
                            }
                            else
                            {
                                ClearSelection(true);
                                JointCollidedCursorList[i].Selected = true;
                                break;
                            }
                        }
                        else if (!g_Controller.GET.CTRLHeld)
                        {
                            JointCollidedCursorList[i].Selected = false;
                        }
                    }
                    else if (JointCollidedCursorList[i].UnfixedMotor != null)
                    {
                        if (Vector2.Distance(JointCollidedCursorList[i].UnfixedMotor.AnchorPoint, g_Controller.GET.MousePositionEditorNoGrid()) < 16)
                        {
                            if (g_Controller.GET.CTRLHeld)
                            {
                                JointCollidedCursorList[i].Selected = (JointCollidedCursorList[i].Selected == true) ? false : true;
                                continue;
                            }
                            else
                            {
                                ClearSelection(true);
                                JointCollidedCursorList[i].Selected = true;
                                break;
                            }
                        }
                        else if (!g_Controller.GET.CTRLHeld)
                        {
                            JointCollidedCursorList[i].Selected = false;
                        }
                    }
                    else if (JointCollidedCursorList[i].Spring != null) //is a spring
                    {
                        // For springs the grabbed part is kept in PartSelected. Every other joint
                        // under the cursor is deselected, so one click selects one joint.
                        SpringCollisionArea localSelectedArea = CursorSpringCollision(JointCollidedCursorList[i]);
                        if (localSelectedArea != SpringCollisionArea.NONE)
                        {
                            if (g_Controller.GET.CTRLHeld)
                            {
                                JointCollidedCursorList[i].Selected = (JointCollidedCursorList[i].Selected == true) ? false : true;
                                continue;
                            }
                            else
                            {
                                ClearSelection(true);
                                JointCollidedCursorList[i].Selected = true;
                                JointCollidedCursorList[i].Spring.PartSelected = localSelectedArea;

                                //deselect every other joint under the cursor
                                for (int k = 0; k < JointCollidedCursorList.Count; k++)
                                {
                                    if (JointCollidedCursorList[k] != JointCollidedCursorList[i])
                                    {
                                        JointCollidedCursorList[k].Selected = false;
                                    }
                                }


                                break;
                            }
                        }
                        else if (!g_Controller.GET.CTRLHeld)
                        {
                            JointCollidedCursorList[i].Selected = false;
                        }
                    }
                }

                // Brings the list in line with the Selected flags. Deselected joints leave the
                // list, together with their fake line. Newly selected ones join it, and a spring
                // gets a fake line when none with its ID exists.
                for (int i = 0; i < JointCollidedCursorList.Count; i++)
                {
                    FakeLine fake = new FakeLine();
                    bool addFakeLineNoReTrigger = false;
                    if (JointCollidedCursorList[i].Spring != null)
                    {
                        addFakeLineNoReTrigger = true;
                        fake = new FakeLine(JointCollidedCursorList[i].Spring);
                        fake.DrawOffset = g_Controller.GET.MousePositionEditorNoGrid() - fake.LineCenter;
                    }

                    if (SelectedObjectsList.Contains(JointCollidedCursorList[i]))
                    {
                        if (!JointCollidedCursorList[i].Selected)
                        {
                            SelectedObjectsList.Remove(JointCollidedCursorList[i]);

                            if (addFakeLineNoReTrigger)
                            {
                                for (int j = 0; j < fakeLineList.Count; j++)
                                {
                                    if (fakeLineList[j].SpringID == fake.SpringID)
                                    {
                                        fakeLineList.RemoveAt(j);
                                    }
                                }
                            }
                        }
                    }
                    else if (JointCollidedCursorList[i].Selected)
                    {
                        SelectedObjectsList.Add(JointCollidedCursorList[i]);
                        if (addFakeLineNoReTrigger)
                        {
                            // The flag stays true only when no fake line carries this spring's ID,
                            // and then a line is added.
                            bool isPhysicsObjectIDDuplicate = true;
                            for (int j = 0; j < fakeLineList.Count; j++)
                            {
                                if (fakeLineList[j].SpringID == fake.SpringID)
                                {
                                    isPhysicsObjectIDDuplicate = false;
                                }
                            }

                            if (isPhysicsObjectIDDuplicate)
                            {
                                // Before the new line is added, every existing line's DrawOffset
                                // is measured from the current cursor, so all lines start the drag
                                // together.
                                for (int j = 0; j < fakeLineList.Count; j++)
                                {
                                    fakeLineList[j].DrawOffset = g_Controller.GET.MousePositionEditor() - fakeLineList[j].LineCenter;
                                }

                                fakeLineList.Add(fake);
                            }
                        }
                    }
                }

                return true;
            }
            
            return false;
        }

        /// <summary>
        /// When the selection holds at least one body and at least one spring among two or more
        /// entries, springs and fake lines with no grabbed part are set to WHOLE. They then move as
        /// a unit with the group instead of staying put.
        /// </summary>
        public void CheckSpringSelection()
        {
            //Auto select wholes
            if (SelectedObjectsList.Count >= 2)
            {
                bool isSpringInListAndMore = false;
                bool isPhysicsInListAndMore = false;
                for (int i = 0; i < SelectedObjectsList.Count; i++)
                {
                    if (SelectedObjectsList[i].Bod != null)
                    {
                        isPhysicsInListAndMore = true;
                    }
                    if (SelectedObjectsList[i].Spring != null)
                    {
                        isSpringInListAndMore = true;
                    }
                }

                if (isPhysicsInListAndMore)
                {
                    if (isSpringInListAndMore)
                    {
                        for (int j = 0; j < SelectedObjectsList.Count; j++)
                        {
                            if (SelectedObjectsList[j].Spring != null)
                            {
                                if (SelectedObjectsList[j].Spring.PartSelected == SpringCollisionArea.NONE)
                                {
                                    SelectedObjectsList[j].Spring.PartSelected = SpringCollisionArea.WHOLE;
                                }
                            }
                        }

                        for (int j = 0; j < fakeLineList.Count; j++)
                        {
                            if (fakeLineList[j].PartSelected == SpringCollisionArea.NONE)
                            {
                                fakeLineList[j].PartSelected = SpringCollisionArea.WHOLE;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles a click on bodies and returns whether a selection sound should play. The method
        /// does nothing in the MENU and RUNNING states. A joint under the cursor takes precedence
        /// and is left to SelectJoints. Ctrl toggles the top object, a single hit selects it, and
        /// several hits go through PilePick.
        /// </summary>
        public bool SelectObjects(bool in_IgnoreController)
        {
            if (g_Constants.GET.EditorState == EditorStateType.MENU
                || g_Constants.GET.EditorState == EditorStateType.RUNNING)
            {
                return false;
            }

            if (g_Controller.GET.CTRLHeld && g_Controller.GET.RightThumbStick() != Vector2.Zero)
            {
                ClearSelectedJoints();
                return false;
            }

            if (in_IgnoreController || g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT))
            {
                // When a joint is in reach, non-joint entries are cleared (unless Ctrl is held)
                // and the method returns, leaving the joint click to SelectJoints.
                if (JointsCursorCollision(true))
                {
                    if (!g_Controller.GET.CTRLHeld)
                    {
                        ClearSelection(false);
                    }
                    return false;
                }

                // FirstClick is taken at the raw cursor so GrabSelection can measure the drag from
                // the exact press point.
                tempObjectList = ConvertGeomListToPhysicsList(g_Game.GET.physicsSimulator.CollideAll(g_Controller.GET.MousePositionEditorNoGrid(), g_Game.GET.physicsSimulator));
                FirstClick = g_Controller.GET.MousePositionEditorNoGrid();

                bool playSound = false;

                // A click normally starts over, but continuePilePick, set by an in-place release
                // in GrabSelection, keeps the current selection so the next pile entry can be
                // chosen.
                if (!g_Controller.GET.CTRLHeld && !continuePilePick)
                {
                    ClearSelection(true);
                }

                if (tempObjectList.Count == 0)
                {
                    return false;
                }

                // Ctrl toggles just the first hit. Removing it from tempObjectList afterwards has
                // no further effect in this call.
                if (g_Controller.GET.CTRLHeld)
                {
                    if (tempObjectList.Count == 0)
                    {
                        return false;
                    }

                    if (SelectedObjectsList.Contains(tempObjectList[0]))
                    {
                        tempObjectList[0].Selected = false;
                        SelectedObjectsList.Remove(tempObjectList[0]);

                        tempObjectList.RemoveAt(0);
                    }
                    else
                    {
                        SelectedObjectsList.Insert(0, tempObjectList[0]); //insert at 0 so its not colliding to grab the same one
                        tempObjectList[0].Selected = true;
                        playSound = true;
                    }
                }
                else
                {
                    if (!continuePilePick)
                    {
                        ClearSelection(true);
                    }
                    else
                    {
                        continuePilePick = false;
                    }

                    switch (tempObjectList.Count)
                    {
                        case 0:
                            if (GET.JointsCursorCollision(true))
                            {
                                SelectedObjectFirst = GET.JointCollidedCursorList[0];
                            }

                            playSound = true;

                            break;
                        // With one hit, the object comes from a fresh single-geom Collide at the
                        // cursor, which names the same body the list found.
                        case 1:           
                            SelectedObjectFirst = (PhysicsObject)g_Game.GET.physicsSimulator.Collide(g_Controller.GET.MousePositionEditorNoGrid(), g_Game.GET.physicsSimulator).Tag;
                            SelectedObjectFirst.Selected = true;
                            playSound = true;
                            break;
                        // Several overlapping objects hand over to PilePick, and its result
                        // decides the sound.
                        default:
                            playSound = GET.PilePick();
                            break;
                    }
                }
                return playSound;
            }

            return false;
        }

        List<Vector2> springOriginalPositions = new List<Vector2>();
        List<PhysicsObject> springList = new List<PhysicsObject>();
        /// <summary>
        /// Calls ReCalcLength on each spring whose first or second object ID resolves to a
        /// non-joint world object, so springs attached to moved bodies refresh their length. The
        /// cost is the number of world objects times the number of springs times each ID lookup.
        /// </summary>
        public void ResizeGrabbedSprings()
        {
            for (int i = 0; i < g_Game.GET.WorldObjects.Count; i++)
            {
                if (!g_Game.GET.WorldObjects[i].IsJoint)
                {
                    for (int j = 0; j < g_Game.GET.physicsSimulator.SpringList.Count; j++)
                    {
                        if (g_Game.GET.WorldObjects[i] == g_Game.GET.FindPhysicsObjectFromIDWorldListOnly(g_Game.GET.physicsSimulator.SpringList[j].FirstObjectID))
                        {
                            ((PhysicsObject)g_Game.GET.physicsSimulator.SpringList[j].Tag).Spring.ReCalcLength();
                        }
                        else if (g_Game.GET.WorldObjects[i] == g_Game.GET.FindPhysicsObjectFromIDWorldListOnly(g_Game.GET.physicsSimulator.SpringList[j].SecondObjectID))
                        {
                            ((PhysicsObject)g_Game.GET.physicsSimulator.SpringList[j].Tag).Spring.ReCalcLength();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs one frame of dragging the selection and returns false when no drag should happen. A
        /// press must land on a selected object, or on a joint, unless Ctrl is held. While the
        /// button is held, each selected entry and every joint attached to a moved body shift by
        /// the cursor movement since the previous frame.
        /// </summary>
        public bool GrabSelection()
        {
            continuePilePick = false;

            if (SelectedObjectsList.Count < 1)
            {
                return false;
            }

            PhysicsObject clickedOn = null;
            // The hit test runs only until the cursor has slipped off once. After that, frames go
            // straight to the held-button movement.
            if (!cursorSlipped)
            {
                if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT) || g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTHELD))
                {
                    if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT))
                    {
                        // grabClick records where the press began, so the release branch can tell
                        // a click from a drag.
                        grabClick = g_Controller.GET.MousePositionEditor();
                    }

                    List<PhysicsObject> localPileList = ConvertGeomListToPhysicsList(g_Game.GET.physicsSimulator.CollideAll(g_Controller.GET.MousePositionEditor(), g_Game.GET.physicsSimulator));

                    for (int i = 0; i < SelectedObjectsList.Count; i++)
                    {
                        if (localPileList.Contains(SelectedObjectsList[i]))
                        {
                            clickedOn = SelectedObjectsList[i];
                            break;
                        }
                    }

                    if (clickedOn == null && !cursorSlipped)
                    {
                        if (JointsCursorCollision(true))
                        {
                            clickedOn = JointCollidedCursorList[0];
                        }
                    }

                    // cursorSlipped records a miss; without Ctrl, a miss also ends the call with
                    // no movement.
                    cursorSlipped = clickedOn == null;

                    if (!g_Controller.GET.CTRLHeld && clickedOn == null)
                    {
                        cursorSlipped = true;
                        return false;
                    }
                }
                else if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTRELEASED) && SelectedObjectsList.Count == 1)
                {
                    // Releasing within 6 units of the press, with one object selected, is a click
                    // in place. It sets continuePilePick so the next SelectObjects cycles to the
                    // next object underneath.
                    if (Vector2.Distance(grabClick, g_Controller.GET.MousePositionEditor()) < 3 * 2)
                    {
                        //pickup next object
                        PilePicking = true;
                        // Pushes grabClick 100 units away on each axis so that a later release is
                        // not taken as another in-place click until a new press records grabClick
                        // again.
                        grabClick = g_Controller.GET.MousePositionEditor() + new Vector2(100);
                        continuePilePick = true;
                        return false;
                    }
                }
            }

            //GRAB BEGIN HELD
            if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTHELD))
            {
                //Control and miss :grab now
                if (SelectedObjectsList.Count > 0 && clickedOn != null && g_Controller.GET.CTRLHeld && !SelectedObjectsList.Contains(clickedOn))
                {
                    cursorSlipped = true;
                }

                // Snapshots every pin, fixed pin and motor anchor in the world. Joints attached to
                // a moved body are shifted from these values.
                pinsList.Clear();
                pinOriginalPositions.Clear();
                for (int i = 0; i < g_Game.GET.WorldObjects.Count; i++)
                {
                    if (g_Game.GET.WorldObjects[i].Pin != null)
                    {                        
                        pinsList.Add(g_Game.GET.WorldObjects[i]);
                        pinOriginalPositions.Add(g_Game.GET.WorldObjects[i].Pin.Anchor);
                    }
                    else if (g_Game.GET.WorldObjects[i].FixedPin != null)
                    {
                        pinsList.Add(g_Game.GET.WorldObjects[i]);
                        pinOriginalPositions.Add(g_Game.GET.WorldObjects[i].FixedPin.Anchor);
                    }
                    else if (g_Game.GET.WorldObjects[i].UnfixedMotor != null)
                    {
                        pinsList.Add(g_Game.GET.WorldObjects[i]);
                        pinOriginalPositions.Add(g_Game.GET.WorldObjects[i].UnfixedMotor.AnchorPoint);
                    }
                }

                // Snapshots each selected entry that has a body or an anchor. Springs have
                // neither, so they add no entry here.
                objectOriginalPositions.Clear();
                for (int i = 0; i < SelectedObjectsList.Count; i++)
                {
                    if (SelectedObjectsList[i].Bod != null)
                    {
                        objectOriginalPositions.Add(SelectedObjectsList[i].Bod.Position);
                    }
                    else if (SelectedObjectsList[i].Pin != null)
                    {
                        objectOriginalPositions.Add(SelectedObjectsList[i].Pin.Anchor);                    
                    }
                    else if (SelectedObjectsList[i].FixedPin != null)
                    {
                        objectOriginalPositions.Add(SelectedObjectsList[i].FixedPin.Anchor);
                    }
                    else if (SelectedObjectsList[i].UnfixedMotor != null)
                    {
                        objectOriginalPositions.Add(SelectedObjectsList[i].UnfixedMotor.AnchorPoint);
                    }
                }

                // difMouse is FirstClick minus the cursor, passed through ConvertPointToGrid. With
                // FirstClick at (100,100) and the cursor at (110,95) it is (-10,5), before grid
                // conversion. A body at (50,50) then goes to (60,45).
                Vector2 difMouse = g_Controller.GET.ConvertPointToGrid(FirstClick - g_Controller.GET.MousePositionEditor());

                // count tracks springs seen so far, so i - count indexes objectOriginalPositions.
                // For the selection [body A, spring S, body B], B at i = 2 reads entry 1.
                int count = 0;

                for (int i = 0; i < SelectedObjectsList.Count; i++)
                {
                    if (SelectedObjectsList[i].Bod != null)
                    {
                        SelectedObjectsList[i].Bod.Position = objectOriginalPositions[i - count] - difMouse;
                    }
                    else
                    {
                        if (SelectedObjectsList[i].Pin != null)
                        {
                            SelectedObjectsList[i].Pin.Anchor = objectOriginalPositions[i - count] - difMouse;
                        }
                        if (SelectedObjectsList[i].Spring != null)
                        {
                            SelectedObjectsList[i].Spring.ReCalcLength();
                            count++;
                        }
                        if (SelectedObjectsList[i].FixedPin != null)
                        {
                            SelectedObjectsList[i].FixedPin.Anchor = objectOriginalPositions[i - count] - difMouse;
                        }
                        if (SelectedObjectsList[i].UnfixedMotor != null)
                        {
                            SelectedObjectsList[i].UnfixedMotor.AnchorPoint = objectOriginalPositions[i - count] - difMouse;
                        }
                    }

                    //try to see if any of the currently grabbed objects are connected with a pin or motor
                    for (int j = 0; j < pinsList.Count; j++)
                    {
                        // A joint attached to a moved body is shifted once and then removed from
                        // pinsList and its snapshot. A pin joining two selected bodies therefore
                        // moves only once, and a selected pin on a selected body gets the same
                        // value from both paths.
                        if (pinsList[j].UnfixedMotor != null)
                        {
                            if (pinsList[j].UnfixedMotor.TargetBod == SelectedObjectsList[i].Bod)
                            {
                                pinsList[j].UnfixedMotor.AnchorPoint = pinOriginalPositions[j] - difMouse;
                                pinsList.RemoveAt(j);
                                pinOriginalPositions.RemoveAt(j);
                                j--;
                            }
                        }
                        else if (pinsList[j].Pin != null)
                        {
                            if (pinsList[j].Pin.Body1 == SelectedObjectsList[i].Bod || pinsList[j].Pin.Body2 == SelectedObjectsList[i].Bod)
                            {
                                pinsList[j].Pin.Anchor = pinOriginalPositions[j] - difMouse;
                                pinsList.RemoveAt(j);
                                pinOriginalPositions.RemoveAt(j);
                                j--;
                            }
                        }
                        else if (pinsList[j].FixedPin != null)
                        {
                            if (pinsList[j].FixedPin.Body == SelectedObjectsList[i].Bod)
                            {
                                pinsList[j].FixedPin.Anchor = pinOriginalPositions[j] - difMouse;
                                pinsList.RemoveAt(j);
                                pinOriginalPositions.RemoveAt(j);
                                j--;
                            }
                        }
                    }
                }

                // Resetting FirstClick makes each frame's difMouse the movement since the previous
                // frame rather than since the press.
                FirstClick = g_Controller.GET.MousePositionEditor();
            }

            return true;
        }

        /// <summary>
        /// After a move, checks each joint against what now lies under it. Fixed pins and motors
        /// move to a different body found under their anchor, or are deleted when nothing is there.
        /// Pair pins are deleted when either of their bodies has left the anchor. Springs in
        /// fakeLineList are reattached at their dragged ends unless Ctrl is held.
        /// </summary>
        public void ReAttatchJoints()
        {
            PhysicsObject physicsObject = null;

            //reAttach joints
            pinsList.Clear();
            pinOriginalPositions.Clear();
            for (int i = 0; i < g_Game.GET.WorldObjects.Count; i++)
            {
                if (g_Game.GET.WorldObjects[i].FixedPin != null)
                {
                    pinsList.Add(g_Game.GET.WorldObjects[i]);
                    pinOriginalPositions.Add(g_Game.GET.WorldObjects[i].FixedPin.Anchor);
                }
                else if (g_Game.GET.WorldObjects[i].UnfixedMotor != null)
                {
                    pinsList.Add(g_Game.GET.WorldObjects[i]);
                    pinOriginalPositions.Add(g_Game.GET.WorldObjects[i].UnfixedMotor.AnchorPoint);
                }
                else if (g_Game.GET.WorldObjects[i].Pin != null)
                {
                    pinsList.Add(g_Game.GET.WorldObjects[i]);
                    pinOriginalPositions.Add(g_Game.GET.WorldObjects[i].Pin.Anchor);
                }
            }

            // Lists every spring in the world, so each fake line can be matched to its spring by
            // ID.
            springList.Clear();
            springOriginalPositions.Clear();
            for (int i = 0; i < g_Game.GET.WorldObjects.Count; i++)
            {
                if (g_Game.GET.WorldObjects[i].Spring != null)
                {
                    springList.Add(g_Game.GET.WorldObjects[i]);
                    springOriginalPositions.Add(g_Game.GET.WorldObjects[i].Spring.GetSpringCenter());
                }
            }

            //attach non pair joints
            for (int i = 0; i < pinsList.Count; i++)
            {
                physicsObject = null;
                // The current body is kept when it is still under the anchor. Otherwise the first
                // geom hit supplies the new owner through its Tag.
                if (pinsList[i].FixedPin != null)
                {
                    List<Geom> getGeom = g_Game.GET.physicsSimulator.CollideAll(pinsList[i].FixedPin.Anchor, g_Game.GET.physicsSimulator);
                    if (getGeom.Count != 0)
                    {
                        List<CyviRex.Phys.Dynamics.Body> bodAnchors = ConvertGeomListToBodyList(getGeom);
                        if (bodAnchors.Contains(pinsList[i].FixedPin.Body))
                        {
                            physicsObject = (PhysicsObject)pinsList[i].FixedPin.Body.Tag;
                        }
                        else
                        {
                            physicsObject = (PhysicsObject)getGeom[0].Tag;
                        }
                    }
                }
                else if (pinsList[i].UnfixedMotor != null)
                {
                    List<Geom> getGeom = g_Game.GET.physicsSimulator.CollideAll(pinsList[i].UnfixedMotor.AnchorPoint, g_Game.GET.physicsSimulator);
                    if (getGeom.Count != 0)
                    {
                        List<CyviRex.Phys.Dynamics.Body> bodAnchors = ConvertGeomListToBodyList(getGeom);

                        if (bodAnchors.Contains(pinsList[i].UnfixedMotor.TargetBod))
                        {
                            physicsObject = (PhysicsObject)pinsList[i].UnfixedMotor.TargetBod.Tag;
                        }
                        else
                        {
                            physicsObject = (PhysicsObject)getGeom[0].Tag;
                        }
                    }
                }

                // A fixed pin or motor with nothing under its anchor is taken out of the simulator
                // and the world. Pair pins are handled in the next loop.
                if (physicsObject == null)
                {
                    if (pinsList[i].Pin == null)
                    {
                        pinsList[i].RemoveFromPhysics(g_Game.GET.physicsSimulator);
                        g_Game.GET.WorldObjects.Remove(pinsList[i]);
                    }
                }
                else
                {
                    // Moving a fixed pin to a new body builds a new FixedRevoluteJoint at the same
                    // anchor, with the owning object set as its Tag, in place of the old one in
                    // the simulator.
                    if (pinsList[i].FixedPin != null)
                    {
                        if (physicsObject.Bod != pinsList[i].FixedPin.Body)
                        {
                            g_Game.GET.physicsSimulator.Remove(pinsList[i].FixedPin);
                            pinsList[i].FixedPin = new FixedRevoluteJoint(physicsObject.Bod, pinsList[i].FixedPin.Anchor);

                            //attempt to reassign body
                            pinsList[i].FixedPin.Tag = pinsList[i];
                            g_Game.GET.physicsSimulator.Add(pinsList[i].FixedPin);
                        }
                    }
                    else if (pinsList[i].UnfixedMotor != null)
                    {
                        // A motor is rebuilt on the new body with its anchor, torque and speed
                        // carried over, and its Tag points back at the owning object.
                        if (physicsObject.Bod != pinsList[i].UnfixedMotor.TargetBod)
                        {
                            pinsList[i].UnfixedMotor = new SpinMotor(physicsObject.Bod, pinsList[i].UnfixedMotor.AnchorPoint, pinsList[i].UnfixedMotor.MaxMotorTorque, pinsList[i].UnfixedMotor.TargetMotorSpeed);
                            pinsList[i].UnfixedMotor.Tag = pinsList[i];
                        }
                    }
                }
            }

            //attach pair joints
            for (int i = 0; i < pinsList.Count; i++)
            {
                // A pair pin survives only if both of its bodies are still under the anchor.
                // Losing either one deletes it.
                if (pinsList[i].Pin != null)
                {
                    PhysicsObject body1 = (PhysicsObject)pinsList[i].Pin.Body1.Tag;
                    PhysicsObject body2 = (PhysicsObject)pinsList[i].Pin.Body2.Tag;

                    if (pinsList[i].Pin != null)
                    {
                        List<PhysicsObject> local = ConvertGeomListToPhysicsList(g_Game.GET.physicsSimulator.CollideAll(pinsList[i].Pin.Anchor, g_Game.GET.physicsSimulator));
                        if (!local.Contains(body1))
                        {
                            pinsList[i].RemoveFromPhysics(g_Game.GET.physicsSimulator);
                            g_Game.GET.WorldObjects.Remove(pinsList[i]);
                        }
                        else if (!local.Contains(body2))
                        {
                            pinsList[i].RemoveFromPhysics(g_Game.GET.physicsSimulator);
                            g_Game.GET.WorldObjects.Remove(pinsList[i]);
                        }
                    }

                }
            }

            // Ctrl skips spring reattachment, so springs selected with Ctrl keep their current
            // attachment.
            if (!g_Controller.GET.CTRLHeld)
            {
                PhysicsObject localSpring = null;
                for (int i = 0; i < fakeLineList.Count; i++)
                {
                    for (int j = 0; j < springList.Count; j++)
                    {
                        if (fakeLineList[i].SpringID == springList[j].Spring.ID)
                        {
                            localSpring = springList[j];
                        }
                    }

                    if (localSpring == null)
                    {
                        throw new Exception("Spring ID does not match a fake spring's ID.");
                    }

                    bool addToRemove = false;
                    // WHOLE moves both ends to the dragged line, while START or END moves only
                    // that tip. Any other part leaves the spring as it is.
                    switch (fakeLineList[i].PartSelected)
                    {
                        case SpringCollisionArea.WHOLE:
                            if (!localSpring.Spring.ReAttachSpringWhole(fakeLineList[i].NewLineStart, fakeLineList[i].NewLineEnd, g_Game.GET.physicsSimulator))
                            {
                                addToRemove = true;
                            }
                            break;
                        case SpringCollisionArea.START:
                            if (!localSpring.Spring.ReAttatchSpringTip(true, fakeLineList[i].NewLineStart, g_Game.GET.physicsSimulator))
                            {
                                addToRemove = true;
                            }
                            break;
                        case SpringCollisionArea.END:
                            if (!localSpring.Spring.ReAttatchSpringTip(false, fakeLineList[i].NewLineEnd, g_Game.GET.physicsSimulator))
                            {
                                addToRemove = true;
                            }
                            break;
                        default:
                            break;
                    }

                    // A failed reattachment deletes the spring and its fake line. i steps back
                    // because the fake line list shrank.
                    if (addToRemove)
                    {
                        fakeLineList.RemoveAt(i);
                        localSpring.RemoveFromPhysics(g_Game.GET.physicsSimulator);
                        springList.Remove(localSpring);
                        g_Game.GET.WorldObjects.Remove(localSpring);
                        i--;
                    }
                    else
                    {
                        // A successful spring gets a fresh snapshot taken from its new ends.
                        fakeLineList[i] = new FakeLine(localSpring.Spring);
                    }
                    
                }
            }
        }

        /// <summary>
        /// UndoList holds objects removed from the world, which an undo of a removal puts back.
        /// RedoList holds objects that an undo of an addition took out, which redo adds back.
        /// </summary>
        public List<PhysicsObject> UndoList;
        public List<PhysicsObject> RedoList;

        /// <summary>
        /// Stacks of history entries, newest last. Each UndoActionPlacement gives the action, the
        /// world index involved and, for undo, how many times the step repeats.
        /// </summary>
        public List<UndoActionPlacement> UndoActions;
        public List<UndoActionPlacement> RedoActions;

        /// <summary>
        /// Reverts the newest history entry, repeating it as many times as that entry's
        /// UndoQuantity. Undoing an addition removes the last world object together with any joints
        /// attached to it. Undoing a removal reinserts the newest UndoList object at its old index.
        /// Returns HasUndone, so an Edit entry or an empty stack gives false.
        /// </summary>
        public bool Undo()
        {
            if (UndoActions.Count - 1 < 0)
            {
                return false;
            }

            // Each repetition pops one entry and the next reads the new top. A paste of 3 bodies
            // pushes quantities 1, 1 and 3, so one Undo reads 3, removes three objects and pops
            // all three entries.
            for (int k = UndoActions[UndoActions.Count - 1].UndoQuantity, j = 0; j < k; j++)
            {
                int localI = g_Game.GET.WorldObjects.Count - 1;
                if (localI < 0)
                {
                    return HasUndone; 
                }

                switch (UndoActions[UndoActions.Count - 1].UndoAction)
                {
                    case UndoAction.Addition:
                        // Motors, pins and springs attached to the last body are removed first and
                        // go onto the redo stack. Because localI was the last index, every removed
                        // joint lay before the body, so the body's index drops by exactly the
                        // number removed.
                        if (g_Game.GET.WorldObjects[localI].Bod != null)
                        {
                            localI -= SeekAndDestorySpinMotor(g_Game.GET.WorldObjects[localI], true);

                            localI -= SeekAndDestroyPin(g_Game.GET.WorldObjects[localI], true);

                            localI -= SeekAndDestroySpring(g_Game.GET.WorldObjects[localI], true);
                        }

                        // The object moves to RedoList, and the redo entry copies the undone
                        // entry's ListPlace.
                        RedoList.Add(g_Game.GET.WorldObjects[localI]);
                        g_Game.GET.WorldObjects[localI].RemoveFromPhysics(g_Game.GET.physicsSimulator);
                        g_Game.GET.WorldObjects.RemoveAt(localI);
                        RedoActions.Add(new UndoActionPlacement(UndoAction.Addition, UndoActions[UndoActions.Count - 1].ListPlace));
                        UndoActions.RemoveAt(UndoActions.Count - 1);  
                     
                        HasUndone = true;

                        HasUndone = true;
                        break;
                    // Reinserts at the recorded index, or appends when the world has since shrunk
                    // below it.
                    case UndoAction.Removal:
                        PhysicsObject Until = UndoList[UndoList.Count - 1];
                        if (UndoActions[UndoActions.Count - 1].ListPlace < g_Game.GET.WorldObjects.Count)
                        {
                            g_Game.GET.WorldObjects.Insert(UndoActions[UndoActions.Count - 1].ListPlace, Until);
                        }
                        else
                        {
                            g_Game.GET.WorldObjects.Add(Until);
                        }
                        Until.AddToPhysics(g_Game.GET.physicsSimulator);
                        UndoList.Remove(Until);
                        RedoActions.Add(new UndoActionPlacement(UndoAction.Removal, UndoActions[UndoActions.Count - 1].ListPlace));
                        UndoActions.RemoveAt(UndoActions.Count - 1);                    

                        HasUndone = true;

                        // After a body comes back, joints that were deleted with it are restored
                        // by recursive Undo calls while the newest UndoList entries attach to it.
                        // The walk stops at the first entry that does not. SeekAndDestroySpring
                        // pushes a spring before its body, so undo restores the body and then the
                        // spring.
                        if (Until.Bod != null)
                        {
                            for (int i = UndoList.Count - 1; i > -1; i--)
                            {
                                bool loop = false;

                                if (UndoList[i].Spring != null)
                                {
                                    if (UndoList[i].Spring.Body1 == Until.Bod || UndoList[i].Spring.Body2 == Until.Bod)
                                    {
                                        Undo();
                                        loop = true;
                                        continue;
                                    }
                                }

                                if (UndoList[i].FixedPin != null)
                                {
                                    if (UndoList[i].FixedPin.Body == Until.Bod)
                                    {
                                        Undo();
                                        loop = true;
                                    }
                                }
                                else if (UndoList[i].UnfixedMotor != null)
                                {
                                    if (UndoList[i].UnfixedMotor.TargetBod == Until.Bod)
                                    {
                                        Undo();
                                        loop = true;
                                    }
                                }
                                else if (UndoList[i].Pin != null)
                                {
                                    if (UndoList[i].Pin.Body1 == Until.Bod || UndoList[i].Pin.Body2 == Until.Bod)
                                    {
                                        Undo();
                                        loop = true;
                                        continue;
                                    }
                                }

                                if (!loop)
                                {
                                    break;
                                }
                            }
                        }
                        break;
                    // Edit entries have no undo behavior, so they stay on the stack and the call
                    // reports false.
                    case UndoAction.Edit:
                        return false;
                    default:
                        return false;
                }
            }
            
            return HasUndone;
        }

        /// <summary>
        /// Re-applies the newest redo entry. A redone addition appends the last RedoList object to
        /// the world. A redone removal takes the object at the entry's ListPlace out again. Each is
        /// recorded back onto the undo stack.
        /// </summary>
        public bool Redo()
        {
            if (RedoActions.Count - 1 < 0)
            {
                return false;
            }

            switch (RedoActions[RedoActions.Count - 1].UndoAction)
            {
                // The re-added object goes to the end of the world and keeps its original
                // ListPlace in the undo entry.
                case UndoAction.Addition:
                    int localR = RedoList.Count - 1; 
                    if (localR < 0)
                    {
                        return false; 
                    }

                    PhysicsObject localL = RedoList[localR];
                    g_Game.GET.WorldObjects.Add(localL);
                    g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
                    RedoList.RemoveAt(localR);
                    UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, RedoActions[RedoActions.Count - 1].ListPlace));
                    RedoActions.RemoveAt(RedoActions.Count - 1);
                    break;
                // Removal entries come from undone removals, which reinserted the object at
                // ListPlace, so the object is expected to be at that index again.
                case UndoAction.Removal:
                    List<PhysicsObject> localObj = g_Game.GET.WorldObjects;
                    PhysicsObject redoObject = localObj[RedoActions[RedoActions.Count - 1].ListPlace];

                    // A fixed pin without its own body takes a separate path that scans earlier
                    // world entries before deciding what to remove.
                    if (redoObject.Bod == null && redoObject.FixedPin != null)
                    {
                        //find one with fixed Bod
                        int tempRedo = RedoActions[RedoActions.Count - 1].ListPlace;
                        while (tempRedo > 0)
                        {
                            if (g_Game.GET.WorldObjects[tempRedo].Bod != null)
                            {
                                if (g_Game.GET.WorldObjects[tempRedo].Bod == redoObject.FixedPin.Body)
                                {
                                    break;
                                }
                                else
                                {
                                    //remove this joint
                                    RedoSingleItem(redoObject);
                                    return true;
                                }
                            }
                            else
                            {
                                if (g_Game.GET.WorldObjects[tempRedo].FixedPin.Body != redoObject.FixedPin.Body)
                                {
                                    RedoSingleItem(redoObject);
                                    return true;
                                }
                            }
                            tempRedo--;
                        }

                        //delete until you find a body
                        for (int i = RedoActions.Count - 1; i > -1; i--)
                        {
                            if (g_Game.GET.WorldObjects[RedoActions[i].ListPlace].Bod != null)
                            {
                                RedoSingleItem(g_Game.GET.WorldObjects[tempRedo]);
                                return true;
                            }
                            UndoList.Add(g_Game.GET.WorldObjects[RedoActions[i].ListPlace]);
                            g_Game.GET.WorldObjects[RedoActions[i].ListPlace].RemoveFromPhysics(g_Game.GET.physicsSimulator);
                            g_Game.GET.WorldObjects.RemoveAt(RedoActions[i].ListPlace);
                            UndoActions.Add(new UndoActionPlacement(UndoAction.Removal, RedoActions[i].ListPlace));
                            RedoActions.RemoveAt(i);
                        }
                    }
                    else
                    {
                        // Other objects are removed directly through RedoSingleItem.
                        RedoSingleItem(redoObject);
                    }
                    return true;
                case UndoAction.Edit:
                    return false;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Moves the object from the world to UndoList and turns the newest redo entry into a
        /// removal entry on the undo stack at the same ListPlace.
        /// </summary>
        private void RedoSingleItem(PhysicsObject redoObject)
        {
            UndoList.Add(redoObject);
            redoObject.RemoveFromPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects.Remove(redoObject);
            UndoActions.Add(new UndoActionPlacement(UndoAction.Removal, RedoActions[RedoActions.Count - 1].ListPlace));
            RedoActions.RemoveAt(RedoActions.Count - 1);
        }

        /// <summary>
        /// Meant to run when a new edit follows an undo. It always resets EditorScreen's
        /// TempCreationVertices. The redo history is discarded only when something was undone since
        /// the last clear, and true reports that it was.
        /// </summary>
        public bool RedoListClear()
        {
            EditorScreen.GET.TempCreationVertices = null;

            if (HasUndone)
            {
                RedoActions.Clear();
                RedoList.Clear();
                HasUndone = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// An ID counts as used when the world, the copy buffers or the undo and redo lists hold
        /// it, so objects brought back later cannot collide with new ones. copyListSpringParents is
        /// not searched.
        /// </summary>
        public bool CheckIfIDIsUsed(int in_ID)
        {
            for (int i = 0; i < g_Game.GET.WorldObjects.Count; i++)
            {
                if (g_Game.GET.WorldObjects[i].ID == in_ID)
                {
                    return true;
                }
            }

            for (int i = 0; i < copyListObjects.Count; i++)
            {
                if (copyListObjects[i].ID == in_ID)
                {
                    return true;
                }
            }

            for (int i = 0; i < copyListJoints.Count; i++)
            {
                if (copyListJoints[i].ID == in_ID)
                {
                    return true;
                }
            }

            for (int i = 0; i < UndoList.Count; i++)
            {
                if (UndoList[i].ID == in_ID)
                {
                    return true;
                }
            }

            for (int i = 0; i < RedoList.Count; i++)
            {
                if (RedoList[i].ID == in_ID)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Searches upward from the last world object's ID for a free one. If the last ID is 41 and
        /// 42 is held by the copy buffer, the result is 43. An empty world starts the search at 0.
        /// </summary>
        public int GetUnusedID()
        {
            int toReturn = 0;
            if (g_Game.GET.WorldObjects.Count > 0)
            {
                toReturn = g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].ID;
            }

            int count = 0;

            // Two guards end the search with an exception: the int wrapping to a negative value,
            // or more than 1,000,000 tries.
            while (CheckIfIDIsUsed(toReturn))
            {
                toReturn++;
                if (toReturn < 0)
                {
                    throw new Exception("Cannot Find an used ID number, int has elapsed.");
                }

                if (count > 1000000)
                {
                    throw new Exception("Cannot Find an used ID number, stuck in while loop.");
                }

                count++;
            }

            return toReturn;
        }

        public void DrawSelectedObjectStats()
        {
        }

        /// <summary>
        /// Empties the selection and returns true. It returns false without changing anything when
        /// an open window exists or nothing is selected. With in_ClearJoints false, fixed pins,
        /// springs and motors stay selected while pair pins and bodies are cleared.
        /// </summary>
        public bool ClearSelection(bool in_ClearJoints)
        {
            if (WindowManager.GET == null) return false;
            if (WindowManager.GET.CurrentOpenWindowCount != 0) return false;

            if (SelectedObjectsList.Count == 0) return false;
            for (int i = 0; i < SelectedObjectsList.Count; i++)
            {
                // All fake lines go when joints are cleared, since no selected spring remains to
                // draw.
                if (in_ClearJoints)
                {
                    fakeLineList.Clear();
                    SelectedObjectsList[i].Selected = false;
                    SelectedObjectsList.RemoveAt(i);
                    i--;
                }
                else if (SelectedObjectsList[i].FixedPin == null && SelectedObjectsList[i].Spring == null && SelectedObjectsList[i].UnfixedMotor == null)
                {
                    // Removing an entry steps i back so the next entry is not skipped.
                    SelectedObjectsList[i].Selected = false;
                    SelectedObjectsList.RemoveAt(i);
                    i--;
                }
            }

            return true;
        }

        /// <summary>
        /// Removes fixed pins, springs and motors from the selection, and every fake line with
        /// them. Bodies and pair pins stay selected.
        /// </summary>
        public bool ClearSelectedJoints()
        {
            if (SelectedObjectsList.Count == 0)
            {
                return false;
            }

            fakeLineList.Clear();

            for (int i = 0; i < SelectedObjectsList.Count; i++)
            {
                if (SelectedObjectsList[i].FixedPin != null || SelectedObjectsList[i].Spring != null || SelectedObjectsList[i].UnfixedMotor != null)
                {
                    SelectedObjectsList[i].Selected = false;
                    SelectedObjectsList.RemoveAt(i);
                    i--;
                }
            }
            return false;
        }

        #region Important
        /// <summary>
        /// The single shared instance. The static initializer creates it, and GET returns it.
        /// </summary>
        private readonly static g_EditorStats instance = new g_EditorStats();

        public static g_EditorStats GET
        {
            get
            {
                return instance;
            }
        }
        #endregion

        /// <summary>
        /// in_calledByUndo: if destroyed pin(s) are for an action already undone
        /// </summary>
        /// <param name="in_PhysicsObject"></param>
        /// <returns></returns>
        public int SeekAndDestroyPin(PhysicsObject in_PhysicsObject, bool in_CalledByUndo)
        {
            // Deletes fixed pins on the body and pair pins touching it, and returns how many were
            // removed so callers can correct indexes. A body-less object matches nothing.
            int howManyDestroyed = 0;

            for (int i = 0; i < g_Game.GET.WorldObjects.Count; i++)
            {
                if (g_Game.GET.WorldObjects[i].FixedPin != null)
                {
                    if (in_PhysicsObject.Bod != null && g_Game.GET.WorldObjects[i].FixedPin.Body == in_PhysicsObject.Bod)
                    {
                        // From Undo, the deleted pin goes to the redo stack as an addition so redo
                        // re-adds it. From a normal delete, it goes to the undo stack as a removal
                        // at its current index.
                        if (in_CalledByUndo)
                        {
                            RedoActions.Add(new UndoActionPlacement(UndoAction.Addition, i));
                            RedoList.Add(g_Game.GET.WorldObjects[i]);
                        }
                        else
                        {
                            UndoActions.Add(new UndoActionPlacement(UndoAction.Removal, i));
                            UndoList.Add(g_Game.GET.WorldObjects[i]);
                        }

                        g_Game.GET.WorldObjects[i].RemoveFromPhysics(g_Game.GET.physicsSimulator);
                        g_Game.GET.WorldObjects.RemoveAt(i);
                        howManyDestroyed++;
                        i--;
                    }
                }

                // A pair pin touching the body on either side is deleted.
                if (g_Game.GET.WorldObjects[i].Pin != null)
                {
                    if (in_PhysicsObject.Bod != null && (g_Game.GET.WorldObjects[i].Pin.Body1 == in_PhysicsObject.Bod || g_Game.GET.WorldObjects[i].Pin.Body2 == in_PhysicsObject.Bod ))
                    {
                        if (in_CalledByUndo)
                        {
                            RedoActions.Add(new UndoActionPlacement(UndoAction.Addition, i));
                            RedoList.Add(g_Game.GET.WorldObjects[i]);
                        }
                        else
                        {
                            UndoActions.Add(new UndoActionPlacement(UndoAction.Removal, i));
                            UndoList.Add(g_Game.GET.WorldObjects[i]);
                        }

                        g_Game.GET.WorldObjects[i].RemoveFromPhysics(g_Game.GET.physicsSimulator);
                        g_Game.GET.WorldObjects.RemoveAt(i);
                        howManyDestroyed++;
                        i--;
                    }
                }
            }

            return howManyDestroyed;
        }

        /// <summary>
        /// Adds to the selection every motor, fixed pin and pair pin attached to the object's body,
        /// plus its springs unless in_IgnoreSprings is true. It returns how many were newly added.
        /// An object without a body adds nothing and returns 0.
        /// </summary>
        public int SeekAndSelectJoints(PhysicsObject in_PhysicsObject, bool in_IgnoreSprings)
        {
            if (in_PhysicsObject.Bod == null)
            {
                return 0;
            }

            int howManyDestroyed = 0;

            for (int i = 0; i < g_Game.GET.WorldObjects.Count; i++)
            {
                if (g_Game.GET.WorldObjects[i].UnfixedMotor != null)
                {
                    if (g_Game.GET.WorldObjects[i].UnfixedMotor.TargetBod == in_PhysicsObject.Bod && !SelectedObjectsList.Contains(g_Game.GET.WorldObjects[i]))
                    {
                        g_Game.GET.WorldObjects[i].Selected = true;
                        SelectedObjectsList.Add(g_Game.GET.WorldObjects[i]);
                        howManyDestroyed++;
                    }
                }
                else if (g_Game.GET.WorldObjects[i].FixedPin != null)
                {
                    if (g_Game.GET.WorldObjects[i].FixedPin.Body == in_PhysicsObject.Bod && !SelectedObjectsList.Contains(g_Game.GET.WorldObjects[i]))
                    {
                        g_Game.GET.WorldObjects[i].Selected = true;
                        SelectedObjectsList.Add(g_Game.GET.WorldObjects[i]);
                        howManyDestroyed++;
                    }
                }
                else if (g_Game.GET.WorldObjects[i].Pin != null)
                {
                    if (g_Game.GET.WorldObjects[i].Pin.Body1 == in_PhysicsObject.Bod || g_Game.GET.WorldObjects[i].Pin.Body2 == in_PhysicsObject.Bod)
                    {
                        if (!SelectedObjectsList.Contains(g_Game.GET.WorldObjects[i]))
                        {
                            g_Game.GET.WorldObjects[i].Selected = true;
                            SelectedObjectsList.Add(g_Game.GET.WorldObjects[i]);
                            howManyDestroyed++;
                        }
                    }
                }

                // Springs are checked separately from the other joint kinds, so RotateSelection
                // can leave them out.
                if (!in_IgnoreSprings)
                {
                    if (g_Game.GET.WorldObjects[i].Spring != null)
                    {
                        if (g_Game.GET.WorldObjects[i].Spring.Body1 == in_PhysicsObject.Bod || g_Game.GET.WorldObjects[i].Spring.Body2 == in_PhysicsObject.Bod)
                        {
                            if (!SelectedObjectsList.Contains(g_Game.GET.WorldObjects[i]))
                            {
                                g_Game.GET.WorldObjects[i].Selected = true;
                                SelectedObjectsList.Add(g_Game.GET.WorldObjects[i]);
                                howManyDestroyed++;
                            }
                        }
                    }
                }
            }

            return howManyDestroyed;
        }

        /// <summary>
        /// in_calledByUndo: if destroyed motor(s) are for an action already undone
        /// </summary>
        /// <param name="in_PhysicsObject"></param>
        /// <returns></returns>
        public int SeekAndDestorySpinMotor(PhysicsObject in_PhysicsObject, bool in_CalledByUndo)
        {
            // Deletes motors targeting the body, with the same choice of history stack as
            // SeekAndDestroyPin, and returns the count so callers can correct indexes.
            int howManyDestroyed = 0;

            for (int i = 0; i < g_Game.GET.WorldObjects.Count; i++)
            {
                if (g_Game.GET.WorldObjects[i].UnfixedMotor != null)
                {
                    if (in_PhysicsObject.Bod != null && g_Game.GET.WorldObjects[i].UnfixedMotor.TargetBod == in_PhysicsObject.Bod)
                    {
                        if (in_CalledByUndo)
                        {
                            RedoActions.Add(new UndoActionPlacement(UndoAction.Addition, i));
                            RedoList.Add(g_Game.GET.WorldObjects[i]);
                        }
                        else
                        {
                            UndoActions.Add(new UndoActionPlacement(UndoAction.Removal, i));
                            UndoList.Add(g_Game.GET.WorldObjects[i]);
                        }

                        g_Game.GET.WorldObjects[i].RemoveFromPhysics(g_Game.GET.physicsSimulator);
                        g_Game.GET.WorldObjects.RemoveAt(i);
                        howManyDestroyed++;
                        i--;
                    }
                }
            }

            return howManyDestroyed;
        }

        /// <summary>
        /// true if pin destroyed, call this to fix pin joints visually. (off screen) Return true if removed pin
        /// </summary>
        /// <param name="in_Pin"></param>
        /// <returns></returns>
        public bool CheckFixedPinConnections(PhysicsObject in_Pin)
        {
            // Deletes in_Pin when none of its body's geoms is under the pin's anchor, and returns
            // true in that case. in_Pin must carry a FixedPin, which is read without a null check.
            for (int i = 0; i < g_Game.GET.WorldObjects.Count; i++)
            {             
                if (g_Game.GET.WorldObjects[i].Bod != null && g_Game.GET.WorldObjects[i].Bod == in_Pin.FixedPin.Body)
                {
                   List<Geom> geomTest = g_Game.GET.physicsSimulator.CollideAll(in_Pin.FixedPin.Anchor, g_Game.GET.physicsSimulator);
                   bool containsBody = false;
                   for (int j = 0; j < g_Game.GET.WorldObjects[i].Geo.Count; j++)
                   {
                       if (geomTest.Contains(g_Game.GET.WorldObjects[i].Geo[j]))
                       {
                           containsBody = true;
                       }
                   }

                   if (!containsBody)
                   {
                       in_Pin.RemoveFromPhysics(g_Game.GET.physicsSimulator);
                       g_Game.GET.WorldObjects.Remove(in_Pin);
                       return true;
                   }
                }             
            }

            return false;
        }

        /// <summary>
        /// Zeroes the angle of each selected body and returns how many were reset. Joints are left
        /// unchanged.
        /// </summary>
        public int ResetSelectionRotation()
        {
            int timesRotationReset = 0;
            for (int i = 0; i < SelectedObjectsList.Count; i++)
            {
                if (SelectedObjectsList[i].Bod != null)
                {
                    SelectedObjectsList[i].Bod.Rotation = 0;
                    timesRotationReset++;
                }
            }

            return timesRotationReset;
        }

        /// <summary>
        /// in_calledByUndo: if destroyed spring(s) are for an action already undone
        /// </summary>
        /// <param name="in_PhysicsObject"></param>
        /// <returns></returns>
        public int SeekAndDestroySpring(PhysicsObject in_PhysicsObject, bool in_CalledByUndo)
        {
            // Deletes springs attached to the body, with the same history handling as
            // SeekAndDestroyPin. It also removes each spring's fake line so the line is no longer
            // drawn or reattached.
            int howManyDestroyed = 0;

            for (int i = 0; i < g_Game.GET.WorldObjects.Count; i++)
            {
                if (g_Game.GET.WorldObjects[i].Spring != null && in_PhysicsObject.Bod != null)
                {
                    if (g_Game.GET.WorldObjects[i].Spring.Body1 == in_PhysicsObject.Bod || g_Game.GET.WorldObjects[i].Spring.Body2 == in_PhysicsObject.Bod)
                    {
                        if (in_CalledByUndo)
                        {
                            RedoActions.Add(new UndoActionPlacement(UndoAction.Addition, i));
                            RedoList.Add(g_Game.GET.WorldObjects[i]);
                        }
                        else
                        {
                            UndoActions.Add(new UndoActionPlacement(UndoAction.Removal, i));
                            UndoList.Add(g_Game.GET.WorldObjects[i]);
                        }

                        for (int j = 0; j < GET.fakeLineList.Count; j++)
                        {
                            if (GET.fakeLineList[j].SpringID == g_Game.GET.WorldObjects[i].Spring.ID)
                            {
                                GET.fakeLineList.RemoveAt(j);
                                break;
                            }
                        }

                        g_Game.GET.WorldObjects[i].RemoveFromPhysics(g_Game.GET.physicsSimulator);
                        g_Game.GET.WorldObjects.RemoveAt(i);
                        howManyDestroyed++;
                        i--;
                    }
                }
            }

            return howManyDestroyed;
        }

        /// <summary>
        /// Deletes the selection one entry at a time through index 0 and returns the number
        /// deleted. Joints attached to each body are deleted first and recorded in the history.
        /// Afterwards the selection is empty.
        /// </summary>
        public int DestroyedAllSelectedObjects()
        {
            int howManyDestroyed = 0;
            int maxSelected = SelectedObjectsList.Count;

            for (int j = 0; j < maxSelected; j++)
            {
                // An entry already gone from the world, such as a joint removed together with an
                // earlier body, is just dropped from the selection.
                if (SelectedObjectFirst != null)
                {
                    if (!g_Game.GET.WorldObjects.Contains(SelectedObjectFirst))
                    {
                        SelectedObjectFirst.Selected = false;
                        SelectedObjectsList.RemoveAt(0);
                        continue;
                    }

                    for (int i = 0; i < g_Game.GET.WorldObjects.Count; i++)
                    {
                        if (g_Game.GET.WorldObjects[i] == SelectedObjectFirst)
                        {
                            PhysicsObject localTemp = SelectedObjectFirst;
                            SeekAndDestroySpring(SelectedObjectFirst, false);
                            SeekAndDestroyPin(SelectedObjectFirst, false);
                            SeekAndDestorySpinMotor(SelectedObjectFirst, false);
                            // Deleting attached joints shifts the world list, so the body's index
                            // is found again before it is removed.
                            for (int k = 0; k < g_Game.GET.WorldObjects.Count; k++)
                            {
                                if (g_Game.GET.WorldObjects[k] == localTemp)
                                {
                                    i = k;
                                    break;
                                }
                            }

                            if (SelectedObjectFirst.Spring != null)
                            {
                                for (int k = 0; k < fakeLineList.Count; k++)
                                {
                                    if (fakeLineList[k].SpringID == SelectedObjectFirst.Spring.ID)
                                    {
                                        fakeLineList.RemoveAt(k);
                                        break;
                                    }
                                }
                            }

                            // Each entry carries the selection size as its quantity. Undo repeats
                            // a step as many times as the top entry's quantity.
                            GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Removal, i, maxSelected));
                            SelectedObjectFirst.RemoveFromPhysics(g_Game.GET.physicsSimulator);
                            g_Game.GET.WorldObjects.RemoveAt(i);
                            UndoList.Add(SelectedObjectFirst);
                            SelectedObjectFirst.Selected = false;
                            SelectedObjectsList.Remove(SelectedObjectFirst);
                            howManyDestroyed++;
                            break;
                        }
                    }
                }
            }

            SelectedObjectsList.Clear();
            return howManyDestroyed;
        }

        /// <summary>
        /// Removes one object from the world and records its index for undo. Attached joints and
        /// the selection are left unchanged. Returns false for null or for an object not in the
        /// world.
        /// </summary>
        public bool DestroyObject(PhysicsObject in_Object)
        {
            if (in_Object == null)
            {
                return false;
            }

            for (int i = 0; i < g_Game.GET.WorldObjects.Count; i++)
            {
                if (g_Game.GET.WorldObjects[i] == in_Object)
                {
                    GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Removal, i));
                    in_Object.RemoveFromPhysics(g_Game.GET.physicsSimulator);
                    g_Game.GET.WorldObjects.RemoveAt(i);
                    UndoList.Add(in_Object);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Snapshots of the selected springs. They are drawn while dragging, and ReAttatchJoints
        /// uses them to reattach springs after a move.
        /// </summary>
        public List<FakeLine> fakeLineList = null;
        /// <summary>
        /// Set only when the copy was a single spring. PastePhysicsObjects then recreates that
        /// spring instead of pasting the buffer.
        /// </summary>
        FakeLine copyFakeLine = null;
        /// <summary>
        /// Snapshots of the springs copied with a group. RenderPastePreview draws them between the
        /// cloned bodies.
        /// </summary>
        public List<FakeLine> copyFakeLineList = new List<FakeLine>();

        /// <summary>
        /// Width and height of the copy buffer's box, set by UpdateCopyAABBSize and used as the
        /// tile step by PasteDragPhysicsObjects.
        /// </summary>
        public Vector2 CopyAABBSize = Vector2.Zero;
        public Vector2 SelectedAABBSize = Vector2.Zero;

        /// <summary>
        /// Cursor position at the last grab press. GrabSelection compares it on release to tell a
        /// click from a drag.
        /// </summary>
        Vector2 grabClick = Vector2.Zero;

        /// <summary>
        /// A detached snapshot of a spring's end points, body IDs and strength. It is used to draw
        /// and move a spring while it is selected, dragged or pasted, without touching the live
        /// spring until ReAttatchJoints applies the result.
        /// </summary>
        public class FakeLine
        {
            public int BodyID1;
            public int BodyID2;
            public Vector2 startLocalOffset;
            public Vector2 endLocalOffset;
            public bool BoxSelectTempDraw;
            public Vector2 DrawOffset;
            public Vector2 LineEnd;
            public Vector2 LineStart;
            public Vector2 NewLineCenter;
            public SpringCollisionArea PartSelected;
            public int SpringID;
            public float Strength;
            public float Softness;

            public FakeLine()
            {
            }

            /// <summary>
            /// Captures the spring's world end points, each end's offset from its body position,
            /// the body IDs, and the spring constants that a paste passes on.
            /// </summary>
            public FakeLine(LinearSpring in_RealSpring)
            {
                LineStart = in_RealSpring.Body1.GetWorldPosition(in_RealSpring.AttachPoint1);
                LineEnd = in_RealSpring.Body2.GetWorldPosition(in_RealSpring.AttachPoint2);
                startLocalOffset = LineStart - in_RealSpring.Body1.Position;
                endLocalOffset = LineEnd - in_RealSpring.Body2.Position;
                BodyID1 = in_RealSpring.Body1.id;
                BodyID2 = in_RealSpring.Body2.id;
                SpringID = in_RealSpring.ID;
                PartSelected = in_RealSpring.PartSelected;
                Strength = in_RealSpring.SpringConstant;
                Softness = in_RealSpring.DampingConstant;
            }

            /// <summary>
            /// Used for box-select previews. BoxSelectTempDraw marks the line as temporary, and
            /// in_Offset is the cursor's offset from the spring center.
            /// </summary>
            public FakeLine(LinearSpring in_RealSpring, Vector2 in_Offset)
            {
                BoxSelectTempDraw = true;
                LineStart = in_RealSpring.Body1.GetWorldPosition(in_RealSpring.AttachPoint1);
                LineEnd = in_RealSpring.Body2.GetWorldPosition(in_RealSpring.AttachPoint2);
                startLocalOffset = LineStart - in_RealSpring.Body1.Position;
                endLocalOffset = LineEnd - in_RealSpring.Body2.Position;
                BodyID1 = in_RealSpring.Body1.id;
                BodyID2 = in_RealSpring.Body2.id;
                SpringID = in_RealSpring.ID;
                PartSelected = in_RealSpring.PartSelected;
                DrawOffset = in_Offset;
                Strength = in_RealSpring.SpringConstant;
                Softness = in_RealSpring.DampingConstant;
            }

            /// <summary>
            /// Midpoint of the stored ends; ends at (0,0) and (20,0) give (10,0).
            /// </summary>
            public Vector2 LineCenter
            {
                get
                {
                    return (LineStart + LineEnd) / 2f;
                }
            }

            /// <summary>
            /// The stored start moved by the cursor's travel since DrawOffset was set. For a line
            /// from (0,0) to (20,0), grabbed at (12,0), DrawOffset is (2,0); with the cursor at
            /// (52,30) and a zero NewLineCenter, this gives (40,30).
            /// </summary>
            public Vector2 NewLineStart
            {
                get
                {
                    return LineStart - LineCenter + NewLineCenter - DrawOffset + g_Controller.GET.MousePositionEditor();
                }
            }

            /// <summary>
            /// Same as NewLineStart for the other end, so the whole line moves rigidly with the
            /// mouse.
            /// </summary>
            public Vector2 NewLineEnd
            {
                get
                {
                    return LineEnd - LineCenter + NewLineCenter - DrawOffset + g_Controller.GET.MousePositionEditor();
                }
            }

            /// <summary>
            /// Draws the spring coils from in_From towards in_To.
            /// </summary>
            private void DrawCoils(Vector2 in_From, Vector2 in_To, Color in_Color)
            {
                // Draws one spring sprite per 16 units, rotated to the line's angle. A distance of
                // 40 gives sprites for i = 0, 1 and 2.
                float distance = PeldezaMath.GET.GetActualDistance(in_From, in_To);
                float angle = PeldezaMath.GET.AngleFromVectorRadians(in_From - in_To);
                float scale = 1;

                for (int i = 0; i < distance / 16f; i++)
                {
                    g_Camera.GET.RenderSpriteScaledRotated(g_ContentLoader.GET.Spring, in_From + PeldezaMath.GET.GetOffset((float)(angle + Math.PI / 2), 16 * scale * i), in_Color, new Vector2(0.25f * scale, 0.5f), angle, true);
                }
            }

            /// <summary>
            /// Draws a straight line between the two bodies' current positions plus the stored
            /// offsets. If either body ID no longer resolves, nothing is drawn.
            /// </summary>
            public void Draw(Color in_Color)
            {
                PhysicsObject first = g_Game.GET.FindPhysicsObjectFromID(BodyID1);
                PhysicsObject second = g_Game.GET.FindPhysicsObjectFromID(BodyID2);

                if (first == null || second == null)
                {
                    return;
                }

                g_Camera.GET.RenderLine(first.Position + startLocalOffset, second.Position + endLocalOffset, in_Color);
                g_Camera.GET.RenderSprite(g_ContentLoader.GET.JointSpriteSpring, first.Position + startLocalOffset, in_Color, 0.125f);
                g_Camera.GET.RenderSprite(g_ContentLoader.GET.JointSpriteSpring, second.Position + endLocalOffset, in_Color, 0.125f);
            }

            /// <summary>
            /// Draws between the objects with the given IDs rather than the stored ones. LineStart
            /// and LineEnd are overwritten with the new end points, so later reads of the line see
            /// them.
            /// </summary>
            public void Draw(int in_ID1, int in_ID2, Color in_Color)
            {
                PhysicsObject first = g_Game.GET.FindPhysicsObjectFromID(in_ID1);
                PhysicsObject second = g_Game.GET.FindPhysicsObjectFromID(in_ID2);

                if (first == null || second == null)
                {
                    return;
                }

                LineStart = first.Position + startLocalOffset;
                LineEnd = second.Position + endLocalOffset;

                DrawCoils(LineStart, LineEnd, in_Color);

                Vector2 jointScale = new Vector2(0.125f);
                g_Camera.GET.RenderSpriteScaledColored(g_ContentLoader.GET.JointSpriteSpring, LineStart, in_Color, jointScale, true);
                g_Camera.GET.RenderSpriteScaledColored(g_ContentLoader.GET.JointSpriteSpring, LineEnd, in_Color, jointScale, true);
            }

            /// <summary>
            /// Draws the spring as it is being dragged while the button is held without Ctrl, or
            /// whenever in_TrackMouseWithoutClick is true. Otherwise it draws the spring at its
            /// stored ends, and the selected part is tinted in either case.
            /// </summary>
            public void Draw(Color in_DrawColor, bool in_TrackMouseWithoutClick)
            {
                if ((g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTHELD) && !g_Controller.GET.CTRLHeld) || in_TrackMouseWithoutClick)
                {
                    Vector2 tip = Vector2.Zero;
                    // Dragging one tip keeps the other end fixed. The moving tip sits halfway
                    // between its dragged position and the cursor. With no single tip selected,
                    // both ends follow the mouse.
                    switch (PartSelected)
                    {
                        case SpringCollisionArea.START:
                            tip = NewLineStart - DrawOffset + (LineStart - LineEnd) / 2f;
                            tip = Vector2.Lerp(tip, g_Controller.GET.MousePositionEditor(), 0.5f);
                            DrawCoils(LineEnd, tip, in_DrawColor);
                            g_Camera.GET.RenderSpriteScaledColored(g_ContentLoader.GET.JointSpriteSpring, tip, g_Constants.GET.SelectionColorJoints, new Vector2(0.125f), true);
                            g_Camera.GET.RenderSprite(g_ContentLoader.GET.JointSpriteSpring, LineEnd, 0.125f);
                            return;
                        case SpringCollisionArea.END:
                            tip = NewLineEnd - DrawOffset + (LineEnd - LineStart) / 2f;
                            tip = Vector2.Lerp(tip, g_Controller.GET.MousePositionEditor(), 0.5f);
                            DrawCoils(LineStart, tip, in_DrawColor);
                            g_Camera.GET.RenderSprite(g_ContentLoader.GET.JointSpriteSpring, LineStart, 0.125f);
                            g_Camera.GET.RenderSpriteScaledColored(g_ContentLoader.GET.JointSpriteSpring, tip, g_Constants.GET.SelectionColorJoints, new Vector2(0.125f), true);
                            return;
                        default:
                            DrawCoils(NewLineStart, NewLineEnd, in_DrawColor);
                            g_Camera.GET.RenderSpriteScaledColored(g_ContentLoader.GET.JointSpriteSpring, NewLineStart, g_Constants.GET.SelectionColorJoints, new Vector2(0.125f), true);
                            g_Camera.GET.RenderSpriteScaledColored(g_ContentLoader.GET.JointSpriteSpring, NewLineEnd, g_Constants.GET.SelectionColorJoints, new Vector2(0.125f), true);
                            return;
                    }
                }

                // The part that is not selected is drawn with the plain sprite, and the selected
                // part is drawn in the selection color.
                DrawCoils(LineStart, LineEnd, in_DrawColor);

                switch (PartSelected)
                {
                    case SpringCollisionArea.START:
                        g_Camera.GET.RenderSprite(g_ContentLoader.GET.JointSpriteSpring, LineEnd, 0.125f);
                        g_Camera.GET.RenderSpriteScaledColored(g_ContentLoader.GET.JointSpriteSpring, LineStart, g_Constants.GET.SelectionColorJoints, new Vector2(0.125f), true);
                        return;
                    case SpringCollisionArea.END:
                        g_Camera.GET.RenderSpriteScaledColored(g_ContentLoader.GET.JointSpriteSpring, LineEnd, g_Constants.GET.SelectionColorJoints, new Vector2(0.125f), true);
                        g_Camera.GET.RenderSprite(g_ContentLoader.GET.JointSpriteSpring, LineStart, 0.125f);
                        return;
                    default:
                        g_Camera.GET.RenderSpriteScaledColored(g_ContentLoader.GET.JointSpriteSpring, LineStart, g_Constants.GET.SelectionColorJoints, new Vector2(0.125f), true);
                        g_Camera.GET.RenderSpriteScaledColored(g_ContentLoader.GET.JointSpriteSpring, LineEnd, g_Constants.GET.SelectionColorJoints, new Vector2(0.125f), true);
                        return;
                }
            }
        }
    }
}
