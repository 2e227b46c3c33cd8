/*
 * Holds the state of one rigid body and the integration and impulse steps the solver runs on it.
 * Force and torque from ApplyForce and ApplyTorque gather in internal fields until
 * IntegrateVelocity turns them into velocity and clears them; IntegratePosition then moves the
 * body by that velocity. Static or disabled bodies report zero inverse mass and inertia to the
 * solver and are skipped by both integration steps. The mass and inertia setters keep their cached
 * inverses in step with the values.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using CyviRex.Phys.Interfaces;

namespace CyviRex.Phys.Dynamics
{
    /// <summary>
    /// A rigid body in pixels, seconds and radians. Position is the centre of mass. Levels are
    /// saved by serializing bodies, so the settings are public read/write members.
    /// </summary>
    public class Body : IIsDisposable
    {
        /// <summary>Backing field of Position (handed on by ref to the particle emitters).</summary>
        [XmlIgnore]
        public Vector2 ActualPosition;

        /// <summary>Backing field of Rotation.</summary>
        [XmlIgnore]
        public float ActualRotation;

        int _id;
        float _mass = 1f, _inverseMass = 1f;
        float _momentOfInertia = 1f, _inverseMomentOfInertia = 1f;
        internal Vector2 force;
        internal float torque;

        public Body()
        {
            // Every new body takes a fresh id; a deserialized id replaces it through the id
            // setter, which also passes the value to PhysicsIds.Claim.
            _id = PhysicsIds.Next();
            Enabled = true;
            LinearDragCoefficient = 0.01f;
            RotationalDragCoefficient = 0.01f;
            MinimumVelocity = 1f;
            ActivationDistance = 1000f;
        }

        /// <summary>Copies the settings and pose of another body; the copy gets its own id.</summary>
        public Body(Body source) : this()
        {
            Mass = source.Mass;
            MomentOfInertia = source.MomentOfInertia;
            LinearDragCoefficient = source.LinearDragCoefficient;
            RotationalDragCoefficient = source.RotationalDragCoefficient;
            IsQuadraticDragEnabled = source.IsQuadraticDragEnabled;
            QuadraticDragCoefficient = source.QuadraticDragCoefficient;
            IsStatic = source.IsStatic;
            IgnoreGravity = source.IgnoreGravity;
            Enabled = source.Enabled;
            IsAutoIdle = source.IsAutoIdle;
            MinimumVelocity = source.MinimumVelocity;
            ActivationDistance = source.ActivationDistance;
            ActualPosition = source.ActualPosition;
            ActualRotation = source.ActualRotation;
        }

        public int id
        {
            get { return _id; }
            set { _id = value; PhysicsIds.Claim(value); }
        }

        public Vector2 Position
        {
            get { return ActualPosition; }
            set { ActualPosition = value; }
        }

        [XmlIgnore]
        public float PositionX
        {
            get { return ActualPosition.X; }
            set { ActualPosition.X = value; }
        }

        [XmlIgnore]
        public float PositionY
        {
            get { return ActualPosition.Y; }
            set { ActualPosition.Y = value; }
        }

        public float Rotation
        {
            get { return ActualRotation; }
            set { ActualRotation = value; }
        }

        public Vector2 LinearVelocity { get; set; }
        public float AngularVelocity { get; set; }

        public float Mass
        {
            get { return _mass; }
            set
            {
                _mass = value;
                // A non-positive mass gives an inverse of zero, so forces and impulses leave the
                // velocity unchanged; mass 4 gives 0.25.
                _inverseMass = value > 0 ? 1f / value : 0f;
            }
        }

        /// <summary>The same value as Mass.</summary>
        [XmlIgnore]
        public float mass
        {
            get { return Mass; }
            set { Mass = value; }
        }

        public float MomentOfInertia
        {
            get { return _momentOfInertia; }
            set
            {
                _momentOfInertia = value;
                // As with mass, zero or negative inertia makes torque and angular impulses have no
                // effect.
                _inverseMomentOfInertia = value > 0 ? 1f / value : 0f;
            }
        }

        public float InverseMomentOfInertia { get { return _inverseMomentOfInertia; } }

        public bool IsStatic { get; set; }

        /// <summary>The same value as IsStatic.</summary>
        public bool isStatic { get { return IsStatic; } }

        public bool IgnoreGravity { get; set; }
        public bool Enabled { get; set; }
        public bool IsAutoIdle { get; set; }
        public float MinimumVelocity { get; set; }
        public float IdleTime { get; set; }
        public float ActivationDistance { get; set; }
        public float LinearDragCoefficient { get; set; }
        public float RotationalDragCoefficient { get; set; }
        public bool IsQuadraticDragEnabled { get; set; }
        public float QuadraticDragCoefficient { get; set; }

        [XmlIgnore]
        public object Tag { get; set; }

        [XmlIgnore]
        public bool Selected { get; set; }

        [XmlIgnore]
        public bool IsDisposed { get; set; }

        public void Dispose()
        {
            IsDisposed = true;
        }

        /// <summary>Whether contacts and joints may move this body this step.</summary>
        internal bool Moves { get { return !IsStatic && Enabled; } }
        /// <summary>
        /// Zero for static or sleeping bodies, so joint impulses and PointMass treat them as fixed.
        /// </summary>
        internal float InverseMassForSolver { get { return Moves ? _inverseMass : 0f; } }
        internal float InverseInertiaForSolver { get { return Moves ? _inverseMomentOfInertia : 0f; } }

        /// <summary>Adds a force at the centre for the next step.</summary>
        public void ApplyForce(Vector2 force)
        {
            ApplyForce(ref force);
        }

        public void ApplyForce(ref Vector2 force)
        {
            // Only IsStatic is checked. Force added to a sleeping body is still discarded by the
            // next IntegrateVelocity, which clears it whether or not the body moves.
            if (!IsStatic)
                this.force += force;
        }

        public void ApplyTorque(float torque)
        {
            if (!IsStatic)
                this.torque += torque;
        }

        public void ApplyImpulse(Vector2 impulse)
        {
            // Unlike ApplyForce, this acts at once, and it also changes a disabled body's stored
            // velocity.
            if (!IsStatic)
                LinearVelocity += impulse * _inverseMass;
        }

        public void ApplyAngularImpulse(float impulse)
        {
            if (!IsStatic)
                AngularVelocity += impulse * _inverseMomentOfInertia;
        }

        public void ClearTorque()
        {
            // Only torque is cleared; the gathered force still applies at the next
            // IntegrateVelocity.
            torque = 0;
        }

        public void ResetDynamics()
        {
            LinearVelocity = Vector2.Zero;
            AngularVelocity = 0;
            force = Vector2.Zero;
            torque = 0;
        }

        public Vector2 GetWorldPosition(Vector2 localPoint)
        {
            return ActualPosition + Rotate(localPoint, ActualRotation);
        }

        public Vector2 GetLocalPosition(Vector2 worldPoint)
        {
            return Rotate(worldPoint - ActualPosition, -ActualRotation);
        }

        public void GetLocalPosition(ref Vector2 worldPoint, out Vector2 localPoint)
        {
            localPoint = GetLocalPosition(worldPoint);
        }

        /// <summary>Velocity of a world point fixed to this body.</summary>
        internal Vector2 VelocityAt(Vector2 offsetFromCentre)
        {
            // Adds ω × r in 2D, which is the offset turned a quarter turn and scaled by the spin:
            // spin 2 and offset (3, 0) add (0, 6).
            return LinearVelocity + AngularVelocity * new Vector2(-offsetFromCentre.Y, offsetFromCentre.X);
        }

        internal void ApplyImpulseAt(Vector2 impulse, Vector2 offsetFromCentre)
        {
            if (!Moves)
                return;
            LinearVelocity += impulse * _inverseMass;
            // The spin change is the 2D cross product r × impulse times inverse inertia: offset
            // (1, 0), impulse (0, 2) and inverse inertia 0.5 add 1.
            AngularVelocity += (offsetFromCentre.X * impulse.Y - offsetFromCentre.Y * impulse.X) * _inverseMomentOfInertia;
        }

        internal static Vector2 Rotate(Vector2 v, float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            // Standard rotation matrix: (1, 0) turned by π/2 gives about (0, 1).
            return new Vector2(v.X * c - v.Y * s, v.X * s + v.Y * c);
        }

        /// <summary>Velocities from gravity, forces and drag; then the forces are cleared.</summary>
        internal void IntegrateVelocity(Vector2 gravity, float dt)
        {
            if (Moves)
            {
                // Gravity and force enter first, so drag acts on a velocity that already includes
                // this step's acceleration.
                Vector2 v = LinearVelocity + ((IgnoreGravity ? Vector2.Zero : gravity) + force * _inverseMass) * dt;
                float drag = LinearDragCoefficient;
                if (IsQuadraticDragEnabled)
                    drag += QuadraticDragCoefficient * v.Length();
                // Drag is applied implicitly so that a large coefficient slows a body to a stop
                // instead of reversing it.
                LinearVelocity = v / (1f + drag * _inverseMass * dt);
                float w = AngularVelocity + torque * _inverseMomentOfInertia * dt;
                AngularVelocity = w / (1f + RotationalDragCoefficient * _inverseMomentOfInertia * dt);
            }
            // Cleared even when the body does not move, so force gathered while static or asleep
            // never carries into a later step.
            force = Vector2.Zero;
            torque = 0;
        }

        internal void IntegratePosition(float dt)
        {
            // Uses the velocity IntegrateVelocity left, so calling that first lets this step's
            // forces move the body.
            if (!Moves)
                return;
            ActualPosition += LinearVelocity * dt;
            ActualRotation += AngularVelocity * dt;
        }
    }
}
