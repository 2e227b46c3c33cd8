/*
 * Four stateless factories, each reached through a static Instance, turn shape sizes into physics
 * objects. BodyFactory derives a moment of inertia from mass and shape and passes both to one
 * shared helper, while GeomFactory builds the matching outline in the body's local space and wraps
 * it in a Geom. Bodies and geoms made from the same sizes therefore agree. Only
 * CreateRevoluteJoint's simulator-first overload and CreateFixedLinearSpring register what they
 * build; everything else is left for the caller to add.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using CyviRex.Phys.Collisions;
using CyviRex.Phys.Dynamics;
using CyviRex.Phys.Dynamics.Joints;
using CyviRex.Phys.Dynamics.Springs;

namespace CyviRex.Phys.Factories
{
    /// <summary>
    /// Builds bodies at (0,0). Nothing made here joins a simulator; the caller adds it.
    /// </summary>
    public class BodyFactory
    {
        /// <summary>
        /// The factory keeps no per-call state, so this one instance serves every caller.
        /// </summary>
        static readonly BodyFactory instance = new BodyFactory();

        public static BodyFactory Instance { get { return instance; } }

        /// <summary>
        /// Every body method ends here, so only mass and moment of inertia are set and every other
        /// Body property keeps its default.
        /// </summary>
        static Body Create(float mass, float momentOfInertia)
        {
            return new Body { Mass = mass, MomentOfInertia = momentOfInertia };
        }

        public Body CreateRectangleBody(float width, float height, float mass)
        {
            // Moment of a solid rectangle about its centre, m(w² + h²)/12: width 10, height 20,
            // mass 6 gives 6 × 500 / 12 = 250.
            return Create(mass, mass * (width * width + height * height) / 12f);
        }

        public Body CreateCircleBody(float radius, float mass)
        {
            // Moment of a solid disc, m r²/2: radius 4, mass 2 gives 2 × 16 × 0.5 = 16.
            return Create(mass, mass * radius * radius * 0.5f);
        }

        public Body CreateEllipseBody(float xRadius, float yRadius, float mass)
        {
            // Moment of a solid ellipse, m(a² + b²)/4: radii 2 and 4, mass 1 gives 20 / 4 = 5.
            return Create(mass, mass * (xRadius * xRadius + yRadius * yRadius) * 0.25f);
        }

        public Body CreatePolygonBody(Vertices vertices, float mass)
        {
            // The outline's GetMomentOfInertia is scaled by mass, so a mass of 0 gives a body with
            // no rotational inertia.
            return Create(mass, mass * vertices.GetMomentOfInertia());
        }
    }

    /// <summary>
    /// Builds geoms on a body, centred on its origin. Nothing made here joins a simulator.
    /// </summary>
    public class GeomFactory
    {
        static readonly GeomFactory instance = new GeomFactory();

        public static GeomFactory Instance { get { return instance; } }

        public Geom CreateRectangleGeom(Body body, float width, float height, PhysicsSimulator physicsSimulator)
        {
            return new Geom(body, Vertices.CreateRectangle(width, height));
        }

        public Geom CreateSATRectangleGeom(Body body, float width, float height, PhysicsSimulator physicsSimulator)
        {
            // Builds the same outline as CreateRectangleGeom.
            return CreateRectangleGeom(body, width, height, physicsSimulator);
        }

        /// <summary>A box moved by offset and turned by rotation in the body's space.</summary>
        public Geom CreateTriangleBoxSAT(Body body, float width, float height, Vector2 offset, float rotation, PhysicsSimulator physicsSimulator)
        {
            Vertices box = Vertices.CreateRectangle(width, height);
            // Rotating before offsetting turns the box in place. With offset (10,0) and a quarter
            // turn, the box stays at (10,0); offsetting first would swing it round the body origin
            // to (0,10).
            box.Rotate(rotation);
            for (int i = 0; i < box.Count; i++)
                box[i] += offset;
            return new Geom(body, box);
        }

        public Geom CreateSelectionBoxGeom(Body body, float width, float height, Vector2 offset, float rotation, float collisionGridCellSize, PhysicsSimulator physicsSimulator)
        {
            // Built exactly as CreateTriangleBoxSAT.
            return CreateTriangleBoxSAT(body, width, height, offset, rotation, physicsSimulator);
        }

        public Geom CreateCircleGeom(Body body, float radius, int numberOfEdges, PhysicsSimulator physicsSimulator)
        {
            return new Geom(body, Vertices.CreateCircle(radius, numberOfEdges));
        }

        public Geom CreateEllipseGeom(Body body, float xRadius, float yRadius, int numberOfEdges, PhysicsSimulator physicsSimulator)
        {
            return new Geom(body, Vertices.CreateEllipse(xRadius, yRadius, numberOfEdges));
        }

        /// <summary>One geom of the outline, moved so that its centroid is the body's origin.</summary>
        public Geom CreatePolygonGeom(Body body, Vertices vertices, float collisionGridCellSize, PhysicsSimulator physicsSimulator)
        {
            // The shifted points go into a new Vertices, so the caller's outline is left
            // unchanged. A square with corners (0,0) and (2,2) has centroid (1,1) and becomes
            // (-1,-1) to (1,1).
            Vector2 centroid = vertices.GetCentroid();
            Vertices local = new Vertices();
            foreach (Vector2 v in vertices)
                local.Add(v - centroid);
            return new Geom(body, local);
        }

        public Geom CreatePolygonGeom(PhysicsSimulator physicsSimulator, Body body, Vertices vertices, float collisionGridCellSize)
        {
            return CreatePolygonGeom(body, vertices, collisionGridCellSize, physicsSimulator);
        }

        /// <summary>
        /// Convex pieces of a possibly concave outline, all relative to the centroid of the whole
        /// outline (where the body is placed).
        /// </summary>
        public List<Geom> CreateSATPolygonGeom(Body body, Vertices vertices, int maxPieces, PhysicsSimulator physicsSimulator)
        {
            // One centroid for the whole outline, not one per piece, so the pieces keep their
            // places relative to each other on the shared body.
            Vector2 centroid = vertices.GetCentroid();
            List<Geom> geoms = new List<Geom>();
            foreach (Vertices piece in vertices.DecomposeConvex())
            {
                // Each piece returned by DecomposeConvex is shifted in place; an outline that
                // yields no pieces gives an empty list.
                for (int i = 0; i < piece.Count; i++)
                    piece[i] -= centroid;
                geoms.Add(new Geom(body, piece));
            }
            return geoms;
        }

        public List<Geom> CreateSATPolygonGeom(PhysicsSimulator physicsSimulator, Body body, Vertices vertices, int maxPieces)
        {
            return CreateSATPolygonGeom(body, vertices, maxPieces, physicsSimulator);
        }
    }

    public class JointFactory
    {
        static readonly JointFactory instance = new JointFactory();

        public static JointFactory Instance { get { return instance; } }

        public FixedRevoluteJoint CreateFixedRevoluteJoint(Body body, Vector2 anchor)
        {
            return new FixedRevoluteJoint(body, anchor);
        }

        public RevoluteJoint CreateRevoluteJoint(Body body1, Body body2, Vector2 anchor)
        {
            return new RevoluteJoint(body1, body2, anchor);
        }

        /// <summary>This form also adds the joint to the simulator.</summary>
        public RevoluteJoint CreateRevoluteJoint(PhysicsSimulator physicsSimulator, Body body1, Body body2, Vector2 anchor)
        {
            // Built by the plain overload, then added; the simulator applies the add at once, or
            // at the end of the step when called during one.
            RevoluteJoint joint = CreateRevoluteJoint(body1, body2, anchor);
            physicsSimulator.Add(joint);
            return joint;
        }
    }

    public class SpringFactory
    {
        static readonly SpringFactory instance = new SpringFactory();

        public static SpringFactory Instance { get { return instance; } }

        /// <summary>Makes the spring and adds it to the simulator.</summary>
        public FixedLinearSpring CreateFixedLinearSpring(PhysicsSimulator physicsSimulator, Body body, Vector2 bodyAttachPoint, Vector2 worldAttachPoint, float springConstant, float dampingConstant)
        {
            // Passing a FixedLinearSpring to Add puts it in the simulator's fixedSprings list, not
            // SpringList.
            FixedLinearSpring spring = new FixedLinearSpring(body, bodyAttachPoint, worldAttachPoint, springConstant, dampingConstant);
            physicsSimulator.Add(spring);
            return spring;
        }
    }
}
