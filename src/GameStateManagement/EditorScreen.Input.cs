/*
 * Reads keyboard, mouse and gamepad state from the g_Controller singleton each time EditorInput
 * runs and turns it into changes to the camera, the editor selection in g_EditorStats, the tool
 * windows and this screen's own mode fields. Camera panning, leaving with BACK, and zoom are
 * checked first in every editor state. The method then switches on g_Constants.GET.EditorState.
 * Editing and running mode each handle their own shortcuts and then jump with goto into a shared
 * block, which BUSY, MENU, SAVING and LOADING enter directly. That block toggles particles and
 * windows and, only while editing, routes input to the active placement tool named by
 * StatePhysicsPlace. The fields TimeToCanChangeStateAgain, TimeTillDelete, CurrentPoly and
 * rotateTemp carry state from one call to the next.
 */
#region Using Statements

#region System
using System;
using System.Linq;
using System.Collections.Generic;
#endregion

#region Engine
using StackIt.Code;

using CyviRex;
using CyviRex.Phys;
using CyviRex.Phys.Collisions;
#endregion

#region Microsoft XNA
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
#endregion

#region Game
using PhysicsObjects;

using Tutorials.Source;

using Project_Universe_XNA.Source.Textors;

using CastleCrushers.Cameras;
using CastleCrushers.Source;
using NORTALOR;
#endregion

#region Levels
using Levels.Source;
#endregion
#endregion

