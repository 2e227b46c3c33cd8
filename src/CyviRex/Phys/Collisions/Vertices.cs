/*
 * Builds polygon outlines centred on (0,0) (rectangles, ellipses, circles and gears), measures
 * them (signed area, centroid, moment of inertia, reach) and checks them (self-crossing, sharp
 * corners, convexity, point inside). Every loop treats the list as closed, wrapping with (i + 1) %
 * Count. DecomposeConvex copies the outline into positive-area order, clips ears into triangles
 * and joins neighbours back while they stay convex, using Cross, InTriangle, IsConvex and Join.
 * Scale and Rotate change the points in place.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace CyviRex.Phys.Collisions
{
    /// <summary>
    /// A polygon outline. "Clockwise" is clockwise on screen (Y down), which is a positive signed
    /// area here. Shapes made by the Create methods are centred on (0,0).
    /// </summary>
    public class Vertices : List<Vector2>
    {
        // The smallest inner angle a custom polygon may have before it counts as a splinter.
        const float MinimumAngle = 0.1f;

        public Vertices() { }

        /// <summary>
        /// The new list holds its own Vector2 values, so changing the copy leaves the source
        /// outline as it was.
        /// </summary>
        public Vertices(Vertices copy) : base(copy) { }

        public Vertices(Vector2[] points) : base(points) { }

        public static Vertices CreateRectangle(float width, float height)
        {
            float x = width * 0.5f, y = height * 0.5f;
            // The corners run (-x,-y), (x,-y), (x,y), (-x,y); a 2 × 2 rectangle has signed area
            // +4, which is already the order ForceClockWiseOrder keeps.
            return new Vertices(new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) });
        }

        public static Vertices CreateSimpleRectangle(float width, float height)
        {
            return CreateRectangle(width, height);
        }

        public static Vertices CreateCircle(float radius, int numberOfEdges)
        {
            return CreateEllipse(radius, radius, numberOfEdges);
        }

        /// <summary>
        /// Vertex 0 is at angle 0 and the angle falls from one vertex to the next, which is the
        /// order the editor's star builder zips two circles in.
        /// </summary>
        public static Vertices CreateEllipse(float xRadius, float yRadius, int numberOfEdges)
        {
            Vertices vertices = new Vertices();
            // The negative step turns the angle downward: four edges give (r,0), (0,-r), (-r,0),
            // (0,r), which has a negative signed area. Zero edges give an empty outline, since the
            // loop never runs.
            float step = -MathHelper.TwoPi / numberOfEdges;
            for (int i = 0; i < numberOfEdges; i++)
                vertices.Add(new Vector2(xRadius * (float)Math.Cos(step * i), yRadius * (float)Math.Sin(step * i)));
            return vertices;
        }

        /// <summary>
        /// Each tooth stands on half of its share of the rim; the higher the sharpness, the
        /// narrower its tip.
        /// </summary>
        public static Vertices CreateGear(float radius, int numberOfTeeth, int toothHeight, int toothSharpness)
        {
            Vertices vertices = new Vertices();
            float step = MathHelper.TwoPi / numberOfTeeth;
            float tooth = step * 0.5f;
            // A toothSharpness below 1 counts as 1, which makes the tip as wide as the base. With
            // 4 teeth the step is π/2 and the base π/4; sharpness 2 gives a tip of π/8, so the
            // outer corners sit at a + π/16 and a + 3π/16.
            float tip = tooth / Math.Max(1, toothSharpness);
            float outer = radius + toothHeight;
            for (int i = 0; i < numberOfTeeth; i++)
            {
                float a = step * i;
                // Each tooth adds four points: base start, two tip corners at radius +
                // toothHeight, and base end. The gap to the next tooth is the edge from one base
                // end to the next base start, and the rising angle gives a positive area.
                vertices.Add(Polar(radius, a));
                vertices.Add(Polar(outer, a + (tooth - tip) * 0.5f));
                vertices.Add(Polar(outer, a + (tooth + tip) * 0.5f));
                vertices.Add(Polar(radius, a + tooth));
            }
            return vertices;
        }

        static Vector2 Polar(float radius, float angle)
        {
            return new Vector2(radius * (float)Math.Cos(angle), radius * (float)Math.Sin(angle));
        }

        internal float GetSignedArea()
        {
            float area = 0;
            for (int i = 0; i < Count; i++)
            {
                Vector2 a = this[i], b = this[(i + 1) % Count];
                // Shoelace sum, positive when the points turn counter-clockwise with Y up; a 2 × 2
                // CreateRectangle gives +4.
                area += a.X * b.Y - b.X * a.Y;
            }
            return area * 0.5f;
        }

        public float GetArea()
        {
            return Math.Abs(GetSignedArea());
        }

        public Vector2 GetCentroid()
        {
            float area = GetSignedArea();
            // Dividing by a near-zero area would blow up, so the plain mean of the points is used
            // instead, or (0,0) for an empty list.
            if (Math.Abs(area) < 1e-6f)
            {
                Vector2 sum = Vector2.Zero;
                foreach (Vector2 v in this)
                    sum += v;
                return Count == 0 ? sum : sum / Count;
            }
            Vector2 c = Vector2.Zero;
            for (int i = 0; i < Count; i++)
            {
                Vector2 a = this[i], b = this[(i + 1) % Count];
                float cross = a.X * b.Y - b.X * a.Y;
                c += (a + b) * cross;
            }
            // The sum and the area carry the same sign, so the centroid does not depend on point
            // order.
            return c / (6f * area);
        }

        /// <summary>Moment of inertia per unit of mass, about the centroid.</summary>
        public float GetMomentOfInertia()
        {
            float numerator = 0, denominator = 0;
            for (int i = 0; i < Count; i++)
            {
                Vector2 a = this[i], b = this[(i + 1) % Count];
                // Each edge forms a triangle with (0,0), and the absolute cross products weight
                // these by twice their area. Subtracting the centroid's squared length moves the
                // result from (0,0) to the centroid. A centred 2 × 2 square gives 32 / (6 × 8) - 0
                // = 2/3.
                float cross = Math.Abs(a.X * b.Y - b.X * a.Y);
                numerator += cross * (Vector2.Dot(a, a) + Vector2.Dot(a, b) + Vector2.Dot(b, b));
                denominator += cross;
            }
            // With no area at all (an empty outline, or all cross products zero), the result is 0.
            if (denominator == 0)
                return 0;
            return numerator / (6f * denominator) - GetCentroid().LengthSquared();
        }

        /// <summary>
        /// The length is measured from (0,0), not from the centroid, and is 0 for an empty outline.
        /// </summary>
        public float GetLengthOfLongestVert()
        {
            float longest = 0;
            foreach (Vector2 v in this)
                longest = Math.Max(longest, v.Length());
            return longest;
        }

        public void ForceClockWiseOrder()
        {
            // Afterwards the signed area is zero or positive, the order DecomposeConvex and its
            // ear test expect.
            if (GetSignedArea() < 0)
                Reverse();
        }

        public bool DetectIfSelfIntersecting()
        {
            for (int i = 0; i < Count; i++)
            {
                for (int j = i + 1; j < Count; j++)
                {
                    // Edges that share a corner meet there by design.
                    if (j == i + 1 || (i == 0 && j == Count - 1))
                        continue;
                    // Each pair of edges is tested once. SegmentsCross needs a strict crossing, so
                    // edges that only touch or run along each other are not counted.
                    if (SegmentsCross(this[i], this[(i + 1) % Count], this[j], this[(j + 1) % Count]))
                        return true;
                }
            }
            return false;
        }

        static bool SegmentsCross(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            float d1 = Cross(b - a, c - a), d2 = Cross(b - a, d - a);
            float d3 = Cross(d - c, a - c), d4 = Cross(d - c, b - c);
            // Each segment's ends must lie strictly on opposite sides of the other segment's line.
            return d1 * d2 < 0 && d3 * d4 < 0;
        }

        internal static float Cross(Vector2 a, Vector2 b)
        {
            // Z part of the 3D cross product; it is positive when b turns counter-clockwise from a
            // with Y up.
            return a.X * b.Y - a.Y * b.X;
        }

        /// <summary>-1 when a corner is too sharp to build; otherwise the number of corners.</summary>
        public int DetectSplinters()
        {
            for (int i = 0; i < Count; i++)
            {
                Vector2 toPrevious = this[(i + Count - 1) % Count] - this[i];
                Vector2 toNext = this[(i + 1) % Count] - this[i];
                // A repeated point gives a zero-length edge and no angle, so it counts as a
                // splinter.
                if (toPrevious.LengthSquared() == 0 || toNext.LengthSquared() == 0)
                    return -1;
                toPrevious.Normalize();
                toNext.Normalize();
                // The clamp stops rounding from pushing the dot past ±1, where Acos gives NaN and
                // the comparison below would be false. MinimumAngle of 0.1 rad is about 5.7°, so a
                // narrower spike returns -1.
                float angle = (float)Math.Acos(MathHelper.Clamp(Vector2.Dot(toPrevious, toNext), -1f, 1f));
                if (angle < MinimumAngle)
                    return -1;
            }
            return Count;
        }

        /// <summary>
        /// Scales about (0,0), so a shape that is not centred also moves.
        /// </summary>
        public void Scale(float factor)
        {
            for (int i = 0; i < Count; i++)
                this[i] *= factor;
        }

        public void Rotate(float radians)
        {
            // Rotates about (0,0), like Scale.
            Matrix rotation = Matrix.CreateRotationZ(radians);
            for (int i = 0; i < Count; i++)
                this[i] = Vector2.Transform(this[i], rotation);
        }

        /// <summary>Whether a point lies inside the outline (even-odd rule).</summary>
        internal bool Encloses(Vector2 point)
        {
            bool inside = false;
            for (int i = 0, j = Count - 1; i < Count; j = i++)
            {
                Vector2 a = this[i], b = this[j];
                // Casts a ray toward +X and flips the result at each edge it crosses. The straddle
                // test runs first, so b.Y - a.Y is never zero when it is divided by.
                if ((a.Y > point.Y) != (b.Y > point.Y) && point.X < (b.X - a.X) * (point.Y - a.Y) / (b.Y - a.Y) + a.X)
                    inside = !inside;
            }
            return inside;
        }

        internal bool IsConvex()
        {
            float sign = 0;
            for (int i = 0; i < Count; i++)
            {
                // This is the turn at corner i + 1. Near-zero turns (straight or repeated points)
                // are skipped, and either orientation passes as long as all the turns agree.
                float cross = Cross(this[(i + 1) % Count] - this[i], this[(i + 2) % Count] - this[(i + 1) % Count]);
                if (Math.Abs(cross) < 1e-6f)
                    continue;
                if (sign != 0 && Math.Sign(cross) != Math.Sign(sign))
                    return false;
                sign = cross;
            }
            return true;
        }

        /// <summary>
        /// Splits a simple polygon into convex pieces: ear clipping into triangles, then merging
        /// neighbours while the result stays convex. The pieces keep this polygon's coordinates.
        /// </summary>
        internal List<Vertices> DecomposeConvex()
        {
            // Works on a copy, so this outline keeps its own order.
            Vertices polygon = new Vertices(this);
            polygon.ForceClockWiseOrder();
            List<Vertices> pieces = new List<Vertices>();
            if (polygon.IsConvex())
            {
                pieces.Add(polygon);
                return pieces;
            }

            List<int> remaining = new List<int>();
            for (int i = 0; i < polygon.Count; i++)
                remaining.Add(i);
            List<int[]> triangles = new List<int[]>();
            int guard = 0;
            while (remaining.Count > 3 && guard++ < 10000)
            {
                bool clipped = false;
                for (int i = 0; i < remaining.Count; i++)
                {
                    int p = remaining[(i + remaining.Count - 1) % remaining.Count], c = remaining[i], n = remaining[(i + 1) % remaining.Count];
                    // With positive area a convex corner has a positive cross, so reflex and
                    // straight corners cannot be ears.
                    if (Cross(polygon[c] - polygon[p], polygon[n] - polygon[c]) <= 0)
                        continue;
                    // InTriangle counts the border as inside, so another vertex that touches the
                    // candidate ear also blocks it.
                    bool empty = true;
                    foreach (int o in remaining)
                        if (o != p && o != c && o != n && InTriangle(polygon[o], polygon[p], polygon[c], polygon[n]))
                        {
                            empty = false;
                            break;
                        }
                    if (!empty)
                        continue;
                    triangles.Add(new[] { p, c, n });
                    remaining.RemoveAt(i);
                    clipped = true;
                    // After each clip the scan restarts from the first remaining corner, because
                    // the indices have shifted.
                    break;
                }
                // If no ear is found (as in a self-crossing outline), clipping ends, and the
                // corners that remain are kept as one piece as they stand.
                if (!clipped)
                    break;
            }
            if (remaining.Count >= 3)
                triangles.Add(remaining.ToArray());

            List<List<int>> merged = new List<List<int>>();
            foreach (int[] t in triangles)
                merged.Add(new List<int>(t));
            bool changed = true;
            // Greedy merging: each join removes one piece and restarts the scan, so the loop ends
            // once no pair that shares an edge stays convex together.
            while (changed)
            {
                changed = false;
                for (int a = 0; a < merged.Count && !changed; a++)
                    for (int b = a + 1; b < merged.Count && !changed; b++)
                    {
                        List<int> joined = Join(merged[a], merged[b]);
                        if (joined == null || !ToVertices(polygon, joined).IsConvex())
                            continue;
                        merged[a] = joined;
                        merged.RemoveAt(b);
                        changed = true;
                    }
            }
            foreach (List<int> piece in merged)
                pieces.Add(ToVertices(polygon, piece));
            return pieces;
        }

        static Vertices ToVertices(Vertices polygon, List<int> indices)
        {
            Vertices piece = new Vertices();
            foreach (int i in indices)
                piece.Add(polygon[i]);
            return piece;
        }

        // Two pieces that share an edge (a, b) become one outline; null when they share none.
        static List<int> Join(List<int> first, List<int> second)
        {
            for (int i = 0; i < first.Count; i++)
            {
                // Both pieces keep the same orientation, so a shared edge runs a → b in the first
                // and b → a in the second.
                int a = first[i], b = first[(i + 1) % first.Count];
                for (int j = 0; j < second.Count; j++)
                {
                    if (second[j] != b || second[(j + 1) % second.Count] != a)
                        continue;
                    List<int> joined = new List<int>();
                    for (int k = 0; k < first.Count; k++)
                        joined.Add(first[(i + 1 + k) % first.Count]);
                    for (int k = 2; k < second.Count; k++)
                        joined.Add(second[(j + k) % second.Count]);
                    return joined;
                }
            }
            return null;
        }

        static bool InTriangle(Vector2 p, Vector2 a, Vector2 b, Vector2 c)
        {
            // A point counts as inside when it is on the left of, or on, every edge of a
            // positive-area triangle; ear candidates are passed in that order.
            return Cross(b - a, p - a) >= 0 && Cross(c - b, p - b) >= 0 && Cross(a - c, p - c) >= 0;
        }
    }
}
