/*
 * Contracts for broad-phase and narrow-phase collision, for region tests on a fluid container, and
 * for a settable disposal state. Implementers supply the logic behind them.
 */
using System;

using Microsoft.Xna.Framework;

using CyviRex.Phys.Collisions;

namespace CyviRex.Phys.Interfaces
{
    public delegate bool BroadPhaseCollisionHandler(Geom geometry1, Geom geometry2);

    public interface IBroadPhaseCollider
    {
        void Add(Geom geom);
        void ProcessRemovedGeoms();
        void ProcessDisposedGeoms();
        void Update();
        event BroadPhaseCollisionHandler OnBroadPhaseCollision;
    }

    public interface IFluidContainer
    {
        /// <summary>
        /// Intersect and Contains take ref parameters, so the structs pass without copying, and an
        /// implementation may change the caller's value.
        /// </summary>
        bool Intersect(ref AABB aabb);
        bool Contains(ref Vector2 vector);
    }

    public interface INarrowPhaseCollider
    {
        void Collide(Geom geomA, Geom geomB, ContactList contactList);
        bool Intersect(Geom geom, ref Vector2 point);
    }

    public interface IIsDisposable : IDisposable
    {
        /// <summary>
        /// IsDisposed has a public setter, so any caller can change it separately from Dispose.
        /// </summary>
        bool IsDisposed
        {
            get;
            set;
        }
    }
}