namespace GameStateManagement
{
    public partial class EditorScreen : GameScreen
    {
        #region Methods
        #region Input Methods
        /// <summary>
        /// The elapsed time in in_GameTime is used only by the hold-B-to-delete countdown. Several
        /// branches return early or throw, so code placed after the main switch will not run on
        /// every call.
        /// </summary>
        public void EditorInput(GameTime in_GameTime)
        {
            // Ctrl+D removes the temporary save in every editor state, before any other input is
            // looked at.
            if (g_Controller.GET.IsKeyHeld(Keys.LeftControl) && g_Controller.GET.IsKeyDown(Keys.D))
            {
                g_SaveManager.GET.DeleteTempSave();
            }

            #region Camera input
            #region Move Camera Around
            // Panning speed is a factor passed to RightThumbStickReverseX: 12 while the SLOW
            // control is active and 4 otherwise. The same pair of factors is used in both branches
            // below.
            if (g_Constants.GET.EditorState == EditorStateType.EDITING)
            {
                // While editing, Ctrl together with a non-zero right stick rotates the selection
                // in the SELECTOBJECTS case further down, so the camera stays still for that
                // combination. Every other combination pans it.
                if (!g_Controller.GET.CTRLHeld || !(g_Controller.GET.RightThumbStick() != Vector2.Zero))
                {
                    if (g_Controller.GET.GameControllEditMode(ControlButton.SLOW))
                    {
                        g_Camera.GET.Position += g_Controller.GET.RightThumbStickReverseX(12f);
                    }
                    else
                    {
                        g_Camera.GET.Position += g_Controller.GET.RightThumbStickReverseX(4f);
                    }
                }
            }
            else
            {
                // In running mode, game objects may bind controls to the right stick. The camera
                // pans only if no world object reports a controller on any of the four stick
                // directions.
                if (g_Controller.GET.RightThumbStick() != Vector2.Zero)
                {
                    bool Esc = false;

                    // The flag is only ever set to true and the loop never breaks early, so every
                    // world object is asked about all four directions.
                    for (int i = 0; i < g_Game.GET.WorldObjects.Count; i++)
                    {
                        if (g_Game.GET.WorldObjects[i].DoIHaveAcontrollerUsingThisButton(SmoothButton.Right_Stick_Down))
                        {
                            Esc = true;
                        }
                        if (g_Game.GET.WorldObjects[i].DoIHaveAcontrollerUsingThisButton(SmoothButton.Right_Stick_Up))
                        {
                            Esc = true;
                        }
                        if (g_Game.GET.WorldObjects[i].DoIHaveAcontrollerUsingThisButton(SmoothButton.Right_Stick_Left))
                        {
                            Esc = true;
                        }
                        if (g_Game.GET.WorldObjects[i].DoIHaveAcontrollerUsingThisButton(SmoothButton.Right_Stick_Right))
                        {
                            Esc = true;
                        }
                    }

                    if (!Esc)
                    {
                        if (g_Controller.GET.GameControllEditMode(ControlButton.SLOW))
                        {
                            g_Camera.GET.Position += g_Controller.GET.RightThumbStickReverseX(12f);
                        }
                        else
                        {
                            g_Camera.GET.Position += g_Controller.GET.RightThumbStickReverseX(4f);
                        }
                    }
                }
            }

            #endregion
            #region Zoom in and out
            // In editing mode BACK leaves the editor for the main menu. In the other states it
            // returns to editing instead.
            if (g_Constants.GET.EditorState == EditorStateType.EDITING)
            {
                if (g_Controller.GET.IsButtonDown(Button.BACK))
                {
                    NORTALOR.AudioManager.GET.StopMusicSlowly();
                    // The temporary save is written before the camera is reset and before this
                    // screen is removed.
                    g_SaveManager.GET.SaveTempSave(null);
                    // The camera is a shared singleton. Position, both scale values and the
                    // transform are reset here so that the main menu does not start with the
                    // editor's pan and zoom.
                    g_Camera.GET.Position = Vector2.Zero;
                    g_Camera.GET.scale = 1;
                    g_Camera.GET.scaleInverse = 1;
                    g_Camera.GET.CreateTransform();
                    this.ScreenManager.RemoveScreen(this);
                    this.ScreenManager.AddScreen(new LoadingScreen(new MainMenuScreen(), ContentType.MainMenu));
                }
            }
            else
            {
                // TimeToCanChangeStateAgain acts as a cooldown shared by every mode switch in this
                // method. A switch happens only while it is negative, and each switch sets it to
                // 1.0. This method never lowers it.
                if (g_Controller.GET.IsButtonDown(Button.BACK) && TimeToCanChangeStateAgain < 0)
                {
                    ChangeToEditMode();
                    TimeToCanChangeStateAgain = 1.0f;
                }
            }
            // Zoom changes scale by 0.01 per call, and the limit is checked before the step. The
            // scale can therefore end up just past a bound: from 1.58 a zoom-in gives 1.59, after
            // which further zoom-in is refused.
            if (g_Controller.GET.GameControllEditMode(ControlButton.ZOOMIN))
            {
                if (g_Camera.GET.scale < 1.587401f)
                    g_Camera.GET.scale += 0.01f;
            }
            if (g_Controller.GET.GameControllEditMode(ControlButton.ZOOMOUT))
            {
                if (g_Camera.GET.scale > 0.4641589f)
                    g_Camera.GET.scale -= 0.01f;
            }
            #endregion
            #endregion

            // EDITING and RUNNING finish with goto case BUSY. The shared block is therefore
            // reached from every valid state, and only its last part checks for editing mode.
            switch (g_Constants.GET.EditorState)
            {
                #region Editing
                case EditorStateType.EDITING:
                    #region Delete Selected Objects
                    // Holding B in selection mode counts TimeTillDelete down in seconds. At 16 ms
                    // per frame each call subtracts 0.016. The selected objects are deleted once
                    // the value drops below zero.
                    if (StatePhysicsPlace == EditorPlaceState.SELECTOBJECTS)
                    {
                        if (g_Controller.GET.IsButtonHeld(Button.B))
                        {
                            // ElapsedGameTime.Milliseconds is only the millisecond part of the
                            // TimeSpan (0 to 999). Divided by 1000 it gives a fraction of a
                            // second.
                            TimeTillDelete -= in_GameTime.ElapsedGameTime.Milliseconds / 1000.0f;
                        }
                        else
                        {
                            // A changed timer means B was held on an earlier call. Releasing B,
                            // whether a deletion happened or not, plays the deselect sound and
                            // clears the selection, and the timer is then reset to its maximum.
                            if (TimeTillDelete != TimeTillDeleteMax)
                            {
                                AudioManager.GET.PlaySound("Deselect");
                                g_EditorStats.GET.ClearSelection(true);
                            }

                            TimeTillDelete = TimeTillDeleteMax;
                        }

                        // Nothing here resets the timer after a deletion. While B stays held the
                        // value stays below zero, so the delete call and its sound repeat on each
                        // call until B is released.
                        if (TimeTillDelete < 0)
                        {
                            g_EditorStats.GET.DestroyedAllSelectedObjects();
                            AudioManager.GET.PlaySound("Delete");
                        }
                    }
                    #endregion
                    #region Change place state
                    // Each key assigns the placement tool directly. If several keys are pressed in
                    // the same call, the check that comes last wins.
                    if (g_Controller.GET.IsKeyDown(Keys.J))
                        StatePhysicsPlace = EditorPlaceState.SPRING;
                    if (g_Controller.GET.IsKeyDown(Keys.Q))
                        StatePhysicsPlace = EditorPlaceState.RAGDOLL;
                    // The right mouse button does not change the placement tool. It only marks
                    // StateObjectSpawn as DONE.
                    if (g_Controller.GET.IsButtonDown(MouseButton.RIGHTMOUSE))
                    {
                        StateObjectSpawn = EditorSpawnObjectState.DONE;
                    }
                    if (g_Controller.GET.IsKeyDown(Keys.P))
                        StatePhysicsPlace = EditorPlaceState.PINFIXED;
                    if (g_Controller.GET.IsKeyDown(Keys.I))
                        StatePhysicsPlace = EditorPlaceState.PIN;
                    if (g_Controller.GET.IsKeyDown(Keys.K))
                        StatePhysicsPlace = EditorPlaceState.UNFIXEDMOTOR;
                    if (g_Controller.GET.IsKeyDown(Keys.M))
                        StatePhysicsPlace = EditorPlaceState.MOTORFIXED;
                    if (g_Controller.GET.IsKeyDown(Keys.N))
                        StatePhysicsPlace = EditorPlaceState.SPINMOTOR;
                    // Plain C selects the custom polygon tool. Ctrl+C is kept for copying, which
                    // is checked below.
                    if (g_Controller.GET.IsKeyDown(Keys.C) && !g_Controller.GET.CTRLHeld)
                        StatePhysicsPlace = EditorPlaceState.CUSTOM;
                    if (g_Controller.GET.IsKeyDown(Keys.F))
                        StatePhysicsPlace = EditorPlaceState.OBJECTEMITTER;
                    if (g_Controller.GET.IsKeyDown(Keys.G))
                        StatePhysicsPlace = EditorPlaceState.GEAR;
                    if (g_Controller.GET.IsKeyDown(Keys.O))
                        StatePhysicsPlace = EditorPlaceState.CIRCLE;
                    if (g_Controller.GET.IsKeyDown(Keys.E))
                        StatePhysicsPlace = EditorPlaceState.ELIPSE;
                    if (g_Controller.GET.IsKeyDown(Keys.B))
                        StatePhysicsPlace = EditorPlaceState.BOX;
                    // Ctrl+C and the RB button both try to copy the selection. The copy-paste tool
                    // is entered only if CopyPhysicsObjects reports success, so an empty or failed
                    // copy leaves the current tool active.
                    if (g_Controller.GET.CTRLHeld && g_Controller.GET.IsKeyDown(Keys.C))
                    {
                        if (g_EditorStats.GET.CopyPhysicsObjects())
                        {
                            StatePhysicsPlace = EditorPlaceState.COPYPASTE;
                        }
                    }
                    if (g_Controller.GET.IsButtonDown(Button.RB))
                    {
                        if (g_EditorStats.GET.CopyPhysicsObjects())
                        {
                            StatePhysicsPlace = EditorPlaceState.COPYPASTE;
                        }
                    }
                    // Ctrl+V pastes at once at the editor mouse position with both flags true. The
                    // click paste in the COPYPASTE case passes false for the first flag.
                    if (g_Controller.GET.CTRLHeld && g_Controller.GET.IsKeyDown(Keys.V))
                    {
                        g_EditorStats.GET.PastePhysicsObjects(g_Controller.GET.MousePositionEditor(), true, true);
                    }
                    #endregion

                    #region Window Menus
                    // Switching to running mode is guarded by the cooldown. If the switch throws,
                    // an ErrorScreen is pushed and this screen exits. The cooldown is still set
                    // and control still jumps to the shared block.
                    if (g_Controller.GET.GameControllEditMode(ControlButton.EDITORMODE))
                    {
                        if (TimeToCanChangeStateAgain < 0)
                        {
                            try
                            {
                                ChangeToRunningMode();
                            }
                            catch (Exception)
                            {
                                this.ScreenManager.AddScreen(new ErrorScreen());
                                ExitScreen();
                            }

                            TimeToCanChangeStateAgain = 1.0f;
                            // Jumping here skips the cancel, undo and redo checks below for this
                            // call.
                            goto case EditorStateType.BUSY;
                        }
                    }
                    // Cancel always returns to plain selection and drops any half-placed polygon.
                    // It clears both the vertex list and the IsPlaceingPoly flag so that the two
                    // stay in step.
                    if (g_Controller.GET.GameControllEditMode(ControlButton.CANCEL))
                    {
                        StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;
                        CurrentPoly.Clear();
                        g_EditorStats.GET.IsPlaceingPoly = false;
                    }
                    #endregion

                    #region Undo and redo levels
                    // With the polygon tool active, undo removes the last placed vertex but never
                    // the first. Three points become two, and a single point stays. With any other
                    // tool it undoes editor history.
                    if (StatePhysicsPlace == EditorPlaceState.CUSTOM)
                    {
                        if (g_Controller.GET.GameControllEditMode(ControlButton.UNDO) && CurrentPoly.Count > 1)
                        {
                            CurrentPoly.RemoveAt(CurrentPoly.Count - 1);
                        }
                    }

                    else
                    {
                        if (g_Controller.GET.GameControllEditMode(ControlButton.UNDO))
                        {
                            g_EditorStats.GET.Undo();
                        }
                    }
                    // Redo always goes to the editor history, even with the polygon tool active.
                    if (g_Controller.GET.GameControllEditMode(ControlButton.REDO))
                    {
                        g_EditorStats.GET.Redo();
                    }
                    // After the edit-mode shortcuts, control continues into the input shared by
                    // all states.
                    goto case EditorStateType.BUSY;
                    #endregion
                #endregion

                #region Running
                case EditorStateType.RUNNING:
                    #region Window Menus
                    // The same control that starts running mode returns to editing here. It uses
                    // the same cooldown, so a single press cannot switch modes back and forth.
                    if (g_Controller.GET.GameControllEditMode(ControlButton.EDITORMODE))
                    {
                        if (TimeToCanChangeStateAgain < 0)
                        {
                            ChangeToEditMode();
                            TimeToCanChangeStateAgain = 1.0f;
                            goto case EditorStateType.BUSY;
                        }
                    }
                    goto case EditorStateType.BUSY;
                #endregion
                #endregion

                #region Busy State
                // This block runs for the four states listed here and is also the target of every
                // goto case BUSY above.
                case EditorStateType.BUSY:
                case EditorStateType.MENU:
                case EditorStateType.SAVING:
                case EditorStateType.LOADING:
                    #region Particle Input
                    // Keys 1, 2 and 3 toggle snow, rain and clouds. Turning an effect on only sets
                    // its flag. Turning it off also kills the live particles of the world effect
                    // at index 0, 1 or 2.
                    if (g_Controller.GET.IsKeyDown(Keys.D1))
                    {
                        if (!g_EditorStats.GET.ParticleSnowOn)
                        {
                            g_EditorStats.GET.ParticleSnowOn = true;
                        }
                        else
                        {
                            if (g_EditorStats.GET.ParticleSnowOn == true)
                            {
                                g_EditorStats.GET.ParticleSnowOn = false;
                                g_ParticleEmitters.GET.WorldParticleEffects[0].KillAllParticles();
                            }
                        }
                    }
                    if (g_Controller.GET.IsKeyDown(Keys.D2))
                    {
                        if (!g_EditorStats.GET.ParticleRainOn)
                        {
                            g_EditorStats.GET.ParticleRainOn = true;
                        }
                        else
                        {
                            if (g_EditorStats.GET.ParticleRainOn == true)
                            {
                                g_EditorStats.GET.ParticleRainOn = false;
                                g_ParticleEmitters.GET.WorldParticleEffects[1].KillAllParticles();
                            }
                        }
                    }
                    if (g_Controller.GET.IsKeyDown(Keys.D3))
                    {
                        if (!g_EditorStats.GET.ParticleCloudsOn)
                        {
                            g_EditorStats.GET.ParticleCloudsOn = true;
                        }
                        else
                        {
                            if (g_EditorStats.GET.ParticleCloudsOn == true)
                            {
                                g_EditorStats.GET.ParticleCloudsOn = false;
                                g_ParticleEmitters.GET.WorldParticleEffects[2].KillAllParticles();
                            }
                        }
                    }
                    #endregion

                    #region Creation Menu
                    // The creation menu toggles by its current state. A window that is hidden or
                    // fading out is shown, and one that is active or fading in is hidden, so a
                    // press during a transition reverses it.
                    if (g_Controller.GET.GameControllEditMode(ControlButton.CREATE))
                    {
                        if (CreationMenuWindow.GET.WindowState == WindowStates.Hidden)
                        {
                            WindowManager.GET.ShowWindow(CreationMenuWindow.GET);
                        }
                        else if (CreationMenuWindow.GET.WindowState == WindowStates.TransitionOff)
                        {
                            WindowManager.GET.ShowWindow(CreationMenuWindow.GET);
                        }
                        else if (CreationMenuWindow.GET.WindowState == WindowStates.Active)
                        {
                            WindowManager.GET.HideWindow(CreationMenuWindow.GET);
                        }
                        else if (CreationMenuWindow.GET.WindowState == WindowStates.TransitionOn)
                        {
                            WindowManager.GET.HideWindow(CreationMenuWindow.GET);
                        }
                    }
                    #endregion

                    #region Edit Selected Body
                    // Which edit window opens depends on the selection. With no selection the
                    // world settings window is toggled. With more than one selected object nothing
                    // happens.
                    if (g_Controller.GET.GameControllEditMode(ControlButton.EDIT))
                    {
                        switch (g_EditorStats.GET.SelectedObjectsList.Count)
                        {
                            // ResetDataForMenu is called only before showing, so the window is
                            // refilled on open and keeps its contents while it hides.
                            case 0:
                                switch (EditWorldWindow.GET.WindowState)
                                {
                                    case WindowStates.TransitionOff:
                                    case WindowStates.Hidden:
                                        EditWorldWindow.GET.ResetDataForMenu();
                                        WindowManager.GET.ShowWindow(EditWorldWindow.GET);
                                        break;

                                    case WindowStates.TransitionOn:
                                    case WindowStates.Active:
                                        WindowManager.GET.HideWindow(EditWorldWindow.GET);
                                        break;
                                }
                                break;

                            // With exactly one object selected, the first non-null among
                            // PhysicsEmitter, UnfixedMotor, Spring and Bod decides the window. An
                            // emitter that also has a body therefore opens the emitter window, not
                            // the body window.
                            case 1:
                                if (g_EditorStats.GET.SelectedObjectsList[0].PhysicsEmitter != null)
                                {
                                    switch (EditObjectEmitterWindow.GET.WindowState)
                                    {
                                        case WindowStates.TransitionOff:
                                        case WindowStates.Hidden:
                                            EditObjectEmitterWindow.GET.ResetDataForMenu();
                                            WindowManager.GET.ShowWindow(EditObjectEmitterWindow.GET);
                                            break;

                                        case WindowStates.TransitionOn:
                                        case WindowStates.Active:
                                            WindowManager.GET.HideWindow(EditObjectEmitterWindow.GET);
                                            break;
                                    }
                                }
                                else if (g_EditorStats.GET.SelectedObjectsList[0].UnfixedMotor != null)
                                {
                                    switch (EditMotorWindow.GET.WindowState)
                                    {
                                        case WindowStates.TransitionOff:
                                        case WindowStates.Hidden:
                                            EditMotorWindow.GET.ResetData();
                                            WindowManager.GET.ShowWindow(EditMotorWindow.GET);
                                            break;

                                        case WindowStates.TransitionOn:
                                        case WindowStates.Active:
                                            WindowManager.GET.HideWindow(EditMotorWindow.GET);
                                            break;
                                    }
                                }
                                else if (g_EditorStats.GET.SelectedObjectsList[0].Spring != null)
                                {
                                    switch (EditSpringWindow.GET.WindowState)
                                    {
                                        case WindowStates.TransitionOff:
                                        case WindowStates.Hidden:
                                            EditSpringWindow.GET.ResetData();
                                            WindowManager.GET.ShowWindow(EditSpringWindow.GET);
                                            break;

                                        case WindowStates.TransitionOn:
                                        case WindowStates.Active:
                                            WindowManager.GET.HideWindow(EditSpringWindow.GET);
                                            break;
                                    }
                                }
                                else if (g_EditorStats.GET.SelectedObjectsList[0].Bod != null)
                                {
                                    switch (EditBodyWindow.GET.WindowState)
                                    {
                                        case WindowStates.TransitionOff:
                                        case WindowStates.Hidden:
                                            EditBodyWindow.GET.ResetData();
                                            WindowManager.GET.ShowWindow(EditBodyWindow.GET);
                                            break;

                                        case WindowStates.TransitionOn:
                                        case WindowStates.Active:
                                            WindowManager.GET.HideWindow(EditBodyWindow.GET);
                                            break;
                                    }
                                }
                                break;
                        }
                    }
                #endregion

                    #region Data Input
                    // The tool-specific handling below runs only in editing mode. In running mode
                    // or in the busy states the placement tool is ignored.
                    if (g_Constants.GET.EditorState == EditorStateType.EDITING)
                    {
                        switch (StatePhysicsPlace)
                        {
                            #region Data for spring
                            // These placement tools take no extra input here. Their cases exist so
                            // that they do not reach the default case, which throws.
                            case EditorPlaceState.SPRING:
                                break;
                            #endregion

                            #region Data for pin
                            case EditorPlaceState.PIN:
                                break;
                            #endregion

                            #region Data for fixed pin
                            case EditorPlaceState.PINFIXED:
                                break;
                            #endregion

                            #region Data for motor
                            case EditorPlaceState.UNFIXEDMOTOR:
                                break;
                            #endregion

                            #region Data for box
                            case EditorPlaceState.BOX:
                                break;
                            #endregion

                            #region Data for polygon
                            case EditorPlaceState.CUSTOM:
                                break;
                            #endregion

                            #region Data for cirlce
                            case EditorPlaceState.CIRCLE:
                                break;
                            #endregion

                            #region Data for elipse
                            case EditorPlaceState.ELIPSE:
                                break;
                            #endregion

                            #region Data for object emitter
                            case EditorPlaceState.OBJECTEMITTER:
                                break;
                            #endregion

                            #region Data for ragdoll
                            case EditorPlaceState.RAGDOLL:
                                break;
                            #endregion

                            #region Data for copy-paste
                            case EditorPlaceState.COPYPASTE:
                                // Accept records the press position in FirstClick for a drag
                                // paste. If PasteOnlyOneSpring is set, the copy is also pasted at
                                // once at the cursor.
                                if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT))
                                {
                                    g_EditorStats.GET.FirstClick = g_Controller.GET.MousePositionEditor();
                                    if (g_EditorStats.GET.PasteOnlyOneSpring)
                                    {
                                        g_EditorStats.GET.PastePhysicsObjects(g_Controller.GET.MousePositionEditor(), false, true);
                                    }
                                }
                                // Releasing accept finishes the drag that began at FirstClick by
                                // calling PasteDragPhysicsObjects.
                                if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTRELEASED))
                                {
                                    g_EditorStats.GET.PasteDragPhysicsObjects();
                                }
                                // Cancel leaves copy-paste mode and returns from the method, so
                                // nothing else runs for this call.
                                if (g_Controller.GET.GameControllEditMode(ControlButton.CANCEL))
                                {
                                    StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;
                                    return;
                                }
                                break;
                            #endregion

