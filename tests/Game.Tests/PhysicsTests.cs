/*
 * Exercises the physics engine directly, without the game running: bodies, geoms, collision
 * filtering, joints, springs, the inactivity controller, and the XML form these objects take when
 * saved. World builds a simulator with shared solver settings and gravity along positive y. Box
 * adds a rectangle body with its SAT geom to a world, and Run steps it in ticks of 0.01 seconds.
 * Each test builds its own world, so tests share no engine state. Most checks use ranges, since
 * stepped contact solving settles near a resting place rather than exactly on it.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using CyviRex.Phys;
using CyviRex.Phys.Collisions;
using CyviRex.Phys.Controllers;
using CyviRex.Phys.Dynamics;
using CyviRex.Phys.Dynamics.Joints;
using CyviRex.Phys.Dynamics.Springs;
using CyviRex.Phys.Factories;
using Microsoft.Xna.Framework;
using Xunit;

namespace Game.Tests
{
    public class PhysicsTests
    {
        static PhysicsSimulator World(float gravity)
        {
            // Positive gravity pulls toward larger y, so a body that falls has a growing Y; every
            // test gets ten iterations, bias 0.4 and allowed penetration 0.02.
            return new PhysicsSimulator(new Vector2(0, gravity)) { Iterations = 10, BiasFactor = 0.4f, AllowedPenetration = 0.02f, MaxContactsToResolve = 4 };
        }

        static Geom Box(PhysicsSimulator world, Vector2 position, float width, float height, bool isStatic)
        {
            // The mass is the area times 0.01, so a 40 by 40 box gets 16 and the 400 by 20 ground
            // gets 80.
            Body body = BodyFactory.Instance.CreateRectangleBody(width, height, width * height * 0.01f);
            body.Position = position;
            body.IsStatic = isStatic;
            Geom geom = GeomFactory.Instance.CreateSATRectangleGeom(body, width, height, world);
            world.Add(body);
            world.Add(geom);
            return geom;
        }

        static void Run(PhysicsSimulator world, float seconds)
        {
            // t adds 0.01f with rounding, so the number of ticks for a given duration can differ
            // by one from seconds divided by 0.01.
            for (float t = 0; t < seconds; t += 0.01f)
                world.Update(0.01f);
        }

        [Fact]
        public void ABoxFallsAndComesToRestOnTheGround()
        {
            PhysicsSimulator world = World(250);
            Box(world, new Vector2(0, 100), 400, 20, true);
            Geom box = Box(world, new Vector2(0, 0), 40, 40, false);

            Run(world, 0.3f);
            // Falling from rest under 250 for 0.3 seconds covers at most about 11.25 units, so Y
            // above 5 shows it fell.
            Assert.True(box.Body.Position.Y > 5, "it falls");
            Run(world, 3f);
            // Resting on the ground's top (y = 90) with its half height of 20.
            Assert.InRange(box.Body.Position.Y, 68.5f, 70.5f);
            // A speed near zero shows it has settled rather than still bouncing.
            Assert.InRange(box.Body.LinearVelocity.Length(), 0f, 2f);
        }

        [Fact]
        public void WhatTheEditorPlacesCanBePickedAtOnceWhilePhysicsIsPaused()
        {
            PhysicsSimulator world = World(250);
            // With the world disabled, Update leaves bodies where they were placed, but point
            // lookups and id lookups still find them.
            world.Enabled = false;
            Geom box = Box(world, new Vector2(100, 100), 40, 40, false);

            // The 40 by 40 box centred on (100, 100) spans 80 to 120 on both axes, so (110, 90)
            // hits it and (150, 100) misses.
            Assert.Same(box, world.Collide(new Vector2(110, 90), world));
            Assert.Same(box.Body, world.FindBodyFromID(box.Body.id, false));
            Assert.Empty(world.CollideAll(new Vector2(150, 100), world));

            world.Update(0.01f);
            Assert.Equal(new Vector2(100, 100), box.Body.Position);

            world.Remove(box);
            // After removal the same point hits nothing.
            Assert.Null(world.Collide(new Vector2(110, 90), world));
        }

        [Fact]
        public void TwoPolygonsCollideAndSeparateWithoutGainingEnergy()
        {
            // Zero gravity, zero drag and restitution 1 leave the collision as the only change to
            // the boxes' motion.
            PhysicsSimulator world = World(0);
            Geom left = Box(world, new Vector2(-100, 0), 40, 40, false);
            Geom right = Box(world, new Vector2(100, 0), 40, 40, false);
            left.RestitutionCoefficient = right.RestitutionCoefficient = 1;
            left.Body.LinearDragCoefficient = right.Body.LinearDragCoefficient = 0;
            left.Body.LinearVelocity = new Vector2(200, 0);
            right.Body.LinearVelocity = new Vector2(-200, 0);
            // Each box of mass 16 starts with 0.5 × 16 × 200² = 320000, so 640000 in all; the
            // final check allows up to 5% more for solver error.
            float before = Energy(left.Body) + Energy(right.Body);

            Run(world, 1f);

            Assert.True(left.Body.LinearVelocity.X < 0 && right.Body.LinearVelocity.X > 0, "they bounce apart");
            // Centres more than 40 apart mean the two 40-wide boxes no longer overlap.
            Assert.True(right.Body.Position.X - left.Body.Position.X > 40, "they no longer overlap");
            Assert.True(Energy(left.Body) + Energy(right.Body) <= before * 1.05f);
        }

        static float Energy(Body body)
        {
            // Translational plus rotational kinetic energy: ½mv² + ½Iω².
            return 0.5f * body.Mass * body.LinearVelocity.LengthSquared() + 0.5f * body.MomentOfInertia * body.AngularVelocity * body.AngularVelocity;
        }

        [Fact]
        public void CategoriesAndSensorsFilterTheResponseButTheCallbackStillRuns()
        {
            PhysicsSimulator world = World(250);
            Geom ground = Box(world, new Vector2(0, 100), 400, 20, true);
            Geom otherLayer = Box(world, new Vector2(-100, 50), 20, 20, false);
            Geom sensor = Box(world, new Vector2(0, 50), 20, 20, false);
            Geom refused = Box(world, new Vector2(100, 50), 20, 20, false);
            // Ground and otherLayer share no category bit, so they get no contact response with
            // each other.
            ground.CollisionCategories = ground.CollidesWith = CollisionCategory.Cat1;
            otherLayer.CollisionCategories = otherLayer.CollidesWith = CollisionCategory.Cat2;
            sensor.IsSensor = true;
            int sensorCalls = 0, refusedCalls = 0;
            // A sensor still has its callback run, but no response is made, so it falls through.
            sensor.OnCollision += delegate(Geom self, Geom other, ContactList contacts) { sensorCalls++; return true; };
            // Returning false from OnCollision cancels the response for that pair; self is the
            // geom that holds the handler.
            refused.OnCollision += delegate(Geom self, Geom other, ContactList contacts)
            {
                Assert.Same(refused, self);
                Assert.Same(ground, other);
                refusedCalls++;
                return false;
            };

            Run(world, 1.5f);

            // The ground spans y 90 to 110, so a 20-high box centred below 120 lies wholly under
            // it.
            Assert.True(otherLayer.Body.Position.Y > 120, "another layer falls through");
            Assert.True(sensor.Body.Position.Y > 120, "a sensor falls through");
            Assert.True(refused.Body.Position.Y > 120, "a refused collision falls through");
            Assert.True(sensorCalls > 0 && refusedCalls > 0);
        }

        [Fact]
        public void ARevoluteJointHoldsTwoBodiesAndItsMotorTurnsThem()
        {
            PhysicsSimulator world = World(250);
            Geom first = Box(world, new Vector2(0, 0), 40, 40, false);
            Geom second = Box(world, new Vector2(60, 0), 40, 40, false);
            // Separate categories keep the two joined boxes from colliding with each other, so
            // only the joint links them.
            first.CollisionCategories = first.CollidesWith = CollisionCategory.Cat1;
            second.CollisionCategories = second.CollidesWith = CollisionCategory.Cat2;
            // The anchor (30, 0) lies in the gap between the boxes, which span -20 to 20 and 40 to
            // 80; from the centres it is (30, 0) and (-30, 0), the local points checked below.
            RevoluteJoint joint = JointFactory.Instance.CreateRevoluteJoint(world, first.Body, second.Body, new Vector2(30, 0));
            joint.HasAMotor = joint.Motor_Enabled = true;
            joint.Motor_MaxTorque = 1000000;
            world.Add(joint);

            Run(world, 1f);

            Assert.True(Vector2.Distance(first.Body.GetWorldPosition(new Vector2(30, 0)), second.Body.GetWorldPosition(new Vector2(-30, 0))) < 1f);
            Assert.True(first.Body.Position.Y > 50, "the pair falls together");
            // The motor is expected to hold the second box spinning about 5 faster than the first.
            Assert.InRange(second.Body.AngularVelocity - first.Body.AngularVelocity, 4.9f, 5.1f);
            Assert.InRange(second.Body.AngularVelocity - first.Body.AngularVelocity, 4f, 6f);
        }

        [Fact]
        public void AFixedRevoluteJointPinsABodyToTheWorldAndBreaksOnlyPastItsBreakpoint()
        {
            PhysicsSimulator world = World(250);
            Geom box = Box(world, new Vector2(0, 0), 40, 40, false);
            // The pin is at the box's top-left corner, (-20, -20) from its centre, so the box
            // hangs from that corner and swings down.
            FixedRevoluteJoint pin = JointFactory.Instance.CreateFixedRevoluteJoint(box.Body, new Vector2(-20, -20));
            world.Add(pin);
            Assert.False(new FixedRevoluteJoint(box.Body, Vector2.Zero).CheckFor2OnOneObject(box.Body), "a second pin on the same body is refused");

            Run(world, 3f);

            Assert.True(Vector2.Distance(box.Body.GetWorldPosition(new Vector2(-20, -20)), new Vector2(-20, -20)) < 1f);
            Assert.True(box.Body.Position.Y > 0, "it swings down under the pin");
            Assert.True(pin.Enabled);

            // A breakpoint of 1 is below what holding the swinging box takes, so within a tenth of
            // a second the joint disables itself.
            pin.Breakpoint = 1;
            Run(world, 0.1f);
            Assert.False(pin.Enabled);
        }

        [Fact]
        public void ALinearSpringPullsTowardItsRestLengthAndBreaksWhenStretchedTooFar()
        {
            PhysicsSimulator world = World(0);
            Geom first = Box(world, new Vector2(0, 0), 20, 20, false);
            Geom second = Box(world, new Vector2(200, 0), 20, 20, false);
            // The rest length starts as the distance between the attach points, 200 here, and the
            // test then sets it to 100.
            LinearSpring spring = new LinearSpring(first.Body, Vector2.Zero, second.Body, Vector2.Zero, 500, 50, 1000);
            Assert.Equal(200, spring.RestLength, 3);
            spring.RestLength = 100;
            world.Add(spring);

            Run(world, 3f);
            Assert.InRange(spring.GetCurrentLength(), 90f, 110f);
            Assert.False(spring.ShouldRemoveOnNextFrame);

            // Moving the second box back to x = 200 stretches the spring far past its new rest
            // length of 10, beyond breakpoint 10, so one update disables it and flags it for
            // removal.
            spring.Breakpoint = 10;
            spring.RestLength = 10;
            second.Body.Position = new Vector2(200, 0);
            world.Update(0.01f);
            Assert.False(spring.Enabled);
            Assert.True(spring.ShouldRemoveOnNextFrame);
        }

        [Fact]
        public void AnIdleBodySleepsAndWakesWhenHit()
        {
            PhysicsSimulator world = World(250);
            // With the inactivity controller in the world, an auto-idle body moving slower than
            // its minimum velocity of 2 ends up disabled.
            world.Add(new InactivityController(world));
            Box(world, new Vector2(0, 100), 800, 20, true);
            // Centred at y = 70 with half height 20, the box starts resting on the ground's top at
            // y = 90.
            Geom sleeper = Box(world, new Vector2(0, 70), 40, 40, false);
            sleeper.Body.IsAutoIdle = true;
            sleeper.Body.MinimumVelocity = 2;
            sleeper.Body.ActivationDistance = 21;

            Run(world, 3f);
            Assert.False(sleeper.Body.Enabled);

            // Starting 300 to the left at 600 per second, the second box reaches the sleeper
            // within the half second; a position change shows the hit moved it.
            Geom ball = Box(world, new Vector2(-300, 70), 40, 40, false);
            ball.Body.ActivationDistance = 21;
            ball.Body.LinearVelocity = new Vector2(600, 0);
            Run(world, 0.5f);
            Assert.True(sleeper.Body.Position.X > 1, "the hit pushes it");
        }

        /// <summary>
        /// Holds one of each engine type a level saves, so XmlSerializer has to handle all of them
        /// in one document.
        /// </summary>
        public class SavedObject
        {
            public Body Bod;
            public List<Geom> Geo;
            public RevoluteJoint Pin;
            public FixedRevoluteJoint FixedPin;
            public LinearSpring Spring;
            public CollisionCategory collisionlayer;
        }

        [Fact]
        public void SavedEngineObjectsComeBackFromXml()
        {
            PhysicsSimulator world = World(250);
            Geom geom = Box(world, new Vector2(12, 34), 40, 20, false);
            // Tags and a collision handler are set so serialization runs with them present; the
            // asserts check only plain values.
            geom.Tag = geom;
            geom.OnCollision += delegate { return true; };
            geom.CollisionCategories = geom.CollidesWith = CollisionCategory.Cat2 | CollisionCategory.Cat3;
            geom.FrictionCoefficient = 0.7f;
            geom.Body.Tag = geom;
            geom.Body.id = 4321;
            geom.Body.Rotation = 0.5f;
            geom.Body.IgnoreGravity = true;
            Geom other = Box(world, new Vector2(60, 34), 20, 20, false);
            SavedObject saved = new SavedObject
            {
                Bod = geom.Body,
                Geo = new List<Geom> { geom },
                Pin = new RevoluteJoint(geom.Body, other.Body, new Vector2(30, 34)) { Tag = geom, HasAMotor = true, Breakpoint = 10000 },
                FixedPin = new FixedRevoluteJoint(geom.Body, new Vector2(1, 2)) { Tag = geom, Motor_Direction = false, Top_Motor_Speed = 3 },
                Spring = new LinearSpring(geom.Body, new Vector2(1, 0), other.Body, Vector2.Zero, 500, 50, 1000) { Tag = geom, RestLength = 77 },
                collisionlayer = CollisionCategory.Cat1 | CollisionCategory.Cat5,
            };
            saved.Spring.RenderWhenRunning = false;

            XmlSerializer serializer = new XmlSerializer(typeof(SavedObject));
            StringWriter text = new StringWriter();
            serializer.Serialize(text, saved);
            SavedObject loaded = (SavedObject)serializer.Deserialize(new StringReader(text.ToString()));

            Assert.Equal(4321, loaded.Bod.id);
            Assert.Equal(new Vector2(12, 34), loaded.Bod.Position);
            Assert.Equal(0.5f, loaded.Bod.Rotation);
            Assert.Equal(geom.Body.Mass, loaded.Bod.Mass);
            Assert.True(loaded.Bod.IgnoreGravity);
            Assert.Equal(CollisionCategory.Cat2 | CollisionCategory.Cat3, loaded.Geo[0].CollidesWith);
            Assert.Equal(0.7f, loaded.Geo[0].FrictionCoefficient);
            Assert.Equal(4, loaded.Geo[0].localVertices.Count);
            Assert.Equal(new Vector2(30, 34), loaded.Pin.Anchor);
            Assert.True(loaded.Pin.HasAMotor);
            Assert.Equal(10000, loaded.Pin.Breakpoint);
            // The joint refers to its bodies by id, so the first one reads back as the 4321 set
            // above.
            Assert.Equal(4321, loaded.Pin.FirstObjectID);
            Assert.Equal(other.Body.id, loaded.Pin.SecondObjectID);
            Assert.False(loaded.FixedPin.Motor_Direction);
            Assert.Equal(3, loaded.FixedPin.Top_Motor_Speed);
            Assert.Equal(new Vector2(1, 2), loaded.FixedPin.Anchor);
            Assert.Equal(77, loaded.Spring.RestLength);
            Assert.False(loaded.Spring.renderwhenrunning);
            Assert.Equal(new Vector2(1, 0), loaded.Spring.AttachPoint1);
            Assert.Equal(CollisionCategory.Cat1 | CollisionCategory.Cat5, loaded.collisionlayer);
            // Loading id 4321 moves the id counter past it, so a new body gets a larger id.
            Assert.True(new Body().id > 4321, "new ids never reuse a loaded one");
        }
    }
}
