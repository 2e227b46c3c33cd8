using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using CyviRex.Phys.Dynamics;
using CyviRex.Phys.Interfaces;

namespace CyviRex.Phys.Collisions
{
    /// <summary>
    /// A convex collision shape fixed to a body. localVertices are in the body's space; the world
    /// outline follows the body's current pose whenever it is asked for.
    /// </summary>
    public class Geom : IIsDisposable
    {
        public Vertices localVertices = new Vertices();

        int _id;
        Body _body;

        public Geom()
        {
            _id = PhysicsIds.Next();
            CollisionCategories = CollisionCategory.All;
            CollidesWith = CollisionCategory.All;
            CollisionEnabled = true;
            CollisionResponseEnabled = true;
            FrictionCoefficient = 0.2f;
        }

        internal Geom(Body body, Vertices local) : this()
        {
            _body = body;
            localVertices = local;
        }

        /// <summary>The same shape and collision settings on another body; not added anywhere.</summary>
        public Geom(Body body, Geom source, PhysicsSimulator physicsSimulator) : this(body, new Vertices(source.localVertices))
        {
            CollisionCategories = source.CollisionCategories;
            CollidesWith = source.CollidesWith;
            CollisionEnabled = source.CollisionEnabled;
            CollisionResponseEnabled = source.CollisionResponseEnabled;
            IsSensor = source.IsSensor;
            RestitutionCoefficient = source.RestitutionCoefficient;
            FrictionCoefficient = source.FrictionCoefficient;
        }

        public int id
        {
            get { return _id; }
            set { _id = value; PhysicsIds.Claim(value); }
        }

        [XmlIgnore]
        public Body Body { get { return _body; } internal set { _body = value; } }

        /// <summary>The same as Body.</summary>
        [XmlIgnore]
        public Body body { get { return _body; } }

        public CollisionCategory CollisionCategories { get; set; }
        public CollisionCategory CollidesWith { get; set; }
        public bool CollisionEnabled { get; set; }
        public bool CollisionResponseEnabled { get; set; }
        public bool IsSensor { get; set; }
        public float RestitutionCoefficient { get; set; }
        public float FrictionCoefficient { get; set; }

        [XmlIgnore]
        public object Tag { get; set; }

        [XmlIgnore]
        public bool IsDisposed { get; set; }

        public void Dispose()
        {
            IsDisposed = true;
        }

        /// <summary>
        /// Runs every step while this geom touches another, with this geom first. Returning false
        /// cancels the response for that step.
        /// </summary>
        public event CollisionEventHandler OnCollision;

        internal bool RaiseCollision(Geom other, ContactList contacts)
        {
            CollisionEventHandler handler = OnCollision;
            return handler == null || handler(this, other, contacts);
        }

        /// <summary>
        /// The body's transform. Assigning it (even to itself) makes the geom pick up changed
        /// localVertices; the outline is always rebuilt from them, so nothing is cached.
        /// </summary>
        [XmlIgnore]
        public Matrix Matrix
        {
            get
            {
                if (_body == null)
                    return Matrix.Identity;
                return Matrix.CreateRotationZ(_body.Rotation) * Matrix.CreateTranslation(_body.Position.X, _body.Position.Y, 0);
            }
            set { }
        }

        /// <summary>The outline in world space at the body's current pose.</summary>
        internal Vector2[] WorldVertices()
        {
            Vector2[] world = new Vector2[localVertices.Count];
            for (int i = 0; i < world.Length; i++)
                world[i] = _body == null ? localVertices[i] : _body.GetWorldPosition(localVertices[i]);
            return world;
        }

        [XmlIgnore]
        public AABB AABB
        {
            get
            {
                Vector2 min = new Vector2(float.MaxValue), max = new Vector2(float.MinValue);
                foreach (Vector2 v in WorldVertices())
                {
                    min = Vector2.Min(min, v);
                    max = Vector2.Max(max, v);
                }
                if (localVertices.Count == 0)
                    min = max = _body == null ? Vector2.Zero : _body.Position;
                return new AABB(ref min, ref max);
            }
        }

        /// <summary>Whether a world point lies inside the outline.</summary>
        public bool Contains(Vector2 worldPoint)
        {
            return localVertices.Encloses(_body == null ? worldPoint : _body.GetLocalPosition(worldPoint));
        }

        /// <summary>Whether the two shapes overlap now, whatever their collision settings.</summary>
        public bool Collide(Geom geometry, PhysicsSimulator physicsSimulator)
        {
            ContactList contacts = new ContactList();
            SAT.Collide(this, geometry, contacts, 8);
            if (contacts.Count > 0)
                return true;
            // One shape wholly inside the other still overlaps.
            return (geometry.localVertices.Count > 0 && Contains(geometry.WorldVertices()[0]))
                || (localVertices.Count > 0 && geometry.Contains(WorldVertices()[0]));
        }
    }

    public class GeomList : List<Geom>
    {
        public void RemoveDisposed()
        {
            RemoveAll(g => g.IsDisposed);
        }
    }
}