                            #region Data for Gear
                            case EditorPlaceState.GEAR:
                                // Plain + and - change the tooth count only while both Ctrl and
                                // Shift are released. The checks keep it between 2 and 24: at 24 a
                                // + is refused, and at 2 a - is refused.
                                if (g_Controller.GET.IsKeyDown(Keys.Subtract) && g_Controller.GET.IsKeyReleased(Keys.LeftControl) && g_Controller.GET.IsKeyReleased(Keys.LeftShift) && g_EditorStats.GET.teeth > 2f)
                                {
                                    g_EditorStats.GET.teeth--;
                                }
                                if (g_Controller.GET.IsKeyDown(Keys.Add) && g_Controller.GET.IsKeyReleased(Keys.LeftControl) && g_Controller.GET.IsKeyReleased(Keys.LeftShift) && g_EditorStats.GET.teeth < 24f)
                                {
                                    g_EditorStats.GET.teeth++;
                                }
                                // With Ctrl pressed or held, holding + or - changes ToothSharpness
                                // by one on each call for as long as the key is held. No limit is
                                // applied here.
                                if ((g_Controller.GET.IsKeyHeld(Keys.Subtract) && (g_Controller.GET.IsKeyDown(Keys.LeftControl) || g_Controller.GET.IsKeyHeld(Keys.LeftControl))))
                                {
                                    g_EditorStats.GET.ToothSharpness--;
                                }
                                if ((g_Controller.GET.IsKeyHeld(Keys.Add) && (g_Controller.GET.IsKeyDown(Keys.LeftControl) || g_Controller.GET.IsKeyHeld(Keys.LeftControl))))
                                {
                                    g_EditorStats.GET.ToothSharpness++;
                                }
                                // With Shift, holding + or - changes toothwidth by
                                // ToothWidthMuliplier on each call, again with no limit here.
                                if ((g_Controller.GET.IsKeyHeld(Keys.Subtract) && (g_Controller.GET.IsKeyDown(Keys.LeftShift) || g_Controller.GET.IsKeyHeld(Keys.LeftShift))))
                                {
                                    g_EditorStats.GET.toothwidth -= g_EditorStats.GET.ToothWidthMuliplier;
                                }
                                if ((g_Controller.GET.IsKeyHeld(Keys.Add) && (g_Controller.GET.IsKeyDown(Keys.LeftShift) || g_Controller.GET.IsKeyHeld(Keys.LeftShift))))
                                {
                                    g_EditorStats.GET.toothwidth += g_EditorStats.GET.ToothWidthMuliplier;
                                    return;
                                }
                                break;
                            #endregion

