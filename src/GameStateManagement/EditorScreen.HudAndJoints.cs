/*
 * Draws the editor's on-screen text and places joints, springs and camera boxes from controller
 * input. RenderHudStuff chooses what to show from the current placement state and the shared
 * selection list: a mass preview while a shape is being drawn, or counts and properties of the
 * selection in selection modes. Every left-column line goes through RenderLeftHudData, which moves
 * a shared y offset down by one row per call. Each Spawn method runs once per update while its
 * tool is active and acts only on an accept press or a finished drag. Before creating its object
 * it plays the "Created" sound and pushes an addition entry onto the undo list.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using NORTALOR;
using CastleCrushers.Cameras;
using StackIt.Code;
using CastleCrushers;
using GameStateManagement;
using PhysicsObjects;
using RalriDor.SimpleSamplesXNA.RenderingSystem;
using RalriDor.SimpleSamplesXNA;
using CyviRex.Phys;
using System.IO.IsolatedStorage;
using CyviRex;
using Tutorials.Source;
using CyviRex.Phys.Collisions;
using Microsoft.Xna.Framework.GamerServices;

namespace GameStateManagement
{
    public partial class EditorScreen : GameScreen
    {
        /// <summary>
        /// Builds the whole HUD for one frame. The left column's contents depend on the placement
        /// state and the selection size. The mode label and the object count are drawn on every
        /// call.
        /// </summary>
        void RenderHudStuff()
        {
            int YPos = 0;
            int boxMode;
            // A selection mode (1) shows data about the selected objects. Every other state (0)
            // shows only the mass preview for a shape being drawn.
            if (StatePhysicsPlace == EditorPlaceState.SELECTOBJECTS || StatePhysicsPlace == EditorPlaceState.BOXSELECT)
                boxMode = 1;
            else
                boxMode = 0;

            // Left at zero, so every position passed to RenderText below is used exactly as
            // written.
            Vector2 _CameraCenter = new Vector2(0, 0);


            // In a drawing state, the selection branches below are skipped even if objects are
            // still selected.
            if (boxMode == 0)
            {
                switch (StatePhysicsPlace)
                {
                    case EditorPlaceState.BOX:
                    case EditorPlaceState.CUSTOM:
                    case EditorPlaceState.CIRCLE:
                    case EditorPlaceState.ELIPSE:
                    case EditorPlaceState.GEAR:
                        // At least three vertices are needed before the outline encloses an area
                        // worth previewing.
                        if (TempCreationVertices != null && TempCreationVertices.Count > 2)
                        {

                                // The preview mass is the outline's area times the integer value
                                // of the current material, truncated to an int. For example, an
                                // area of 12.7 with a material value of 3 gives 38.1, shown as
                                // "Mass : 38".
                                g_Camera.GET.RenderText("Mass : " + (int)(TempCreationVertices.GetArea() * (int)CurrentMaterial), _CameraCenter + new Vector2(80,55), 0.5f, Color.White);
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (g_EditorStats.GET.SelectedObjectsList.Count > 1)
            {
                // With several objects selected, the total comes first, then one line per kind
                // that has a nonzero count.
                RenderLeftHudData(ref YPos, "Objects Selected : " + g_EditorStats.GET.SelectedObjectsList.Count.ToString());

                // Each selected item falls into the first kind it matches, checked in the order
                // Bod, Spring, Pin, FixedPin, UnfixedMotor, PhysicsEmitter. Items matching none
                // still count toward the total above. For example, a body, an enabled pin and a
                // spring give "Objects Selected : 3", then Bodys 1, Springs 1 and Motors 1, with
                // no Pins line.
                int Bods = 0;
                int Springs = 0;
                int Pins = 0;
                int Motors = 0;
                int Emitters = 0;
                for (int i = 0; i < g_EditorStats.GET.SelectedObjectsList.Count; i++)
                {
                    if (g_EditorStats.GET.SelectedObjectsList[i].Bod != null)
                    {
                        Bods++;
                    }
                    else if (g_EditorStats.GET.SelectedObjectsList[i].Spring != null)
                    {
                        Springs++;
                    }
                    else if (g_EditorStats.GET.SelectedObjectsList[i].Pin != null)
                    {
                        // A pin or fixed pin with its motor enabled counts as a motor, not as a
                        // pin.
                        if(g_EditorStats.GET.SelectedObjectsList[i].Pin.Motor_Enabled)
                            Motors++;
                        else
                            Pins++;

                    }
                    else if (g_EditorStats.GET.SelectedObjectsList[i].FixedPin != null)
                    {
                        if (g_EditorStats.GET.SelectedObjectsList[i].FixedPin.Motor_Enabled)
                            Motors++;
                        else
                            Pins++;
                    }
                    else if (g_EditorStats.GET.SelectedObjectsList[i].UnfixedMotor != null)
                    {
                        Motors++;
                    }
                    else if (g_EditorStats.GET.SelectedObjectsList[i].PhysicsEmitter != null) 
                    {
                        Emitters++;
                    }
                }

                // Zero counts are skipped without calling RenderLeftHudData, so they take up no
                // row.
                if (Bods != 0)
                {
                    RenderLeftHudData(ref YPos, "Bodys : " + Bods.ToString());
                }
                if (Springs != 0)
                {
                    RenderLeftHudData(ref YPos, "Springs : " + Springs.ToString());
                }
                if (Pins != 0)
                {
                    RenderLeftHudData(ref YPos, "Pins : " + Pins.ToString());
                }
                if (Motors != 0)
                {
                    RenderLeftHudData(ref YPos, "Motors : " + Motors.ToString());
                }
                if (Emitters != 0)
                {
                    RenderLeftHudData(ref YPos, "Object Emitters : " + Emitters.ToString());
                }

            }
            else if (g_EditorStats.GET.SelectedObjectsList.Count == 1)
            {
                // With one object selected, the first matching kind decides which properties are
                // listed. The emitter is tested before the body, so an object that has both shows
                // its emitter settings.
                if (g_EditorStats.GET.SelectedObjectsList[0] != null)
                {
                    if (g_EditorStats.GET.SelectedObjectsList[0].PhysicsEmitter != null)
                    {
                        // Values are rounded to two decimal places for display.
                        RenderLeftHudData(ref YPos, "Spawn Rate : " + Math.Round(g_EditorStats.GET.SelectedObjectsList[0].PhysicsEmitter.SpawnIntererval,2));
                        RenderLeftHudData(ref YPos, "Force : " + Math.Round(g_EditorStats.GET.SelectedObjectsList[0].PhysicsEmitter.FireingForce, 2));
                        RenderLeftHudData(ref YPos, "Direction : " + Math.Round(g_EditorStats.GET.SelectedObjectsList[0].PhysicsEmitter.FireingDirection, 2));
                        RenderLeftHudData(ref YPos, "Bullet Lifespan : " + Math.Round(g_EditorStats.GET.SelectedObjectsList[0].PhysicsEmitter.ObjectLifespan, 2));

                        // The bullet's area and mass are read only when a spawn template is set.
                        // The template's Bod is read with no further check.
                        if (g_EditorStats.GET.SelectedObjectsList[0].PhysicsEmitter.ObjectToSpawn != null)
                        {
                            RenderLeftHudData(ref YPos, "Bullet Area : " + Math.Round(g_EditorStats.GET.SelectedObjectsList[0].PhysicsEmitter.ObjectToSpawn.Brush.Vertices.GetArea(), 2));
                            RenderLeftHudData(ref YPos, "Bullet Mass : " + Math.Round(g_EditorStats.GET.SelectedObjectsList[0].PhysicsEmitter.ObjectToSpawn.Bod.Mass, 2));
                        }
                    }
                    else if (g_EditorStats.GET.SelectedObjectsList[0].Bod != null)
                    {
                        // Bounce and friction come from the first entry of Geo, so this branch
                        // needs at least one geometry on the object.
                        RenderLeftHudData(ref YPos, "Mass : " + Math.Round(g_EditorStats.GET.SelectedObjectsList[0].Bod.mass, 2));
                        RenderLeftHudData(ref YPos, "Bounce : " + Math.Round(g_EditorStats.GET.SelectedObjectsList[0].Geo[0].RestitutionCoefficient, 2));
                        RenderLeftHudData(ref YPos, "Friction : " + Math.Round(g_EditorStats.GET.SelectedObjectsList[0].Geo[0].FrictionCoefficient, 2));
                        string _GravText = (g_EditorStats.GET.SelectedObjectsList[0].Bod.IgnoreGravity) ? "True" : "False";
                        RenderLeftHudData(ref YPos, "Ignore Gravity : " + _GravText);
                        // Controller and emitter lines appear only when the object has at least
                        // one of each.
                        if (g_EditorStats.GET.SelectedObjectsList[0].HowManyControlsDoIHave() > 0)
                            RenderLeftHudData(ref YPos, "Controllers : " + g_EditorStats.GET.SelectedObjectsList[0].HowManyControlsDoIHave());

                        if (g_EditorStats.GET.SelectedObjectsList[0].HowManyEmittersDoIHave() > 0)
                            RenderLeftHudData(ref YPos, "Particle Emitters : " + g_EditorStats.GET.SelectedObjectsList[0].HowManyEmittersDoIHave());
                        // Each custom gravity axis is listed only when it is nonzero. Y is listed
                        // before X.
                        if(g_EditorStats.GET.SelectedObjectsList[0].CustomGravity.Y!=0)
                            RenderLeftHudData(ref YPos, "Custom Gravity Y : " + Math.Round(g_EditorStats.GET.SelectedObjectsList[0].CustomGravity.Y,2));
                        if (g_EditorStats.GET.SelectedObjectsList[0].CustomGravity.X != 0)
                            RenderLeftHudData(ref YPos, "Custom Gravity X : " + Math.Round(g_EditorStats.GET.SelectedObjectsList[0].CustomGravity.X,2));
                        if (g_EditorStats.GET.SelectedObjectsList[0].CameraTrack != null)
                        {
                            string trackText = (g_EditorStats.GET.SelectedObjectsList[0].CameraTrack != null) ? "True" : "False";
                            RenderLeftHudData(ref YPos, "Tracked By Camera : " + trackText);
                        }
                        // Appending to a null string in C# treats the null as empty, so the text
                        // starts as "Layer(s) ".
                        string layerText = null;
                        layerText += "Layer(s) ";
                        // Each of categories 1 to 5 is tested as a bit flag. For example, a layer
                        // of Cat1 | Cat3 produces "Layer(s) 1. 3. ".
                        if ((g_EditorStats.GET.SelectedObjectsList[0].CollisionLayer & CollisionCategory.Cat1) == CollisionCategory.Cat1)
                            layerText += "1. ";
                        if ((g_EditorStats.GET.SelectedObjectsList[0].CollisionLayer & CollisionCategory.Cat2) == CollisionCategory.Cat2)
                            layerText += "2. ";
                        if ((g_EditorStats.GET.SelectedObjectsList[0].CollisionLayer & CollisionCategory.Cat3) == CollisionCategory.Cat3)
                            layerText += "3. ";
                        if ((g_EditorStats.GET.SelectedObjectsList[0].CollisionLayer & CollisionCategory.Cat4) == CollisionCategory.Cat4)
                            layerText += "4. ";
                        if ((g_EditorStats.GET.SelectedObjectsList[0].CollisionLayer & CollisionCategory.Cat5) == CollisionCategory.Cat5)
                            layerText += "5. ";
                        RenderLeftHudData(ref YPos, layerText);
                    }
                    else if (g_EditorStats.GET.SelectedObjectsList[0].Spring != null)
                    {
                        RenderLeftHudData(ref YPos, "Strength : " + Math.Round(g_EditorStats.GET.SelectedObjectsList[0].Spring.SpringConstant, 2));
                        RenderLeftHudData(ref YPos, "Softness : " + Math.Round(g_EditorStats.GET.SelectedObjectsList[0].Spring.DampingConstant, 2));
                        RenderLeftHudData(ref YPos, "Break Point : " + Math.Round(g_EditorStats.GET.SelectedObjectsList[0].Spring.Breakpoint, 2));
                        RenderLeftHudData(ref YPos, "Rest Length : " + Math.Round(g_EditorStats.GET.SelectedObjectsList[0].Spring.RestLength, 2));
                    }

                    
                    else if (g_EditorStats.GET.SelectedObjectsList[0].GetMyMotorType() != MotorType.None)
                    {
                        // The branch is entered only when GetMyMotorType is not None. The switch
                        // then decides whether the motor data is read from UnfixedMotor, Pin or
                        // FixedPin.
                        switch (g_EditorStats.GET.SelectedObjectsList[0].GetMyMotorType())
                        {
                            case MotorType.None:
                                break;
                            case MotorType.Spin:
                                // Spin and FixedPin values are printed with ToString and are not
                                // rounded. The Pin case rounds them to two decimals.
                                RenderLeftHudData(ref YPos, "Speed : " + g_EditorStats.GET.SelectedObjectsList[0].UnfixedMotor.TargetMotorSpeed.ToString());
                                RenderLeftHudData(ref YPos, "Torque : " + g_EditorStats.GET.SelectedObjectsList[0].UnfixedMotor.MaxMotorTorque.ToString());
                                RenderLeftHudData(ref YPos, "Controllers : " + g_EditorStats.GET.SelectedObjectsList[0].HowManyControlsDoIHave().ToString());
                                RenderLeftHudData(ref YPos, "Enabled : " + g_EditorStats.GET.SelectedObjectsList[0].UnfixedMotor.Enabled.ToString());
                                if (g_EditorStats.GET.SelectedObjectsList[0].UnfixedMotor.Motor_Direction == true)
                                {
                                    RenderLeftHudData(ref YPos, "Direction : Clockwise");
                                }
                                else
                                {
                                    RenderLeftHudData(ref YPos, "Direction : Counter-Clockwise");
                                }
                                break;
                            case MotorType.Pin:
                                RenderLeftHudData(ref YPos, "Speed : " + Math.Round(g_EditorStats.GET.SelectedObjectsList[0].Pin.Top_Motor_Speed, 2));
                                RenderLeftHudData(ref YPos, "Torque : " + Math.Round(g_EditorStats.GET.SelectedObjectsList[0].Pin.Motor_MaxTorque, 2));
                                RenderLeftHudData(ref YPos, "Controllers : " + g_EditorStats.GET.SelectedObjectsList[0].HowManyControlsDoIHave().ToString());
                                RenderLeftHudData(ref YPos, "Enabled : " + g_EditorStats.GET.SelectedObjectsList[0].Pin.Motor_Enabled.ToString());
                                if (g_EditorStats.GET.SelectedObjectsList[0].Pin.Motor_Direction == true)
                                {
                                    RenderLeftHudData(ref YPos, "Direction : Clockwise");
                                }
                                else
                                {
                                    RenderLeftHudData(ref YPos, "Direction : Counter-Clockwise");
                                }
                                break;
                            case MotorType.FixedPin:
                                RenderLeftHudData(ref YPos, "Speed : " + g_EditorStats.GET.SelectedObjectsList[0].FixedPin.Top_Motor_Speed.ToString());
                                RenderLeftHudData(ref YPos, "Torque : " + g_EditorStats.GET.SelectedObjectsList[0].FixedPin.Motor_MaxTorque.ToString());
                                RenderLeftHudData(ref YPos, "Controllers : " + g_EditorStats.GET.SelectedObjectsList[0].HowManyControlsDoIHave().ToString());
                                RenderLeftHudData(ref YPos, "Enabled : " + g_EditorStats.GET.SelectedObjectsList[0].FixedPin.Motor_Enabled.ToString());
                                if (g_EditorStats.GET.SelectedObjectsList[0].FixedPin.Motor_Direction == true)
                                {
                                    RenderLeftHudData(ref YPos, "Direction : Clockwise");
                                }
                                else
                                {
                                    RenderLeftHudData(ref YPos, "Direction : Counter-Clockwise");
                                }
                                break;
                            default:
                                break;
                        }
                        
                    }

                }
            }


            // BOXSELECT is labelled "None", the same as the NONE state. Every other state prints
            // its enum name.
            if (StatePhysicsPlace == EditorPlaceState.NONE || StatePhysicsPlace == EditorPlaceState.BOXSELECT)
            {
                g_Camera.GET.RenderText("Mode : None", _CameraCenter + new Vector2(800, 55), 0.5f, Color.White);
            }
            else
            {
                g_Camera.GET.RenderText("Mode : " + StatePhysicsPlace, _CameraCenter + new Vector2(800, 55), 0.5f, Color.White);
            }


            // The object count is shown against a cap of 20 in trial mode and 200 otherwise. This
            // line only displays the cap.
            if (Guide.IsTrialMode)
            {
                g_Camera.GET.RenderText("Objects : " + g_Game.GET.WorldObjects.Count + "/" + 20.ToString(), _CameraCenter + new Vector2(80, 640), 0.5f, Color.White);
            }
            else
            {
                g_Camera.GET.RenderText("Objects : " + g_Game.GET.WorldObjects.Count + "/" + 200.ToString(), _CameraCenter + new Vector2(80, 640), 0.5f, Color.White);
            }
        }
        /// <summary>
        /// Draws one left-column line at (80, 55 + in_YPos) and then moves the offset down 30. For
        /// example, the third call draws at y = 115.
        /// </summary>
        static void RenderLeftHudData(ref int in_YPos, string in_Bog)
        {
            // A null string draws nothing, but the offset below still advances, leaving a blank
            // row.
            if (in_Bog != null)
                g_Camera.GET.RenderText(in_Bog, new Vector2(80, 55 + in_YPos), 0.5f, Color.White);
            in_YPos += 30;
        }



        #region Physics Shit
        /// <summary>
        /// Places a fixed pin at the mouse's editor position on each accept press.
        /// </summary>
        public void SpawnFixedPin()
        {
            if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT) == true)
            {
                AudioManager.GET.PlaySound("Created");
                // The undo entry is pushed before the pin is added.
                g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition));

                AddPin(g_Controller.GET.MousePositionEditor(), PhysicsTypes.FIXEDPIN);
            }
        }
        /// <summary>
        /// Same as SpawnFixedPin, but adds a FIXEDMOTOR.
        /// </summary>
        public void SpawnFixedMotor()
        {
            if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT) == true)
            {
                AudioManager.GET.PlaySound("Created");
                g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition));
                AddPin(g_Controller.GET.MousePositionEditor(), PhysicsTypes.FIXEDMOTOR);
            }
        }
        /// <summary>
        /// Same as SpawnFixedPin, but adds a SPINMOTOR.
        /// </summary>
        public void SpawnMotor()
        {
            if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT) == true)
            {
                AudioManager.GET.PlaySound("Created");
                g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition));
                AddPin(g_Controller.GET.MousePositionEditor(), PhysicsTypes.SPINMOTOR);
            }
        }
        /// <summary>
        /// Needs exactly two selected objects. The pin is placed at mousPosPilePick rather than the
        /// current mouse position, and no accept press is checked here.
        /// </summary>
        public void SpawnPin()
        {

            // A pin is created when the two objects are on different collision layers.
            if (g_EditorStats.GET.SelectedObjectsList.Count == 2 && g_EditorStats.GET.SelectedObjectsList[0].CollisionLayer != g_EditorStats.GET.SelectedObjectsList[1].CollisionLayer)
            {
                AudioManager.GET.PlaySound("Created");
                g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition));
                AddPin(g_EditorStats.GET.mousPosPilePick, PhysicsTypes.PIN);
            }
            else if (g_EditorStats.GET.SelectedObjectsList.Count == 2 && g_EditorStats.GET.SelectedObjectsList[0].CollisionLayer == CollisionCategory.None && g_EditorStats.GET.SelectedObjectsList[1].CollisionLayer == CollisionCategory.None)
            {
                // It is also created when both objects have no collision layer at all. Objects
                // that share any other layer get no pin.
                AudioManager.GET.PlaySound("Created");
                g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition));
                AddPin(g_EditorStats.GET.mousPosPilePick, PhysicsTypes.PIN);
            }
        }
        /// <summary>
        /// Like SpawnPin, but adds an UNFIXEDMOTOR, and only for two selected objects on different
        /// collision layers. Two objects that both have no layer get no motor.
        /// </summary>
        public void SpawnUnfixedMotor()
        {
            if (g_EditorStats.GET.SelectedObjectsList.Count == 2 && g_EditorStats.GET.SelectedObjectsList[0].CollisionLayer != g_EditorStats.GET.SelectedObjectsList[1].CollisionLayer)
            {
                g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition));
                AudioManager.GET.PlaySound("Created");
                AddPin(g_EditorStats.GET.mousPosPilePick, PhysicsTypes.UNFIXEDMOTOR);
            }
        }



        /// <summary>
        /// Reports whether a drag has just finished far enough away from FirstClick to count as the
        /// second click of a spring.
        /// </summary>
        bool SpringDragCreate()
        {
            // With the button neither held nor just released, there is no drag to judge.
            if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTHELD) == false
                &&
                g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTRELEASED) == false)
            {
                return false;
            }
            // True only on release, more than 32 units from FirstClick. For example, a release 20
            // units away returns false, so the spring waits for a separate accept press. Holding
            // without releasing also returns false.
            if (Vector2.Distance(g_EditorStats.GET.FirstClick, g_Controller.GET.MousePositionEditor()) > 32
                &&
                g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTRELEASED) == true)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Builds a spring in two steps. The first accept on a body records FirstClick and sets
        /// BEGIN. A later accept, or a release from a long enough drag, completes the spring if the
        /// pointer is over a body.
        /// </summary>
        public void SpawnSpring()
        {
            // In NONE, only the first endpoint is handled. The second endpoint is checked on a
            // later call, in the else branch.
            if (StateObjectSpawn == EditorSpawnObjectState.NONE)
            {
                if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT) == true)
                {
                    // Collide returning non-null means the point lies on a physics object. A click
                    // on empty space leaves the state unchanged.
                    if (g_Game.GET.physicsSimulator.Collide(g_Controller.GET.MousePositionEditor(), g_Game.GET.physicsSimulator) != null)
                    {
                        // FirstClick keeps the first endpoint until the second one is chosen.
                        StateObjectSpawn = EditorSpawnObjectState.BEGIN;
                        g_EditorStats.GET.FirstClick = g_Controller.GET.MousePositionEditor();
                    }
                }
            }
            else//Begin Pressed
            {
                // An accept press and a long drag-release both finish the spring. This lets the
                // user either click twice or drag from one body to another.
                if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT) == true || SpringDragCreate() == true)
                {
                    // Only BEGIN finishes the spring. DONE is the same state as NONE, so the next
                    // accept starts a new spring above.
                    if (StateObjectSpawn == EditorSpawnObjectState.BEGIN)
                    {
                        // The second endpoint must also lie on an object. The spring then runs
                        // from FirstClick to the current mouse position.
                        if (g_Game.GET.physicsSimulator.Collide(g_Controller.GET.MousePositionEditor(), g_Game.GET.physicsSimulator) != null)
                        {
                            AudioManager.GET.PlaySound("Created");
                            StateObjectSpawn = EditorSpawnObjectState.DONE;
                            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition));
                            AddSpring(g_EditorStats.GET.FirstClick, g_Controller.GET.MousePositionEditor());
                        }
                        else
                        {
                            // A miss still ends the attempt, with the invalid sound. The user must
                            // then start again from a body.
                            StateObjectSpawn = EditorSpawnObjectState.DONE;
                            AudioManager.GET.PlaySound("InvalidObject");
                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// The first call only switches the placement state to OBJECTEMITTER and sets the spawn
        /// state to DONE. Later calls in that state place a camera box at the mouse on each accept
        /// press.
        /// </summary>
        public void SpawnCameraBox()
        {
            if (StatePhysicsPlace != EditorPlaceState.OBJECTEMITTER)
            {
                StateObjectSpawn = EditorSpawnObjectState.DONE;
                StatePhysicsPlace = EditorPlaceState.OBJECTEMITTER;
            }
            else
            {
                // Placement is tested only on calls after the switch. The same press that switches
                // the state therefore never places a box.
                if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT) == true)
                {
                    AudioManager.GET.PlaySound("Created");
                    g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition));
                    AddCameraBox(g_Controller.GET.MousePositionEditor());
                }
            }
        }

    }
}
