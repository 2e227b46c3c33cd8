/*
 * Spawns the editor's test levels by building physics objects directly into
 * g_Game.GET.WorldObjects. Each piece follows the same sequence: it is appended to the list,
 * reached again as the last element (Count - 1), registered with the physics simulator through
 * AddToPhysics, styled, and then recorded as a one-object UndoActionPlacement at its index. The
 * Count - 1 pattern means no other object may be appended between an Add and the setters that
 * follow it. Springs, spin motors and pins are joints that take bodies already in the list, so
 * they must be created after the pieces they connect.
 */
#region Using Statements
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input.Touch;

using CyviRex.Phys.Collisions;
using CyviRex.Phys.Dynamics.Joints;
using CyviRex.Phys;
using CyviRex.Phys.Dynamics;
using CyviRex.Phys.Factories;

using Tutorials.Source;
using PhysicsObjects;
using Microsoft.Xna.Framework.Input;

using RalriDor.SimpleSamplesXNA.RenderingSystem;
using StackIt.Code;
using PhysicsObjects.Components;
using CastleCrushers.Source;
using Library.Helper;
#endregion

namespace GameStateManagement
{
    /// <summary>
    /// The editor screen used in defining a map for cast crushers. 
    /// </summary>
    public partial class EditorScreen : GameScreen
    {
        #region SampleLevel Spawns for Testing

        /// <summary>
        /// Builds the car at (0, 210), then a static checkerboard ramp and a block wall further
        /// along the x axis. The car's return value is not used here.
        /// </summary>
        public void SpawnSampleLevel3()
        {
            Vector2 CarPos = new Vector2(0f, 210f);
            BuildCar(CarPos);
            // Ramp outline: a bottom edge from (0, 0) to (1000, 0) and a top edge that climbs from
            // (200, -25) to (1000, -400), so the far end is the tall one. Each vertex is then
            // shifted by CarPos, e.g. (1000, -400) becomes (1000, -190).
            Vertices vertices2 = new Vertices();
            vertices2.Add(new Vector2(0f, 0f));
            vertices2.Add(new Vector2(1000f, 0f));
            vertices2.Add(new Vector2(1000f, -400f));
            vertices2.Add(new Vector2(800f, -275f));
            vertices2.Add(new Vector2(600f, -175f));
            vertices2.Add(new Vector2(400f, -75f));
            vertices2.Add(new Vector2(200f, -25f));
            for (int i = 0; i < vertices2.Count; i++)
            {
                vertices2[i] = vertices2[i] + (CarPos + new Vector2(0f, 0f));
            }
            g_Game.GET.WorldObjects.Add(new PhysicsObject(vertices2, Vector2.Zero, g_Game.GET.physicsSimulator));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            // Carries both Cat3 and Cat4, the categories BuildCar gives the chassis and the
            // wheels, so the ramp shares a category with every car part.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.Cat3 | CollisionCategory.Cat4;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.MyTexture = TextureType.CheckerBoard;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod.IsStatic = true;
            // Set after the vertices were shifted, so this assignment decides where the ramp
            // finally sits in the world.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod.Position = new Vector2(2600f, 163f);
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddCameraObject();
            // Four by six 64-unit blocks. The y value 190 - 65 evaluates to 125.
            CreateBlockWall(4, 6, 64, 64, new Vector2(4000f, 190 - 65));
        }

        public void SpawnSampleLevel4()
        {
            SpawnRagDoll(new Vector2(-300, 0));
            SpawnRagDoll(new Vector2(0, 0));
            SpawnRagDoll(new Vector2(300, 0));
        }