                            #region Data for Motor input
                            // Both motor tools adjust the same motorPower value.
                            case EditorPlaceState.SPINMOTOR:
                            case EditorPlaceState.MOTORFIXED:
                                // A motor's power goes up by one on each press of +. The decrease
                                // is gated on motorPower and never takes it below zero.
                                if (g_Controller.GET.IsKeyDown(Keys.Add))
                                {
                                    g_EditorStats.GET.motorPower++;
                                }
                                if (g_Controller.GET.IsKeyDown(Keys.Subtract) && g_EditorStats.GET.motorPower > 0f)
                                {
                                    g_EditorStats.GET.motorPower--;
                                    return;
                                }
                                break;
                            #endregion

                            #region Data for Rocket input
                            // rocketMaxSpeed belongs to this screen, not to g_EditorStats. It
                            // follows the same pattern as motor power: each press of + raises it
                            // by one, and - lowers it only while it is above zero.
                            case EditorPlaceState.ROCKET:
                                if (g_Controller.GET.IsKeyDown(Keys.Add))
                                {
                                    rocketMaxSpeed++;
                                }
                                if (g_Controller.GET.IsKeyDown(Keys.Subtract) && rocketMaxSpeed > 0f)
                                {
                                    rocketMaxSpeed--;
                                    return;
                                }
                                break;
                            #endregion

