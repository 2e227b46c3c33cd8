using System;
using Microsoft.Xna.Framework;

namespace CyviRex.Phys.Collisions
{
    ///<summary>
    /// Used as value type for a features index (ex: vetices) and vertex (ex: the actual shape's vertius/ vertices).
    ///</summary>
    public struct Feature
    {
        ///<summary>
        /// The position of the feature.
        ///</summary>
        public Vector2 Position;

        ///<summary>
        /// The orientation of the feature.
        ///</summary>
        public Vector2 Normal;

        ///<summary>
        /// The distance of the feature.
        ///</summary>
        public float Distance;

        ///<summary>
        /// Initializes a new instance of the <see cref="Feature"/> struct.
        ///</summary>
        public Feature(ref Vector2 position, ref Vector2 normal, float distance)
        {
            Position = position;
            Normal = normal;
            Distance = distance;
        }


        /// <summary>
        /// Sums the fields and truncates to an int, e.g. Normal (0,1), Position (2.5,3), Distance
        /// 0.4 gives 6.9, which becomes 6. Equal features always hash equally, though unrelated
        /// ones often collide.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)(Normal.X + Normal.Y + Position.X + Position.Y + Distance);
        }

        ///<summary>
        /// Determines whether the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>.
        ///</summary>
        ///
        ///<returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        ///</returns>
        ///<param name="obj">The object to compare with the current object. </param>
        public override bool Equals(object obj)
        {
            // Null or any other type gives false.
            if (!(obj is Feature))
                return false;

            return Equals((Feature)obj);
        }

        ///<summary>
        /// Equalses the specified other.
        ///</summary>
        ///<param name="other">The other.</param>
        public bool Equals(Feature other)
        {
            // Exact float comparison with no tolerance, so values that differ by rounding are not
            // equal.
            return (Normal == other.Normal && Position == other.Position && Distance == other.Distance);
        }

        /// <summary>
        /// The ref overload avoids copying the struct. The operators use it.
        /// </summary>
        public bool Equals(ref Feature other)
        {
            return (Normal == other.Normal && Position == other.Position && Distance == other.Distance);
        }


        ///<summary>
        /// Implements the operator ==.
        ///</summary>
        ///<param name="first">The first.</param>
        ///<param name="second">The second.</param>
        ///<returns>The result of the operator.</returns>
        public static bool operator ==(Feature first, Feature second)
        {
            // The operands are already copies, so passing by ref cannot change the caller's
            // values.
            return first.Equals(ref second);
        }

        ///<summary>
        /// Implements the operator !=.
        ///</summary>
        ///<param name="first">The first.</param>
        ///<param name="second">The second.</param>
        ///<returns>The result of the operator.</returns>
        public static bool operator !=(Feature first, Feature second)
        {
            return !first.Equals(ref second);
        }
    }
}