        /// <summary>
        /// Builds a driveable car out of seven objects plus two drive motors, all around CarPos: a
        /// red chassis polygon, two dark wheels, six springs from the wheels to the chassis, one
        /// spring between the wheels, and a spin motor on each wheel. Precondition: the springs and
        /// motors reach the chassis and wheels by fixed indices 0, 1 and 2, so they only connect
        /// this car's parts when WorldObjects is empty before the call. Every object gets its own
        /// undo entry. The method returns CarPos unchanged.
        /// </summary>
        private static Vector2 BuildCar(Vector2 CarPos)
        {
            // Chassis outline. It is roughly 520 units long from x = -95 to 450, with the top at y
            // = -100 to -120 and the nose tapering through (450, -60).
            Vertices vertices = new Vertices();
            vertices.Add(new Vector2(-70f, 0f));
            vertices.Add(new Vector2(420f, -20f));
            vertices.Add(new Vector2(450f, -60f));
            vertices.Add(new Vector2(400f, -100f));
            vertices.Add(new Vector2(-95f, -120f));
            for (int i = 0; i < vertices.Count; i++)
            {
                vertices[i] = vertices[i] + (CarPos + new Vector2(0f, 0f));
            }
            g_Game.GET.WorldObjects.Add(new PhysicsObject(vertices, Vector2.Zero, g_Game.GET.physicsSimulator));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            // Only the second assignment survives, so the chassis ends up in Cat3 alone. The
            // wheels below are in Cat4.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.None;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.Cat3;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.MyTexture = TextureType.White;
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush._color = Color.Red;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.UpdateColor();
            // The chassis gets mass 100 and each wheel gets 300, so most of the car's weight sits
            // in the wheels.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod.mass = 100f;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddCameraObject();
            // Rear wheel, 20 units right of CarPos, with 90 as its first argument. The front wheel
            // below uses 50 and sits 320 units right.
            g_Game.GET.WorldObjects.Add(new PhysicsObject(90f, CarPos + new Vector2(20f, 0f), 50, g_Game.GET.physicsSimulator));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.None;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.Cat4;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.MyTexture = TextureType.MetalRock;
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush._color = new Color((byte)30, (byte)30, (byte)30, (byte)255);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.UpdateColor();
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod.mass = 300f;
            // Friction 1 on the wheel's first geometry gives the wheels grip on the ground.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Geo[0].FrictionCoefficient = 1f;
            g_Game.GET.WorldObjects.Add(new PhysicsObject(50f, CarPos + new Vector2(320f, 0f), 50, g_Game.GET.physicsSimulator));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.None;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.Cat4;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.MyTexture = TextureType.MetalRock;
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush._color = new Color((byte)30, (byte)30, (byte)30, (byte)255);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.UpdateColor();
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod.mass = 300f;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Geo[0].FrictionCoefficient = 1f;
            // Shared by all seven springs below: 10000 is passed as the spring's totalMass
            // argument and 300 as its dampening.
            float totalMass = 10000f;
            float springDampening = 300f;
            // Three springs join wheel 1 to the chassis, with second-point offsets at (-80, -20),
            // (-150, -50) and (-220, -20). Wheel 2 gets a mirrored set at (210, -20), (145, -40)
            // and (80, -20).
            g_Game.GET.WorldObjects.Add(new PhysicsObject(PhysicsTypes.SPRING, new Vector2(0f, 0f), new Vector2(-80, -20), g_Game.GET.WorldObjects[1].Bod, g_Game.GET.WorldObjects[0].Bod, totalMass, springDampening));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));
            g_Game.GET.WorldObjects.Add(new PhysicsObject(PhysicsTypes.SPRING, new Vector2(0f, 0f), new Vector2(-150, -50), g_Game.GET.WorldObjects[1].Bod, g_Game.GET.WorldObjects[0].Bod, totalMass, springDampening));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));
            g_Game.GET.WorldObjects.Add(new PhysicsObject(PhysicsTypes.SPRING, new Vector2(0f, 0f), new Vector2(-220, -20), g_Game.GET.WorldObjects[1].Bod, g_Game.GET.WorldObjects[0].Bod, totalMass, springDampening));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));
            g_Game.GET.WorldObjects.Add(new PhysicsObject(PhysicsTypes.SPRING, new Vector2(0f, 0f), new Vector2(210, -20), g_Game.GET.WorldObjects[2].Bod, g_Game.GET.WorldObjects[0].Bod, totalMass, springDampening));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));
            g_Game.GET.WorldObjects.Add(new PhysicsObject(PhysicsTypes.SPRING, new Vector2(0f, 0f), new Vector2(145, -40), g_Game.GET.WorldObjects[2].Bod, g_Game.GET.WorldObjects[0].Bod, totalMass, springDampening));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));
            g_Game.GET.WorldObjects.Add(new PhysicsObject(PhysicsTypes.SPRING, new Vector2(0f, 0f), new Vector2(80, -20), g_Game.GET.WorldObjects[2].Bod, g_Game.GET.WorldObjects[0].Bod, totalMass, springDampening));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));
            // Joins the two wheels to each other rather than to the chassis, with zero offsets on
            // both ends.
            g_Game.GET.WorldObjects.Add(new PhysicsObject(PhysicsTypes.SPRING, new Vector2(0f, 0f), new Vector2(0, 0), g_Game.GET.WorldObjects[2].Bod, g_Game.GET.WorldObjects[1].Bod, totalMass, springDampening));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));
            // Drive motor for wheel 1. A null second body leaves the motor acting on the wheel
            // alone.
            g_Game.GET.WorldObjects.Add(new PhysicsObject(PhysicsTypes.SPINMOTOR, CarPos + new Vector2(20f, 0f), g_Game.GET.WorldObjects[1].Bod, null));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));
            // Doubles whatever torque and speed the constructor chose, rather than setting
            // absolute values.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].UnfixedMotor.MaxMotorTorque *= 2;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].UnfixedMotor.TargetMotorSpeed *= 2;
            // Holding the left trigger drives the motor backward and holding the right trigger
            // drives it forward. Both motors get the same mapping, so the wheels turn together.
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddControllerObject(SmoothButton.Left_Trigger, ControllerObjectDirection.Backward, ControllerObjectMode.Hold, ControllerObjectType.Motor);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddControllerObject(SmoothButton.Right_Trigger, ControllerObjectDirection.Forward, ControllerObjectMode.Hold, ControllerObjectType.Motor);
            // Same motor setup as wheel 1, applied to wheel 2 (index 2).
            g_Game.GET.WorldObjects.Add(new PhysicsObject(PhysicsTypes.SPINMOTOR, CarPos + new Vector2(20f, 0f), g_Game.GET.WorldObjects[2].Bod, null));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].UnfixedMotor.MaxMotorTorque *= 2;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].UnfixedMotor.TargetMotorSpeed *= 2;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddControllerObject(SmoothButton.Left_Trigger, ControllerObjectDirection.Backward, ControllerObjectMode.Hold, ControllerObjectType.Motor);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddControllerObject(SmoothButton.Right_Trigger, ControllerObjectDirection.Forward, ControllerObjectMode.Hold, ControllerObjectType.Motor);
            return CarPos;
        }

        /// <summary>
        /// Builds a block wall plus a pinned contraption of worn-metal bars, a notched steel frame
        /// and a rotated steel box. It then scatters ten small, randomly styled boxes with their
        /// own gravity. VO shifts the whole contraption by (-300, -75), so every hard-coded point
        /// below is given in the contraption's local layout. For example, (260, 350) ends up at
        /// (-40, 275).
        /// </summary>
        public void SpawnSampleLevel5()
        {
            CreateBlockWall(3, 8, 60, 80, new Vector2(1000f, 80f));
            Vector2 VO = new Vector2(-300, -75);
            // Each MakeFullBox call appends one object, which the next lines adjust through Count
            // - 1. The pieces get different collision categories (Cat1, Cat5, None, Cat3, Cat4)
            // and masses from 100 to 1500.
            MakeFullBox(500f, 30f, 0f, new Vector2(260f, 350f) + VO, TextureType.WornMetal);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.Cat1;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod.mass = 1000;
            MakeFullBox(340f, 30f, -30f, new Vector2(165f, 263f) + VO, TextureType.WornMetal);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.Cat5;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod.mass = 1500;
            MakeFullBox(160f, 30f, 60f, new Vector2(335f, 285f) + VO, TextureType.WornMetal);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.None;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod.mass = 100;
            MakeFullBox(280f, 30f, 90f, new Vector2(300f, 210f) + VO, TextureType.WornMetal);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.Cat3;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod.mass = 1000;
            // Ten-point outline of the notched steel frame in local coordinates. It is passed as a
            // Vertices built from the array.
            List<Vector2> L1 = new List<Vector2>();
            L1.Add(new Vector2(453f, 35f));
            L1.Add(new Vector2(443f, 16f));
            L1.Add(new Vector2(180f, 167f));
            L1.Add(new Vector2(162f, 139f));
            L1.Add(new Vector2(150f, 146f));
            L1.Add(new Vector2(165f, 175f));
            L1.Add(new Vector2(84f, 222f));
            L1.Add(new Vector2(64f, 159f));
            L1.Add(new Vector2(45f, 163f));
            L1.Add(new Vector2(71f, 251f));
            g_Game.GET.WorldObjects.Add(new PhysicsObject(new Vertices(L1.ToArray()), new Vector2(265f, 80f), g_Game.GET.physicsSimulator));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.MyTexture = TextureType.SteelNotched;
            // Overrides the position given to the constructor, (265, 80). With VO the frame lands
            // at (-90, 45).
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod.Position = new Vector2(210f, 120f) + VO;
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.Cat5;
            MakeFullBox(60f, 30f, -120f, new Vector2(420f, 30f) + VO, TextureType.WornMetal);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.Cat4;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod.mass = 400;
            // A 100 by 100 steel box, turned by 60 degrees after creation. MathHelper.ToRadians
            // converts that to about 1.047 radians.
            g_Game.GET.WorldObjects.Add(new PhysicsObject(new Vector2(100f, 100f), new Vector2(450f, 85f) + VO, g_Game.GET.physicsSimulator));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Brush.MyTexture = TextureType.SteelNotched;
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod.Rotation = MathHelper.ToRadians(60f);
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod.mass = 1000;
            g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));
            g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CollisionLayer = CollisionCategory.Cat5;
            //Pins: --------------------------------------
            MakeNewPinInWorld(new Vector2(303f, 345f) + VO);
            // Each pin only attaches if exactly two of the objects placed above overlap at that
            // point, which is why the pins come after all the parts. For example, (30, 350) + VO
            // probes (-270, 275).
            MakeNewPinInWorld(new Vector2(30f, 350f) + VO);
            MakeNewPinInWorld(new Vector2(375f, 350f) + VO);
            MakeNewPinInWorld(new Vector2(303f, 220f) + VO);
            MakeNewPinInWorld(new Vector2(303f, 175f) + VO);
            MakeNewPinInWorld(new Vector2(303f, 80f) + VO);
            MakeNewPinInWorld(new Vector2(414f, 18f) + VO);
            MakeNewPinInWorld(new Vector2(435f, 50f) + VO);
            // Ten 20 by 20 boxes near (95, 145) + VO = (-205, 70). Each is jittered by a random
            // vector with components in [-20, 20] and gets a random float from 0 to 1000 as
            // MakeFullBox's third argument.
            for (int i = 0; i < 10; i++)
            {
                MakeFullBox(20f, 20f, PeldezaMath.GET.GetRandomFloat(0f, 1000f), new Vector2(95f, 145f) + VO + PeldezaMath.GET.GetRandomVector(-20f, 20f), TextureType.WornMetal);
                g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].Bod.mass = 20f;
                // Gives each small box its own gravity setting, with false and (15, -15) passed to
                // CustimiseGravity, instead of leaving it unchanged.
                g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].CustimiseGravity(false, new Vector2(15, -15));
                // Picks one of four particle styles per box: yellow sparks, red fire, orange smoke
                // or dark grey smoke. Any value outside 0 to 3 falls through to red sparks.
                switch (PeldezaMath.GET.GameRandom.Next(0, 4))
                {
                    case 0:
                        g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddParticleEmitter(ParticleType.SparksPoly, Color.Yellow, 1, 1);
                        break;
                    case 1:
                        g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddParticleEmitter(ParticleType.FirePoly, Color.Red, 1, 1);
                        break;
                    case 2:
                        g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddParticleEmitter(ParticleType.SmokePoly, Color.Orange, 1, 1);
                        break;
                    case 3:
                        g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddParticleEmitter(ParticleType.SmokePoly, Color.DarkGray, 1, 1);
                        break;
                    default:
                        g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddParticleEmitter(ParticleType.SparksPoly, Color.Red, 1, 1);
                        break;
                }
            }
        }
        
        /// <summary>
        /// Creates a pin joint at Position between the objects found there. The simulator is
        /// queried at that point, and the geometries it returns are turned into their owning
        /// physics objects.
        /// </summary>
        private void MakeNewPinInWorld(Vector2 Position)
        {
            List<PhysicsObject> L1 = ConvertGeomListToPhysicsList(g_Game.GET.physicsSimulator.CollideAllPlusAddList(Position, g_Game.GET.physicsSimulator));
            // A pin needs exactly two bodies. With zero, one, or three or more hits, nothing is
            // added and no undo entry is recorded, and the caller is not told.
            if (L1.Count == 2)
            {
                // Pins the first object found to the second. Which body is which follows the order
                // of the returned list.
                g_Game.GET.WorldObjects.Add(new PhysicsObject(PhysicsTypes.PIN, Position, L1[0].Bod, L1[1].Bod));
                g_Game.GET.WorldObjects[g_Game.GET.WorldObjects.Count - 1].AddToPhysics(g_Game.GET.physicsSimulator);
                g_EditorStats.GET.UndoActions.Add(new UndoActionPlacement(UndoAction.Addition, g_Game.GET.WorldObjects.Count - 1, 1));
            }
        }
        #endregion
    }
}
