/*
 * Wraps one game or editor object behind a single class: a box, circle, ellipse, gear or custom
 * polygon body, a gravity well, a rocket, an object emitter, or a joint such as a pin, fixed pin,
 * motor or spring. Position, Selected, ID and CollisionLayer each route to whichever physics
 * member is non-null. Constructors build the physics parts and the brush but register nothing;
 * AddToPhysics and RemoveFromPhysics do that. Each frame Update walks the Types list and calls one
 * private routine per entry, while Render and RenderJoints draw bodies and joints in separate
 * passes. CloneObject copies bodies and geoms, and CloneJoint builds on it to rebind joints to
 * parent bodies found by ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CyviRex.Phys.Dynamics;
using CyviRex.Phys.Dynamics.Joints;
using CyviRex.Phys;
using CyviRex.Phys.Factories;
using RalriDor.SimpleSamplesXNA.RenderingSystem;
using NORTALOR;
using Tutorials.Source;
using CastleCrushers.Source;
using RalriDor.SimpleSamplesXNA;
using Microsoft.Xna.Framework.Input;
using CyviRex.Phys.Dynamics.Springs;
using CyviRex.Phys.Collisions;
using CyviRex.Phys.Controllers;
using Library.Helper;
using CastleCrushers.Cameras;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;
using GameStateManagement;
using PhysicsObjects.Rockets;
using PhysicsObjects.Emitters;
using PhysicsObjects.Components;
using PhysicsObjects.CameraTrackObjects;

namespace PhysicsObjects
{
    public class PhysicsObject
    {
        #region Attributes
        /// <summary>
        /// The negative values are error codes for CreationErrorCode. The XmlIgnore and
        /// ContentSerializerIgnore pairs used throughout keep a member out of both XML
        /// serialization and content pipeline serialization.
        /// </summary>
        [XmlIgnore]
        [ContentSerializerIgnore]
        public static int CreationHasFailed = -999; //Used for when the player tries to make a polygon that is impossible to use 
        [XmlIgnore]
        [ContentSerializerIgnore]
        public static int CreationHasFailedAngleTooSmall = -998;
        [XmlIgnore]
        [ContentSerializerIgnore]
        public static int CreationHasFailedSelfIntersectingPolygon = -997;

        /// <summary>
        /// Every shape constructor resets MassPerPixel to this value, so a shape's mass is its area
        /// times 0.01. For example, a 100 by 50 box weighs 50.
        /// </summary>
        [XmlIgnore]
        [ContentSerializerIgnore]
        private static float DefaultMassPerPixel = 0.01f;
        [XmlIgnore]
        [ContentSerializerIgnore]
        private static float DefaultMoveDrag = 0.01f;
        [XmlIgnore]
        [ContentSerializerIgnore]
        private static float DefaultRotDrag = 0.01f; //No easy rot for me

        /// <summary>
        /// Categories this object sits on, all five by default. The field is public and has no
        /// ignore attributes, so it is serialized. Writes that must also reach the geoms and the
        /// render layer go through the CollisionLayer property.
        /// </summary>
        public CollisionCategory collisionlayer = CollisionCategory.Cat1 | CollisionCategory.Cat2 | CollisionCategory.Cat3 | CollisionCategory.Cat4 | CollisionCategory.Cat5;
        /// <summary>
        /// Centred copy of the outline, filled only by the gear and custom polygon constructors. It
        /// is readonly, so only a constructor can assign it, which is also why those constructors
        /// may pass it by ref to SetupParticlePolygon.
        /// </summary>
        [XmlIgnore]
        [ContentSerializerIgnore]
        private readonly Vertices VerticesCache;


        /// <summary>
        /// Starts at 1 for every object. Only the custom polygon constructor writes 0 or a failure
        /// code, so a value of 1 means that check never ran.
        /// </summary>
        [XmlIgnore]
        [ContentSerializerIgnore]
        public int CreationErrorCode = 1; //0 means the creation was successful
        /// <summary>
        /// When true, Update counts TimeLeftToLive down by game time. Once it reaches zero, Update
        /// removes the object from the simulator and from the world list.
        /// </summary>
        [XmlIgnore]
        [ContentSerializerIgnore]
        public bool IsEmitted;
        [ContentSerializerIgnore]
        [XmlIgnore]
        public float TimeLeftToLive;


        /// <summary>
        /// Seconds until UpdateSpring may play the stretch sound again. Update decrements it while
        /// it is positive, and UpdateSpring resets it to 0.5 once it has dropped below zero.
        /// </summary>
        [XmlIgnore]
        [ContentSerializerIgnore]
        private float TimeTillNextSpringSound = 0.5f; //Checker for spring sound so it doesn't spam it


        /// <summary>
        /// Body for solid shapes, rockets and object emitters. Joint objects leave it null, which
        /// is exactly what IsJoint tests. This and the other public fields without the ignore
        /// attributes remain serializable.
        /// </summary>
        public Body Bod;
        public BodyType BodyType;
        public Vector2 BoxSize;
        public PolygonBrush Brush;
        public CameraTrackObject CameraTrack;
        public float CircleRadius;
        /// <summary>
        /// Scratch values written by OnPointGravityCollsion for each overlapping body. Within this
        /// class they are only otherwise copied by CloneObject.
        /// </summary>
        [XmlIgnore]
        [ContentSerializerIgnore]
        private Vector2 PointGravityAcceleration;
        [XmlIgnore]
        [ContentSerializerIgnore]
        private Vector2 PointGravityDifference;
        [XmlIgnore]
        [ContentSerializerIgnore]
        private Vector2 PointGravityDifferenceNormal;
        [ContentSerializerIgnore] 
        [XmlIgnore]
        private float PointGravityDistance;
        /// <summary>
        /// Created lazily by AddControllerObject. For fixed motors it is shared by reference with
        /// FixedPin.Controllers, and it is passed by ref to the spin motor and object emitter
        /// updates.
        /// </summary>
        public List<ControllerObject> ControllerObjects;
        public Vector2 CustomGravity;
        public List<PeldezaEmitter> Emitters;
        public FixedRevoluteJoint FixedPin;
        public float MassPerPixel = DefaultMassPerPixel;
        /// <summary>
        /// UpdateRenderLayer sets this to the number of the highest of Cat1 to Cat5 present, or to
        /// 0 when none of them is present.
        /// </summary>
        [XmlIgnore]
        [ContentSerializerIgnore]
        public int RenderLayer = 5; //Max 5 so it is not confused with default int of 0 meaning nothing has been set
        /// <summary>
        /// Collision shapes of Bod: one for boxes, circles and ellipses, and several when a polygon
        /// is split by CreateSATPolygonGeom. CloneObject copies settings from Geo[0] to every geom
        /// of the clone.
        /// </summary>
        public List<Geom> Geo;
        public ObjectEmitter PhysicsEmitter;
        public RevoluteJoint Pin;
        /// <summary>
        /// Sensor body of a gravity well. Its Mass holds the well's power, which
        /// OnPointGravityCollsion uses as the numerator of the pull.
        /// </summary>
        public Body PointGravityBod;
        public Geom PointGravityGeo;
        public ProjectMercury.Emitters.PolygonPointCollection PolygonForParticles;
        public Rocket Rocket;
        public LinearSpring Spring;
        /// <summary>
        /// Roles this object plays. Update and RenderJoints dispatch once per entry in list order,
        /// so a rocket listed as BODY then ROCKET gets both updates every frame.
        /// </summary>
        public List<PhysicsTypes> Types;
        public SpinMotor UnfixedMotor;
        /// <summary>
        /// ID storage for fixed pins, pins and spin motors, which have no body id to hold one.
        /// </summary>
        int defaultID;

        #endregion

        /// <summary>
        /// Unions the boxes of all geoms. With no geoms it returns false and leaves in_AABB as
        /// passed in; with one geom it hands back that geom's box. For example, boxes (0,0)-(10,5)
        /// and (-2,3)-(8,12) give (-2,0)-(10,12).
        /// </summary>
        public bool GetTotalAABB(ref AABB in_AABB)
        {
            Vector2 totalMin;
            Vector2 totalMax = Vector2.Zero;

            if (Geo == null)
            {
                return false;
            }
            else if (Geo.Count == 0)
            {
                return false;
            }
            else if (Geo.Count == 1)
            {
                in_AABB = Geo[0].AABB;
                return true;    
            }
            else
            {
                totalMin = Geo[0].AABB.min;
                totalMax = Geo[0].AABB.max;

                // Starts from the first box and widens each of the four bounds independently. The
                // result can therefore have corners that belong to no single geom.
                for (int i = 1; i < Geo.Count; i++)
                {
                    if (Geo[i].AABB.min.X < totalMin.X)
                    {
                        totalMin.X = Geo[i].AABB.min.X;
                    }

                    if (Geo[i].AABB.min.Y < totalMin.Y)
                    {
                        totalMin.Y = Geo[i].AABB.min.Y;
                    }

                    if (Geo[i].AABB.max.X > totalMax.X)
                    {
                        totalMax.X = Geo[i].AABB.max.X;
                    }


                    if (Geo[i].AABB.max.Y > totalMax.Y)
                    {
                        totalMax.Y = Geo[i].AABB.max.Y;
                    }

                }

                in_AABB = new AABB(ref totalMin,ref totalMax);
                return true;

            }


        }
        
        #region Importants
        /// <summary>
        /// Both accessors use the first non-null member in a fixed order, so only one part is ever
        /// read or written. An object holding both a body and a gravity well selects only the body.
        /// Setting this on an object with none of these members throws, while getting it returns
        /// false.
        /// </summary>
        public bool Selected
        {
            set
            {
                if (Bod != null)
                {
                    Bod.Selected = value;
                    return;

                }

                if (PointGravityBod != null)
                {
                    PointGravityBod.Selected = value;
                    return;
                }


                if (FixedPin != null)
                {
                    FixedPin.Selected = value;
                    return;

                }
                // Springs alone also mirror the value into HideRendering. RenderSpring separately
                // skips a selected spring unless in_IgnoreSelection is true.
                if (Spring != null)
                {
                    Spring.HideRendering = value;
                    Spring.Selected = value;
                    return;
                }


                if (Pin != null)
                {
                    Pin.Selected = value;
                    return;
                }

                if (UnfixedMotor != null)

                {
                    UnfixedMotor.Selected = value;
                    return;
                }


                throw new NotImplementedException("Cannot Select this type of object");

            }

            // The getter checks Pin before Spring, whereas the setter checks Spring first. An
            // object normally holds only one joint, so the order matters only if both are set.
            get
            {
                if (Bod != null)
                {
                    return Bod.Selected;

                }

                if (PointGravityBod != null)
                {
                    return PointGravityBod.Selected;
                }


                if (FixedPin != null)
                {
                    return FixedPin.Selected;

                }
                if (Pin != null)
                {
                    return Pin.Selected;
                }

                if (Spring != null)
                {
                    return Spring.Selected; //Dont worry this isn't used it just stops stupid exceptions  been thrown
                }



                if (UnfixedMotor != null)

                {
                    return UnfixedMotor.Selected;
                }

                return false;
            }

        }

        /// <summary>
        /// Position means the body origin for shapes and wells, the anchor for pins and motors, and
        /// the centre for springs. Objects with none of these throw on both get and set.
        /// </summary>
        public Vector2 Position
        {
            set
            {
                if (Bod != null)
                {
                    Bod.Position = value; return;
                }
                if (PointGravityBod != null)
                {
                    PointGravityBod.Position = value; return;
                }
                if (FixedPin != null)
                {
                    FixedPin.Anchor = value;
                    return;
                }
                if (Pin != null)
                {
                    Pin.Anchor = value;
                    return;
                }
                if (UnfixedMotor != null)
                {
                    UnfixedMotor.AnchorPoint = value;
                    return;
                }

                // The spring is moved by shifting both attach points by the same offset, the
                // new value minus the current centre.
                if (Spring != null)
                {
                    // Example: a centre of (10,10) and a new value of (15,10) give an offset of
                    // (5,0). Both attach points move right by 5, so the spring keeps its length
                    // and angle.
                    Vector2 offset = value - Spring.GetGlobalCenter;

                    Spring.AttachPoint1 += offset;
                    Spring.AttachPoint2 += offset;
                    return;
                }

                throw new Exception("Cannot set position of unknown or null object");
            }

            get
            {
                if (Bod != null)
                {
                    return Bod.Position;
                }
                if (PointGravityBod != null)
                {
                    return PointGravityBod.Position;
                }
                if (FixedPin != null)
                {
                    return FixedPin.Anchor;
                }
                if (Pin != null)
                {
                    return Pin.Anchor;
                }
                if (UnfixedMotor != null)
                {
                    return UnfixedMotor.AnchorPoint;
                }
                if (Spring != null)
                {
                    return Spring.GetGlobalCenter;
                }

                throw new Exception("Cannot get position of unknown or null object");

            }
        }


        /// <summary>
        /// True for anything without Bod. That includes gravity wells created without a body as
        /// well as real joints, so rendering and render-layer code treat those wells as joints.
        /// </summary>
        public bool IsJoint { get { return Bod == null;  } }

        /// <summary>
        /// A body's ID lives on Bod.id, a gravity well's on PointGravityBod.id, a spring's on
        /// Spring.ID, and pins and motors on defaultID. Any other object throws.
        /// </summary>
        public int ID
        {
            get
            {
                if (Bod != null)
                {
                    return this.Bod.id;
                }
                else if (PointGravityBod != null)
                {
                    return PointGravityBod.id;
                }
                else if (FixedPin != null)
                {

                    return defaultID;
                }
                else if (Pin != null)
                {
                    return defaultID;
                }
                else if (UnfixedMotor != null)
                {
                    return defaultID;
                }
                else if (this.Spring != null)
                {
                    return Spring.ID;
                }
                else
                    throw new Exception("Cannot get position of unknown or null object");
            }
            // The setter follows the same priority as the getter. Writing an ID to a pin therefore
            // lands in defaultID, and reading it back returns the same value.
            set
            {
                if (Bod != null)
                {
                    this.Bod.id = value;
                    return;
                }
                else if (PointGravityBod != null)
                {
                    PointGravityBod.id = value;
                    return;
                }
                else if (FixedPin != null)
                {

                    defaultID = value;
                    return;
                }
                else if (Pin != null)
                {
                    defaultID = value;
                    return;

                }
                else if (UnfixedMotor != null)
                {
                    defaultID = value;
                    return;
                }
                else if (this.Spring != null)
                {
                    Spring.ID = value; return;
                }
                else
                    throw new Exception("Cannot get position of unknown or null object");
            }
        }

        
        /// <summary>
        /// This function updates the render layer integer so that objects are rendered in The correct order.
        /// </summary>
        public void UpdateRenderLayer()
        {
            // A body takes the highest category bit set in its own layer. For example, Cat2|Cat3
            // gives 3, Cat1 alone gives 1, and a layer with none of the five gives 0.
            if (!this.IsJoint)
            {
                if ((int)(collisionlayer & CollisionCategory.Cat5) == (int)CollisionCategory.Cat5)
                {
                    this.RenderLayer = 5;
                    return;
                }
                if ((int)(collisionlayer & CollisionCategory.Cat4) == (int)CollisionCategory.Cat4)
                {
                    this.RenderLayer = 4;
                    return;
                }
                if ((int)(collisionlayer & CollisionCategory.Cat3) == (int)CollisionCategory.Cat3)
                {
                    this.RenderLayer = 3;
                    return;
                }
                if ((int)(collisionlayer & CollisionCategory.Cat2) == (int)CollisionCategory.Cat2)
                {
                    this.RenderLayer = 2;
                    return;
                }
                if ((int)(collisionlayer & CollisionCategory.Cat1) == (int)CollisionCategory.Cat1)
                {
                    this.RenderLayer = 1;
                    return;
                }
                else
                {
                    this.RenderLayer = 0;
                    return;
                }
            }
            else
            {
                CollisionCategory Category1;
                CollisionCategory Category2;

                // Joints read the layers of the bodies they connect through each body's Tag, so
                // those bodies must be tagged with their PhysicsObject, as SetPhysicsDefaults
                // does. Single-body joints read the same body twice, and an object with no joint
                // leaves RenderLayer unchanged.
                if (Pin != null)
                {
                    Category1 = (Pin.Body2.Tag as PhysicsObject).CollisionLayer;
                    Category2 = (Pin.Body1.Tag as PhysicsObject).CollisionLayer;
                }
                else if (Spring != null)
                {
                    Category1 = (Spring.Body2.Tag as PhysicsObject).CollisionLayer;
                    Category2 = (Spring.Body1.Tag as PhysicsObject).CollisionLayer;  
                }
                else if (FixedPin != null)
                {
                    Category1 = (FixedPin.Body.Tag as PhysicsObject).collisionlayer;
                    Category2 = (FixedPin.Body.Tag as PhysicsObject).collisionlayer;  
                }
                else if (UnfixedMotor != null)
                {
                    Category1 = (UnfixedMotor.TargetBod.Tag as PhysicsObject).collisionlayer;
                    Category2 = (UnfixedMotor.TargetBod.Tag as PhysicsObject).collisionlayer;
                }
                else
                {
                    return;
                }

                // The two layers are compared as whole integers and the larger one is kept. Its
                // highest category bit then picks the layer, as it does for bodies.
                if (((int)Category2) > ((int)Category1))
                {
                    Category1 = Category2;
                }

                if ((int)(Category1 & CollisionCategory.Cat5) == (int)CollisionCategory.Cat5)
                {
                    this.RenderLayer = 5;
                    return;
                }
                if ((int)(Category1 & CollisionCategory.Cat4) == (int)CollisionCategory.Cat4)
                {
                    this.RenderLayer = 4;
                    return;
                }
                if ((int)(Category1 & CollisionCategory.Cat3) == (int)CollisionCategory.Cat3)
                {
                    this.RenderLayer = 3;
                    return;
                }
                if ((int)(Category1 & CollisionCategory.Cat2) == (int)CollisionCategory.Cat2)
                {
                    this.RenderLayer = 2;
                    return;
                }
                if ((int)(Category1 & CollisionCategory.Cat1) == (int)CollisionCategory.Cat1)
                {
                    this.RenderLayer = 1;
                    return;
                }
                else
                {
                    this.RenderLayer = 0;
                    return;
                }
            }

            
        }

        /// <summary>
        /// Writes go to the field and to both CollidesWith and CollisionCategories of every geom,
        /// so the object sits on and collides with exactly the given categories. The render layer
        /// is recomputed afterwards. With no geoms, only the field changes.
        /// </summary>
        [ContentSerializerIgnore]
        [XmlIgnore]
        public CollisionCategory CollisionLayer
        {
            get { return collisionlayer; }
            set
            {
                if (Geo != null)
                {
                    if (Geo.Count == 0)
                    {
                        collisionlayer = value;
                    }
                    else
                    {
                        for (int i = 0; i < Geo.Count; i++)
                        {
                            // Each geom's settings are cleared to None before the new value is
                            // written. The field is rewritten with the same value on every pass.
                            collisionlayer = CollisionCategory.None; //Double check braah
                            collisionlayer = value;

                            Geo[i].CollidesWith = CollisionCategory.None;
                            Geo[i].CollidesWith = value; //Double check bra ha

                            Geo[i].CollisionCategories = CollisionCategory.None;
                            Geo[i].CollisionCategories = value;
                        }
                    }
                }
                else
                {
                    collisionlayer = value;
                }

                // UpdateRenderLayer runs last so that it sees the new field value.
                this.UpdateRenderLayer();



            }
        }
        #endregion
      

        #region Constructors

        //Clone Constructors
        public PhysicsObject()
        {

        }

        //Poly Creation

        public PhysicsObject(Vector2 in_Size, Vector2 in_Position, PhysicsSimulator in_PhysicsSimulator)
        {
            // Box: mass is MassPerPixel times area, so a 100 by 50 box weighs 50. The body and
            // geom are created here but not added to the simulator; AddToPhysics does that.
            this.BoxSize = in_Size;

            this.MassPerPixel = DefaultMassPerPixel;
            float mass = MassPerPixel * in_Size.X*in_Size.Y;

            this.Bod = BodyFactory.Instance.CreateRectangleBody(in_Size.X, in_Size.Y,mass);
            this.Geo = new List<Geom>(0);
            this.Geo.Add(GeomFactory.Instance.CreateSATRectangleGeom(this.Bod, in_Size.X, in_Size.Y, in_PhysicsSimulator));
            this.Bod.Position = in_Position;
            // Clockwise order is forced before the vertices are shared, because the particle
            // polygon and the brush both take the geom's localVertices.
            this.Geo[0].localVertices.ForceClockWiseOrder();

            this.SetupParticlePolygon(ref this.Geo[0].localVertices);

            this.Brush = new PolygonBrush(this.Geo[0].localVertices, new Color(1f,1f,1f,1f), new Color(0f,0f,0f,0.8f), 3f, 0.5f,Tutorials.Source.TextureType.WornMetal);
                
            // Loading the brush needs the camera's graphics device, so these constructors require
            // the camera singleton to exist already.
            this.Brush.Load(CastleCrushers.Cameras.g_Camera.GET.Graphics.GraphicsDevice);
            this.Types = new List<PhysicsTypes>(0);
            this.Types.Add(PhysicsTypes.BODY);
            this.BodyType = PhysicsObjects.BodyType.BOX;
            // SetPhysicsDefaults sets ActivationDistance to 1000 and resets friction and
            // restitution. The two lines after it must therefore stay after it: they set the
            // activation distance to the longest vertex plus 5%, and they replace the defaults of
            // 0.1 bounce and 0.5 friction with 0 bounce and 1 friction.
            this.SetPhysicsDefaults();
            this.Bod.ActivationDistance = this.Geo[0].localVertices.GetLengthOfLongestVert() * 1.05f; //5% tolerance
            this.CustimiseBounceAndFriction(0.0f, 1f);

        }


        /// <summary>
        /// Same as the box constructor, except that the geom comes from CreateTriangleBoxSAT with
        /// zero offset and zero rotation. The MENUONLY flag itself is never read.
        /// </summary>
        public PhysicsObject(Vector2 in_Size, Vector2 in_Position, PhysicsSimulator in_PhysicsSimulator, bool MENUONLY)
        {
            this.BoxSize = in_Size;

            this.MassPerPixel = DefaultMassPerPixel;
            float mass = MassPerPixel * in_Size.X * in_Size.Y;


            this.Bod = BodyFactory.Instance.CreateRectangleBody(in_Size.X, in_Size.Y, mass);
            this.Geo = new List<Geom>(0);
            this.Geo.Add(GeomFactory.Instance.CreateTriangleBoxSAT(this.Bod, in_Size.X, in_Size.Y, Vector2.Zero, 0f, in_PhysicsSimulator));
            this.Bod.Position = in_Position;
            this.Geo[0].localVertices.ForceClockWiseOrder();

            this.SetupParticlePolygon(ref this.Geo[0].localVertices);

            this.Brush = new PolygonBrush(this.Geo[0].localVertices, new Color(1f, 1f, 1f, 1f), new Color(0f, 0f, 0f, 0.8f), 3f, 0.5f, Tutorials.Source.TextureType.WornMetal);

            this.Brush.Load(CastleCrushers.Cameras.g_Camera.GET.Graphics.GraphicsDevice);
            this.Types = new List<PhysicsTypes>(0);
            this.Types.Add(PhysicsTypes.BODY);
            this.BodyType = PhysicsObjects.BodyType.BOX;
            this.SetPhysicsDefaults();
            this.Bod.ActivationDistance = this.Geo[0].localVertices.GetLengthOfLongestVert() * 1.05f; //5% tolerance
            this.CustimiseBounceAndFriction(0.0f, 1f);

        }


        //Circle Stuff
        public PhysicsObject(float in_Radius, Vector2 in_Position, int in_Edges, PhysicsSimulator in_PhysicsSimulator)
        {
            // Circle: mass is pi times r squared times 0.01, so a radius of 10 gives about 3.14.
            // in_Edges sets how many sides the collision polygon has. This brush's border has zero
            // alpha and a thickness of 1.
            this.CircleRadius = in_Radius;

            float mass = (float)Math.PI * (in_Radius * in_Radius);
            this.MassPerPixel = DefaultMassPerPixel;
            mass *= MassPerPixel;

            this.Bod = BodyFactory.Instance.CreateCircleBody(in_Radius, mass);
            this.Geo = new List<Geom>(0);
            this.Geo.Add(GeomFactory.Instance.CreateCircleGeom(this.Bod, in_Radius, in_Edges, in_PhysicsSimulator));
            this.Bod.Position = in_Position;
            this.Geo[0].localVertices.ForceClockWiseOrder();

            this.SetupParticlePolygon(ref this.Geo[0].localVertices);

            this.Brush = new PolygonBrush(this.Geo[0].localVertices, new Color(1f, 1f, 1f, 1f), new Color(0f, 0f, 1f, 0f), 1f, 0.5f, Tutorials.Source.TextureType.WornMetal);

            this.Brush.Load(CastleCrushers.Cameras.g_Camera.GET.Graphics.GraphicsDevice);
            this.Types = new List<PhysicsTypes>(0);
            this.Types.Add(PhysicsTypes.BODY);
            this.BodyType = PhysicsObjects.BodyType.CIRCLE;
            this.SetPhysicsDefaults();
            this.Bod.ActivationDistance = this.Geo[0].localVertices.GetLengthOfLongestVert() * 1.05f; //5% tolerance
            this.CustimiseBounceAndFriction(0.0f, 1f);


        }


        //Ellipse
        public PhysicsObject(Vector2 in_Radius, Vector2 in_Position, int in_Edges, PhysicsSimulator in_PhysicsSimulator)
        {




            // The X and Y values are halved before the area formula, so (40,20) gives
            // pi×20×10×0.01, about 6.28. The body and geom factories receive the unhalved values.
            float mass = (float)Math.PI * ((in_Radius.X / 2) * (in_Radius.Y / 2));
            this.MassPerPixel = DefaultMassPerPixel;
            mass *= MassPerPixel;

            this.Bod = BodyFactory.Instance.CreateEllipseBody(in_Radius.X, in_Radius.Y, mass);
            this.Geo = new List<Geom>(0);
            this.Geo.Add(GeomFactory.Instance.CreateEllipseGeom(this.Bod, in_Radius.X, in_Radius.Y, in_Edges, in_PhysicsSimulator));
            this.Bod.Position = in_Position;

            this.Geo[0].localVertices.ForceClockWiseOrder();

            this.SetupParticlePolygon(ref this.Geo[0].localVertices);

            this.Brush = new PolygonBrush(this.Geo[0].localVertices, new Color(1f, 1f, 1f, 1f), new Color(0f, 0f, 0f, 0.8f), 3f, 0.5f, Tutorials.Source.TextureType.WornMetal);

            this.Brush.Load(CastleCrushers.Cameras.g_Camera.GET.Graphics.GraphicsDevice);
            this.Types = new List<PhysicsTypes>(0);
            this.Types.Add(PhysicsTypes.BODY);
            this.BodyType = PhysicsObjects.BodyType.ELIPSE;
            this.SetPhysicsDefaults();
            this.SetPhysicsDefaults();
            this.Bod.ActivationDistance = this.Geo[0].localVertices.GetLengthOfLongestVert() * 1.05f; //5% tolerance
            this.CustimiseBounceAndFriction(0.0f, 1f);


        }

        //Gear
        public PhysicsObject(Vector2 in_Position, float in_Radius, int in_TeethCount, float in_ToothLength, float in_ToothSharpness, PhysicsSimulator in_PhysicsSimulator)
        {
            // Tooth length and sharpness are truncated to integers for CreateGear, so 4.9 becomes
            // 4. The cached outline feeds the particle polygon, the body and the brush.
            this.VerticesCache = CyviRex.Phys.Collisions.Vertices.CreateGear(in_Radius, in_TeethCount, (int)in_ToothLength, (int)in_ToothSharpness);



            this.SetupParticlePolygon(ref VerticesCache);

            // Mass uses the base radius only and ignores the teeth. A radius of 50 gives
            // pi×2500×0.01, about 78.5.
            float mass = (float)Math.PI * ((in_Radius) * (in_Radius));
            this.MassPerPixel = DefaultMassPerPixel;
            mass *= MassPerPixel;

            this.Bod = BodyFactory.Instance.CreatePolygonBody(VerticesCache, mass);

            Bod.Position = in_Position;


            this.Geo = new List<Geom>();
            // Replaces the empty list made just above with a split into twice as many pieces as
            // the gear has teeth.
            this.Geo = GeomFactory.Instance.CreateSATPolygonGeom(Bod, VerticesCache, in_TeethCount*2, in_PhysicsSimulator);



           this.Brush = new PolygonBrush(VerticesCache, new Color(1f, 1f, 1f, 1f), new Color(0f, 0f, 0f, 0.8f), 3f, 0.5f, Tutorials.Source.TextureType.WornMetal);

            this.Brush.Load(CastleCrushers.Cameras.g_Camera.GET.Graphics.GraphicsDevice);

            Types = new List<PhysicsTypes>(0);
            Types.Add(PhysicsTypes.BODY);
            BodyType = PhysicsObjects.BodyType.GEAR;

            this.SetPhysicsDefaults();
            // Unlike the other shapes, this activation distance is the longest vertex with no 5%
            // margin.
            this.Bod.ActivationDistance = VerticesCache.GetLengthOfLongestVert();
            this.CustimiseBounceAndFriction(0.0f, 1f);
        }

        //Custom
        public PhysicsObject(Vertices in_Verts, Vector2 in_Position,PhysicsSimulator in_PhysicsSimulator)
        {
            // Both checks always run and the later one wins, so a polygon that both
            // self-intersects and has a too-small angle reports CreationHasFailedAngleTooSmall. On
            // failure the constructor returns with Bod, Geo, Brush and Types all null. Callers
            // therefore have to check CreationErrorCode before adding or updating the object,
            // since Update throws on null Types.
            this.CreationErrorCode = 0;

            in_Verts.ForceClockWiseOrder();

            if (in_Verts.DetectIfSelfIntersecting())
            {
                this.CreationErrorCode = CreationHasFailedSelfIntersectingPolygon;

            }

            if (in_Verts.DetectSplinters() == -1)
            {
                this.CreationErrorCode = CreationHasFailedAngleTooSmall;
            }


            if (CreationErrorCode != 0)
            {
                return;

            }



            in_Verts.ForceClockWiseOrder();

            // VerticesCache is a copy of the outline shifted to centre on its centroid, and it is
            // used only for the particle polygon. The body, geoms, brush and position are all
            // built from in_Verts itself.
            this.VerticesCache = new Vertices(in_Verts);

           
            

            Vector2 Center = this.VerticesCache.GetCentroid();

            for (int i = 0; i < VerticesCache.Count; i++)
            {
                VerticesCache[i] = VerticesCache[i] - Center;
            }

            this.SetupParticlePolygon(ref VerticesCache);

           
            


            this.MassPerPixel = DefaultMassPerPixel;
            // Mass is polygon area times 0.01, so an area of 2,000 gives 20.
            float mass = ((in_Verts.GetArea() * MassPerPixel));


            this.Bod = BodyFactory.Instance.CreatePolygonBody(in_Verts, mass);

            // The piece count is half the vertex count plus 3.6, truncated. For example, 8
            // vertices give (int)7.6 = 7 pieces, and 20 vertices give 13.
            this.Geo = GeomFactory.Instance.CreateSATPolygonGeom(this.Bod, in_Verts, (int)(((float)in_Verts.Count / 2.0f) + 3.6f), in_PhysicsSimulator);

            // The body is placed at the centroid of the input vertices. in_Position is not used by
            // this constructor.
            this.Bod.Position = in_Verts.GetCentroid();


            this.Brush = new PolygonBrush(in_Verts, new Color(1f, 1f, 1f, 1f), new Color(0f, 0f, 0f, 0.8f), 3f, 0.5f, Tutorials.Source.TextureType.WornMetal);

            this.Brush.Load(CastleCrushers.Cameras.g_Camera.GET.Graphics.GraphicsDevice);

            Types = new List<PhysicsTypes>(0);
            Types.Add(PhysicsTypes.BODY);

            this.BodyType = PhysicsObjects.BodyType.CUSTOM;

            this.SetPhysicsDefaults();
            this.Bod.ActivationDistance = in_Verts.GetLengthOfLongestVert() * 1.05f; //5% tolerance
            this.CustimiseBounceAndFriction(0.0f, 1f);



        }

        #endregion


        #region Joints and other constructors
        /// <summary>
        /// Builds one kind of joint. in_BodyToAttachTo2 is used only by PIN and UNFIXEDMOTOR.
        /// Nothing is added to the simulator here, and Bod stays null, so IsJoint is true.
        /// Unsupported kinds throw.
        /// </summary>
        public PhysicsObject(PhysicsTypes in_TypeToCreate,Vector2 in_WorldPosToSpawn, Body in_BodyToAttachTo1, Body in_BodyToAttachTo2)
        {
            this.BodyType = PhysicsObjects.BodyType.JOINT;
            switch (in_TypeToCreate)
            {
                case PhysicsTypes.FIXEDPIN:

                    this.FixedPin = CyviRex.Phys.Factories.JointFactory.Instance.CreateFixedRevoluteJoint(in_BodyToAttachTo1, in_WorldPosToSpawn);
                    this.FixedPin.HasAMotor = false;
                    this.Types = new List<PhysicsTypes>(0);
                    this.Types.Add(PhysicsTypes.FIXEDPIN);

                    // Tag links the joint back to this wrapper before CheckFor2OnOneObject runs.
                    // When that check returns false, TimeLeftToLive is set to -1. Both outcomes
                    // return instead of breaking like the other cases.
                    this.FixedPin.Tag = this;
                    bool Exists = this.FixedPin.CheckFor2OnOneObject(in_BodyToAttachTo1);

                    if (Exists == false)
                    {

                        this.TimeLeftToLive = -1;
                        return;
                    }
                  
                    
                    return;

                case PhysicsTypes.FIXEDMOTOR:

                    this.FixedPin = CyviRex.Phys.Factories.JointFactory.Instance.CreateFixedRevoluteJoint(in_BodyToAttachTo1, in_WorldPosToSpawn);
                    this.FixedPin.HasAMotor = true;
                    this.Types = new List<PhysicsTypes>(0);
                    this.Types.Add(PhysicsTypes.FIXEDMOTOR);
                    // ControllerObjects is still null for a new object, so this usually stores
                    // null. Update copies the list into FixedPin.Controllers once the list exists.
                    this.FixedPin.Controllers = this.ControllerObjects;

                    this.FixedPin.Motor_Enabled = true;
                    // Motor defaults are a torque cap of 500, a speed of 5, and a direction of
                    // true, which stands for clockwise.
                    this.FixedPin.Motor_MaxTorque = 500f;
                    this.FixedPin.Top_Motor_Speed = 5; //Default speed is 5

                    this.FixedPin.Motor_Direction = true; //Clockwise by default
                    this.FixedPin.Tag = this;

                 
                    break;

                case PhysicsTypes.SPINMOTOR:

                    // The spin motor is a SpinMotor object rather than a simulator joint. It holds
                    // the target body and the anchor, and UpdateMotor drives it every frame.
                    this.UnfixedMotor = new SpinMotor(in_BodyToAttachTo1, in_WorldPosToSpawn);
                    this.Types = new List<PhysicsTypes>(0);
                    this.Types.Add(PhysicsTypes.SPINMOTOR);

                    this.UnfixedMotor.Enabled = true;
                    this.UnfixedMotor.MaxMotorTorque = 500f;
                    this.UnfixedMotor.TargetMotorSpeed = 5f; //Default speed is 5

                    this.UnfixedMotor.Motor_Direction = true; //Clockwise by default

                    this.UnfixedMotor.Tag = this;
                    break;



                case PhysicsTypes.PIN:
                    // The plain pin goes through the factory overload that takes the game's
                    // simulator. The motorised pin below uses the overload without one. Both get a
                    // breakpoint of 10000 and zero softness.
                    this.Pin = CyviRex.Phys.Factories.JointFactory.Instance.CreateRevoluteJoint(g_Game.GET.physicsSimulator,in_BodyToAttachTo1, in_BodyToAttachTo2, in_WorldPosToSpawn);
                    this.Pin.HasAMotor = false;
                    this.Types = new List<PhysicsTypes>(0);
                    this.Types.Add(PhysicsTypes.PIN);
                    this.Pin.Breakpoint = 10000f;
                    this.Pin.Softness = 0f;
                    this.Pin.Tag = this;

                    break;


                // UNFIXEDMOTOR is a revolute joint between two bodies with its motor enabled. It
                // reuses the Pin field, so Position, Selected, ID and RenderLayer treat it like a
                // plain pin.
                case PhysicsTypes.UNFIXEDMOTOR:

                        this.Pin = JointFactory.Instance.CreateRevoluteJoint(in_BodyToAttachTo1, in_BodyToAttachTo2, in_WorldPosToSpawn);

                        this.Pin.HasAMotor = true;
                        this.Types = new List<PhysicsTypes>(0);
                        this.Types.Add(PhysicsTypes.UNFIXEDMOTOR);


                        this.Pin.Breakpoint = 10000f;
                        this.Pin.Softness = 0f;
                        this.Pin.Motor_Enabled = true;
                        this.Pin.Motor_MaxTorque = 500f;
                        this.Pin.Motor_Direction = true;
                        this.Pin.Tag = this;
                        
                    break;
                default:
                    throw new Exception("This function can not create the type of object " + in_TypeToCreate);

            }

        }


        /// <summary>
        /// Only ROCKET is accepted; other kinds throw. in_Angle sets the body's initial rotation,
        /// while in_ThrustDirection, in_Power and in_Speed go to the Rocket, which is given Bod.
        /// </summary>
        public PhysicsObject(PhysicsTypes in_TypeToCreate, Vector2 in_Position, Vector2 in_Size, float in_ThrustDirection, float in_Angle, float in_Power, float in_Speed,PhysicsSimulator in_PhysicsSimulator)
        {
             switch (in_TypeToCreate)
            {
                 case PhysicsTypes.ROCKET:

                     float mass;
                     this.MassPerPixel = DefaultMassPerPixel;
                    mass = MassPerPixel * in_Size.X * in_Size.Y;


                    this.Bod = BodyFactory.Instance.CreateRectangleBody(in_Size.X, in_Size.Y,mass);
                    this.Geo = new List<Geom>(0);
                    this.Geo.Add(GeomFactory.Instance.CreateSATRectangleGeom(this.Bod, in_Size.X, in_Size.Y, in_PhysicsSimulator));
                    this.Bod.Position = in_Position;
                    
                    this.Brush = new PolygonBrush(this.Geo[0].localVertices, new Color(1f, 1f, 1f, 1f), new Color(0f, 0f, 0f, 0.8f), 3f, 0.5f, Tutorials.Source.TextureType.WornMetal);
                
                    this.Brush.Load(CastleCrushers.Cameras.g_Camera.GET.Graphics.GraphicsDevice);
                     this.Bod.ActivationDistance = this.Geo[0].localVertices.GetLengthOfLongestVert() * 1.05f; //5% tolerance

                     this.Types = new List<PhysicsTypes>(0);
                     this.Types.Add(PhysicsTypes.BODY); //Add the body of the rocket
                     this.Types.Add(PhysicsTypes.ROCKET); //Add the rocket
                     this.SetPhysicsDefaults();
                     // IsAutoIdle is turned off after SetPhysicsDefaults has set it to true, so
                     // the rocket body stays out of idling.
                     this.Bod.IsAutoIdle = false;
                     this.Bod.Rotation = in_Angle;
                     this.Rocket = new Rocket(this.Bod, in_Power, in_Speed, in_ThrustDirection);
                     break;

                 default:
                     throw new Exception("This function can not create the type of object " + in_TypeToCreate);
            }
        }

        /// <summary>
        /// Builds a gravity well: a sensor circle whose body mass is in_Power and whose geom is on,
        /// and collides with, every category, so OnPointGravityCollsion is called for overlapping
        /// geoms. The optional solid body is separate from the sensor and gets its own geom.
        /// </summary>
        public PhysicsObject(PhysicsTypes in_TypeToCreate, Vector2 in_Position, float in_Radius,float in_Power,bool in_HasBody,PhysicsSimulator in_PhysicsSimulator)
        {
            switch (in_TypeToCreate)
            {
                case PhysicsTypes.POINTGRAVITY:
                    this.PointGravityBod = BodyFactory.Instance.CreateCircleBody(in_Radius, in_Power);
                    this.PointGravityBod.Position = in_Position;
                    this.PointGravityBod.IsAutoIdle = false;
                    this.PointGravityGeo = GeomFactory.Instance.CreateCircleGeom(this.PointGravityBod, in_Radius, 16, in_PhysicsSimulator);
                    this.PointGravityGeo.CollidesWith = CyviRex.Phys.CollisionCategory.All;
                    this.PointGravityGeo.CollisionCategories = CyviRex.Phys.CollisionCategory.All;
                    this.PointGravityGeo.IsSensor = true;

                    this.PointGravityGeo.OnCollision += new CollisionEventHandler(OnPointGravityCollsion);


                

                    this.Brush = new PolygonBrush(this.PointGravityGeo.localVertices, new Color(0f, 1f, 1f, 0.2f), new Color(0f, 0f, 0f, 0.3f), 2f, 0.5f, Tutorials.Source.TextureType.WornMetal);
                    this.Brush.Load(g_Camera.GET.Graphics.GraphicsDevice);

                    this.Types = new List<PhysicsTypes>(0);
                    this.Types.Add(PhysicsTypes.POINTGRAVITY);


                    // With in_HasBody, a solid circle is added whose geom has half the well's
                    // radius, with more edges for larger wells. A radius of 300 gives a geom of
                    // radius 150 with 12 edges, 600 gives 300 with 16 edges, and 100 gives 50 with
                    // 8 edges.
                    if (in_HasBody)
                    {
                        // The body's mass uses the full radius even though its geom uses half. A
                        // radius of 100 gives pi×10000×0.01, about 314.
                        float mass = (float)Math.PI * (in_Radius * in_Radius);
                        this.MassPerPixel = DefaultMassPerPixel;
                        mass *= MassPerPixel;

                        this.Bod = BodyFactory.Instance.CreateCircleBody(in_Radius, mass);
                        this.Geo = new List<Geom>(0);

                        if (in_Radius > 500f)
                        {
                            this.Geo.Add(GeomFactory.Instance.CreateCircleGeom(this.Bod, in_Radius / 2.0f, 16, in_PhysicsSimulator));
                        }
                        else if (in_Radius > 200f)
                        {
                            this.Geo.Add(GeomFactory.Instance.CreateCircleGeom(this.Bod, in_Radius / 2.0f, 12, in_PhysicsSimulator));
                        }
                        else
                        {
                            this.Geo.Add(GeomFactory.Instance.CreateCircleGeom(this.Bod, in_Radius / 2.0f, 8, in_PhysicsSimulator));
                        }



                        this.Bod.Position = in_Position;

                        
                        // BODY is added after POINTGRAVITY, so Update applies custom gravity to
                        // the solid body after the empty gravity step.
                        this.Types.Add(PhysicsTypes.BODY);
                    }
                    break;

                default:
                    throw new Exception("This function can not create the type of object " + in_TypeToCreate);
            }
        }

        /// <summary>
        /// in_Strength and in_Softness become the spring constant and the damping constant, and
        /// 1000 is the breakpoint. This matches the argument order CloneJoint uses for
        /// LinearSpring. The start and end points are passed as given, and Bod stays null.
        /// </summary>
        public PhysicsObject(PhysicsTypes in_TypeToCreate, Vector2 in_Start, Vector2 in_End,Body in_StartBody, Body in_EndBody,  float in_Strength,float in_Softness)
        {
            switch (in_TypeToCreate)
            {
                case PhysicsTypes.SPRING:
                    this.Spring = new CyviRex.Phys.Dynamics.Springs.LinearSpring(in_StartBody, in_Start, in_EndBody, in_End, in_Strength, in_Softness, 1000);
                    this.Types = new List<PhysicsTypes>(0);
                    this.Types.Add(PhysicsTypes.SPRING);
                    this.Spring.Tag = this;


                    break;

                default:
                    throw new Exception("This function can not create the type of object " + in_TypeToCreate);
            }


        }

        public PhysicsObject(Vector2 in_Position, float in_Force, float in_Direction, PhysicsSimulator in_PhysicsSimulator)
        {
            // Builds an object emitter: a circle of radius 32 and mass 10 that ignores gravity and
            // neither collides nor responds. It serves as the body handed to the ObjectEmitter
            // every update. in_Force and in_Direction are not used.
            this.Bod = BodyFactory.Instance.CreateCircleBody(32f, 10);
            Geo = new List<Geom>(0);
            Geo.Add(GeomFactory.Instance.CreateCircleGeom(this.Bod, 32f, 8, in_PhysicsSimulator));
            Bod.Position = in_Position;
            // Tag is set directly here because this constructor does not call SetPhysicsDefaults.
            Bod.Tag = this;
            Bod.IsStatic = false;
            Bod.IgnoreGravity = true;

            for (int i = 0; i < Geo.Count; i++)
            {
                Geo[i].CollisionCategories = CollisionCategory.None;
                Geo[i].CollidesWith = CollisionCategory.None;
                Geo[i].CollisionResponseEnabled = false;
                Geo[i].Tag = this;

            }

            PhysicsEmitter = new ObjectEmitter(in_Position);

            Types = new List<PhysicsTypes>(0);
            Types.Add(PhysicsTypes.OBJECTEMITTER);
            // Going through the property writes None to every geom again and recomputes
            // RenderLayer from the new field value.
            CollisionLayer = CollisionCategory.None;

        }
        #endregion

         [XmlIgnore]
        [ContentSerializerIgnore]
        public Vector2 ObjectCenter
        {
            get
            {
                // Checks the spring centre first, then the body's ActualPosition, then the fixed
                // pin or spin motor anchor. Unlike Position, this does not handle Pin objects or
                // gravity-well-only objects, which throw.
                if (Spring != null)
                {
                    return Spring.GetGlobalCenter;
                }
                else if (Bod != null)
                {
                    return Bod.ActualPosition;
                }
                else if (FixedPin != null)
                {
                    return FixedPin.Anchor;
                }
                else if (UnfixedMotor != null)
                {
                    return UnfixedMotor.AnchorPoint;

                }
                else 
                {
                    throw new Exception("Cannot retreive center of unknown type. Please check Object Center property is complete.");
                }
            }
        
        }

        #region Clone
        /// <summary>
        /// Creates and returns an exact copy of 
        /// in_Object.
        /// </summary>
        /// <param name="in_Object"></param>
        /// <returns></returns>
        public PhysicsObject CloneObject(ref PhysicsObject in_Object,PhysicsSimulator in_PhysicsSimulator)
        {
            // Builds New from in_Object's brush outline rather than from its geoms, so the copy's
            // collision shape follows the brush vertices. Joints are not copied here; CloneJoint
            // adds them. None of New's parts are added to the simulator.
            PhysicsObject New = new PhysicsObject();

            #region Clone Body
            if (in_Object.Bod != null)
            {
                // Emitter objects get the same fixed circle as their constructor makes. All other
                // objects get a polygon body built from the brush outline with the source's mass.
                if (in_Object.PhysicsEmitter == null)
                {
                    New.Bod = BodyFactory.Instance.CreatePolygonBody(in_Object.Brush.Vertices, in_Object.Bod.Mass);
                }
                else
                {

                    New.Bod = BodyFactory.Instance.CreateCircleBody(32f, 10);
                }

                New.Bod.ActivationDistance = in_Object.Bod.ActivationDistance;
                New.Bod.Mass = in_Object.Bod.Mass;
                New.Bod.LinearDragCoefficient = in_Object.Bod.LinearDragCoefficient;
                New.Bod.RotationalDragCoefficient = in_Object.Bod.RotationalDragCoefficient;
                New.Bod.IsQuadraticDragEnabled = in_Object.Bod.IsQuadraticDragEnabled;
                New.Bod.QuadraticDragCoefficient = in_Object.Bod.QuadraticDragCoefficient;
                // Tag is copied and then overwritten with New, so the clone's body points at the
                // clone and not at the source.
                New.Bod.Tag = in_Object.Bod.Tag;
                New.Bod.IgnoreGravity = in_Object.Bod.IgnoreGravity;
                New.Bod.IsStatic = in_Object.Bod.IsStatic;
                New.Bod.Position = in_Object.Bod.Position;
                New.Bod.Rotation = in_Object.Bod.Rotation;
                New.Bod.Tag = New;
            }
            #endregion

            #region Clone Geoms


            if (in_Object.Geo != null && in_Object.Geo.Count != 0)
            {
                // One source geom becomes one polygon geom, or the emitter circle. Several geoms
                // become a SAT split with half as many pieces as brush vertices, so 12 vertices
                // give 6 pieces.
                if (in_Object.Geo.Count == 1)
                {
                    New.Geo = new List<Geom>();

                    if (in_Object.PhysicsEmitter == null)
                    {
                        New.Geo.Add(GeomFactory.Instance.CreatePolygonGeom(g_Game.GET.physicsSimulator, New.Bod, in_Object.Brush.Vertices, 0f));
                    }
                    else
                    {
                        New.Geo = new List<Geom>();
                        New.Geo.Add(GeomFactory.Instance.CreateCircleGeom(New.Bod, 32f, 8, g_Game.GET.physicsSimulator));

                    }
                }
                else if (in_Object.Geo.Count > 1)
                {
                    New.Geo = GeomFactory.Instance.CreateSATPolygonGeom(g_Game.GET.physicsSimulator, New.Bod, in_Object.Brush.Vertices, in_Object.Brush.Vertices.Count / 2);
                }

                // Every new geom copies restitution, friction and categories from the source's
                // first geom, so differences between the source's geoms are not carried over.
                for (int i = 0; i < New.Geo.Count; i++)
                {
                    New.Geo[i].RestitutionCoefficient = in_Object.Geo[0].RestitutionCoefficient;
                    New.Geo[i].FrictionCoefficient = in_Object.Geo[0].FrictionCoefficient;
                    New.Geo[i].CollisionCategories = in_Object.Geo[0].CollisionCategories;
                    New.Geo[i].CollidesWith = in_Object.Geo[0].CollidesWith;
                    New.Geo[i].Tag = New;
                }
            }
            #endregion

            #region Clone Brush
            // Joints and emitters get no brush.
            if (!in_Object.IsJoint && in_Object.PhysicsEmitter == null)
            {
                New.Brush = new PolygonBrush(in_Object.Brush.Vertices, in_Object.Brush.Color, in_Object.Brush.BorderColor, in_Object.Brush.BorderThickness, in_Object.Brush.Layer, in_Object.Brush.MyTexture);
                New.Brush.Load(g_Camera.GET.Graphics.GraphicsDevice);
            }
            #endregion

            #region Clone Variables
            if (in_Object.CameraTrack != null)
            {
                PhysicsObjects.CameraTrackObjects.CameraTrackObject.Clone(ref in_Object.CameraTrack, out New.CameraTrack);
            }

            New.CircleRadius = in_Object.CircleRadius;
            New.CustomGravity = in_Object.CustomGravity;

            if (in_Object.PhysicsEmitter != null)
            {
                PhysicsObjects.Emitters.ObjectEmitter.Clone(ref in_Object.PhysicsEmitter, out New.PhysicsEmitter);
            }

            // Emitters, controllers, particle points and Types are copied element by element into
            // new lists, so editing the clone's lists leaves the source's lists alone. Emitters
            // and controllers are also cloned individually.
            if (in_Object.Emitters != null && in_Object.Emitters.Count > 0)
            {
                New.Emitters = new List<PeldezaEmitter>();

                for (int i = 0; i < in_Object.Emitters.Count; i++)
                {
                    New.Emitters.Add(in_Object.Emitters[i].Clone());
                }
            }

            if (in_Object.ControllerObjects != null && in_Object.ControllerObjects.Count > 0)
            {
                New.ControllerObjects = new List<ControllerObject>();

                for (int i = 0; i < in_Object.ControllerObjects.Count; i++)
                {
                    New.ControllerObjects.Add(in_Object.ControllerObjects[i].Clone());
                }
            }

            New.IsEmitted = in_Object.IsEmitted;
            New.MassPerPixel = in_Object.MassPerPixel;

            if (in_Object.PointGravityBod != null)
            {
                // The gravity body is copied through Body's copying constructor. It and the sensor
                // geom each get a fresh ID from the editor, so the clone never shares the source's
                // IDs.
                New.PointGravityBod = new Body(in_Object.PointGravityBod);
                New.PointGravityAcceleration = in_Object.PointGravityAcceleration;
                New.PointGravityDifference = in_Object.PointGravityDifference;
                New.PointGravityDifferenceNormal = in_Object.PointGravityDifferenceNormal;
                New.PointGravityDistance = in_Object.PointGravityDistance;
                New.PointGravityBod.id = g_EditorStats.GET.GetUnusedID();
            }

            if (in_Object.PointGravityGeo != null)
            {
                New.PointGravityGeo = new Geom(New.PointGravityBod, in_Object.PointGravityGeo, in_PhysicsSimulator);
                New.PointGravityGeo.id = g_EditorStats.GET.GetUnusedID();
            }


            if (in_Object.PolygonForParticles != null && in_Object.PolygonForParticles.Count > 0)
            {
                New.PolygonForParticles = new ProjectMercury.Emitters.PolygonPointCollection();

                for (int i = 0; i < in_Object.PolygonForParticles.Count; i++)
                {
                    New.PolygonForParticles.Add(in_Object.PolygonForParticles[i]);
                }
            }

            if (in_Object.Types != null)
            {
                New.Types = new List<PhysicsTypes>();

                for (int i = 0; i < in_Object.Types.Count; i++)
                {
                    New.Types.Add(in_Object.Types[i]);
                }
            }

            // Setting None and then the source value routes through the CollisionLayer setter.
            // That pushes the categories to the new geoms and recomputes RenderLayer.
            New.CollisionLayer = CollisionCategory.None;
            New.CollisionLayer = in_Object.CollisionLayer;

            // Selection is cleared on the instance the method was called on. When CloneJoint calls
            // this method, that instance is in_Object.
            this.Selected = false;
            #endregion

            return New;
        }


        /// <summary>
        /// Similiar to clone object. Only fixed pin is made if initialised.
        /// Parameters are to provide a link to old bodies
        /// </summary>

        public PhysicsObject CloneJoint(ref PhysicsObject in_Object, PhysicsSimulator in_PhysicsSimulator, List<PhysicsObject> in_ParentList, int in_Parent1ID, int in_Parent2ID)
        {
            // Same as the main overload, with a spring attach offset of zero.
            return this.CloneJoint(ref in_Object, in_PhysicsSimulator, in_ParentList, in_Parent1ID, in_Parent2ID,Vector2.Zero);
        }

        /// <summary>
        /// Copies in_Object's joint onto a clone and rebinds it to new parent bodies found by ID,
        /// in in_ParentList when one is given or otherwise in the live simulator. Returns null when
        /// a needed parent cannot be found, and throws for rockets.
        /// </summary>
        public PhysicsObject CloneJoint(ref PhysicsObject in_Object, PhysicsSimulator in_PhysicsSimulator, List<PhysicsObject> in_ParentList, int in_Parent1ID, int in_Parent2ID,Vector2 in_SpringAttatchOffset)
        {

            //Clone the chemical to create my object yay
            PhysicsObject Clone = in_Object.CloneObject(ref in_Object,in_PhysicsSimulator);

            #region Clone Joints We Know
            // Pins need both parents. The list search uses else-if, so a body that matches
            // in_Parent1ID is never also taken as parent 2.
            if (in_Object.Pin != null)
            {
                //We Make a search for the body in accordance to their ID now
                Body ParentBody1 = null;
                Body ParentBody2 = null;

                if (in_ParentList == null)
                {
                    ParentBody1 = g_Game.GET.physicsSimulator.FindBodyFromID(in_Parent1ID, true); //Search Physics Engine For The ID This engine can find newly placed objects
                    ParentBody2 = g_Game.GET.physicsSimulator.FindBodyFromID(in_Parent2ID, true); //Search Physics Engine For The ID This engine can find newly placed objects

                }
                else
                {
                    //Search The List For The ID
                    for (int i = 0; i < in_ParentList.Count; i++)
                    {
                        if (in_ParentList[i].Bod != null)
                        {
                            if (in_ParentList[i].Bod.id == in_Parent1ID)
                            {
                                ParentBody1 = in_ParentList[i].Bod;
                            }
                            else if (in_ParentList[i].Bod.id == in_Parent2ID)
                            {
                                ParentBody2 = in_ParentList[i].Bod;
                            }
                        }
                    }
                }

                // A missing parent ends the clone with null, and the partly built Clone from
                // CloneObject is simply dropped.
                if (ParentBody1 == null || ParentBody2 == null)
                {
                    return null; //Abort Mission
                }




                //We now have our two bodies - Clone Time


                Vector2 AnchorPossible = in_Object.Pin.Body1.GetLocalPosition(in_Object.Pin.Anchor); //Obtain A Local Position
                // The anchor keeps its place relative to body 1. For example, an old body at
                // (100,100) with an anchor at (110,100) gives a local point of (10,0); with no
                // rotation, a new body at (300,50) puts the anchor at (310,50).
                AnchorPossible = ParentBody1.GetWorldPosition(AnchorPossible); //worldify
                Clone.Pin = new RevoluteJoint(ParentBody1, ParentBody2, AnchorPossible);


                // The cloned pin's Tag is set to Clone.
                Clone.Pin.Tag = Clone;
                // Motor and stiffness settings are copied field by field, including the raw
                // _TopMotorSpeed value.
                Clone.Pin.BiasFactor = in_Object.Pin.BiasFactor;
                Clone.Pin.Breakpoint = in_Object.Pin.Breakpoint;
                Clone.Pin.HasAMotor = in_Object.Pin.HasAMotor;
                Clone.Pin.Motor_Enabled = in_Object.Pin.Motor_Enabled;
                Clone.Pin.Motor_MaxTorque = in_Object.Pin.Motor_MaxTorque;
                Clone.Pin.Motor_Direction = in_Object.Pin.Motor_Direction;
                Clone.Pin._TopMotorSpeed = in_Object.Pin._TopMotorSpeed;
                Clone.Pin.Softness = in_Object.Pin.Softness;
            }

            // A spring needs at least one parent found by ID. A missing parent is recovered below
            // from the copied guide lines and a hit test, so that end attaches to whichever geom
            // lies under it.
            if (in_Object.Spring != null)
            {
                Body ParentBody1 = null;
                Body ParentBody2 = null;


                if (in_ParentList == null)
                {
                    ParentBody1 = g_Game.GET.physicsSimulator.FindBodyFromID(in_Parent1ID, true); //Search Physics Engine For The ID This engine can find newly placed objects
                    ParentBody2 = g_Game.GET.physicsSimulator.FindBodyFromID(in_Parent2ID, true); //Search Physics Engine For The ID This engine can find newly placed objects


                }
                else
                {
                    //Search The List For The ID
                    for (int i = 0; i < in_ParentList.Count; i++)
                    {
                        if (in_ParentList[i].Bod != null)
                        {
                            if (in_ParentList[i].Bod.id == in_Parent1ID)
                            {
                                ParentBody1 = in_ParentList[i].Bod;
                            }
                            else if (in_ParentList[i].Bod.id == in_Parent2ID)
                            {
                                ParentBody2 = in_ParentList[i].Bod;
                            }
                        }
                    }
                }

                if (ParentBody1 == null && ParentBody2 == null)
                {
                    return null; //Abort Mission
                }




                //Get Anchor Points
                Vector2 AnchorPoint1 = in_Object.Spring.AttachPoint1;
                // The source's attach points are reused unchanged for parents that were found.
                // RenderSpring converts them with Body.GetWorldPosition, so they are local to
                // their body.
                Vector2 AnchorPoint2 = in_Object.Spring.AttachPoint2;

                // For a missing first parent, the IDs are taken from the source spring's bodies
                // and swapped to match how copyFakeLineList stores them. The matching line's start
                // plus in_SpringAttatchOffset gives the world point to hit-test. If no line
                // matches, AttachPoint1 is hit-tested unchanged.
                if (ParentBody1 == null)
                {
                    //We can find parent body one by the second bodies anchor points
                    in_Parent1ID = in_Object.Spring.Body2.id;
                    in_Parent2ID = in_Object.Spring.Body1.id;

                    for (int i = 0; i < g_EditorStats.GET.copyFakeLineList.Count; i++)
                    {
                        if (g_EditorStats.GET.copyFakeLineList[i].BodyID1 == in_Parent2ID && g_EditorStats.GET.copyFakeLineList[i].BodyID2 == in_Parent1ID)
                        {
                            AnchorPoint1 = g_EditorStats.GET.copyFakeLineList[i].LineStart + in_SpringAttatchOffset; //Infact runs once
                            break;
                        }
                    }

                   
                    // A null result means no geom lies under that point, and the whole clone is
                    // abandoned.
                    Geom GeomThatExists = g_Game.GET.physicsSimulator.Collide(AnchorPoint1, g_Game.GET.physicsSimulator);

                    if (GeomThatExists == null)
                    {
                        return null; //Nothing available
                    }
                    else
                    {
                        ParentBody1 = GeomThatExists.body; //Set Parent Body 1
                        AnchorPoint1 = ParentBody1.GetLocalPosition(AnchorPoint1); //Localify it so when transformed later a new world point from the body can be obtained
                    }

                }

                // The second parent is recovered the same way, using the matching line's end
                // point.
                if (ParentBody2 == null)
                {
                    //We can find parent body two by the first bodies anchor points
                    in_Parent2ID = in_Object.Spring.Body1.id;
                    in_Parent1ID = in_Object.Spring.Body2.id;

                    for (int i = 0; i < g_EditorStats.GET.copyFakeLineList.Count; i++)
                    {
                        if (g_EditorStats.GET.copyFakeLineList[i].BodyID1 == in_Parent2ID && g_EditorStats.GET.copyFakeLineList[i].BodyID2 == in_Parent1ID)
                        {
                            AnchorPoint2 = g_EditorStats.GET.copyFakeLineList[i].LineEnd + in_SpringAttatchOffset;
                            break;
                        }
                    }

                    Geom GeomThatExists = g_Game.GET.physicsSimulator.Collide(AnchorPoint2, g_Game.GET.physicsSimulator);


                    if (GeomThatExists == null)
                    {
                        return null; //Nothing available
                    }
                    else
                    {
                        ParentBody2 = GeomThatExists.body; //Set Parent Body 2
                        AnchorPoint2 = ParentBody2.GetLocalPosition(AnchorPoint2); //Localify it so when transformed later a new world point from the body can be obtained
                    }

                }

           

                
                // The new spring takes the source's constants in its constructor, and they are
                // written again through the properties afterwards.
                Clone.Spring = new LinearSpring(ParentBody1, AnchorPoint1, ParentBody2, AnchorPoint2, in_Object.Spring.SpringConstant, in_Object.Spring.DampingConstant, in_Object.Spring.Breakpoint); //Make Joint
                Clone.Spring.Tag = Clone;
                Clone.Spring.Breakpoint = in_Object.Spring.Breakpoint;
                Clone.Spring.DampingConstant = in_Object.Spring.DampingConstant;
                Clone.Spring.SpringConstant = in_Object.Spring.SpringConstant; //Set Properites

            }


            // Fixed pins need only in_Parent1ID. The joint is copied with its static Clone, moved
            // onto the new body with its anchor transformed as for pins, and given a fresh editor
            // ID.
            if (in_Object.FixedPin != null)
            {
                Body ParentBody1 = null;
                if (in_ParentList == null)
                {
                    ParentBody1 = g_Game.GET.physicsSimulator.FindBodyFromID(in_Parent1ID, true); //Search Physics Engine For The ID This engine can find newly placed objects
                }
                else
                {
                    //Search We Have Bodies To Search With
                    for (int i = 0; i < in_ParentList.Count; i++)
                    {

                        //Find The Bodies
                        if (in_ParentList[i].Bod != null)
                        {
                            if (in_ParentList[i].Bod.id == in_Parent1ID)
                            {
                                ParentBody1 = in_ParentList[i].Bod;
                            }
                        }
                    }
                }

                if (ParentBody1 == null)
                {
                    return null;
                }




                //We now have our one body - Clone Time



                Vector2 AnchorPossible = in_Object.FixedPin.Body.GetLocalPosition(in_Object.FixedPin.Anchor); //Obtain A Local Position
                AnchorPossible = ParentBody1.GetWorldPosition(AnchorPossible); //worldify


                FixedRevoluteJoint.Clone(ref in_Object.FixedPin, out Clone.FixedPin);
                Clone.FixedPin.Body = ParentBody1;
                Clone.FixedPin.Anchor = AnchorPossible;
                // Clone has a FixedPin and no body or gravity body, so this write goes to
                // defaultID.
                Clone.ID = g_EditorStats.GET.GetUnusedID();
                Clone.FixedPin.Tag = Clone;
                Clone.FixedPin._Motor_Direction = in_Object.FixedPin._Motor_Direction;
                Clone.FixedPin._TopMotorSpeed = in_Object.FixedPin._TopMotorSpeed;
                Clone.FixedPin.Breakpoint = in_Object.FixedPin.Breakpoint;
                Clone.FixedPin.HasAMotor = in_Object.FixedPin.HasAMotor;
                Clone.FixedPin.MaxImpulse = in_Object.FixedPin.MaxImpulse;
                Clone.FixedPin.Motor_Enabled = in_Object.FixedPin.Motor_Enabled;
                Clone.FixedPin.Motor_MaxTorque = in_Object.FixedPin.Motor_MaxTorque;
                Clone.FixedPin.Softness = in_Object.FixedPin.Softness;
                Clone.FixedPin.Top_Motor_Speed = in_Object.FixedPin.Top_Motor_Speed;




            }

            // Like fixed pins, spin motors need only in_Parent1ID. The motor is copied first; its
            // anchor is then re-expressed against the new target body, and it gets a fresh ID.
            if (in_Object.UnfixedMotor != null)
            {
                Body ParentBody1 = null;
                if (in_ParentList == null)
                {
                    ParentBody1 = g_Game.GET.physicsSimulator.FindBodyFromID(in_Parent1ID, true); //Search Physics Engine For The ID This engine can find newly placed objects
                }
                else
                {
                    //Search We Have Bodies To Search With
                    for (int i = 0; i < in_ParentList.Count; i++)
                    {

                        //Find The Bodies
                        if (in_ParentList[i].Bod != null)
                        {
                            if (in_ParentList[i].Bod.id == in_Parent1ID)
                            {
                                ParentBody1 = in_ParentList[i].Bod;
                            }
                        }
                    }
                }

                if (ParentBody1 == null)
                {

                    return null;
                }




                //We now have our one body - Clone Time

               SpinMotor.Clone(ref in_Object.UnfixedMotor, out Clone.UnfixedMotor);



                Vector2 AnchorPossible = in_Object.UnfixedMotor.TargetBod.GetLocalPosition(in_Object.UnfixedMotor.AnchorPoint); //Obtain A Local Position
                AnchorPossible = ParentBody1.GetWorldPosition(AnchorPossible); //worldify


                //We Dont Need To Recreate It Since It Is An Attribute of a physicsobject
                Clone.UnfixedMotor.AnchorPoint = AnchorPossible;
                Clone.UnfixedMotor.TargetBod = ParentBody1;

                Clone.ID = g_EditorStats.GET.GetUnusedID();
                Clone.UnfixedMotor.Tag = Clone;



            }



            // A rocket makes this method throw, even after the joint branches above have already
            // run.
            if (in_Object.Rocket != null)
            {
                throw new NotImplementedException("Cannot clone Rockets");

            }

            #endregion

            return Clone;
        }

        #endregion

        /// <summary>
        /// Sets the template object that the object emitter spawns. Without an emitter, the call
        /// only writes a message to the console.
        /// </summary>
        public void SetObjectEmittersObject(PhysicsObject in_Object)
        {
            if (PhysicsEmitter != null)
            {
                PhysicsEmitter.ObjectToSpawn = in_Object;
            }
            else
            {
                Console.WriteLine("Failed To Add Object To Object Emitter : No Emitter Exists");
            }
        }


        /// <summary>
        /// Sets temporary physics defaults for this objects geoms and bodies
        /// </summary>
        public void SetPhysicsDefaults()
        {
            
            // Resets the body to dynamic, auto-idling, affected by gravity and enabled, and tags
            // it with this wrapper so joint and render-layer code can reach the PhysicsObject. The
            // ActivationDistance of 1000 overwrites any earlier value, so constructors set their
            // own afterwards.
            if (Bod != null)
            {
                Bod.IsStatic = false;
                Bod.IsAutoIdle = true;
                Bod.MinimumVelocity = 2.0f;
                Bod.ActivationDistance = 1000.0f;
                Bod.IgnoreGravity = false;
                Bod.Enabled = true;
                Bod.Tag = this;
            }

            if (Geo != null)
            {
                for (int i = 0; i < Geo.Count; i++)
                {
                    // Geoms return to restitution 0.1, friction 0.5, and all five categories both
                    // ways. The collisionlayer field is not touched here.
                    Geo[i].RestitutionCoefficient = 0.1f;
                    Geo[i].FrictionCoefficient = 0.5f;
                    Geo[i].CollisionEnabled = true;
                    Geo[i].CollisionResponseEnabled = true;

                    Geo[i].CollisionCategories = CollisionCategory.Cat1 | CollisionCategory.Cat2 | CollisionCategory.Cat3 | CollisionCategory.Cat4 | CollisionCategory.Cat5;
                    Geo[i].CollidesWith = CollisionCategory.Cat1 | CollisionCategory.Cat2 | CollisionCategory.Cat3 | CollisionCategory.Cat4 | CollisionCategory.Cat5;
                    Geo[i].Tag = this;
                }
            }


            // CustomGravity is cleared, so UpdateBody adds no extra force until CustimiseGravity
            // sets one.
            CustomGravity = Vector2.Zero;

            
        }

        /// <summary>
        /// From a set of vertices, sets a polygon to emit particles
        /// </summary>
        public void SetupParticlePolygon(ref Vertices in_Verts)
        {
            // An existing collection is cleared and refilled, so the particle polygon always
            // mirrors the latest vertices passed in. The points are copied one at a time.
            if (PolygonForParticles == null)
            {
                PolygonForParticles = new ProjectMercury.Emitters.PolygonPointCollection();
            }
            else
            {
                PolygonForParticles.Clear();
            }

            for (int i = 0; i < in_Verts.Count; i++)
            {
                PolygonForParticles.Add(in_Verts[i]); //Copy the polygon so that the emitter is able to 
            } //It only accepts polygon pointer 
        }

        public void ScaleObject(float in_Scale)
        {
            // Scales each geom's local vertices in place. Assigning Matrix to itself runs its
            // setter after the change.
            for (int i = 0; i < Geo.Count; i++)
            {
                Geo[i].localVertices.Scale(in_Scale);
                Geo[i].Matrix = Geo[i].Matrix;
            }

            // The activation distance scales linearly. The brush outline is scaled and reassigned
            // the same way, and the particle polygon is then rebuilt from the brush's
            // ActualVertices.
            this.Bod.ActivationDistance *= in_Scale;
            this.Brush.Vertices.Scale(in_Scale);
            Brush.Vertices = Brush.Vertices;


            this.SetupParticlePolygon(ref Brush.ActualVertices);


            // Mass is multiplied by in_Scale itself, not by its square, so a scale of 2 turns a
            // mass of 50 into 100. Inertia is the new mass times the brush outline's
            // moment-of-inertia factor.
            Bod.Mass = Bod.Mass * in_Scale;
            Bod.MomentOfInertia = Bod.Mass * Brush.Vertices.GetMomentOfInertia();
        }


        public void ScaleMass(float in_Scale)
        {
            // Same mass and inertia update as ScaleObject, but without resizing anything. A mass
            // of 50 scaled by 0.5 becomes 25.
            Bod.Mass = Bod.Mass * in_Scale;
            Bod.MomentOfInertia = Bod.Mass * Brush.Vertices.GetMomentOfInertia();
        }

        public void ChangeMass(float in_Mass)
        {
            // Inertia is recomputed from the brush outline so that it stays consistent with the
            // new mass.
            Bod.Mass = in_Mass;
            Bod.MomentOfInertia = Bod.Mass * Brush.Vertices.GetMomentOfInertia();
        }

        public void ResetMass()
        {
            // Restores the area-based mass: a brush area of 5,000 at 0.01 gives 50. Both Bod and
            // Brush must exist.
            Bod.Mass = Brush.Vertices.GetArea() * MassPerPixel;
            Bod.MomentOfInertia = Bod.Mass * Brush.Vertices.GetMomentOfInertia();
        }
        public void AddCameraObject()
        {
            // Creates a tracker at the body's position, registers it with the camera, and adds
            // CAMERATRACK so Update moves the tracker with the body.
            CameraTrack = new CameraTrackObject(this.Bod.Position, 1f, 100.0f);
            g_Camera.GET.CameraObjects.Add(CameraTrack);
            Types.Add(PhysicsTypes.CAMERATRACK);

        }

        public void RemoveCameraObject()
        {
            // RemoveFromPhysics calls this for every object, so an object without a tracker just
            // returns.
            if (this.CameraTrack == null)
            {
                return; //most likely already null
            }

            g_Camera.GET.CameraObjects.Remove(CameraTrack);
            Types.Remove(PhysicsTypes.CAMERATRACK);
            CameraTrack = null;
            return;
        }

        public bool AmIBeingTrackedByTheCamera()
        {
            if (CameraTrack == null)
            {
                return false;
            }

            return true;
        }
        public void AddControllerObject(StackIt.Code.SmoothButton in_Button, ControllerObjectDirection in_Direction, ControllerObjectMode in_Mode, ControllerObjectType in_Type)
        {
            // The list is created on first use, and CONTROLLER is added to Types only once. Update
            // therefore runs UpdateControllers once per frame, however many controllers exist.
            if (ControllerObjects == null)
            {
                ControllerObjects = new List<ControllerObject>();
            }

            ControllerObjects.Add(new ControllerObject(in_Button, in_Mode, in_Direction, in_Type));

            if (!this.Types.Contains(PhysicsTypes.CONTROLLER))
            {
                Types.Add(PhysicsTypes.CONTROLLER);
            }
        }

        public void RemoveControllerObjects()
        {
            // Clears the controllers but leaves the CONTROLLER entry in Types. UpdateControllers
            // then loops over an empty list.
            if (this.ControllerObjects != null)
            {
                ControllerObjects.Clear();

            }
        }

        public bool AmIBeingControlled()
        {
            if (ControllerObjects != null && ControllerObjects.Count > 0)
            {
                return true;
            }

            return false;
        }

        public int HowManyControlsDoIHave()
        {
            if (ControllerObjects == null)
            {
                return 0;
            }

            return ControllerObjects.Count;
        }
        
        public bool DoIHaveAcontrollerUsingThisButton(StackIt.Code.SmoothButton in_Button)
        {
            // HowManyControlsDoIHave returns 0 for a null list, so the loop below never reads a
            // null list.
            if (HowManyControlsDoIHave() < 1)
            {
                return false;
            }

            for (int i = 0; i < ControllerObjects.Count; i++)
            {
                if (ControllerObjects[i].TriggerButton == in_Button)
                {
                    return true;
                }
            }

            return false;
        }

        public void RemoveAllControllers()
        {
            // Has the same effect as RemoveControllerObjects.
            if (ControllerObjects != null)
            {
                ControllerObjects.Clear();

            }
        }

        public int HowManyEmittersDoIHave()
        {
            if (this.Emitters == null)
            {
                return 0;

            }

            return this.Emitters.Count;
        }

        public MotorType GetMyMotorType()
        {
            // Priority is a motorised pin, then a motorised fixed pin, then any spin motor. Plain
            // pins and plain fixed pins report None.
            if (this.Pin != null && this.Pin.HasAMotor)
            {
                return MotorType.Pin;
            }

            else if (this.FixedPin != null && this.FixedPin.HasAMotor)
            {
                return MotorType.FixedPin;
            }

            else if (this.UnfixedMotor != null)
            {
                return MotorType.Spin;
            }

            return MotorType.None;
        }

        public void EndPlayMode()
        {
            // Only spin motors have work here: their sound is stopped immediately. The pin and
            // fixed pin cases do nothing.
            switch (GetMyMotorType())
            {
                case MotorType.Pin:

                    break;

                case MotorType.FixedPin:

                    break;

                case MotorType.Spin:

                    if (UnfixedMotor != null && UnfixedMotor.AudioSound != null)
                    {
                        UnfixedMotor.AudioSound.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
                    }
                    break;
            }
            
        }
        
        public void AddParticleEmitter(ParticleType in_Type, Color in_Color, float in_Amount, float in_Size)
        {
            if (this.Emitters == null)
            {
                Emitters = new List<PeldezaEmitter>();
            }

            // At most five emitters are kept, and further calls return without adding one. Each
            // emitter receives the brush area, so the object needs a Brush.
            if (Emitters.Count >= 5)
            {
                return;
            }



            this.Emitters.Add(new PeldezaEmitter(in_Type, Vector2.Zero, in_Amount, in_Size, in_Color, Brush.ActualVertices.GetArea()));
            if (!Types.Contains(PhysicsTypes.PARTICLEEMITTER))
            {
                Types.Add(PhysicsTypes.PARTICLEEMITTER);
            }

        }

        public void CustimiseGravity(bool in_IgnoreNormalGravity, Vector2 in_CustomGravity)
        {
            if (Bod != null)
            {
                this.Bod.IgnoreGravity = in_IgnoreNormalGravity;
            }


            // Passing (-1,-1) leaves CustomGravity as it was while still applying
            // in_IgnoreNormalGravity. Any other vector, including zero, replaces it.
            if (in_CustomGravity != -(Vector2.One)) //So it  doesn't change the gravity
            {
                this.CustomGravity = in_CustomGravity;
            }



        }

        public void CustimiseBounceAndFriction(float in_Bounce, float in_Friction)
        {

            if (Geo != null)
            {
                for (int i = 0; i < Geo.Count; i++)
                {
                    // A value of -1 leaves that coefficient unchanged, so (-1, 0.8) changes only
                    // friction. With no geoms, nothing happens.
                    if (in_Bounce != -1)
                    {
                        Geo[i].RestitutionCoefficient = in_Bounce;
                    }

                    if (in_Friction != -1)
                    {
                        Geo[i].FrictionCoefficient = in_Friction;
                    }
                }

                return;
            }


        }

        


        //Physics 
        public void AddToPhysics(PhysicsSimulator in_PhysicsSimulator)
        {
            if (this.Bod != null)
            {
                // Registers every non-null body, geom list, gravity sensor and joint. The spin
                // motor is not passed to the simulator; UpdateMotor drives it each frame.
                in_PhysicsSimulator.Add(this.Bod);
            }

            if (this.Geo != null)
            {
                in_PhysicsSimulator.Add(this.Geo);
            }

            if (this.PointGravityBod != null)
            {
                in_PhysicsSimulator.Add(this.PointGravityBod);

            }

            if (this.PointGravityGeo != null)
            {
                in_PhysicsSimulator.Add(this.PointGravityGeo);

            }



            if (this.FixedPin != null)
            {
                in_PhysicsSimulator.Add(this.FixedPin);
            }


            if (this.Pin != null)
            {
                in_PhysicsSimulator.Add(this.Pin);
            }

            if (this.Spring != null)
            {
                in_PhysicsSimulator.Add(this.Spring);
            }
        }


        public void RemoveFromPhysics(PhysicsSimulator in_PhysicsSimulator)
        {
            // The camera tracker is unregistered first, so the camera stops following an object
            // that is being removed.
            this.RemoveCameraObject();
            if (this.Bod != null)
            {
                in_PhysicsSimulator.Remove(this.Bod);
            }

            if (this.Geo != null)
            {
                in_PhysicsSimulator.Remove(this.Geo);
            }

            if (this.PointGravityBod != null)
            {
                in_PhysicsSimulator.Remove(this.PointGravityBod);

            }

            if (this.PointGravityGeo != null)
            {
                in_PhysicsSimulator.Remove(this.PointGravityGeo);

            }


            if (this.FixedPin != null)
            {
                in_PhysicsSimulator.Remove(this.FixedPin);
            }

            if (this.Spring != null)
            {
                in_PhysicsSimulator.Remove(this.Spring);
            }

            if (this.Pin != null) 
            {
                in_PhysicsSimulator.Remove(this.Pin);
            }
        }


        #region Point Gravty
        public bool OnPointGravityCollsion(Geom geom1, Geom geom2, ContactList contactList)
        {
            // Skips the well's own body, pairs where both bodies are static, and bodies that are
            // disposed or disabled.
            if ((this.PointGravityBod == geom2.Body) || (this.PointGravityBod.IsStatic && geom2.Body.IsStatic) || (geom2.Body.IsDisposed == true || geom2.Body.Enabled == false))
            {
                return false; //We reject this
            }

            // The pull is the unit direction from the well to the body, times the well's mass,
            // divided by the distance, then negated so it points back at the well. For example, a
            // body 400 to the right of a well of mass 1000 gives (1,0)×1000/400 = (2.5,0), which
            // is applied as (-2.5,0).
            this.PointGravityDifference = geom2.Body.Position - this.PointGravityBod.Position;
            this.PointGravityDifferenceNormal = this.PointGravityDifference;
            this.PointGravityDifferenceNormal.Normalize();
            this.PointGravityDistance = this.PointGravityDifference.Length(); //We only use magnitude as we going to use it to devide by itself for magnitude


            // Bodies closer than 200 get no pull, which also keeps the division well away from a
            // zero distance.
            if (this.PointGravityDistance < 200)
            {
                return false; //We reject as the distances are too close
            }

            this.PointGravityAcceleration = Vector2.Multiply(this.PointGravityDifferenceNormal, this.PointGravityBod.Mass);
            this.PointGravityAcceleration = Vector2.Divide(this.PointGravityAcceleration, this.PointGravityDistance);

            this.PointGravityAcceleration = -this.PointGravityAcceleration; //Thanks Tutorial
            geom2.Body.ApplyForce(ref this.PointGravityAcceleration);

            return false; //We dont care about best result - It just needs to tell us the objects that collided with it
        }

        #endregion

        #region Updating
        public void Update(Microsoft.Xna.Framework.GameTime in_GameTime, PhysicsSimulator in_PhysicsSimulator)
        {
            // Types must be set. Objects from a failed custom creation have none, so Update throws
            // for them.
            if (Types == null)
            {
                throw new Exception("Cannot Update Null Type");
            }

            if (TimeTillNextSpringSound > 0)
            {
                // The sound timer uses real elapsed time, while the lifetime below uses game time.
                // TimeSpan.Milliseconds is the millisecond component, 0 to 999, so a 16 ms frame
                // subtracts 0.016.
                TimeTillNextSpringSound -= in_GameTime.ElapsedRealTime.Milliseconds / 1000f;
            }
            //Check if emittre
            if (this.IsEmitted == true)
            {
                this.TimeLeftToLive -= in_GameTime.ElapsedGameTime.Milliseconds / 1000f; //work's in mili
                // When the lifetime runs out, the object leaves the simulator and WorldObjects,
                // but the rest of this frame's update still runs for it.
                if (this.TimeLeftToLive <= 0)
                {
                    this.RemoveFromPhysics(in_PhysicsSimulator);
                    g_Game.GET.WorldObjects.Remove(this);
                    Console.WriteLine("Emitter object has been removed");
                    
                }
            }

            // Each entry in Types gets its own routine, in list order. Kinds with no case here are
            // skipped.
            for (int i = 0; i < Types.Count; i++)
            {
                switch (Types[i])
                {
                    case PhysicsTypes.BODY:
                        UpdateBody();

                        break;
                    case PhysicsTypes.SPRING:
                        UpdateSpring(in_PhysicsSimulator);

                        break;
                    case PhysicsTypes.FIXEDSPRING:
                        UpdateFixedSpring();
                        break;
                    case PhysicsTypes.PIN:
                        UpdatePin();
                        break;

                    case PhysicsTypes.FIXEDPIN:
                        UpdateFixedPin();
                        break;
                    case PhysicsTypes.SPINMOTOR:
                        UpdateMotor();
                        break;
                    case PhysicsTypes.FIXEDMOTOR:
                        UpdateFixedMotor();

                        if (this.FixedPin.Controllers == null && this.ControllerObjects != null) //Losing memeory references
                        {
                            this.FixedPin.Controllers = this.ControllerObjects; //Lost references to pointer
                        }
                        break;

                    case PhysicsTypes.UNFIXEDMOTOR:
                        UpdateUnfixedMotor();
                        break;

                    case PhysicsTypes.ROCKET:
                        UpdateRocket(in_GameTime);
                        break;
                    case PhysicsTypes.POINTGRAVITY:
                        UpdateGravity();
                        break;
                    case PhysicsTypes.CAMERATRACK:
                        UpdateCameraTrack(in_GameTime);
                        break;
                    case PhysicsTypes.ROUTINE:
                        UpdateRoutine();
                        break;
                    case PhysicsTypes.PARTICLEEMITTER:
                        UpdateParticleEmitter();
                        break;
                    case PhysicsTypes.OBJECTEMITTER:
                        UpdateObjectEmitter(in_GameTime);
                        break;
                    case PhysicsTypes.CONTROLLER:
                        UpdateControllers(in_GameTime);
                        break;
                  
                    
                }
            }

        }
        #endregion

        #region Rendering

        /// <summary>
        /// Draws only joint roles and the object emitter. Bodies are drawn through Render, so the
        /// two passes can be called in whatever order the caller needs.
        /// </summary>
        public void RenderJoints()
        {
            if (Types == null)
            {
                throw new Exception("Cannot Render Null Type");
            }
            //In this function because render order is necessary for joints
            for (int i = 0; i < Types.Count; i++)
            {
                switch (Types[i])
                {
                
                    case PhysicsTypes.SPRING:
                        this.RenderSpring(false);
                        break;
                    case PhysicsTypes.FIXEDSPRING:
                        this.RenderSpring(false);
                        break;
                    case PhysicsTypes.PIN:
                        this.RenderPin();
                        break;

                    case PhysicsTypes.FIXEDPIN:
                        this.RenderFixedPin();
                        break;
                    case PhysicsTypes.SPINMOTOR:
                        this.RenderMotor();
                        break;
                    case PhysicsTypes.FIXEDMOTOR:
                        this.RenderFixedMotor();
                        break;

                    case PhysicsTypes.OBJECTEMITTER:
                        RenderObjectEmitter();
                        break;

                }
            }
        }

        
        /// <summary>
        /// This function is to be used to render previews of object emitters,
        /// it renders objects based on the input position.
        /// </summary>
        /// <param name="in_Position"></param>
        public void RenderBodyAt(Vector2 in_Position)
        {
            // Joints have no body to draw, so previews skip them.
            if (this.IsJoint)
            {
                return;
            }

            this.RenderBody(in_Position);
        }

        public void RenderBodyAtScaled(Vector2 in_Position, float SizeToMake)
        {
           
            // Copies the outline and scales it by the longest vertex divided by SizeToMake; a
            // longest vertex of 50 and a SizeToMake of 100 give 0.5. A new brush is built and
            // loaded on every call, and the body's current rotation is used.
            Vertices NewScaled = new Vertices(this.Brush.Vertices);
            NewScaled.Scale(NewScaled.GetLengthOfLongestVert() / SizeToMake);
            PolygonBrush BrushInstance = new PolygonBrush(NewScaled, this.Brush.Color, this.Brush.BorderColor, this.Brush.BorderThickness, this.Brush.Layer, this.Brush.MyTexture);
            BrushInstance.Load(g_Camera.GET.Graphics.GraphicsDevice);

            BrushInstance.Render(in_Position, Bod.Rotation);
        }

        public void Render()
        {
            this.RenderBody();
        }
        #endregion

        #region Object Functionality

        /// <summary>
        /// Applies the custom gravity force to the body
        /// </summary>
        private void UpdateBody()
        {
            // The force is CustomGravity times 10 times mass, so every body gets the same
            // acceleration. For example, (0,1) on a mass of 50 gives (0,500).
            this.Bod.ApplyForce(CustomGravity * 10 * Bod.Mass);
        }

        private void UpdateSpring(PhysicsSimulator in_PhysicsSimulator)
        {
            // A spring flagged for removal leaves the simulator and WorldObjects and does nothing
            // else this frame. Disabled springs make no sound.
            if (Spring.ShouldRemoveOnNextFrame)
            {
               RemoveFromPhysics(in_PhysicsSimulator);
               g_Game.GET.WorldObjects.Remove(this);
               return;
            }

            if (!Spring.Enabled)
            {
                return;
            }

            // At most one sound plays every 0.5 s, and only when the spring is stretched beyond
            // 105% of its rest length. The stretch is rescaled to 0 at rest and 1 at the
            // breakpoint: a rest length of 100, a breakpoint of 200 and a length of 150 give 0.5,
            // so the second and third arguments are 55 and 30.
            if (TimeTillNextSpringSound < 0)
            {
                TimeTillNextSpringSound = 0.5f;
                if (Spring.GetCurrentLength() > Spring.RestLength * 1.05f)
                {
                    float Speed = Spring.GetCurrentLength() - Spring.RestLength;
                    Speed = Speed / (Spring.Breakpoint - Spring.RestLength); //1.0f means completly extended
                    NORTALOR.AudioManager.GET.ChangePitchVolumeAndPlay("Rope Stretch", 45 + (Speed * 20), (Speed * 50) + 5);
                }

            }

        }

        private void UpdateFixedSpring()
        {
            throw new NotImplementedException();
        }

        private void UpdatePin()
        {
            return;
        }

        private void UpdateFixedPin()
        {

            return;
        }

        private void UpdateMotor()
        {
            // The motor steps by a fixed 0.01 scaled by the slow-motion factor rather than by
            // frame time, and it reads the controllers by reference.
            UnfixedMotor.Update(0.01f * g_Constants.GET.SlowMotion,ref ControllerObjects); //Haha much logic win

        }

        private void UpdateFixedMotor()
        {

            return;

        }

        private void UpdateUnfixedMotor()
        {
            return;
        }

        private void UpdateRocket(GameTime in_GameTime)
        {
            this.Rocket.Update(in_GameTime, ref Bod);

        }

        private void UpdateGravity()
        {
            return;/*Not needed*/
        }

        private void UpdateCameraTrack(GameTime in_GameTime)
        {
            if (this.CameraTrack != null)
            {
                // Only objects with a body can be tracked, since the tracker is moved to
                // Bod.Position.
                this.CameraTrack.Update(in_GameTime, this.Bod.Position);
            }
        }

        private void UpdateRoutine()
        {
            throw new NotImplementedException();

        }

        private void UpdateParticleEmitter()
        {
            for (int i = 0; i < Emitters.Count; i++)
            {
                // Each emitter picks its effect by casting its Type to an index into
                // PolyParticleEffects, then fires it over PolygonForParticles at the body's
                // current position and rotation.
                CastleCrushers.Source.g_ParticleEmitters.GET.PolyParticleEffects[(int)Emitters[i].Type].TriggerPoly(ref Bod.ActualPosition,ref Bod.ActualRotation,ref Emitters[i].SpawnMulti,ref Emitters[i].Size,ref Emitters[i].Color,ref PolygonForParticles);
            }
        }

        private void UpdateObjectEmitter(GameTime in_GameTime)
        {
            // The emitter receives the anchor body and the controllers by reference every frame.
            PhysicsEmitter.Update(in_GameTime, ref Bod, ref ControllerObjects);
        }

        private void UpdateControllers(GameTime in_GameTime)
        {
            if (ControllerObjects != null)
            {
                for (int i = 0; i < ControllerObjects.Count; i++)
                {
                    ControllerObjects[i].Update();
                }
            }
        }
        #endregion

        #region Rendering
        /// <summary>
        /// Converts a normal  color to its selection color equivalent setup in the properties
        /// </summary>
        /// <param name="in_Color"></param>
        /// <returns></returns>
        public Color ConvertToSelectionColor(Color in_Color)
        {


                // Each channel, alpha included, becomes the absolute difference from the
                // configured selection colour. For example, (1,1,1,1) against (0.2,0.4,1,0.5)
                // gives (0.8,0.6,0,0.5), and channels that match become zero.
                Vector4 Difference = in_Color.ToVector4() - g_Constants.GET.SelectionColorObjects.ToVector4();
                Difference.W = Math.Abs(Difference.W);
                Difference.X = Math.Abs(Difference.X);
                Difference.Y = Math.Abs(Difference.Y);
                Difference.Z = Math.Abs(Difference.Z);

                return new Color(Difference);


        }
        
        private void RenderBody()
        {
            if (Bod != null)
            {
                // Selected bodies are drawn with both fill and border passed through
                // ConvertToSelectionColor.
                if (Selected)
                {

                    if (Brush != null)
                    {
                        Brush.Render(Bod.Position, Bod.Rotation, ConvertToSelectionColor(this.Brush._color), ConvertToSelectionColor(this.Brush._borderColor));
                    }



                }
                else
                {
                    if (Brush != null)
                    {
                        Brush.Render(Bod.Position, Bod.Rotation);
                    }
                }
            }
        }

        public void RenderBodyPlusOffset(Vector2 in_Offset)
        {
            if (Bod != null)
            {
                if (Brush != null)
                {
                    // Draws at the body's position shifted by in_Offset, ignoring selection.
                    Brush.Render(Bod.Position + in_Offset, Bod.Rotation);
                }
            }
        }

        private void RenderBody(Vector2 in_Position)
        {
            if (Bod != null)
            {
                if (Selected)
                {

                    if (Brush != null)
                    {
                        // Previews of selected bodies use a fixed light grey for both fill and
                        // border instead of the selection conversion.
                        Brush.Render(in_Position, Bod.Rotation, new Color((byte)210, (byte)210, (byte)210, (byte)220), new Color((byte)210, (byte)210, (byte)210, (byte)220));
                    }



                }
                else
                {
                    if (Brush != null)
                    {
                        Brush.Render(in_Position, Bod.Rotation);
                    }
                }
            }
        }







        public void RenderSpring(bool in_IgnoreSelection)
        {

            // Draws the spring as a row of segment sprites starting at the first anchor, plus one
            // end sprite at each anchor. Selected springs are skipped unless in_IgnoreSelection is
            // true, which also bypasses RenderWhenRunning.
            if (this.Spring != null && this.Spring.Enabled)
            {
                if (Selected == false || in_IgnoreSelection)
                {
                    if (this.Spring.RenderWhenRunning ==true || in_IgnoreSelection) //So we can get ignore selection
                    {
                        //Intialiseise the os spring
                        Vector2 WorldAnchor1 = this.Spring.Body1.GetWorldPosition(this.Spring.AttachPoint1);
                        Vector2 WorldAnchor2 = this.Spring.Body2.GetWorldPosition(this.Spring.AttachPoint2);

                        float Orientation = PeldezaMath.GET.AngleFromVectorRadians(WorldAnchor1 - WorldAnchor2);

                        // Length is a ratio to the rest length, so a spring at length 150 with a
                        // rest length of 100 gives 1.5. Segments are then spaced 24 apart and
                        // drawn at an X scale of 0.375.
                        float CurrentLength = this.Spring.GetCurrentLength() / this.Spring.RestLength;






                        // The segment count follows the rest length, not the current length. A
                        // rest length of 100 gives i from 0 to 6, seven segments, which spread
                        // apart as the spring stretches.
                        for (int i = 0; i < this.Spring.RestLength / 16.0f; i++)
                        {
                            g_Camera.GET.RenderSpriteScaledRotated(g_ContentLoader.GET.Spring, WorldAnchor1 + PeldezaMath.GET.GetOffset(Orientation + (MathHelper.Pi / 2), (16.0f *CurrentLength * i)), Color.White, new Vector2(CurrentLength *0.25f, 0.5f), Orientation, true);
                        }


                        g_Camera.GET.RenderSpriteScaledRotated(g_ContentLoader.GET.JointSpriteSpring, WorldAnchor1, this.Spring.Body1.Rotation, 0.125f, 0); //Place Two circles at the end of each point
                        g_Camera.GET.RenderSpriteScaledRotated(g_ContentLoader.GET.JointSpriteSpring, WorldAnchor2, this.Spring.Body2.Rotation, 0.125f, 0);




                    }
                }
            }


        }
        public void RenderSpring(bool in_IgnoreSelection,Color bob)
        {

            // Same drawing as the other overload, but every sprite is tinted with bob.
            if (this.Spring != null && this.Spring.Enabled)
            {
                if (Selected == false || in_IgnoreSelection)
                {
                    if (this.Spring.RenderWhenRunning == true || in_IgnoreSelection) //So we can get ignore selection
                    {
                        //Intialiseise the os spring
                        Vector2 WorldAnchor1 = this.Spring.Body1.GetWorldPosition(this.Spring.AttachPoint1);
                        Vector2 WorldAnchor2 = this.Spring.Body2.GetWorldPosition(this.Spring.AttachPoint2);

                        float Orientation = PeldezaMath.GET.AngleFromVectorRadians(WorldAnchor1 - WorldAnchor2);

                        float CurrentLength = this.Spring.GetCurrentLength() / this.Spring.RestLength;




                        for (int i = 0; i < this.Spring.RestLength/ 16.0f; i++)
                        {
                            g_Camera.GET.RenderSpriteScaledRotated(g_ContentLoader.GET.Spring, WorldAnchor1 + PeldezaMath.GET.GetOffset(Orientation + (MathHelper.Pi / 2), (16.0f * CurrentLength * i)), bob, new Vector2(CurrentLength * 0.25f, 0.5f), Orientation, true);
                        }

                      
                        g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.JointSpriteSpring, WorldAnchor1, bob, this.Spring.Body1.Rotation, 0.125f, 0); //Place two circles at the end of each point
                        g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.JointSpriteSpring, WorldAnchor2, bob, this.Spring.Body2.Rotation, 0.125f, 0);




                    }
                }
            }


        }
      
        private void RenderFixedSpring()
        {
            throw new NotImplementedException();

        }

        private void RenderPin()
        {
            if (this.Pin == null)
            {
                return;
            }
            // While editing or testing, the stored Anchor is drawn; in other editor states
            // CurrentAnchor is used. The sprite turns with body 1.
            if (g_Constants.GET.EditorState == EditorStateType.EDITING || g_Constants.GET.EditorState == EditorStateType.TESTING)
            {
                if (this.Selected)
                {
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.JointSpritePin, this.Pin.Anchor, g_Constants.GET.SelectionColorJoints, this.Pin.Body1.Rotation, 0.125f, 1);
                }
                else
                {
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.JointSpritePin, this.Pin.Anchor, Color.White, this.Pin.Body1.Rotation, 0.125f, 1);
                }
            }
            else
            {
                if (this.Selected)
                {
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.JointSpritePin, this.Pin.CurrentAnchor, g_Constants.GET.SelectionColorJoints, this.Pin.Body1.Rotation, 0.125f, 1);
                }
                else
                {
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.JointSpritePin, this.Pin.CurrentAnchor, Color.White, this.Pin.Body1.Rotation, 0.125f, 1); //Static Body 1 Could turn into null body Lost the Bodies Map
                }
            }
        }

        private void RenderFixedPin()
        {
            if (this.FixedPin != null)
            {
                if (this.Selected)
                {
                    // Fixed pins draw unrotated at their anchor, in the joint selection colour
                    // when selected.
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.JointSpritePinFixed, this.FixedPin.Anchor, g_Constants.GET.SelectionColorJoints, 0, 0.125f, 1);
                }
                else
                {
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.JointSpritePinFixed, this.FixedPin.Anchor, Color.White, 0, 0.125f, 1);
                }
            }
        }

        private void RenderMotor()
        {
            if (this.UnfixedMotor != null)
            {
                if (this.Selected)
                {
                    // The spin motor sprite turns with its target body.
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.JointSpriteMotorSpin, this.UnfixedMotor.AnchorPoint, g_Constants.GET.SelectionColorJoints, this.UnfixedMotor.TargetBod.Rotation, 0.125f, 1);
                }
                else
                {
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.JointSpriteMotorSpin, this.UnfixedMotor.AnchorPoint, Color.White, this.UnfixedMotor.TargetBod.Rotation, 0.125f, 1);

                }
            }
        }

        private void RenderFixedMotor()
        {
            //Obsolete
        }

        private void RenderRocket()
        {
            // Draws the body with its brush, then the rocket's own visuals.
            if (this.Bod != null)
            {
                if (this.Brush != null)
                {
                    this.Brush.Render(this.Bod.Position, this.Bod.Rotation);
                }
                this.Rocket.Render();
            }
        }

        private void RenderGravity()
        {
            // Draws the well's sensor outline at the gravity body's position and rotation.
            if (this.PointGravityBod != null)
            {
                if (this.Brush != null)
                {
                    this.Brush.Render(this.PointGravityBod.Position, this.PointGravityBod.Rotation);
                }
            }
        }

        private void RenderCameraTrack()
        {
            // Draws the tracker's debug brush at the body's position, unrotated.
            if (this.CameraTrack != null)
            {
                if (this.CameraTrack.DebugBrush != null)
                {
                    this.CameraTrack.DebugBrush.Render(this.Bod.Position, 0);
                }
            }
        }

        private void RenderRoutine()
        {
            throw new NotImplementedException();

        }

        private void RenderParticleEmitter()
        {
        }

        private void RenderObjectEmitter()
        {
            this.PhysicsEmitter.Render(ref Bod); //Makes to the emitter to spawn stuff
        }

        private void RenderControllers()
        {
        }

        #endregion
    }
}
