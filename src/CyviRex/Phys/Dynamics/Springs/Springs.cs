using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using CyviRex.Phys.Collisions;
using CyviRex.Phys.Interfaces;

namespace CyviRex.Phys.Dynamics.Springs
{
    /// <summary>
    /// A spring and damper between two points: F = k (length - rest) + d (speed along the
    /// spring), pulling both ends together.
    /// </summary>
    public abstract class Spring : IIsDisposable
    {
        protected Spring()
        {
            Enabled = true;
            Breakpoint = float.MaxValue;
        }

        [XmlIgnore]
        public object Tag { get; set; }

        public int FirstObjectID { get; set; }
        public int SecondObjectID { get; set; }
        public bool Enabled { get; set; }
        public float SpringConstant { get; set; }
        public float DampingConstant { get; set; }
        public float RestLength { get; set; }
        public float Breakpoint { get; set; }

        [XmlIgnore]
        public bool IsDisposed { get; set; }

        public void Dispose()
        {
            IsDisposed = true;
        }

        internal abstract bool IsLive();
        internal abstract void Update();

        /// <summary>Applies the spring between a point on a body and another point.</summary>
        protected void Pull(Body body1, Vector2 world1, Body body2, Vector2 world2)
        {
            Vector2 difference = world2 - world1;
            float length = difference.Length();
            if (length < 1e-4f)
                return;
            Vector2 direction = difference / length;
            Vector2 relative = (body2 == null ? Vector2.Zero : body2.VelocityAt(world2 - body2.Position))
                - body1.VelocityAt(world1 - body1.Position);
            Vector2 force = (SpringConstant * (length - RestLength) + DampingConstant * Vector2.Dot(relative, direction)) * direction;
            ApplyAt(body1, force, world1);
            if (body2 != null)
                ApplyAt(body2, -force, world2);
        }

        static void ApplyAt(Body body, Vector2 force, Vector2 worldPoint)
        {
            body.ApplyForce(force);
            Vector2 r = worldPoint - body.Position;
            body.ApplyTorque(r.X * force.Y - r.Y * force.X);
        }
    }

    /// <summary>A spring between points on two bodies; the attach points are body-local.</summary>
    public class LinearSpring : Spring
    {
        public bool renderwhenrunning = true;
        Body body1, body2;
        float properRestLength;
        int _id;

        public LinearSpring()
        {
            _id = PhysicsIds.Next();
        }

        public LinearSpring(Body body1, Vector2 attachPoint1, Body body2, Vector2 attachPoint2, float springConstant, float dampingConstant, float breakpoint) : this()
        {
            this.body1 = body1;
            this.body2 = body2;
            AttachPoint1 = attachPoint1;
            AttachPoint2 = attachPoint2;
            SpringConstant = springConstant;
            DampingConstant = dampingConstant;
            Breakpoint = breakpoint;
            FirstObjectID = body1.id;
            SecondObjectID = body2.id;
            ReCalcLength();
        }

        public int ID
        {
            get { return _id; }
            set { _id = value; PhysicsIds.Claim(value); }
        }

        /// <summary>
        /// The two bodies are saved with the spring, so that its centre can be computed while a
        /// level is read; the game then joins the spring to the real bodies by their IDs.
        /// </summary>
        public Body Body1 { get { return body1; } set { body1 = value; } }

        public Body Body2 { get { return body2; } set { body2 = value; } }

        public Vector2 AttachPoint1 { get; set; }
        public Vector2 AttachPoint2 { get; set; }

        /// <summary>The same flag as renderwhenrunning.</summary>
        [XmlIgnore]
        public bool RenderWhenRunning
        {
            get { return renderwhenrunning; }
            set { renderwhenrunning = value; }
        }

        [XmlIgnore]
        public bool Selected { get; set; }

        [XmlIgnore]
        public bool HideRendering { get; set; }

        [XmlIgnore]
        public SpringCollisionArea PartSelected { get; set; }

        /// <summary>Set when the spring has broken; the game then removes it.</summary>
        [XmlIgnore]
        public bool ShouldRemoveOnNextFrame { get; set; }

