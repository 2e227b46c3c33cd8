/*
 * Holds the world's bodies, geoms, joints, springs and controllers and advances them one Update at
 * a time. Add, Remove, the point queries and Update all take the sync lock. A stepping flag
 * decides whether a change hits the live lists at once or waits in a to-add or to-remove list,
 * which ProcessAddsAndRemoves applies before and after each Step. Step runs controllers, springs,
 * velocity integration, collision, repeated impulses over contacts and joints, and finally
 * position integration. Collision tests each geom pair through filters, an AABB test and SAT. It
 * keeps one Arbiter per touching pair across steps, so a pair's contact data persists while it
 * keeps touching.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using CyviRex.Phys.Collisions;
using CyviRex.Phys.Controllers;
using CyviRex.Phys.Dynamics;
using CyviRex.Phys.Dynamics.Joints;
using CyviRex.Phys.Dynamics.Springs;

namespace CyviRex.Phys
{
    /// <summary>
    /// A 2D impulse engine in pixels, seconds and radians. What is added joins the world at once,
    /// or, when added during a step, as the step ends.
    /// </summary>
    public class PhysicsSimulator
    {
        /// <summary>A field, so that Gravity.Y can be set on its own.</summary>
        public Vector2 Gravity;

        /// <summary>
        /// Monitor locks are re-entrant, so collision callbacks raised inside Step on the updating
        /// thread can still call Add and Remove. Other threads block until Update returns.
        /// </summary>
        readonly object sync = new object();
        /// <summary>
        /// Pending changes made while stepping. Queue and Unqueue keep any item in at most one of
        /// its pair of lists.
        /// </summary>
        readonly List<Body> bodiesToAdd = new List<Body>(), bodiesToRemove = new List<Body>();
        readonly List<Geom> geomsToAdd = new List<Geom>(), geomsToRemove = new List<Geom>();
        readonly List<Joint> jointsToAdd = new List<Joint>(), jointsToRemove = new List<Joint>();
        readonly List<Spring> springsToAdd = new List<Spring>(), springsToRemove = new List<Spring>();
        readonly List<Controller> controllersToAdd = new List<Controller>();
        // Springs with no owner (the mouse drag) are kept out of SpringList, whose users need one.
        readonly List<FixedLinearSpring> fixedSprings = new List<FixedLinearSpring>();
        /// <summary>
        /// One Arbiter per touching geom pair, keyed by both geom ids, kept from step to step and
        /// dropped once the pair stops touching.
        /// </summary>
        readonly Dictionary<long, Arbiter> arbiters = new Dictionary<long, Arbiter>();

        public PhysicsSimulator(Vector2 gravity)
        {
            Gravity = gravity;
            // These defaults go to Arbiter.PreStep (penetration and bias), to the impulse loop (8
            // passes) and to SAT.Collide (4 contacts per pair).
            AllowedPenetration = 0.05f;
            BiasFactor = 0.4f;
            Iterations = 8;
            MaxContactsToResolve = 4;
            NarrowPhaseCollider = NarrowPhaseCollider.SAT;
            Enabled = true;
            BodyList = new BodyList();
            GeomList = new GeomList();
            JointList = new JointList();
            SpringList = new SpringList();
            ControllerList = new ControllerList();
        }

        public float AllowedPenetration { get; set; }
        public float BiasFactor { get; set; }
        public int Iterations { get; set; }
        public int MaxContactsToResolve { get; set; }
        public bool EnableDiagnostics { get; set; }

        /// <summary>Only SAT is written; DistanceGrid collides the same way.</summary>
        public NarrowPhaseCollider NarrowPhaseCollider { get; set; }

        /// <summary>While false, Update only brings the lists up to date.</summary>
        public bool Enabled { get; set; }

        public BodyList BodyList { get; private set; }
        public GeomList GeomList { get; private set; }
        public JointList JointList { get; private set; }
        public SpringList SpringList { get; private set; }
        public ControllerList ControllerList { get; private set; }

        // While a step runs (collision callbacks may add or remove), changes wait for its end;
        // otherwise they take effect at once, so the editor finds what it has just placed.
        bool stepping;

        /// <summary>
        /// A pending removal is cancelled first, then duplicates are ignored. If X is removed
        /// during a step and then added again, X leaves bodiesToRemove, is found live and simply
        /// stays.
        /// </summary>
        void Queue<T>(T item, List<T> live, List<T> toAdd, List<T> toRemove, System.Action<T> add)
        {
            toRemove.Remove(item);
            if (live.Contains(item) || toAdd.Contains(item))
                return;
            if (stepping)
                toAdd.Add(item);
            else
                add(item);
        }

        /// <summary>
        /// Mirrors Queue: removing an item that is only waiting to be added just cancels the add,
        /// and an item that is neither live nor pending is ignored.
        /// </summary>
        void Unqueue<T>(T item, List<T> live, List<T> toAdd, List<T> toRemove, System.Action<T> remove)
        {
            toAdd.Remove(item);
            if (!live.Contains(item) || toRemove.Contains(item))
                return;
            if (stepping)
                toRemove.Add(item);
            else
                remove(item);
        }

        public void Add(Body body) { lock (sync) Queue(body, BodyList, bodiesToAdd, bodiesToRemove, BodyList.Add); }
        public void Add(Geom geom) { lock (sync) Queue(geom, GeomList, geomsToAdd, geomsToRemove, GeomList.Add); }

        /// <summary>
        /// Each geom takes the lock on its own, so another thread may act between two of them.
        /// </summary>
        public void Add(List<Geom> geoms)
        {
            foreach (Geom geom in geoms)
                Add(geom);
        }

        public void Add(Joint joint)
        {
            lock (sync)
            {
                Queue(joint, JointList, jointsToAdd, jointsToRemove, JointList.Add);
                // InWorld is a shared static list locked on itself. It takes the joint at once,
                // even when the JointList add is deferred, and its Contains check keeps it free of
                // duplicates.
                if (joint is FixedRevoluteJoint)
                    lock (FixedRevoluteJoint.InWorld)
                        if (!FixedRevoluteJoint.InWorld.Contains((FixedRevoluteJoint)joint))
                            FixedRevoluteJoint.InWorld.Add((FixedRevoluteJoint)joint);
            }
        }

        public void Add(Spring spring)
        {
            lock (sync)
            {
                // Fixed springs skip the pending lists and join fixedSprings at once, even
                // mid-step.
                if (spring is FixedLinearSpring)
                {
                    if (!fixedSprings.Contains((FixedLinearSpring)spring))
                        fixedSprings.Add((FixedLinearSpring)spring);
                }
                else
                    Queue(spring, SpringList, springsToAdd, springsToRemove, SpringList.Add);
            }
        }

        /// <summary>
        /// Controllers have no Remove; they leave only through the RemoveDisposed pass in
        /// ProcessAddsAndRemoves.
        /// </summary>
        public void Add(Controller controller)
        {
            lock (sync)
                if (!ControllerList.Contains(controller) && !controllersToAdd.Contains(controller))
                {
                    if (stepping)
                        controllersToAdd.Add(controller);
                    else
                        ControllerList.Add(controller);
                }
        }

        public void Remove(Body body) { lock (sync) Unqueue(body, BodyList, bodiesToAdd, bodiesToRemove, BodyList.Remove); }
        public void Remove(Geom geom) { lock (sync) Unqueue(geom, GeomList, geomsToAdd, geomsToRemove, g => GeomList.Remove(g)); }

        public void Remove(List<Geom> geoms)
        {
            foreach (Geom geom in geoms)
                Remove(geom);
        }

        public void Remove(Joint joint)
        {
            lock (sync)
            {
                Unqueue(joint, JointList, jointsToAdd, jointsToRemove, j => JointList.Remove(j));
                // Leaves InWorld at once, even when the JointList removal waits for the step's
                // end.
                if (joint is FixedRevoluteJoint)
                    lock (FixedRevoluteJoint.InWorld)
                        FixedRevoluteJoint.InWorld.Remove((FixedRevoluteJoint)joint);
            }
        }

        public void Remove(Spring spring)
        {
            lock (sync)
            {
                if (spring is FixedLinearSpring)
                    fixedSprings.Remove((FixedLinearSpring)spring);
                else
                    Unqueue(spring, SpringList, springsToAdd, springsToRemove, SpringList.Remove);
            }
        }

        /// <summary>Empties the world; the gravity, the tuning and the controllers stay.</summary>
        public void Clear()
        {
            lock (sync)
            {
                // Only fixed revolute joints that are in JointList are taken out of InWorld; for
                // other joints the cast gives null.
                lock (FixedRevoluteJoint.InWorld)
                    foreach (Joint joint in JointList)
                        FixedRevoluteJoint.InWorld.Remove(joint as FixedRevoluteJoint);
                BodyList.Clear();
                GeomList.Clear();
                JointList.Clear();
                SpringList.Clear();
                fixedSprings.Clear();
                bodiesToAdd.Clear(); bodiesToRemove.Clear();
                geomsToAdd.Clear(); geomsToRemove.Clear();
                jointsToAdd.Clear(); jointsToRemove.Clear();
                springsToAdd.Clear(); springsToRemove.Clear();
                // Dropping the arbiters stops any contact state from carrying into whatever is
                // built next.
                arbiters.Clear();
            }
        }

        /// <summary>The first geom under a world point, or null.</summary>
        public Geom Collide(Vector2 point, PhysicsSimulator physicsSimulator)
        {
            List<Geom> all = CollideAll(point, physicsSimulator);
            return all.Count > 0 ? all[0] : null;
        }

        /// <summary>Every geom under a world point, in GeomList order.</summary>
        public List<Geom> CollideAll(Vector2 point, PhysicsSimulator physicsSimulator)
        {
            lock (sync)
                return GeomsAt(point, GeomList);
        }

        /// <summary>As CollideAll, and also the geoms added since the last Update.</summary>
        public List<Geom> CollideAllPlusAddList(Vector2 point, PhysicsSimulator physicsSimulator)
        {
            lock (sync)
            {
                List<Geom> found = GeomsAt(point, GeomList);
                // Pending geoms are appended after the live ones, so Collide still prefers a live
                // geom.
                found.AddRange(GeomsAt(point, geomsToAdd));
                return found;
            }
        }

        static List<Geom> GeomsAt(Vector2 point, List<Geom> geoms)
        {
            List<Geom> found = new List<Geom>();
            foreach (Geom geom in geoms)
                if (!geom.IsDisposed && geom.Contains(point))
                    found.Add(geom);
            return found;
        }

        public Body FindBodyFromID(int id, bool includeAddList)
        {
            lock (sync)
            {
                // The live list is searched first; the pending list only when asked and only if
                // nothing live matched.
                Body body = BodyList.Find(b => b.id == id);
                if (body == null && includeAddList)
                    body = bodiesToAdd.Find(b => b.id == id);
                return body;
            }
        }

        public Body GetBodyFromIDInAddList(int id)
        {
            return FindBodyFromID(id, true);
        }

        public Spring FindSpringFromID(int id)
        {
            // Fixed springs are held in fixedSprings, not SpringList, so this never finds them.
            lock (sync)
                return SpringList.Find(s => s is LinearSpring && ((LinearSpring)s).ID == id);
        }

        /// <summary>
        /// One step of dt seconds: springs and gravity, collision, sequential impulses for the
        /// contacts and joints, then the new positions. A dt of 0 only updates the lists.
        /// </summary>
        public void Update(float dt)
        {
            lock (sync)
            {
                // Runs even when disabled or when dt is 0, so disposed objects still leave the
                // lists.
                ProcessAddsAndRemoves();
                if (!Enabled || dt <= 0)
                    return;
                // While stepping is true, Add and Remove defer their changes. Resetting it in
                // finally keeps one throwing callback from leaving every later change deferred.
                stepping = true;
                try
                {
                    Step(dt);
                }
                finally
                {
                    stepping = false;
                }
                // Applies what callbacks queued during the step, so it is live before Update
                // returns.
                ProcessAddsAndRemoves();
            }
        }

        void Step(float dt)
        {
            // Update only calls Step with dt > 0, so this is finite: dt = 1/60 gives 60.
            float inverseDt = 1f / dt;

            foreach (Controller controller in ControllerList)
            {
                if (!controller.Enabled)
                    continue;
                controller.Validate();
                controller.Update(dt, dt);
            }

            // A snapshot of this step's bodies, giving Collide quick membership checks.
            HashSet<Body> live = new HashSet<Body>(BodyList);
            // Springs act before velocities are integrated, so whatever they apply counts in this
            // step.
            foreach (Spring spring in SpringList)
                if (spring.Enabled && spring.IsLive())
                    spring.Update();
            foreach (FixedLinearSpring spring in fixedSprings)
                if (spring.Enabled && spring.IsLive())
                    spring.Update();

            foreach (Body body in BodyList)
                body.IntegrateVelocity(Gravity, dt);

            // Collision runs on the integrated velocities but before positions move, so impulses
            // correct the velocities that will be integrated.
            List<Arbiter> touching = Collide(live);
            // Filtered once, so PreStep, the impulse loop and CheckBreak all see the same joints.
            List<Joint> joints = JointList.FindAll(j => j.Enabled && j.IsLive());

            foreach (Arbiter arbiter in touching)
                arbiter.PreStep(inverseDt, BiasFactor, AllowedPenetration);
            foreach (Joint joint in joints)
                joint.PreStep(inverseDt);
            // Each pass runs contacts and then joints, so each works from the other's latest
            // impulses. With Iterations 8, 3 arbiters and 2 joints, that is 24 ApplyImpulse and 16
            // joint Update calls.
            for (int i = 0; i < Iterations; i++)
            {
                foreach (Arbiter arbiter in touching)
                    arbiter.ApplyImpulse();
                foreach (Joint joint in joints)
                    joint.Update();
            }
            // Breaking is judged after the last pass, on the finished solve.
            foreach (Joint joint in joints)
                joint.CheckBreak();

            // Positions move last, using the velocities the solver settled on.
            foreach (Body body in BodyList)
                body.IntegratePosition(dt);
        }

        void ProcessAddsAndRemoves()
        {
            // Adds run before removes. Because an item is never in both of its pending lists, the
            // order cannot flip any one item's outcome.
            foreach (Body body in bodiesToAdd) BodyList.Add(body);
            foreach (Geom geom in geomsToAdd) GeomList.Add(geom);
            foreach (Joint joint in jointsToAdd) JointList.Add(joint);
            foreach (Spring spring in springsToAdd) SpringList.Add(spring);
            foreach (Controller controller in controllersToAdd) ControllerList.Add(controller);
            foreach (Body body in bodiesToRemove) BodyList.Remove(body);
            foreach (Geom geom in geomsToRemove) GeomList.Remove(geom);
            foreach (Joint joint in jointsToRemove) JointList.Remove(joint);
            foreach (Spring spring in springsToRemove) SpringList.Remove(spring);
            bodiesToAdd.Clear(); bodiesToRemove.Clear();
            geomsToAdd.Clear(); geomsToRemove.Clear();
            jointsToAdd.Clear(); jointsToRemove.Clear();
            springsToAdd.Clear(); springsToRemove.Clear();
            controllersToAdd.Clear();

            // The disposal sweep runs on every update, including disabled ones and those with dt
            // 0.
            BodyList.RemoveDisposed();
            GeomList.RemoveDisposed();
            JointList.RemoveDisposed();
            SpringList.RemoveDisposed();
            ControllerList.RemoveDisposed();
            fixedSprings.RemoveAll(s => s.IsDisposed);
            lock (FixedRevoluteJoint.InWorld)
                FixedRevoluteJoint.InWorld.RemoveAll(j => j.IsDisposed);
        }

        /// <summary>The pairs of geoms that touch this step and should be pushed apart.</summary>
        List<Arbiter> Collide(HashSet<Body> live)
        {
            // Only geoms that collide and whose body is in this step's snapshot and not disposed
            // take part.
            List<Geom> geoms = GeomList.FindAll(g => g.CollisionEnabled && g.Body != null && live.Contains(g.Body) && !g.Body.IsDisposed);
            // Bounds and world outlines are built once per geom, not once per pair: 10 geoms need
            // 10 outlines but make 45 pairs.
            AABB[] bounds = new AABB[geoms.Count];
            Vector2[][] outlines = new Vector2[geoms.Count][];
            for (int i = 0; i < geoms.Count; i++)
            {
                bounds[i] = geoms[i].AABB;
                outlines[i] = SAT.Outline(geoms[i].WorldVertices());
            }

            // Every arbiter starts the step untouched; those not marked again below are dropped at
            // the end.
            foreach (Arbiter arbiter in arbiters.Values)
                arbiter.Touched = false;
            List<Arbiter> touching = new List<Arbiter>();
            for (int i = 0; i < geoms.Count; i++)
            {
                // Starting j at i + 1 visits each unordered pair once, with a always earlier in
                // the list than b.
                for (int j = i + 1; j < geoms.Count; j++)
                {
                    Geom a = geoms[i], b = geoms[j];
                    // Skips a body's own geoms and pairs in which neither body moves.
                    if (a.Body == b.Body || (!a.Body.Moves && !b.Body.Moves))
                        continue;
                    // Both filters must accept: a's categories must be in b's CollidesWith and b's
                    // in a's.
                    if ((a.CollisionCategories & b.CollidesWith) == 0 || (b.CollisionCategories & a.CollidesWith) == 0)
                        continue;
                    if (!AABB.Intersect(ref bounds[i], ref bounds[j]))
                        continue;
                    ContactList contacts = new ContactList();
                    // Math.Max keeps at least one contact even when MaxContactsToResolve is 0 or
                    // negative.
                    SAT.Collide(outlines[i], outlines[j], contacts, Math.Max(1, MaxContactsToResolve));
                    if (contacts.Count == 0)
                        continue;

                    // Waking comes before the callbacks, so even a sensor contact or one a handler
                    // rejects wakes a sleeping body.
                    Wake(a.Body, b.Body);
                    bool respond = a.RaiseCollision(b, contacts);
                    // The compound &= still calls b's handler when a's returned false, so both
                    // geoms always hear of the contact.
                    respond &= b.RaiseCollision(a, contacts);
                    if (!respond || a.IsSensor || b.IsSensor || !a.CollisionResponseEnabled || !b.CollisionResponseEnabled)
                        continue;

                    // The uint cast stops sign extension. With a.id 3 and b.id -1 the key is
                    // 0x00000003FFFFFFFF; without it, the OR with -1 would give -1 and lose a.id.
                    long key = ((long)a.id << 32) | (uint)b.id;
                    Arbiter arbiter;
                    // Reusing the pair's arbiter carries its contact data over from earlier steps.
                    if (!arbiters.TryGetValue(key, out arbiter))
                        arbiters[key] = arbiter = new Arbiter(a, b);
                    arbiter.Update(contacts);
                    arbiter.Touched = true;
                    touching.Add(arbiter);
                }
            }
            // Keys are gathered first because removing from a Dictionary while enumerating it
            // throws.
            List<long> stale = new List<long>();
            foreach (KeyValuePair<long, Arbiter> pair in arbiters)
                if (!pair.Value.Touched)
                    stale.Add(pair.Key);
            foreach (long key in stale)
                arbiters.Remove(key);
            return touching;
        }

        // A moving body that touches a sleeping one wakes it.
        static void Wake(Body a, Body b)
        {
            // A disabled, non-static body counts as asleep. Only one body is woken: b when a
            // moves, otherwise a when b moves. Its IdleTime restarts at 0.
            if (a.Moves && !b.Enabled && !b.IsStatic)
            {
                b.Enabled = true;
                b.IdleTime = 0;
            }
            else if (b.Moves && !a.Enabled && !a.IsStatic)
            {
                a.Enabled = true;
                a.IdleTime = 0;
            }
        }
    }
}
