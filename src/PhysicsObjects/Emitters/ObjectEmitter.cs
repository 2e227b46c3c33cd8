/*
 * Spawns physics objects from a point attached to a parent body and launches them with a force
 * along an aim angle, pushing the parent back with the opposite force. Update follows the parent's
 * position and rotation, counts the spawn timer down and reads the attached ControllerObjects.
 * Fire controllers trigger shots, at once on a fresh press or on the timer while held, and Rotate
 * controllers turn the aim. With no fire controller, the emitter fires every SpawnIntererval
 * seconds. Fire adds a clone of ObjectToSpawn, or a default 32x32 object, to the game's world list
 * and then sets up the last item of that list. The Render overloads draw the turret and its base.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using StackIt.Code;
using NORTALOR;
using PhysicsObjects;
using CyviRex.Phys;
using CyviRex.Phys.Dynamics;
using CyviRex.Phys.Dynamics.Joints;
using CyviRex.Phys.Controllers;
using Library;
using Library.Helper;
using Tutorials.Source;
using Tutorials;
using GameStateManagement;
using PhysicsObjects.Components;
using CastleCrushers.Source;
using CastleCrushers;
using CastleCrushers.Cameras;

namespace PhysicsObjects.Emitters
{
    public class ObjectEmitter
    {
        #region Properties

        /// <summary>
        /// Fire multiplies this by 10000 for the launch force, while Render uses it unscaled as the
        /// aim line length.
        /// </summary>
        public float FireingForce = 100;
        /// <summary>
        /// Aim angle relative to the parent body. The world angle is always FireingDirection +
        /// ParentRotation.
        /// </summary>
        public float FireingDirection
        {
            get
            {
                return fireingDirection;
            }
            set
            {
                fireingDirection = value;
            }
        }

        /// <summary>
        /// Copied from the parent in Update and Render, so Fire uses the rotation from the most
        /// recent of those calls.
        /// </summary>
        private float ParentRotation = 0;
        private float fireingDirection = 0;

        public PhysicsObject ObjectToSpawn = null;

        public Vector2 Position = new Vector2();

        /// <summary>
        /// Seconds given to each spawned object's TimeLeftToLive.
        /// </summary>
        public float ObjectLifespan = 5;

        /// <summary>
        /// Seconds between timed shots. Fire resets the countdown to this value.
        /// </summary>
        public float SpawnIntererval = 1;
        /// <summary>
        /// Countdown in seconds. Starting at 1 means the first timed shot comes about one second
        /// after updates begin.
        /// </summary>
        private float TimeToNextSpawn = 1;

        public float AimRandom = 0;
        public float ForceRandom = 0;
        #endregion

        #region Methods

        public ObjectEmitter()
        {

        }

        public ObjectEmitter(Vector2 in_Position)
        {
            Position = in_Position;
        }

        public static void Clone(ref ObjectEmitter in_Object, out ObjectEmitter out_Object)
        {
            // ParentRotation is not copied. It is refreshed on the next Update or Render.
            out_Object = new ObjectEmitter();

            out_Object.AimRandom = in_Object.AimRandom;
            out_Object.FireingDirection = in_Object.FireingDirection;
            out_Object.FireingForce = in_Object.FireingForce;
            out_Object.ForceRandom = in_Object.ForceRandom;
            out_Object.ObjectLifespan = in_Object.ObjectLifespan;
            // Both emitters share one ObjectToSpawn instance, which stays a template because Fire
            // clones it.
            out_Object.ObjectToSpawn = in_Object.ObjectToSpawn;
            out_Object.Position = in_Object.Position;
            out_Object.SpawnIntererval = in_Object.SpawnIntererval;
            out_Object.TimeToNextSpawn = in_Object.TimeToNextSpawn;
        }

        public void Update(GameTime in_GameTime, ref CyviRex.Phys.Dynamics.Body in_ParentBody, ref List<PhysicsObjects.Components.ControllerObject> Controllers)
        {
            Position = in_ParentBody.Position;
            ParentRotation = in_ParentBody.Rotation;
            // Only the millisecond part (0–999) of the elapsed time is subtracted, so a 16 ms
            // frame takes off 0.016.
            TimeToNextSpawn -= in_GameTime.ElapsedGameTime.Milliseconds / 1000f;

            // FireAutomatically stays true when Controllers is null or empty. HasNoControllers
            // stays true unless a Fire controller is found.
            bool FireAutomatically = true;
            bool HasNoControllers = true;
            bool FiredThisUpdate = false;


            //if controllers are attached
            if (Controllers != null)
            {//and there are controllers
                if (Controllers.Count == 0)
                { //Fire automatically
                    FireAutomatically = true;
                }
                else //Looks like we have controllers....
                {//Lets find them
                    // Adds up the signed readings of all Fire controllers. The total decides below
                    // whether the timed shot is allowed.
                    float TotalFireingStrength = 0;

                    for (int i = 0; i < Controllers.Count; i++)
                    {//look for controllers that funciton with this     
                        if (Controllers[i].ControlType == ControllerObjectType.Fire)
                        {
                            HasNoControllers = false;
                            TotalFireingStrength += Controllers[i].ControllerValue;
                            // Press mode fires only on the frame the value rises from zero.
                            // Returning here skips the rest of the controllers, Rotate ones
                            // included, and the timed shot for this frame.
                            if (Controllers[i].ControlMode == ControllerObjectMode.Press && Controllers[i].ControllerValue > 0)
                            {
                                if (Controllers[i].LastControlValue == 0) //This key has just been pressed, fire!
                                {
                                    Fire(ref in_ParentBody);
                                    return;
                                }
                            }
                            else if (Controllers[i].ControlMode == ControllerObjectMode.Hold && Controllers[i].ControllerValue > 0)
                            {
                                // FiredThisUpdate stops a second Hold controller, and the timed
                                // block below, from firing again in the same frame.
                                if (TimeToNextSpawn <= 0 && !FiredThisUpdate)
                                {
                                    Fire(ref in_ParentBody);
                                    FiredThisUpdate = true;
                                }
                                continue;
                            }
                        }
                        else if (Controllers[i].ControlType == ControllerObjectType.Rotate)
                        {
                            if (Controllers[i].ControllerValue != 0)
                            {   //Change the Fireing direction by controller amount
                                // Example: a full reading of 1 over a 16 ms frame turns the aim by
                                // 1 × 16 / 200 = 0.08 radians.
                                FireingDirection += Controllers[i].ControllerValue * in_GameTime.ElapsedGameTime.Milliseconds / 200f;
                            }
                        }
                    }

                    // A positive total allows the timed shot, so a Press controller held after its
                    // first frame also fires on the timer. A zero or negative total blocks the
                    // timed shot.
                    if (TotalFireingStrength > 0)
                    {
                        FireAutomatically = true;
                    }
                    else if (TotalFireingStrength <= 0)
                    {
                        FireAutomatically = false;
                    }
                }

            }


            //Time to shoot, either automatically or without fire controllers
            if (TimeToNextSpawn <= 0 && !FiredThisUpdate)
            {
                // With only Rotate controllers, HasNoControllers stays true, so the emitter still
                // fires on the timer.
                if (FireAutomatically || HasNoControllers)
                {
                    Fire(ref in_ParentBody);
                }
            }
        }

        /// <summary>
        /// Draws the turret at the world aim angle and the base at the parent's rotation, both
        /// turned a further pi. A selected parent is tinted with the joint selection colour.
        /// </summary>
        public void Render(ref CyviRex.Phys.Dynamics.Body in_ParentBody)
        {
            ParentRotation = in_ParentBody.Rotation;

            Color a = Color.White;

            if (in_ParentBody.Selected)
                a = g_Constants.GET.SelectionColorJoints;


            g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.ObjectEmitterTurret, in_ParentBody.Position, a, FireingDirection + MathHelper.Pi + ParentRotation, 0.25f, 1f);
            g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.ObjectEmitter, in_ParentBody.Position, a, MathHelper.Pi + ParentRotation, 0.25f, 1f);


            // The aim line, FireingForce long, is drawn only when the editor state is neither
            // RUNNING nor EDITOR.
            if ((g_Constants.GET.EditorState) != EditorStateType.RUNNING && (g_Constants.GET.EditorState) != EditorStateType.EDITOR)
                g_Camera.GET.RenderLine(in_ParentBody.Position, in_ParentBody.Position + PeldezaMath.GET.GetOffset(FireingDirection + ParentRotation, FireingForce), a);
        }

        /// <summary>
        /// Editor preview at a given point. It reads the rotation from the currently selected
        /// object's body, so a selected object with a body must exist.
        /// </summary>
        public void Render(Vector2 in_Position)
        {
            ParentRotation = g_EditorStats.GET.CurrentSelectedObject.Bod.Rotation;
            g_Camera.GET.RenderSpriteScaledRotated(g_ContentLoader.GET.ObjectEmitterTurret, in_Position, FireingDirection + MathHelper.Pi + ParentRotation, 0.25f, 1f);
            g_Camera.GET.RenderSpriteScaledRotated(g_ContentLoader.GET.ObjectEmitter, in_Position, MathHelper.Pi + ParentRotation, 0.25f, 1f);

            if ((g_Constants.GET.EditorState) != EditorStateType.RUNNING && (g_Constants.GET.EditorState) != EditorStateType.EDITOR)
                g_Camera.GET.RenderLine(in_Position, in_Position + PeldezaMath.GET.GetOffset(FireingDirection + ParentRotation, FireingForce), Color.White);
        }

        /// <summary>
        /// Every step after the Add works on the last entry of WorldObjects, so nothing may be
        /// added to that list between the Add and these steps.
        /// </summary>
        private void Fire(ref CyviRex.Phys.Dynamics.Body in_ParentBody)
        {
            if (ObjectToSpawn == null)
            {
                g_Game.GET.WorldObjects.Add(new PhysicsObject(new Vector2(32, 32), Position, g_Game.GET.physicsSimulator));
            }
            else
            {
                g_Game.GET.WorldObjects.Add(ObjectToSpawn.CloneObject(ref ObjectToSpawn, g_Game.GET.physicsSimulator));
            }

            // The new object joins the simulator before its force, velocity and position are set.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            // The spawned body takes the launch force and also inherits the parent's linear
            // velocity.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod.ApplyForce(PeldezaMath.GET.GetOffset(FireingDirection + ParentRotation, FireingForce * 10000));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod.LinearVelocity = in_ParentBody.LinearVelocity;

            // Equal and opposite force on the parent, giving recoil.
            in_ParentBody.ApplyForce(-PeldezaMath.GET.GetOffset(FireingDirection + ParentRotation, FireingForce * 10000));

            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].TimeLeftToLive = ObjectLifespan;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].IsEmitted = true;

            // Places the object along the aim direction, at a distance equal to the spawned
            // brush's longest vertex length plus 32, measured from the emitter position taken in
            // Update.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod.Position = Position + PeldezaMath.GET.GetOffset(FireingDirection + ParentRotation, (g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.Vertices.GetLengthOfLongestVert() + 32));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod.Rotation = FireingDirection + ParentRotation;
            AudioManager.GET.PlaySound("GunFire");
            // Resetting the countdown here means Press and Hold shots also delay the next timed
            // shot.
            TimeToNextSpawn = SpawnIntererval;
        }

        #endregion
    }
}