        public Vector2 GetGlobalStart { get { return body1.GetWorldPosition(AttachPoint1); } }
        public Vector2 GetGlobalEnd { get { return body2.GetWorldPosition(AttachPoint2); } }
        public Vector2 GetGlobalCenter { get { return GetSpringCenter(); } }

        public Vector2 GetSpringCenter()
        {
            return (GetGlobalStart + GetGlobalEnd) * 0.5f;
        }

        public float GetCurrentLength()
        {
            return Vector2.Distance(GetGlobalStart, GetGlobalEnd);
        }

        /// <summary>The length when the spring was attached or last re-measured.</summary>
        public float GetProperRestLength()
        {
            return properRestLength;
        }

        public void ReCalcLength()
        {
            RestLength = properRestLength = GetCurrentLength();
        }

        /// <summary>Re-attaches both ends to whatever lies under the two points.</summary>
        public bool ReAttachSpringWhole(Vector2 start, Vector2 end, PhysicsSimulator physicsSimulator)
        {
            Geom first = physicsSimulator.Collide(start, physicsSimulator);
            Geom second = physicsSimulator.Collide(end, physicsSimulator);
            if (first == null || second == null || first.Body == second.Body)
                return false;
            Attach(true, first.Body, start);
            Attach(false, second.Body, end);
            ReCalcLength();
            return true;
        }

        /// <summary>Re-attaches one end (the start when isStart) to what lies under the point.</summary>
        public bool ReAttatchSpringTip(bool isStart, Vector2 point, PhysicsSimulator physicsSimulator)
        {
            Geom geom = physicsSimulator.Collide(point, physicsSimulator);
            if (geom == null || geom.Body == (isStart ? body2 : body1))
                return false;
            Attach(isStart, geom.Body, point);
            ReCalcLength();
            return true;
        }

        void Attach(bool start, Body body, Vector2 worldPoint)
        {
            if (start)
            {
                body1 = body;
                AttachPoint1 = body.GetLocalPosition(worldPoint);
                FirstObjectID = body.id;
            }
            else
            {
                body2 = body;
                AttachPoint2 = body.GetLocalPosition(worldPoint);
                SecondObjectID = body.id;
            }
        }

        internal override bool IsLive()
        {
            return body1 != null && body2 != null && !body1.IsDisposed && !body2.IsDisposed;
        }

        /// <summary>Breakpoint is how far past its rest length the spring may stretch.</summary>
        internal override void Update()
        {
            if (GetCurrentLength() - RestLength > Breakpoint)
            {
                Enabled = false;
                ShouldRemoveOnNextFrame = true;
                return;
            }
            if (body1.Enabled || body2.Enabled)
            {
                body1.Enabled = body2.Enabled = true;
                Pull(body1, GetGlobalStart, body2, GetGlobalEnd);
            }
        }
    }

    /// <summary>A spring from a point on a body to a world point (the editor's mouse drag).</summary>
    public class FixedLinearSpring : Spring
    {
        Body body;

        public FixedLinearSpring() { }

        public FixedLinearSpring(Body body, Vector2 bodyAttachPoint, Vector2 worldAttachPoint, float springConstant, float dampingConstant)
        {
            this.body = body;
            BodyAttachPoint = bodyAttachPoint;
            WorldAttachPoint = worldAttachPoint;
            SpringConstant = springConstant;
            DampingConstant = dampingConstant;
            FirstObjectID = body.id;
            SecondObjectID = -1;
        }

        [XmlIgnore]
        public Body Body { get { return body; } }

        public Vector2 BodyAttachPoint { get; private set; }
        public Vector2 WorldAttachPoint { get; set; }

        internal override bool IsLive()
        {
            return body != null && !body.IsDisposed;
        }

        internal override void Update()
        {
            body.Enabled = true;
            body.IdleTime = 0;
            Pull(body, body.GetWorldPosition(BodyAttachPoint), null, WorldAttachPoint);
        }
    }
}
