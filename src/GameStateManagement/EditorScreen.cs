/*
 * Runs the level editor screen of a physics game: it adds camera boxes, pins and springs to the
 * shared world, lets the player drag bodies with a mouse spring while the level runs, and switches
 * between editing and running. Every edit goes through the shared singletons: objects are appended
 * to g_Game.GET.WorldObjects and registered with its physicsSimulator, picks and selection live in
 * g_EditorStats.GET, and the current mode lives in g_Constants.GET.EditorState. The switch to
 * running saves the level to a temp save and remembers the camera on a background thread. The
 * switch back restores the camera, strips the world bounds and emitted particles, and reloads that
 * temp save. While either switch runs, LoadingContentThread is non-null, and CheckForSaveHang
 * reads that as a stuck switch and falls back to an error screen.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using CastleCrushers.Cameras;
using CastleCrushers.Source;
using CodesManager;
using Levels.Source;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Project_Universe_XNA.Source.Textors;
using RalriDor.SimpleSamplesXNA.RenderingSystem;
using StackIt.Code;
using Tutorials;
using Tutorials.Source;
using CyviRex;
using CyviRex.Phys.Collisions;
using CyviRex.Phys.Dynamics;
using CyviRex.Phys.Dynamics.Joints;
using CyviRex.Phys.Dynamics.Springs;
using CyviRex.Phys.Factories;
using CCNAMESPACE;
using PhysicsObjects;

namespace GameStateManagement
{
    public partial class EditorScreen : GameScreen
    {
        /// <summary>
        /// Starting value for TimeTillDelete.
        /// </summary>
        private const float TimeTillDeleteMax = 0.6f;
        private const int StarCount = 48;

        /// <summary>
        /// Set by every constructor, so GET returns the most recently constructed editor screen.
        /// </summary>
        private static EditorScreen instance;

        public static EditorScreen GET { get { return instance; } }

        public ResolveTexture2D resolveTarget;

        public List<Vector2> CurrentPoly;

        private Vector2 TempPos = Vector2.Zero;
        private int Xneg = 1;
        private int Yneg = 1;

        public Tutorials.Source.TextureType CurrentMaterial = Tutorials.Source.TextureType.SteelNotched;
        /// <summary>
        /// Stays -1 unless the sample-level constructor supplies a value.
        /// </summary>
        private int SampleLevel = -1;
        private EditorStateType LastState;
        /// <summary>
        /// Camera zoom and its inverse as they were before entering running mode; edit mode writes
        /// them back to the camera.
        /// </summary>
        private float OldCameraZoom = 1.0f;
        private float OldCameraZoomInverse = 1.0f;

        /// <summary>
        /// Spring that pulls a grabbed body toward the mouse in running mode; null whenever nothing
        /// is being dragged.
        /// </summary>
        FixedLinearSpring MouseSpring;

        EditorSpawnObjectState StateObjectSpawn;
        float TimeTillDelete = TimeTillDeleteMax;
        public EditorPlaceState StatePhysicsPlace;

        public float TimeToCanChangeStateAgain = 1f;

        private PhysicsObject Temp1;

        private float TimeSpentLoadingOrSaving;

        /// <summary>
        /// Non-null only while a mode switch thread is working, because each thread body sets it
        /// back to null when it finishes; CheckForSaveHang depends on this.
        /// </summary>
        Thread LoadingContentThread;

        /// <summary>
        /// When set, the unthreaded switch to edit mode reloads this named level instead of the
        /// temp save.
        /// </summary>
        public string LoadedLevelName = null;

        private bool HasRunOnce = false;

        /// <summary>
        /// Camera position captured when running mode starts, restored on return to edit mode.
        /// </summary>
        Vector2 OldCameraPos;

        /// <summary>
        /// Static world boundaries, built once by SetupWorldBounds and then added to or removed
        /// from the simulator on each mode change instead of being rebuilt.
        /// </summary>
        PhysicsObject Ground;
        PhysicsObject WallLeft;
        PhysicsObject WallRight;
        PhysicsObject Roof;

        /// <summary>
        /// Point gravity source and its solid static body, used only for the Moon world type.
        /// </summary>
        PhysicsObject Moon;
        PhysicsObject MoonBody;

        private bool pinAssignementPositionChecked = false;

        public Color[] PreviewPicture;
        public Color[] PreviewPictureSmall;

        private Texture2D TempTex;
        private Vector2[] Stars;

        public Vertices TempCreationVertices;
        Vertices VertsForCustomCreation;
        PolygonBrush Brush;
        CircleBrush StartCustomBrush;

        public EditorScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            ScreenName = "EditorScreen";
            instance = this;
            SampleLevel = -1;
            // Builds the boundary objects up front so later mode switches can add and remove them.
            SetupWorldBounds();
        }

        public EditorScreen(int in_SampleLevel)
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            ScreenName = "EditorScreen";
            instance = this;
            SampleLevel = in_SampleLevel;
            SetupWorldBounds();
        }

        public EditorScreen(string in_LoadedLevelName)
        {
            LoadedLevelName = in_LoadedLevelName;
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            ScreenName = "EditorScreen";
            instance = this;
            SampleLevel = -1;
            SetupWorldBounds();
        }

        public void AddCameraBox(Vector2 point)
        {
            // Clearing the redo list first means a new edit discards any steps that were undone
            // before it.
            g_EditorStats.GET.RedoListClear();
            g_Game.GET.WorldObjects.Add(new PhysicsObject(point, 10000f, 0f, g_Game.GET.physicsSimulator));
            // The object just appended is the last in the list, so Count - 1 picks it out to
            // register it with the simulator.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);


        }

        float rocketAngle = 0.0f;
        float rocketPower = 0.0f;
        float rocketMaxSpeed = 10.0f;

        public void AddPin(Vector2 in_Position, PhysicsTypes in_PinType)
        {
            // The first geometry found under the position becomes the start pick for the pin.
            List<Geom> ObjectsInMouserPos = g_Game.GET.physicsSimulator.CollideAll(in_Position, g_Game.GET.physicsSimulator);
            if (ObjectsInMouserPos.Count > 0)
                g_EditorStats.GET.PickedGeomStart = ObjectsInMouserPos[0];

            if (g_EditorStats.GET.PickedGeomStart != null)
            {
                g_EditorStats.GET.RedoListClear();
                Vector2 pivotPoint = in_Position;
                // PIN and UNFIXEDMOTOR join the bodies of the first two selected objects rather
                // than the picked geometry, so at least two objects must be selected.
                if (in_PinType == PhysicsTypes.PIN || in_PinType == PhysicsTypes.UNFIXEDMOTOR)
                {
                    g_Game.GET.WorldObjects.Add(new PhysicsObject(in_PinType, pivotPoint, g_EditorStats.GET.SelectedObjectsList[0].Bod, g_EditorStats.GET.SelectedObjectsList[1].Bod));
                    g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
                    return;
                }
                // Every other pin type anchors only the picked body, with no second body.
                g_Game.GET.WorldObjects.Add(new PhysicsObject(in_PinType, pivotPoint, g_EditorStats.GET.PickedGeomStart.Body, null));
                g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
                if (g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].TimeLeftToLive == -1f) //when a pin isnt made because they are the same object it becomes static
                {
                    //remove it
                    g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].RemoveFromPhysics(g_Game.GET.physicsSimulator);
                    // The object is taken out of the simulator before it is dropped from the world
                    // list, so no registered physics object is left behind without an owner.
                    g_Game.GET.WorldObjects.Remove(g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1]);

                    g_EditorStats.GET.PickedGeomStart.Body.IsStatic = true;
                }
            }
        }

        /// <summary>
        /// Picks the first geometry under each end point; no spring is made unless both ends hit
        /// something and the two hits are different geometries.
        /// </summary>
        public void AddSpring(Vector2 start, Vector2 end)
        {
            List<Geom> ObjectsInMouserPos = g_Game.GET.physicsSimulator.CollideAll(start, g_Game.GET.physicsSimulator);
            if (ObjectsInMouserPos.Count > 0)
                g_EditorStats.GET.PickedGeomStart = ObjectsInMouserPos[0];

            ObjectsInMouserPos = g_Game.GET.physicsSimulator.CollideAll(end, g_Game.GET.physicsSimulator);
            if (ObjectsInMouserPos.Count > 0)
                g_EditorStats.GET.PickedGeomEnd = ObjectsInMouserPos[0];

            if (g_EditorStats.GET.PickedGeomStart != null && g_EditorStats.GET.PickedGeomEnd != null)
            {
                if (g_EditorStats.GET.PickedGeomStart == g_EditorStats.GET.PickedGeomEnd)
                    return;

                g_EditorStats.GET.RedoListClear();
                Vector2 A;
                // Both ends are turned into body-local points, so the attachment points move and
                // turn with their bodies after creation.
                g_EditorStats.GET.PickedGeomStart.Body.GetLocalPosition(ref start, out A);
                Vector2 B;
                g_EditorStats.GET.PickedGeomEnd.Body.GetLocalPosition(ref end, out B);

                // The spring is made with the fixed constants 500 and 50.
                g_Game.GET.WorldObjects.Add(new PhysicsObject(PhysicsTypes.SPRING, A, B, g_EditorStats.GET.PickedGeomStart.Body, g_EditorStats.GET.PickedGeomEnd.Body, 500, 50));
                g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            }
        }

        Vector2 rotateTemp = Vector2.Zero;
        /// <summary>
        /// Draws a white line from the mouse to the spring's attach point on the body, with a
        /// spring sprite at each end; the sprite on the body turns with the body's rotation.
        /// </summary>
        public void MouseSpringDraw()
        {
            if (MouseSpring != null && MouseSpring.Enabled)
            {
                g_Camera.GET.RenderLine(g_Controller.GET.MousePositionEditor(), MouseSpring.Body.GetWorldPosition(MouseSpring.BodyAttachPoint), Color.White);

                g_Camera.GET.RenderSpriteScaledRotated(g_ContentLoader.GET.JointSpriteSpringMouse, g_Controller.GET.MousePositionEditor(), 1.0f, 0.125f, 1.0f);
                g_Camera.GET.RenderSpriteScaledRotated(g_ContentLoader.GET.JointSpriteSpringMouse, MouseSpring.Body.GetWorldPosition(MouseSpring.BodyAttachPoint), MouseSpring.Body.Rotation, 0.125f, 1.0f);
            }
        }

        /// <summary>
        /// On a grab press, and only in running mode, it attaches a fresh spring from the body
        /// under the mouse to the mouse point; while the grab is held it moves the anchor with the
        /// mouse, and it releases the spring once the hold ends.
        /// </summary>
        public void MouseSpringUpdate()
        {
            var pos = g_Controller.GET.MousePositionEditor();

            if (g_Controller.GET.GameControllEditMode(ControlButton.GRABRUNNING) && g_Constants.GET.EditorState == EditorStateType.RUNNING)
            {
                List<Geom> ObjectsInMouserPos = g_Game.GET.physicsSimulator.CollideAll(pos, g_Game.GET.physicsSimulator);

                if (ObjectsInMouserPos.Count == 0)
                    g_EditorStats.GET.PickedMouseGeom = null;
                else
                    g_EditorStats.GET.PickedMouseGeom = ObjectsInMouserPos[0];

                if (g_EditorStats.GET.PickedMouseGeom != null)
                {
                    // Area holds the picked body's mass here, and the mass sets both spring
                    // constants.
                    g_EditorStats.GET.Area = g_EditorStats.GET.PickedMouseGeom.body.Mass;

                    // Bodies with a mass of 9.9 or less are not grabbed. For a mass of 20, the
                    // first constant is 20 * 10 + 10 = 210 and the second is 20 / 500 + 10 =
                    // 10.04.
                    if (g_EditorStats.GET.Area > 9.9f)
                    {
                        // Any old spring is disposed before a new one is made, so at most one
                        // mouse spring exists at a time.
                        if (MouseSpring != null)
                        {
                            MouseSpring.Dispose();
                            MouseSpring = null;
                        }

                        MouseSpring = SpringFactory.Instance.CreateFixedLinearSpring(g_Game.GET.physicsSimulator, g_EditorStats.GET.PickedMouseGeom.Body, g_EditorStats.GET.PickedMouseGeom.Body.GetLocalPosition(pos), pos,
                          g_EditorStats.GET.Area * 10.0f + 10, g_EditorStats.GET.Area / 500.0f + 10);

                        // Enabling the body and zeroing its idle time make sure a resting body
                        // takes part in the simulation while it is dragged.
                        g_EditorStats.GET.PickedMouseGeom.Body.Enabled = true;
                        g_EditorStats.GET.PickedMouseGeom.Body.IdleTime = 0f;
                    }
                }
            }
            else if (!g_Controller.GET.GameControllEditMode(ControlButton.GRABRUNNINGHELD) && MouseSpring != null && !MouseSpring.IsDisposed)
            {
                // The spring is released once the grab is no longer held, provided it has not
                // already been disposed.
                MouseSpring.Dispose();
                MouseSpring = null;
            }

            // While the grab is held, the spring's world anchor follows the mouse on every update.
            if (g_Controller.GET.GameControllEditMode(ControlButton.GRABRUNNINGHELD) && MouseSpring != null)
                MouseSpring.WorldAttachPoint = pos;
        }

        public override void LoadContent()
        {
            // Resets the XNA game clock so the time spent loading does not show up as one long
            // frame.
            ScreenManager.Game.ResetElapsedTime();
        }

        public override void UnloadContent()
        {
            // Leaving the editor resets the whole physics world and hides the mouse cursor again.
            g_Game.GET.ResetPhysics();

            CCMain.GET.IsMouseVisible = false;
        }

        /// <summary>
        /// Each boundary object is created only the first time it is needed, while its bounce and
        /// friction are set again on every call. Which objects join the simulator depends on the
        /// world type: all four bounds for GrassyPlains, and the moon pair for Moon.
        /// </summary>
        public void SetupWorldBounds()
        {
            if (Ground == null)
            {
                // The ground and roof are 32000 wide and centred on x = 0, and the walls stand at
                // x = -16000 and 16000; the roof's y is -15600 - 75 = -15675.
                Ground = new PhysicsObject(new Vector2(32000, 70), new Vector2(0f, 325f), g_Game.GET.physicsSimulator);
                Ground.Bod.IsStatic = true;
            }

            Ground.CustimiseBounceAndFriction(0f, 1f);



            if (WallLeft == null)
            {
                WallLeft = new PhysicsObject(new Vector2(200, 17000), new Vector2(-16000f, -8000f), g_Game.GET.physicsSimulator);
                WallLeft.Bod.IsStatic = true;
            }

            WallLeft.CustimiseBounceAndFriction(0f, 1f);


            if (WallRight == null)
            {
                WallRight = new PhysicsObject(new Vector2(200, 17000), new Vector2(16000f, -8000f), g_Game.GET.physicsSimulator);
                WallRight.Bod.IsStatic = true;
            }

            WallRight.CustimiseBounceAndFriction(0f, 1f);


            if (Roof == null)
            {
                Roof = new PhysicsObject(new Vector2(32000, 70), new Vector2(0f, -15600f - 75), g_Game.GET.physicsSimulator);
                Roof.Bod.IsStatic = true;
            }

            Roof.CustimiseBounceAndFriction(0f, 1f);



            if (Moon == null)
            {
                Moon = new PhysicsObject(PhysicsTypes.POINTGRAVITY, Vector2.Zero, 2000f, 10000000, false, g_Game.GET.physicsSimulator);
            }

            Moon.CustimiseBounceAndFriction(0f, 1f);


            if (MoonBody == null)
            {
                MoonBody = new PhysicsObject(480, Vector2.Zero, 100, g_Game.GET.physicsSimulator);
                MoonBody.Bod.IsStatic = true;
            }

            MoonBody.CustimiseBounceAndFriction(0f, 1f);

            if (g_Constants.GET.WorldType == WorldTypes.GrassyPlains)
                Ground.AddToPhysics(g_Game.GET.physicsSimulator);
            if (g_Constants.GET.WorldType == WorldTypes.GrassyPlains)
                WallLeft.AddToPhysics(g_Game.GET.physicsSimulator);
            if (g_Constants.GET.WorldType == WorldTypes.GrassyPlains)
                WallRight.AddToPhysics(g_Game.GET.physicsSimulator);
            if (g_Constants.GET.WorldType == WorldTypes.GrassyPlains)
                Roof.AddToPhysics(g_Game.GET.physicsSimulator);

            // The Moon world also needs PlayerHasEnabledLevel. Global gravity is set to zero so
            // only the point gravity pulls on bodies.
            if (g_Constants.GET.WorldType == WorldTypes.Moon && g_CodesManager.GET.PlayerHasEnabledLevel)
            {
                Moon.AddToPhysics(g_Game.GET.physicsSimulator);
                MoonBody.AddToPhysics(g_Game.GET.physicsSimulator);
                g_Game.GET.physicsSimulator.Gravity = new Vector2(0f, 0f);
            }
        }

        /// <summary>
        /// Collects garbage and adds the bounds on the calling thread, then saves the level and
        /// switches state on a worker thread.
        /// </summary>
        private void ChangeToRunningMode()
        {
            GC.Collect();
            SetupWorldBounds();
            LoadingContentThread = new Thread(() =>
            {
                // Pins the worker to hardware thread 5 using the XNA Xbox thread affinity call.
                LoadingContentThread.SetProcessorAffinity(5);

                // The camera is captured before running starts so ChangeToEditMode can put it back
                // exactly.
                OldCameraPos = g_Camera.GET.Position;
                OldCameraZoom = g_Camera.GET.scale;
                OldCameraZoomInverse = g_Camera.GET.scaleInverse;

                g_EditorStats.GET.ClearSelection(true);
                try
                {
                    // A failed temp save replaces this screen with an ErrorScreen.
                    g_SaveManager.GET.SaveTempSave(null);
                }
                catch (Exception ee)
                {
                    LoadingContentThread = null;
                    ScreenManager.RemoveScreen(this);
                    ScreenManager.AddScreen(new ErrorScreen());
                }

                g_EditorStats.GET.ClearSelection(true);

                // Running mode begins with object selection and no spawn in progress.
                StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;
                StateObjectSpawn = EditorSpawnObjectState.DONE;

                new TextorMessage("Changing to running mode", 2f);

                // The mode flips to RUNNING only after the save, and MouseSpringUpdate grabs
                // bodies only in that mode.
                g_Constants.GET.EditorState = EditorStateType.RUNNING;

                // Clearing the reference tells CheckForSaveHang that the switch finished.
                LoadingContentThread = null;
            }) { Name = "SaveTempSaveThread", Priority = ThreadPriority.Normal };

            LoadingContentThread.Start();
        }

        /// <summary>
        /// Undoes ChangeToRunningMode on a worker thread: it takes the bounds out of the simulator,
        /// restores the camera, drops emitted objects and reloads the temp save.
        /// </summary>
        public void ChangeToEditMode()
        {
            GC.Collect();
            LoadingContentThread = new Thread(() =>
            {
                LoadingContentThread.SetProcessorAffinity(5);

                try
                {
                    if (Ground != null)
                        Ground.RemoveFromPhysics(g_Game.GET.physicsSimulator);
                    if (WallLeft != null)
                        WallLeft.RemoveFromPhysics(g_Game.GET.physicsSimulator);
                    if (WallRight != null)
                        WallRight.RemoveFromPhysics(g_Game.GET.physicsSimulator);
                    if (Roof != null)
                        Roof.RemoveFromPhysics(g_Game.GET.physicsSimulator);

                    if (Moon != null)
                        Moon.RemoveFromPhysics(g_Game.GET.physicsSimulator);

                    if (MoonBody != null)
                        MoonBody.RemoveFromPhysics(g_Game.GET.physicsSimulator);

                    g_Camera.GET.Position = OldCameraPos;
                    g_Camera.GET.scale = OldCameraZoom;
                    g_Camera.GET.scaleInverse = OldCameraZoomInverse;
                    // The camera transform is rebuilt because position and scale were changed
                    // directly.
                    g_Camera.GET.CreateTransform();

                    //remove stray particle
                    if (g_Game.GET.WorldObjects != null)
                    {
                        // Stepping i back after RemoveAt makes the loop test the item that slid
                        // into slot i; with emitted items at 2 and 3, removing 2 moves 3 into 2,
                        // and the i-- makes the loop test it as well.
                        for (int i = 0; i < g_Game.GET.WorldObjects.Count; i++)
                        {
                            if (g_Game.GET.WorldObjects[i].IsEmitted)
                            {
                                g_Game.GET.WorldObjects.RemoveAt(i);
                                i--;
                            }
                        }
                    }

                    g_SaveManager.GET.LoadTempSave(true);

                }
                catch (Exception ee)
                {
                    // On failure the mode is forced back to EDITING before the screen gives way to
                    // an ErrorScreen.
                    g_Constants.GET.EditorState = EditorStateType.EDITING;
                    LoadingContentThread = null;
                    ScreenManager.RemoveScreen(this);
                    ScreenManager.AddScreen(new ErrorScreen());
                }

                g_EditorStats.GET.ClearSelection(true);

                new TextorMessage("Changing to edit mode", 2f);

                // EDITING is set only once the reload and selection clear are done.
                g_Constants.GET.EditorState = EditorStateType.EDITING;



                LoadingContentThread = null;
            }) { Name = "LoadSaveThread", Priority = ThreadPriority.Normal };

            LoadingContentThread.Start();
        }

        /// <summary>
        /// Treats a mode switch thread that is still set when this is called as hung: it forces
        /// edit mode, drops the thread reference and swaps this screen for an ErrorScreen.
        /// </summary>
        public void CheckForSaveHang()
        {
            if (LoadingContentThread != null)
            {
                g_Constants.GET.EditorState = EditorStateType.EDITING;
                LoadingContentThread = null;
                ScreenManager.AddScreen(new ErrorScreen());
                ScreenManager.RemoveScreen(this);
            }
        }

        /// <summary>
        /// Does the same steps as ChangeToEditMode on the calling thread, with no worker and no
        /// exception handling.
        /// </summary>
        public void ChangeToEditModeUnThreaded()
        {
            if (Ground != null)
                Ground.RemoveFromPhysics(g_Game.GET.physicsSimulator);
            if (WallLeft != null)
                WallLeft.RemoveFromPhysics(g_Game.GET.physicsSimulator);
            if (WallRight != null)
                WallRight.RemoveFromPhysics(g_Game.GET.physicsSimulator);
            if (Roof != null)
                Roof.RemoveFromPhysics(g_Game.GET.physicsSimulator);

            if (Moon != null)
                Moon.RemoveFromPhysics(g_Game.GET.physicsSimulator);

            if (MoonBody != null)
                MoonBody.RemoveFromPhysics(g_Game.GET.physicsSimulator);

            g_Camera.GET.Position = OldCameraPos;
            g_Camera.GET.scale = OldCameraZoom;
            g_Camera.GET.scaleInverse = OldCameraZoomInverse;
            g_Camera.GET.CreateTransform();

            //remove stray particle
            if (g_Game.GET.WorldObjects != null)
            {
                for (int i = 0; i < g_Game.GET.WorldObjects.Count; i++)
                {
                    if (g_Game.GET.WorldObjects[i].IsEmitted)
                    {
                        g_Game.GET.WorldObjects.RemoveAt(i); i--;
                    }

                }
            }
            // A named level takes priority over the temp save when reloading.
            if (LoadedLevelName == null)
            g_SaveManager.GET.LoadTempSave(true);
            else
                g_SaveManager.GET.LoadGame(LoadedLevelName);


            g_EditorStats.GET.ClearSelection(true);

            new TextorMessage("Changing to edit mode", 2f);

            // The mode becomes EDITING only after the reload and the selection clear.
            g_Constants.GET.EditorState = EditorStateType.EDITING;
        }
    }
}
