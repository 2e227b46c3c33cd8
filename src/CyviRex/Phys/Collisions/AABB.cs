/*
 * Stores an axis-aligned box as its minimum and maximum corners and derives its size, its centre,
 * and the point and box tests from them.
 */
using Microsoft.Xna.Framework;

namespace CyviRex.Phys.Collisions
{
    /// <summary>Axis-aligned bounds in world space.</summary>
    public struct AABB
    {
        public Vector2 min;
        public Vector2 max;

        public AABB(ref Vector2 min, ref Vector2 max)
        {
            this.min = min;
            this.max = max;
        }

        public float Width { get { return max.X - min.X; } }
        public float Height { get { return max.Y - min.Y; } }

        /// <summary>The centre.</summary>
        public Vector2 Position { get { return (min + max) * 0.5f; } }

        public bool Contains(Vector2 point)
        {
            return point.X >= min.X && point.X <= max.X && point.Y >= min.Y && point.Y <= max.Y;
        }

        /// <summary>
        /// Every comparison is inclusive, so boxes that only share an edge or a corner count as
        /// intersecting; a point on the border counts for Contains too.
        /// </summary>
        public static bool Intersect(ref AABB a, ref AABB b)
        {
            return a.min.X <= b.max.X && b.min.X <= a.max.X && a.min.Y <= b.max.Y && b.min.Y <= a.max.Y;
        }
    }
}
