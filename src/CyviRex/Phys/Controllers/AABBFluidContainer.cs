/*
 * Wraps one axis-aligned box as a fluid region: Intersect reports whether another box overlaps it,
 * and Contains reports whether a point lies inside it.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using CyviRex.Phys.Collisions;
using CyviRex.Phys.Interfaces;

namespace CyviRex.Phys.Controllers
{
    public class AABBFluidContainer : IFluidContainer
    {
        private AABB _aabb;

        /// <summary>
        /// The parameterless constructor leaves _aabb at its default value until the AABB property
        /// is assigned.
        /// </summary>
        public AABBFluidContainer()
        {

        }

        public AABBFluidContainer(ref AABB aabb)
        {
            _aabb = aabb;
        }

        public AABB AABB { get { return _aabb; } set { _aabb = value; } }

        public bool Intersect(ref AABB aabb)
        {
            return AABB.Intersect(ref aabb, ref _aabb);
        }

        public bool Contains(ref Vector2 vector)
        {
            return _aabb.Contains(vector);
        }
    }
}
