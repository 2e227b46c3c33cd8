using System;

namespace CyviRex.Phys.Collisions
{
	/// <summary>
	/// Represents a unique hashable value for a specific contact point.
	/// </summary>
	public struct ContactId : IEquatable<ContactId>
	{
		#region Constructors

		/// <summary>
		/// Creates a new instance of the ContactId class.
		/// </summary>
		/// <param name="geometryAIndex">Index of the geometry A.</param>
		/// <param name="geometryAVertex">Index of the geometry A's vertex.</param>
		/// <param name="geometryBIndex">Index of the geometry B.</param>
		public ContactId(int geometryAIndex, int geometryAVertex, int geometryBIndex)
			: this()
		{
			// The chained this() zeroes the struct first, which C# requires before auto-properties
			// can be assigned in a struct constructor.
			Geom1Index = geometryAIndex;
			Geom1Vertex = geometryAVertex;
			Geom2Index = geometryBIndex;
		}

		#endregion

		public int Geom1Index { get; set; }
		public int Geom1Vertex { get; set; }
		public int Geom2Index { get; set; }


		#region Interface Implementations

		/// <summary>
		/// Determines whether the specified ContactId is equal to the current ContactId.
		/// </summary>
		/// <param name="other">The ContactId to compare.</param>
		public bool Equals(ContactId other)
		{
			// Equality needs all three fields to match in place, so (1,2,3) differs from (3,2,1).
			return Geom1Index == other.Geom1Index && Geom1Vertex == other.Geom1Vertex && Geom2Index == other.Geom2Index;
		}

		/// <summary>
		/// Determines whether the specified ContactId is equal to the current ContactId.
		/// </summary>
		/// <param name="other">The ContactId to compare.</param>
		public bool Equals(ref ContactId other)
		{
			// This runs the same test but takes the argument by reference, avoiding a struct copy.
			// Both operators call this overload.
			return Geom1Index == other.Geom1Index && Geom1Vertex == other.Geom1Vertex && Geom2Index == other.Geom2Index;
		}

		public override bool Equals(object obj)
		{
			// A boxed ContactId compares by value. Null or any other type gives false.
			if (!(obj is ContactId))
				return false;
			return Equals((ContactId)obj);
		}

		#endregion

		#region Operator Overloads

		/// <summary>
		/// Determines whether the two ContactIds are equal.
		/// </summary>
		/// <param name="contactId1">The first ContactId to compare.</param>
		/// <param name="contactId2">The second ContactId to compare.</param>
		public static bool operator ==(ContactId contactId1, ContactId contactId2)
		{
			return contactId1.Equals(ref contactId2);
		}

		/// <summary>
		/// Determines whether the two ContactIds are not equal.
		/// </summary>
		/// <param name="contactId1">The first ContactId to compare.</param>
		/// <param name="contactId2">The second ContactId to compare.</param>
		public static bool operator !=(ContactId contactId1, ContactId contactId2)
		{
			return !contactId1.Equals(ref contactId2);
		}

		#endregion

        /// <summary>
        /// Computes the hash code.
        /// </summary>
        public override int GetHashCode()
        {
            // Ids that are equal always hash alike. Ids with the same sum share a hash, e.g.
            // (1,2,3) and (3,2,1) both give 6, and Equals still tells them apart.
            return Geom1Index + Geom1Vertex + Geom2Index;
        }

	}
}
