/*
 * Finds where two convex outlines touch and pushes them apart. SAT puts both outlines in
 * positive-area order and looks for a separating edge normal on each. If neither has one, it clips
 * the incident edge of one shape against the reference edge of the other, giving up to two contact
 * points. An Arbiter holds the contacts of one geom pair: Update takes the new list and carries
 * stored impulses over by contact id, and PreStep computes per-contact masses and target speeds
 * and reapplies the carried impulses. ApplyImpulse then corrects velocities from accumulated,
 * clamped totals.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using CyviRex.Phys.Dynamics;

namespace CyviRex.Phys.Collisions
{
    /// <summary>A point where two geoms touch. Normal points from the first geom to the second.</summary>
    public struct Contact
    {
        public Vector2 Position;
        public Vector2 Normal;
        /// <summary>
        /// Depth of the point past the reference face along Normal; it is negative while
        /// overlapping, and SAT keeps only points at zero or below.
        /// </summary>
        public float Separation;
        public ContactId Id;

        // Solver state, kept between steps for warm starting.
        internal float NormalImpulse, TangentImpulse, MassNormal, MassTangent, Bias;
    }

    /// <summary>
    /// Contact is a struct, so the indexer hands out copies; any code that changes a contact writes
    /// it back with Contacts[i] = c.
    /// </summary>
    public class ContactList : List<Contact> { }

    /// <summary>Separating-axis test and edge clipping between two convex outlines.</summary>
    internal static class SAT
    {
        internal static void Collide(Geom geomA, Geom geomB, ContactList contacts, int maxContacts)
        {
            // WorldVertices builds a fresh array on each call, so Outline may reverse it in place
            // without touching the geom.
            Collide(Outline(geomA.WorldVertices()), Outline(geomB.WorldVertices()), contacts, maxContacts);
        }

        /// <summary>The points in counter-clockwise (positive area) order.</summary>
        internal static Vector2[] Outline(Vector2[] points)
        {
            // Summing cross products of neighbouring points gives twice the signed area; only its
            // sign is used.
            float area = 0;
            for (int i = 0; i < points.Length; i++)
                area += Vertices.Cross(points[i], points[(i + 1) % points.Length]);
            // The array passed in is itself reversed and returned, so afterwards the edge normals
            // (Y, -X of each edge) point outward.
            if (area < 0)
                Array.Reverse(points);
            return points;
        }

        internal static void Collide(Vector2[] a, Vector2[] b, ContactList contacts, int maxContacts)
        {
            // With fewer than three points there is no area and no outward normal, so no contacts
            // are added.
            if (a.Length < 3 || b.Length < 3)
                return;
            int edgeA, edgeB;
            float separationA = MaxSeparation(a, b, out edgeA);
            // A positive value means every point of b lies outside one edge of a, which is a
            // separating axis, so B's edges need not be tested.
            if (separationA > 0)
                return;
            float separationB = MaxSeparation(b, a, out edgeB);
            if (separationB > 0)
                return;

            Vector2[] reference = a, incident = b;
            int edge = edgeA;
            bool flip = false;
            // B becomes the reference only when its face separates more by over 0.05. A near tie
            // keeps A, so small changes between steps do not swap the reference, and with it the
            // contact ids.
            if (separationB > separationA + 0.05f)
            {
                reference = b;
                incident = a;
                edge = edgeB;
                flip = true;
            }

            Vector2 v1 = reference[edge], v2 = reference[(edge + 1) % reference.Length];
            Vector2 tangent = v2 - v1;
            tangent.Normalize();
            // Outward normal of the reference face. Contacts use it as is, or negated when B is
            // the reference, so Normal runs from geomA to geomB.
            Vector2 normal = new Vector2(tangent.Y, -tangent.X);

            // The incident edge is the one facing most against the reference normal.
            int incidentEdge = 0;
            float lowest = float.MaxValue;
            for (int i = 0; i < incident.Length; i++)
            {
                float dot = Vector2.Dot(Normal(incident, i), normal);
                if (dot < lowest)
                {
                    lowest = dot;
                    incidentEdge = i;
                }
            }
            ClipVertex[] points =
            {
                new ClipVertex { Point = incident[incidentEdge], Index = incidentEdge },
                new ClipVertex { Point = incident[(incidentEdge + 1) % incident.Length], Index = (incidentEdge + 1) % incident.Length }
            };
            // The two clips keep the incident segment inside the slab between the side planes
            // through v1 and v2, where tangent·p runs from tangent·v1 to tangent·v2; if the
            // segment lies wholly outside either plane, no contact is made.
            if (!Clip(ref points, -tangent, -Vector2.Dot(tangent, v1)) || !Clip(ref points, tangent, Vector2.Dot(tangent, v2)))
                return;

            float front = Vector2.Dot(normal, v1);
            foreach (ClipVertex point in points)
            {
                // Distance of the clipped point in front of the reference face: a point 3 units
                // inside gives -3 and is kept, while one in front gives a positive value and is
                // dropped.
                float separation = Vector2.Dot(normal, point.Point) - front;
                if (separation > 0 || contacts.Count >= maxContacts)
                    continue;
                // No more than maxContacts are added. The first id value adds reference.Length *
                // 1000 when B is the reference, so edge 2 of a four-sided B becomes 4002 and does
                // not match A's edge 2. The other two values name the clipped incident vertex and
                // the incident edge.
                contacts.Add(new Contact
                {
                    // The point is moved halfway back onto the reference face.
                    Position = point.Point - normal * (separation * 0.5f),
                    Normal = flip ? -normal : normal,
                    Separation = separation,
                    Id = new ContactId(edge + (flip ? reference.Length * 1000 : 0), point.Index, incidentEdge)
                });
            }
        }

        struct ClipVertex
        {
            public Vector2 Point;
            public int Index;
        }

        // Keeps the part of the segment behind the line dot(normal, p) = offset.
        static bool Clip(ref ClipVertex[] points, Vector2 normal, float offset)
        {
            // Signed distances of the two ends from the line; positive is outside.
            float d0 = Vector2.Dot(normal, points[0].Point) - offset;
            float d1 = Vector2.Dot(normal, points[1].Point) - offset;
            if (d0 > 0 && d1 > 0)
                return false;
            // When the ends lie on opposite sides, the outside end is replaced by the crossing
            // point, which keeps the index of the vertex it replaces. With d0 = 2 and d1 = -2, t =
            // 0.5 and the cut is the midpoint.
            if (d0 * d1 < 0)
            {
                float t = d0 / (d0 - d1);
                ClipVertex cut = new ClipVertex { Point = points[0].Point + t * (points[1].Point - points[0].Point), Index = d0 > 0 ? points[0].Index : points[1].Index };
                if (d0 > 0)
                    points[0] = cut;
                else
                    points[1] = cut;
            }
            return true;
        }

        static Vector2 Normal(Vector2[] outline, int edge)
        {
            Vector2 e = outline[(edge + 1) % outline.Length] - outline[edge];
            Vector2 n = new Vector2(e.Y, -e.X);
            // A zero-length edge has no direction, so a zero vector is returned, which
            // MaxSeparation skips instead of normalising it.
            return n == Vector2.Zero ? n : Vector2.Normalize(n);
        }

        /// <summary>
        /// Returns the largest, over a's edges, of the smallest distance of any point of b in front
        /// of that edge, and puts that edge in bestEdge; a negative result is the overlap along the
        /// least-penetrated edge normal.
        /// </summary>
        static float MaxSeparation(Vector2[] a, Vector2[] b, out int bestEdge)
        {
            bestEdge = 0;
            float best = float.MinValue;
            for (int i = 0; i < a.Length; i++)
            {
                Vector2 n = Normal(a, i);
                if (n == Vector2.Zero)
                    continue;
                float smallest = float.MaxValue;
                foreach (Vector2 v in b)
                    smallest = Math.Min(smallest, Vector2.Dot(n, v - a[i]));
                if (smallest > best)
                {
                    best = smallest;
                    bestEdge = i;
                }
            }
            return best;
        }
    }

    /// <summary>The contacts between two geoms and the impulses that keep them apart.</summary>
    internal class Arbiter
    {
        internal readonly Geom GeomA, GeomB;
        internal ContactList Contacts = new ContactList();
        internal bool Touched;
        float friction, restitution;

        internal Arbiter(Geom a, Geom b)
        {
            GeomA = a;
            GeomB = b;
        }

        /// <summary>New contacts keep the impulses of the ones they continue.</summary>
        internal void Update(ContactList fresh)
        {
            // Each new contact takes the accumulated impulses of the old contact with an equal id,
            // so the solver starts near last step's answer; an unmatched contact starts from zero.
            for (int i = 0; i < fresh.Count; i++)
            {
                Contact c = fresh[i];
                foreach (Contact old in Contacts)
                    if (old.Id.Equals(c.Id))
                    {
                        c.NormalImpulse = old.NormalImpulse;
                        c.TangentImpulse = old.TangentImpulse;
                        break;
                    }
                fresh[i] = c;
            }
            Contacts = fresh;
            // Friction is the mean of both coefficients and restitution is the larger one, both
            // taken fresh on every update.
            friction = (GeomA.FrictionCoefficient + GeomB.FrictionCoefficient) * 0.5f;
            restitution = Math.Max(GeomA.RestitutionCoefficient, GeomB.RestitutionCoefficient);
        }

        internal void PreStep(float inverseDt, float biasFactor, float allowedPenetration)
        {
            Body a = GeomA.Body, b = GeomB.Body;
            for (int i = 0; i < Contacts.Count; i++)
            {
                Contact c = Contacts[i];
                Vector2 r1 = c.Position - a.Position, r2 = c.Position - b.Position;
                Vector2 tangent = new Vector2(c.Normal.Y, -c.Normal.X);
                // Each mass is the inverse of the effective inverse mass along the normal or the
                // tangent, so MassNormal times a speed change is the impulse that removes that
                // speed.
                c.MassNormal = 1f / Effective(a, b, r1, r2, c.Normal);
                c.MassTangent = 1f / Effective(a, b, r1, r2, tangent);
                // The bias pushes apart only overlap beyond allowedPenetration. With Separation
                // -3, allowed 1, biasFactor 0.2 and inverseDt 60, min(0, -2) gives a bias of 24
                // px/s.
                c.Bias = -biasFactor * inverseDt * Math.Min(0, c.Separation + allowedPenetration);
                float approach = Vector2.Dot(b.VelocityAt(r2) - a.VelocityAt(r1), c.Normal);
                // approach is B's velocity relative to A along the normal and is negative when the
                // bodies close. Closing faster than 20 px/s bounces: -100 with restitution 0.5
                // sets the target to at least 50.
                if (approach < -RestingSpeed)
                    c.Bias = Math.Max(c.Bias, -restitution * approach);
                // Reapplies last step's accumulated impulses (warm starting), equal and opposite
                // on the two bodies.
                Vector2 impulse = c.NormalImpulse * c.Normal + c.TangentImpulse * tangent;
                a.ApplyImpulseAt(-impulse, r1);
                b.ApplyImpulseAt(impulse, r2);
                Contacts[i] = c;
            }
        }

        // Below this approach speed (px/s) a contact rests instead of bouncing.
        const float RestingSpeed = 20f;

        static float Effective(Body a, Body b, Vector2 r1, Vector2 r2, Vector2 direction)
        {
            float rn1 = Vertices.Cross(r1, direction), rn2 = Vertices.Cross(r2, direction);
            float k = a.InverseMassForSolver + b.InverseMassForSolver + a.InverseInertiaForSolver * rn1 * rn1 + b.InverseInertiaForSolver * rn2 * rn2;
            // A k that is not positive falls back to MaxValue, which makes the mass nearly zero,
            // so the contact applies almost no impulse.
            return k > 0 ? k : float.MaxValue;
        }

        internal void ApplyImpulse()
        {
            Body a = GeomA.Body, b = GeomB.Body;
            for (int i = 0; i < Contacts.Count; i++)
            {
                Contact c = Contacts[i];
                Vector2 r1 = c.Position - a.Position, r2 = c.Position - b.Position;

                float vn = Vector2.Dot(b.VelocityAt(r2) - a.VelocityAt(r1), c.Normal);
                float old = c.NormalImpulse;
                // The running total is clamped, not each increment. With old 5 and an increment of
                // -8, the total becomes 0 and -5 is applied, so a contact can take back what it
                // pushed but never pull the bodies together.
                c.NormalImpulse = Math.Max(old + c.MassNormal * (-vn + c.Bias), 0);
                Vector2 impulse = (c.NormalImpulse - old) * c.Normal;
                a.ApplyImpulseAt(-impulse, r1);
                b.ApplyImpulseAt(impulse, r2);

                // Friction is solved after the normal impulse, so it sees the updated velocity and
                // uses the new normal total as its limit; the total tangent impulse stays within
                // ±friction × NormalImpulse.
                Vector2 tangent = new Vector2(c.Normal.Y, -c.Normal.X);
                float vt = Vector2.Dot(b.VelocityAt(r2) - a.VelocityAt(r1), tangent);
                float limit = friction * c.NormalImpulse;
                old = c.TangentImpulse;
                c.TangentImpulse = MathHelper.Clamp(old - c.MassTangent * vt, -limit, limit);
                impulse = (c.TangentImpulse - old) * tangent;
                a.ApplyImpulseAt(-impulse, r1);
                b.ApplyImpulseAt(impulse, r2);
                Contacts[i] = c;
            }
        }
    }
}