                            #region Data for Gravity input
                            case EditorPlaceState.GRAVITY:
                                // Limits apply to the product gravityPower ×
                                // gravityForceMuliplier. With a multiplier of 2 and a gravityMax
                                // of 10, + lifts power from 4 to 5 (product 8 < 10), and then
                                // stops because 10 is not below 10.
                                if (g_Controller.GET.IsKeyDown(Keys.Add) && g_EditorStats.GET.gravityPower * g_EditorStats.GET.gravityForceMuliplier < g_EditorStats.GET.gravityMax)
                                {
                                    g_EditorStats.GET.gravityPower++;
                                }
                                // The lower check compares the product with the multiplier itself.
                                // With a positive multiplier, that stops decrements once
                                // gravityPower reaches 1: with a multiplier of 2, power 1 gives 2
                                // > 2, which is false.
                                if (g_Controller.GET.IsKeyDown(Keys.Subtract) && g_EditorStats.GET.gravityPower * g_EditorStats.GET.gravityForceMuliplier > g_EditorStats.GET.gravityForceMuliplier)
                                {
                                    g_EditorStats.GET.gravityPower -= 1.0f;
                                    return;
                                }
                                break;
                            #endregion

                            #region Data for One Square selections input
                            // While accept is pressed or held, the box selection is updated and
                            // drawn on each call. On the first call with neither, it is applied
                            // once more, hidden, and the tool returns to plain selection.
                            case EditorPlaceState.BOXSELECT:
                                if (!g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT) && !g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTHELD))
                                {
                                    g_EditorStats.GET.BoxSelect();

                                    g_Constants.GET.ShowBoxSelect = false;
                                    StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;
                                }
                                else
                                {
                                    g_EditorStats.GET.BoxSelect();
                                    g_Constants.GET.ShowBoxSelect = true;
                                }
                                break;
                            #endregion

                            #region Data for Rotating Selected objects input
                            // Releasing Ctrl ends rotation mode. While Ctrl is held, accept stores
                            // the pivot point in rotateTemp, and holding accept rotates the
                            // selection.
                            case EditorPlaceState.ROTATIONSELECTION:
                                if (!g_Controller.GET.CTRLHeld)
                                {
                                    StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;
                                }
                                else
                                {
                                    if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT))
                                    {
                                        rotateTemp = g_Controller.GET.MousePositionEditor();
                                    }
                                    if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTHELD))
                                    {
                                        // The angle step is the stick's length times 0.1, made
                                        // negative when the stick points left. A stick of (-0.6,
                                        // 0.8) has length 1.0 and rotates by -0.1.
                                        float rotationAmount = Vector2.Distance(Vector2.Zero, g_Controller.GET.RightThumbStick());
                                        if (g_Controller.GET.RightThumbStick().X < 0)
                                        {
                                            rotationAmount *= -1;
                                        }
                                        g_EditorStats.GET.RotateSelection(rotationAmount * 0.1f);
                                    }
                                }
                                break;
                            #endregion

                            #region Selections
                            case EditorPlaceState.SELECTOBJECTS:
                                //* Rotation and Grab selection
                                if (g_Controller.GET.CTRLHeld)
                                {
                                    g_EditorStats.GET.cursorSlipped = true;
                                    // Ctrl plus right stick rotates the selection around the
                                    // cursor. Springs are first taken out of the selection and out
                                    // of the physics simulator. The index is stepped back after
                                    // each RemoveAt so that the item shifted into that slot is
                                    // still checked.
                                    if (g_Controller.GET.RightThumbStick() != Vector2.Zero)
                                    {
                                        g_EditorStats.GET.fakeLineList.Clear();

                                        for (int i = 0; i < g_EditorStats.GET.SelectedObjectsList.Count; i++)
                                        {
                                            if (g_EditorStats.GET.SelectedObjectsList[i].Spring != null)
                                            {
                                                g_EditorStats.GET.SelectedObjectsList[i].Selected = false;
                                                g_EditorStats.GET.SelectedObjectsList[i].RemoveFromPhysics(g_Game.GET.physicsSimulator);
                                                g_EditorStats.GET.SelectedObjectsList.RemoveAt(i);
                                                i--;
                                            }
                                        }
                                        rotateTemp = g_Controller.GET.MousePositionEditor();
                                        float rotationAmount = Vector2.Distance(Vector2.Zero, g_Controller.GET.RightThumbStick());
                                        if (g_Controller.GET.RightThumbStick().X < 0)
                                        {
                                            rotationAmount *= -1;
                                        }
                                        g_EditorStats.GET.RotateSelection(rotationAmount * 0.1f);
                                        g_EditorStats.GET.GrabSelection();
                                        // Returning here skips the normal click handling for this
                                        // call.
                                        return;
                                    }
                                }
                                else if (g_Controller.GET.IsButtonReleased(Button.LT))
                                {
                                    // When LT is released without Ctrl, grabbed springs are
                                    // resized first. Then every selected pin is checked against
                                    // the objects under its position.
                                    g_EditorStats.GET.ResizeGrabbedSprings();
                                    for (int i = 0; i < g_EditorStats.GET.SelectedObjectsList.Count; i++)
                                    {
                                        if (g_EditorStats.GET.SelectedObjectsList[i].Pin != null)
                                        {
                                            List<PhysicsObject> CollidingObjects = g_EditorStats.GET.ConvertGeomListToPhysicsList(g_Game.GET.physicsSimulator.CollideAll(g_EditorStats.GET.SelectedObjectsList[i].Position, g_Game.GET.physicsSimulator));
                                            // A pin joins the two objects found through the Tag of
                                            // its bodies. If either object is no longer under the
                                            // pin, the pin is removed from the world, the
                                            // simulator and the selection, and the index is
                                            // stepped back.
                                            if (!CollidingObjects.Contains((PhysicsObject)g_EditorStats.GET.SelectedObjectsList[i].Pin.Body1.Tag) || !CollidingObjects.Contains((PhysicsObject)g_EditorStats.GET.SelectedObjectsList[i].Pin.Body2.Tag))
                                            {
                                                g_Game.GET.WorldObjects.Remove(g_EditorStats.GET.SelectedObjectsList[i]);
                                                g_EditorStats.GET.SelectedObjectsList[i].RemoveFromPhysics(g_Game.GET.physicsSimulator);
                                                g_EditorStats.GET.SelectedObjectsList.RemoveAt(i);
                                                i--;
                                            }
                                        }
                                    }
                                }

                                //* Grab Selection
                                if (g_EditorStats.GET.cursorSlipped)
                                {
                                    // A grab started while Ctrl was held keeps following the
                                    // cursor only while accept is held. After that the flag is
                                    // cleared.
                                    if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTHELD))
                                        g_EditorStats.GET.GrabSelection();
                                    else
                                        g_EditorStats.GET.cursorSlipped = false;
                                }

                                //* Normal Selection
                                if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT) || g_EditorStats.GET.continuePilePick)
                                {
                                    // If the click selected a joint, that joint is grabbed and the
                                    // object selection is skipped.
                                    if (g_EditorStats.GET.SelectJoints())
                                    {
                                        g_EditorStats.GET.GrabSelection();
                                        g_EditorStats.GET.CheckSpringSelection();
                                    }
                                    else
                                    {
                                        g_EditorStats.GET.CheckSpringSelection();
                                        // Ctrl-clicking on an object adds to the selection through
                                        // SelectObjects(false) before the objects under the cursor
                                        // are examined.
                                        if (g_Game.GET.physicsSimulator.Collide(g_Controller.GET.MousePositionEditor(), g_Game.GET.physicsSimulator) != null && g_Controller.GET.CTRLHeld)
                                        {
                                            g_EditorStats.GET.SelectObjects(false);
                                            g_EditorStats.GET.CheckSpringSelection();
                                        }

                                        List<PhysicsObject> CollidingObjects = g_EditorStats.GET.ConvertGeomListToPhysicsList(g_Game.GET.physicsSimulator.CollideAll(g_Controller.GET.MousePositionEditor(), g_Game.GET.physicsSimulator));
                                        bool isObjectSelected = false;
                                        if (CollidingObjects != null)
                                        {
                                            // A click on empty space with nothing under the cursor
                                            // only updates the grab.
                                            if (CollidingObjects.Count == 0)
                                            {
                                                g_EditorStats.GET.GrabSelection();
                                            }
                                            else
                                            {
                                                for (int i = 0; i < CollidingObjects.Count; i++)
                                                {
                                                    if (CollidingObjects[i].Selected)
                                                    {
                                                        isObjectSelected = true;
                                                        break;
                                                    }
                                                }

                                                // Clicking on an object that is already selected
                                                // starts a drag from FirstClick. Unless pile picking
                                                // continues, break leaves the placement switch here,
                                                // so the box-select fallback and the final spring
                                                // check below are skipped.
                                                if (isObjectSelected && !g_EditorStats.GET.PilePicking)
                                                {
                                                    g_EditorStats.GET.FirstClick = g_Controller.GET.MousePositionEditor();
                                                    if (!g_EditorStats.GET.continuePilePick)
                                                    {
                                                        g_EditorStats.GET.GrabSelection();
                                                        break;
                                                    }
                                                }
                                            }
                                        }

                                        // Ctrl-clicking on empty space starts a box selection.
                                        // Without Ctrl, pile picking selects with true. Otherwise
                                        // a click that selects nothing also falls back to box
                                        // selection.
                                        if (g_Controller.GET.CTRLHeld)
                                        {
                                            if (g_Game.GET.physicsSimulator.Collide(g_Controller.GET.MousePositionEditor(), g_Game.GET.physicsSimulator) == null)
                                            {
                                                StatePhysicsPlace = EditorPlaceState.BOXSELECT;
                                            }
                                        }
                                        else if (g_EditorStats.GET.continuePilePick)
                                        {
                                            g_EditorStats.GET.SelectObjects(true);
                                        }
                                        else if (!g_EditorStats.GET.SelectObjects(false))
                                        {
                                            StatePhysicsPlace = EditorPlaceState.BOXSELECT;
                                        }
                                        g_EditorStats.GET.CheckSpringSelection();
                                    }
                                }
                                else if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTHELD) && !g_Controller.GET.CTRLHeld)
                                {
                                    g_EditorStats.GET.GrabSelection();
                                }
                                else if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPTRELEASED))
                                {
                                    // On release, joints are reattached before the grabbed springs
                                    // are resized, so the resize works on the reattached state.
                                    g_EditorStats.GET.ReAttatchJoints();
                                    g_EditorStats.GET.ResizeGrabbedSprings();
                                }
                                break;
                            #endregion

                            #region Choose Physics Object input
                            // Picking what an object emitter fires: the clicked objects and joints
                            // are selected and each one is checked. Joints, static bodies and
                            // other emitters are refused with a tooltip message.
                            case EditorPlaceState.CHOOSEEMITTERBULLET:
                                if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT))
                                {
                                    g_EditorStats.GET.SelectObjects(false);
                                    g_EditorStats.GET.SelectJoints();
                                    if (g_EditorStats.GET.SelectedObjectsList.Count != 0)
                                    {
                                        for (int i = 0; i < g_EditorStats.GET.SelectedObjectsList.Count; i++)
                                        {
                                            if (g_EditorStats.GET.SelectedObjectsList[i].IsJoint)
                                            {
                                                // The message uses the first entry of Types in lower
                                                // case with an s added. A type printing as Spring
                                                // gives "springs".
                                                TextorMessage TooltipText = new TextorMessage("Object Emitters can't shoot " + g_EditorStats.GET.SelectedObjectsList[i].Types[0].ToString().ToLower() + "s");
                                            }
                                            else if (g_EditorStats.GET.SelectedObjectsList[i].Bod.isStatic)
                                            {
                                                TextorMessage TooltipText = new TextorMessage("Object Emitters can't shoot static objects");
                                            }
                                            else if (g_EditorStats.GET.SelectedObjectsList[i].PhysicsEmitter != null)
                                            {
                                                TextorMessage TooltipText = new TextorMessage("Object Emitters can't shoot Object emitters", "Nice try.    ;)");
                                            }
                                            else
                                            {
                                                // An object that passes the checks becomes the
                                                // projectile of the last emitter. The emitter window
                                                // is reopened, the selection is cleared and the tool
                                                // returns to plain selection.
                                                EditObjectEmitterWindow.GET.SetObjectToFireOnLastEmitter(g_EditorStats.GET.SelectedObjectsList[i]);
                                                WindowManager.GET.ShowWindow(EditObjectEmitterWindow.GET);
                                                g_EditorStats.GET.ClearSelection(true);

                                                StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;
                                            }
                                        }
                                    }
                                }
                                else if (g_Controller.GET.GameControllEditMode(ControlButton.CANCEL))
                                {
                                    // Cancel reopens the emitter window without changing its
                                    // projectile and returns to plain selection.
                                    WindowManager.GET.ShowWindow(EditObjectEmitterWindow.GET);
                                    StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;
                                }
                                break;
                            #endregion

                            // Any placement tool without a case above, while editing, throws here.
                            // A new tool needs a case, even an empty one.
                            default:
                                throw new Exception(StatePhysicsPlace + " is not a valid Physics Object type.");
                        }
                    }
                    #endregion
                    break;
                #endregion

                #region Default Handler
                // An EditorState other than the six handled above throws instead of being ignored.
                default:
                    throw new Exception(g_Constants.GET.EditorState + " state unknown");
                #endregion
            }
        }
        #endregion
        #endregion
    }
}
