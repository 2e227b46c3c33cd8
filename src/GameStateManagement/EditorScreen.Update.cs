/*
 * Runs one editor frame for EditorScreen. It first handles any pending sample-level request and
 * the number-key shortcuts, each of which clears and reloads the temporary save before spawning a
 * sample level. While no content-loading thread exists, it updates the stats, text, windows, mouse
 * spring, camera and game-state checks. It then acts on the editor state, with physics off while
 * editing and on while running, and on the placement mode, which spawns objects while the lab is
 * under its object cap. Each stage re-checks LoadingContentThread, so a load that starts mid-frame
 * skips the remaining stages and its time is added to TimeSpentLoadingOrSaving instead.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Project_Universe_XNA.Source.Textors;
using StackIt.Code;
using Tutorials.Source;
using Library.Editor_Objects;
using CastleCrushers.Source;
using CastleCrushers.Cameras;
using Levels;
using Levels.Source;
using NORTALOR;
using System.Xml.Serialization;
using Library.Profiling;

namespace GameStateManagement
{
    public partial class EditorScreen : GameScreen
    {
        //Methods--------------------------------------------------

        /// <summary>
        /// Gets called 60 times per second in the editor.
        /// </summary>
        public override void Update(GameTime in_GameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // SampleLevel acts as a one-shot request, with -1 meaning none is pending. It is
            // handled before the profiler starts, so loading a sample level is not counted in
            // ProfilerEditorUpdate.
            if (SampleLevel != -1)
            {
                // The temp save is deleted and then reloaded so the sample level is spawned into a
                // fresh state instead of on top of the current objects. The same pair of calls
                // comes before every sample spawn in this method.
                g_SaveManager.GET.DeleteTempSave();
                g_SaveManager.GET.LoadTempSave(true);
                // Only the values 1 to 5 spawn a level. Any other value that is not -1 still
                // resets the temp save, then gets cleared below without spawning anything.
                switch (SampleLevel)
                {
                    case 1: { SpawnSampleLevel1();break;}
                    case 2: { SpawnSampleLevel2();break;}
                    case 3: { SpawnSampleLevel3();break;}
                    case 4: { SpawnSampleLevel4();break;}
                    case 5: { SpawnSampleLevel5();break;}
                }
                // Clearing the request here stops the reset and spawn from running again on every
                // later frame.
                SampleLevel = -1;
            }
            // Stopped at the very end of Update. Every path between Start and Stop falls through
            // to Stop, so each call stays paired unless an exception is thrown.
            ProfilerEditorUpdate.Start();

            //In case the music gets stopped.
            AudioManager.GET.PlayGameMusic();

            //Update the editor for this level.
            g_SaveManager.GET.CurrentLevel.SecondsSpent += (float)in_GameTime.ElapsedGameTime.Milliseconds / 1000;

            // Counts down by the same per-frame seconds as SecondsSpent. For example, a 16 ms
            // frame subtracts 0.016. Nothing here clamps it at zero, so it keeps going negative
            // while nothing resets it.
            TimeToCanChangeStateAgain -= (float)in_GameTime.ElapsedGameTime.Milliseconds / 1000;

            // Keys 6, 7, 8, 9 and 0 map to sample levels 1 to 5. The checks are independent ifs,
            // so if two keys register in the same frame, both resets and both spawns run in that
            // order and the later level wins.
            if (g_Controller.GET.IsKeyDown(Keys.D6))
            {
                g_SaveManager.GET.DeleteTempSave();
                g_SaveManager.GET.LoadTempSave(true);
                SpawnSampleLevel1();
            }
            if (g_Controller.GET.IsKeyDown(Keys.D7))
            {
                g_SaveManager.GET.DeleteTempSave();
                g_SaveManager.GET.LoadTempSave(true);
                SpawnSampleLevel2();
            }
            if (g_Controller.GET.IsKeyDown(Keys.D8))
            {
                g_SaveManager.GET.DeleteTempSave();
                g_SaveManager.GET.LoadTempSave(true);
                SpawnSampleLevel3();
            }
            if (g_Controller.GET.IsKeyDown(Keys.D9))
            {
                g_SaveManager.GET.DeleteTempSave();
                g_SaveManager.GET.LoadTempSave(true);
                SpawnSampleLevel4();
            }
            if (g_Controller.GET.IsKeyDown(Keys.D0))
            {
                g_SaveManager.GET.DeleteTempSave();
                g_SaveManager.GET.LoadTempSave(true);
                SpawnSampleLevel5();
            }

            //Update All of the editor objects that are floating around.
            if (LoadingContentThread == null)
            {
                // Everything from here on runs only while no loading thread exists. The selection
                // and copy bounding boxes are refreshed before input runs, so later placement and
                // selection logic sees this frame's sizes.
                g_EditorStats.GET.UpdateSelectedObjectsAABBSize();
                g_EditorStats.GET.UpdateCopyAABBSize();
                Textor.GET.Update(in_GameTime);
                WindowManager.GET.Update(in_GameTime);
                //Update Objects
                if (LoadingContentThread == null) {
                    // LoadingContentThread is checked again before each group of steps. If it
                    // becomes non-null during the calls above, the rest of the frame is skipped
                    // and only loading time is added.
                    MouseSpringUpdate();
                    g_Camera.GET.Update(in_GameTime);

                    //Update Objects
                    if (LoadingContentThread == null) {
                        // Runs before the zoom keys and before the EditorState switch, so the
                        // switch acts on whatever state this check leaves.
                        GameStateCheck();

                        // The zoom changes by 0.01 per frame while the key is held. Each bound is
                        // tested before the step, so the scale can end up to 0.01 past it. For
                        // example, 1.585 passes the check and becomes 1.595.
                        if (g_Controller.GET.IsKeyHeld(Keys.Add)) {
                            if (g_Camera.GET.scale < 1.587401f) g_Camera.GET.scale += .01f;
                        }
                        if (g_Controller.GET.IsKeyHeld(Keys.Subtract)) {
                            if (g_Camera.GET.scale > .4641589f) g_Camera.GET.scale -= .01f;
                        }

                        // The editor state decides whether physics runs. BUSY, MENU, SAVING and
                        // LOADING do nothing here. Any value outside the listed cases throws, so a
                        // new EditorStateType needs a case added.
                        switch (g_Constants.GET.EditorState) {
                            case EditorStateType.EDITING: {
                                EditorInput(in_GameTime);
                                // Physics is switched off every frame while editing. Joint objects
                                // still refresh their render layer, so they draw correctly even
                                // though bodies are not being simulated.
                                g_Game.GET.physicsSimulator.Enabled = false;
                                for (int n = 0; n < g_Game.GET.WorldObjects.Count; n++) {
                                    if (g_Game.GET.WorldObjects[n].IsJoint) {
                                        g_Game.GET.WorldObjects[n].UpdateRenderLayer();
                                    }
                                }
                                break;
                            }
                            case EditorStateType.RUNNING: {
                                EditorInput(in_GameTime);
                                // Physics is re-enabled every frame while running. World objects
                                // are updated further down, only in this state.
                                g_Game.GET.physicsSimulator.Enabled = true;
                                if (g_Constants.GET.WorldType == WorldTypes.GrassyPlains)
                                {
                                    // On GrassyPlains, entry 2 of WorldParticleEffects is
                                    // triggered at (0, -1500) on every running frame, not once.
                                    g_ParticleEmitters.GET.WorldParticleEffects[2].Trigger(new Vector2(0, -1500));
                                }
                                break;
                            }
                            case EditorStateType.BUSY:
                                break;
                            case EditorStateType.MENU:
                                break;
                            case EditorStateType.SAVING:
                                break;
                            case EditorStateType.LOADING:
                                break;
                            default: throw new Exception(g_Constants.GET.EditorState + " state unknown");
                        }
                        if (LoadingContentThread == null) {
                            // The placement mode decides what a click creates. Most spawn cases
                            // share a pattern: act only when no window is open, and if the lab is
                            // at its object cap, drop back to SELECTOBJECTS instead of spawning.
                            switch (StatePhysicsPlace) {
                                case EditorPlaceState.BOX: {
                                    if (WindowManager.GET.CurrentOpenWindowCount == 0) {
                                        if (g_EditorStats.GET.IsLabAtObjectCap()) {
                                            // Switching the mode here leaves the spawn uncalled
                                            // for this frame. From the next frame on, the
                                            // SELECTOBJECTS case runs PilePickUpdate instead.
                                            StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;
                                        } else {
                                            SpawnBox();
                                        }
                                    }

                                    break;
                                }
                                case EditorPlaceState.OBJECTEMITTER: {
                                    if (WindowManager.GET.CurrentOpenWindowCount == 0) {
                                        if (g_EditorStats.GET.IsLabAtObjectCap()) {
                                            StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;
                                        } else {
                                            SpawnCameraBox();
                                        }
                                    }
                                    break;
                                }
                                case EditorPlaceState.RAGDOLL: {
                                    if (WindowManager.GET.CurrentOpenWindowCount == 0) {
                                        if (g_EditorStats.GET.IsLabAtObjectCap()) {
                                            StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;
                                        } else {
                                            SpawnRagDoll();
                                        }
                                    }
                                    break;
                                }
                                case EditorPlaceState.CUSTOM: {
                                    if (WindowManager.GET.CurrentOpenWindowCount == 0) {

                                        if (g_EditorStats.GET.IsLabAtObjectCap()) {
                                            StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;
                                        } else {
                                            SpawnCustomObject();
                                        }
                                    }

                                    break;
                                }
                                case EditorPlaceState.CIRCLE: {
                                    if (WindowManager.GET.CurrentOpenWindowCount == 0) {

                                        if (g_EditorStats.GET.IsLabAtObjectCap()) {
                                            StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;
                                        } else {
                                            SpawnCircle();
                                        }
                                    }

                                    break;
                                }
                                case EditorPlaceState.ELIPSE: {
                                    if (WindowManager.GET.CurrentOpenWindowCount == 0) {

                                        if (g_EditorStats.GET.IsLabAtObjectCap()) {
                                            StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;
                                        } else {
                                            SpawnElipse();
                                        }
                                    }

                                    break;
                                }
                                case EditorPlaceState.GEAR: {
                                    if (WindowManager.GET.CurrentOpenWindowCount == 0) {
                                        if (g_EditorStats.GET.IsLabAtObjectCap()) {
                                            StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;
                                        } else {
                                            SpawnGear();
                                        }
                                    }

                                    break;
                                }
                                case EditorPlaceState.PINFIXED: {
                                    if (WindowManager.GET.CurrentOpenWindowCount == 0) {
                                        if (g_EditorStats.GET.IsLabAtObjectCap()) {
                                            StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;
                                        } else {
                                            SpawnFixedPin();
                                        }
                                    }

                                    break;
                                }
                                case EditorPlaceState.SPRING: {
                                    if (WindowManager.GET.CurrentOpenWindowCount == 0) {
                                        if (g_EditorStats.GET.IsLabAtObjectCap()) {
                                            StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;
                                        } else {
                                            SpawnSpring();
                                        }
                                    }

                                    break;
                                }
                                case EditorPlaceState.SPINMOTOR: {
                                    if (WindowManager.GET.CurrentOpenWindowCount == 0) {
                                        if (g_EditorStats.GET.IsLabAtObjectCap()) {
                                            StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;
                                        } else {
                                            SpawnMotor();
                                        }
                                    }

                                    break;
                                }
                                // Placement takes two steps, tracked by PilePicking and
                                // pinAssignementPositionChecked. First, ACCEPT runs a pick and
                                // sets PilePicking. On the next frame the mouse position is tested
                                // once with PinAssignableHere.
                                case EditorPlaceState.UNFIXEDMOTOR: {
                                    if (WindowManager.GET.CurrentOpenWindowCount == 0) {
                                        if (g_EditorStats.GET.IsLabAtObjectCap()) {
                                            StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;
                                        } else {
                                            if (g_EditorStats.GET.PilePicking == false) {
                                                if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT)) {
                                                    g_EditorStats.GET.PinPilePick();
                                                    g_EditorStats.GET.PilePicking = true;
                                                }
                                            } else {
                                                // If the position is assignable, the motor spawns at
                                                // once and both flags are reset. If it is not, the
                                                // checked flag stays true and the else branch below
                                                // takes over.
                                                if (pinAssignementPositionChecked == false) {
                                                    pinAssignementPositionChecked = true;
                                                    if (g_EditorStats.GET.PinAssignableHere(g_Controller.GET.MousePositionEditor(), true) == true) {
                                                        g_EditorStats.GET.mousPosPilePick = g_Controller.GET.MousePositionEditor();
                                                        SpawnUnfixedMotor();
                                                        g_EditorStats.GET.PilePicking = false;
                                                        pinAssignementPositionChecked = false;
                                                    }
                                                } else {
                                                    // Once the position has been rejected, moving the
                                                    // mouse more than 6 units from mousPosPilePick
                                                    // forces a fresh pick and spawns anyway. That stored
                                                    // position is only updated on an assignable check,
                                                    // so the distance is measured from the last accepted
                                                    // point.
                                                    if (Vector2.Distance(g_EditorStats.GET.mousPosPilePick, g_Controller.GET.MousePositionEditor()) > 6) {
                                                        g_EditorStats.GET.PinPilePick();
                                                        SpawnUnfixedMotor();
                                                        g_EditorStats.GET.PilePicking = false;
                                                        pinAssignementPositionChecked = false;
                                                    } else {
                                                        // While the mouse stays within 6 units, each ACCEPT
                                                        // only re-runs the pick and does not spawn or reset
                                                        // the flags.
                                                        if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT)) {
                                                            g_EditorStats.GET.PinPilePick();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    break;
                                }
                                // Pins use the same two-step pick as UNFIXEDMOTOR, with the same
                                // shared flags and the same 6-unit threshold, but call SpawnPin.
                                // Changing one case without the other makes the two placements
                                // behave differently.
                                case EditorPlaceState.PIN: {
                                    if (WindowManager.GET.CurrentOpenWindowCount == 0) {
                                        if (g_EditorStats.GET.IsLabAtObjectCap()) {
                                            StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;
                                        } else {
                                            if (g_EditorStats.GET.PilePicking == false) {
                                                if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT)) {
                                                    g_EditorStats.GET.PinPilePick();
                                                    g_EditorStats.GET.PilePicking = true;
                                                }
                                            } else {
                                                if (pinAssignementPositionChecked == false) {
                                                    pinAssignementPositionChecked = true;
                                                    if (g_EditorStats.GET.PinAssignableHere(g_Controller.GET.MousePositionEditor(), true) == true) {
                                                        g_EditorStats.GET.mousPosPilePick = g_Controller.GET.MousePositionEditor();
                                                        SpawnPin();
                                                        g_EditorStats.GET.PilePicking = false;
                                                        pinAssignementPositionChecked = false;
                                                    }
                                                } else {
                                                    if (Vector2.Distance(g_EditorStats.GET.mousPosPilePick, g_Controller.GET.MousePositionEditor()) > 6) {
                                                        g_EditorStats.GET.PinPilePick();
                                                        SpawnPin();
                                                        g_EditorStats.GET.PilePicking = false;
                                                        pinAssignementPositionChecked = false;
                                                    } else {
                                                        if (g_Controller.GET.GameControllEditMode(ControlButton.ACCEPT)) {
                                                            g_EditorStats.GET.PinPilePick();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    break;
                                }
                                // GRAVITY, ROCKET and MOTORFIXED skip the open-window check used
                                // by the other spawn cases, so their spawn methods are called even
                                // while a window is open.
                                case EditorPlaceState.GRAVITY: {
                                    if (g_EditorStats.GET.IsLabAtObjectCap()) {
                                        StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;
                                    } else {
                                        SpawnGravity();
                                    }
                                    break;
                                }
                                case EditorPlaceState.ROCKET: {
                                    if (g_EditorStats.GET.IsLabAtObjectCap()) {
                                        StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;
                                    } else {
                                        SpawnRocket();
                                    }
                                    break;
                                }
                                case EditorPlaceState.MOTORFIXED: {
                                    if (g_EditorStats.GET.IsLabAtObjectCap()) {
                                        StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;
                                    } else {
                                        SpawnFixedMotor();
                                    }

                                    break;
                                }
                                // Selection mode does no cap check. The object cap only pushes
                                // other modes into this one.
                                case EditorPlaceState.SELECTOBJECTS: {
                                    g_EditorStats.GET.PilePickUpdate();
                                    break;

                                }
                                // Nothing is spawned here. The case only leaves copy-paste mode
                                // for SELECTOBJECTS once the cap is reached.
                                case EditorPlaceState.COPYPASTE: {

                                    if (g_EditorStats.GET.IsLabAtObjectCap()) {
                                        StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;
                                    }

                                    break;
                                }
                                // BOXSELECT, ROTATIONSELECTION and CHOOSEEMITTERBULLET do nothing
                                // in this switch. Any other unlisted EditorPlaceState value
                                // throws.
                                case EditorPlaceState.BOXSELECT:
                                    break;
                                case EditorPlaceState.ROTATIONSELECTION:
                                    break;
                                case EditorPlaceState.CHOOSEEMITTERBULLET:
                                    break;
                                default: throw new Exception(StatePhysicsPlace + " is not a valid Physics Object type.");

                            }

                            if (LoadingContentThread == null) {
                                // World objects are stepped with the physics simulator only in
                                // RUNNING. In EDITING, only the joint render-layer refresh above
                                // touches them.
                                if (g_Constants.GET.EditorState == EditorStateType.RUNNING) {
                                    for (int n = 0; n < g_Game.GET.WorldObjects.Count; n++) {
                                        if (g_Game.GET.WorldObjects != null) g_Game.GET.WorldObjects[n].Update(in_GameTime, g_Game.GET.physicsSimulator);
                                    }
                                }
                                if (LoadingContentThread == null) {
                                    // The game mode is set to EDITOR2DMODE every frame, just
                                    // before the game update, so that update always runs in editor
                                    // mode whatever set it earlier.
                                    g_Game.GET.CurrentGameMode = GameMode.EDITOR2DMODE;
                                    if (LoadingContentThread == null) {
                                        g_Game.GET.Update(in_GameTime);
                                    }
                                }
                            }
                        }
                    }
                }

                // Reached when a loading thread was started during this frame. That frame's time
                // is counted as loading time, the same as the else branch below.
                if (LoadingContentThread != null) {
                    TimeSpentLoadingOrSaving += (float)in_GameTime.ElapsedGameTime.Milliseconds / 1000;
                }
            }
            else
            {
                // While a loading thread exists, the whole editor update is skipped and only the
                // elapsed seconds are accumulated.
                TimeSpentLoadingOrSaving += (float)in_GameTime.ElapsedGameTime.Milliseconds / 1000;
            }
            // The base screen always gets false for coveredByOtherScreen, whatever value was
            // passed in. otherScreenHasFocus is forwarded unchanged.
            base.Update(in_GameTime, otherScreenHasFocus, false);
            ProfilerEditorUpdate.Stop();
        }
    }
}
