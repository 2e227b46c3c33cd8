/*
 * Pins bodies together or to world points with impulse constraints. PreStep caches the anchor
 * offsets, an inverse effective-mass matrix and a position bias, then re-applies the impulse
 * summed in earlier steps. Update adds the impulse that cancels the remaining relative velocity at
 * the anchor, keeping the running sum in accumulated. Both revolute joints share a motor that
 * drives spin toward a signed target within a per-step cap. CheckBreak disables a joint once the
 * summed impulse passes Breakpoint.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using CyviRex.Phys.Interfaces;
using PhysicsObjects.Components;

namespace CyviRex.Phys.Dynamics.Joints
{
    /// <summary>
    /// A constraint solved with sequential impulses. A joint whose impulse in one step passes
    /// Breakpoint breaks and stops acting.
    /// </summary>
    public abstract class Joint : IIsDisposable
    {
        protected Joint()
        {
            Enabled = true;
            // Float.MaxValue means the impulse check never trips. BiasFactor 0.2 steers back a
            // fifth of the anchor drift per step, since bias × dt = 0.2 × error.
            Breakpoint = float.MaxValue;
            BiasFactor = 0.2f;
        }

        [XmlIgnore]
        public object Tag { get; set; }

        public bool Enabled { get; set; }
        public float Breakpoint { get; set; }
        public float Softness { get; set; }
        public float BiasFactor { get; set; }

        [XmlIgnore]
        public bool IsDisposed { get; set; }

        public void Dispose()
        {
            IsDisposed = true;
        }

        /// <summary>Whether the bodies the joint needs are there.</summary>
        internal abstract bool IsLive();
        /// <summary>
        /// Must run before Update in each step: it sets the cached offsets, pointMass, bias and
        /// motor cap that Update reads, and it resets stepImpulse.
        /// </summary>
        internal abstract void PreStep(float inverseDt);
        internal abstract void Update();

        /// <summary>Breaks the joint when the step's impulse was more than Breakpoint.</summary>
        internal abstract void CheckBreak();

        /// <summary>Impulse of a point constraint between a body point and another point.</summary>
        internal static Matrix PointMass(Body a, Vector2 r1, Body b, Vector2 r2, float softness)
        {
            // A null body stands for the fixed world and contributes no mass or inertia.
            float m1 = a == null ? 0 : a.InverseMassForSolver, i1 = a == null ? 0 : a.InverseInertiaForSolver;
            float m2 = b.InverseMassForSolver, i2 = b.InverseInertiaForSolver;
            // K is (m1 + m2)·I, plus each body's rotational term from its offset, plus softness on
            // the diagonal; the result is the inverse of K. With inverse masses 1, no rotation and
            // softness 0, K is 2·I. Its inverse turns a velocity error of (4, 0) into impulse (2,
            // 0), which applied to both bodies cancels it.
            float k11 = m1 + m2 + i1 * r1.Y * r1.Y + i2 * r2.Y * r2.Y + softness;
            float k12 = -i1 * r1.X * r1.Y - i2 * r2.X * r2.Y;
            float k22 = m1 + m2 + i1 * r1.X * r1.X + i2 * r2.X * r2.X + softness;
            float det = k11 * k22 - k12 * k12;
            // Zero when neither side can move and softness is 0; the empty matrix then makes every
            // impulse zero instead of dividing by zero.
            if (det == 0)
                return new Matrix();
            det = 1f / det;
            Matrix inverse = new Matrix();
            inverse.M11 = det * k22;
            inverse.M12 = -det * k12;
            inverse.M21 = -det * k12;
            inverse.M22 = det * k11;
            return inverse;
        }

        internal static Vector2 Multiply(Matrix m, Vector2 v)
        {
            return new Vector2(m.M11 * v.X + m.M12 * v.Y, m.M21 * v.X + m.M22 * v.Y);
        }

        /// <summary>
        /// The motor's controller input: the controllers' values added and clamped to -1..1; full
        /// speed when there is no controller.
        /// </summary>
        internal static float ControllerInput(List<ControllerObject> controllers)
        {
            if (controllers == null || controllers.Count == 0)
                return 1f;
            float value = 0;
            foreach (ControllerObject controller in controllers)
                value += controller.ControllerValue;
            return MathHelper.Clamp(value, -1f, 1f);
        }
    }

    public class JointList : List<Joint>
    {
        public void RemoveDisposed()
        {
            RemoveAll(j => j.IsDisposed);
        }
    }

    /// <summary>
    /// Shared motor of the two revolute joints: drives the spin toward Top_Motor_Speed
    /// (clockwise on screen when Motor_Direction is true), its impulse per step capped by
    /// Motor_MaxTorque / dt as in the game's SpinMotor.
    /// </summary>
    public abstract class RevoluteJointBase : Joint
    {
        public float _TopMotorSpeed = 5f;
        /// <summary>
        /// accumulated is the running point impulse, kept across steps for warm starting. anchor is
        /// the world pin, and the local anchors are its body-space offsets.
        /// </summary>
        protected Vector2 anchor, localAnchor1, localAnchor2, accumulated;
        protected float motorImpulse, maxMotorImpulse, stepImpulse;
        protected Vector2 r1, r2, bias;
        protected Matrix pointMass;

        protected RevoluteJointBase()
        {
            // With dt 1/60, PreStep turns 500 into a motor impulse cap of 30000.
            Motor_MaxTorque = 500f;
            Motor_Direction = true;
        }

        public bool HasAMotor { get; set; }
        public bool Motor_Enabled { get; set; }
        public float Motor_MaxTorque { get; set; }
        public abstract bool Motor_Direction { get; set; }

        public float Top_Motor_Speed
        {
            get { return _TopMotorSpeed; }
            set { _TopMotorSpeed = value; }
        }

        public int FirstObjectID { get; set; }

        [XmlIgnore]
        public bool Selected { get; set; }

        protected bool MotorOn { get { return HasAMotor && Motor_Enabled; } }

        protected float MotorTarget(List<ControllerObject> controllers)
        {
            // Direction false, speed 5 and input 0.5 give a target of -2.5.
            return (Motor_Direction ? 1f : -1f) * Top_Motor_Speed * ControllerInput(controllers);
        }

        internal override void CheckBreak()
        {
            // Update sets stepImpulse from accumulated, so the warm-started impulse counts and a
            // load held over many steps can break the joint.
            if (stepImpulse > Breakpoint)
                Enabled = false;
        }
    }

    /// <summary>Pins two bodies together at a point, with an optional motor between them.</summary>
    public class RevoluteJoint : RevoluteJointBase
    {
        Body body1, body2;
        bool direction = true;

        public RevoluteJoint() { }

        public RevoluteJoint(Body body1, Body body2, Vector2 anchor)
        {
            this.body1 = body1;
            this.body2 = body2;
            // Bodies are assigned first so the Anchor setter can store the pin in each body's
            // local frame.
            Anchor = anchor;
            FirstObjectID = body1.id;
            SecondObjectID = body2.id;
        }

        [XmlIgnore]
        public Body Body1 { get { return body1; } }

        [XmlIgnore]
        public Body Body2 { get { return body2; } }

        public int SecondObjectID { get; set; }

        public override bool Motor_Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        /// <summary>The stored world anchor; setting it re-pins both bodies there.</summary>
        public Vector2 Anchor
        {
            get { return anchor; }
            set
            {
                anchor = value;
                if (body1 != null)
                    localAnchor1 = body1.GetLocalPosition(value);
                if (body2 != null)
                    localAnchor2 = body2.GetLocalPosition(value);
            }
        }

        /// <summary>Where the anchor is now, on the first body.</summary>
        public Vector2 CurrentAnchor
        {
            get { return body1 == null ? anchor : body1.GetWorldPosition(localAnchor1); }
        }

        internal override bool IsLive()
        {
            return body1 != null && body2 != null && !body1.IsDisposed && !body2.IsDisposed;
        }

        internal override void PreStep(float inverseDt)
        {
            stepImpulse = 0;
            // A running motor wakes both bodies, so sleeping ones are still driven.
            if (MotorOn)
            {
                body1.Enabled = true;
                body2.Enabled = true;
            }
            r1 = Body.Rotate(localAnchor1, body1.Rotation);
            r2 = Body.Rotate(localAnchor2, body2.Rotation);
            pointMass = PointMass(body1, r1, body2, r2, Softness);
            // Velocity bias that closes the gap between the two anchor points: a gap of (10, 0) at
            // dt 1/60 with factor 0.2 gives (-120, 0).
            bias = -BiasFactor * inverseDt * ((body2.Position + r2) - (body1.Position + r1));
            maxMotorImpulse = Motor_MaxTorque * inverseDt;
            // Warm start: the impulse summed last step is applied again, equal and opposite on the
            // two bodies.
            body1.ApplyImpulseAt(-accumulated, r1);
            body2.ApplyImpulseAt(accumulated, r2);
            if (MotorOn)
            {
                body1.AngularVelocity -= motorImpulse * body1.InverseInertiaForSolver;
                body2.AngularVelocity += motorImpulse * body2.InverseInertiaForSolver;
            }
            else
                motorImpulse = 0;
        }

        internal override void Update()
        {
            if (MotorOn)
            {
                float inertia = body1.InverseInertiaForSolver + body2.InverseInertiaForSolver;
                if (inertia > 0)
                {
                    // Relative spin minus target. With inverse inertias of 0.5 each, relative spin
                    // 0 and target 5, the impulse grows by 5 and the spins change by -2.5 and
                    // +2.5, reaching the target unless the clamp bites.
                    float error = body2.AngularVelocity - body1.AngularVelocity - MotorTarget(null);
                    float old = motorImpulse;
                    // Clamping the running total, not the increment, keeps the whole motor impulse
                    // within the cap.
                    motorImpulse = MathHelper.Clamp(old - error / inertia, -maxMotorImpulse, maxMotorImpulse);
                    float change = motorImpulse - old;
                    body1.AngularVelocity -= change * body1.InverseInertiaForSolver;
                    body2.AngularVelocity += change * body2.InverseInertiaForSolver;
                }
            }
            Vector2 dv = body2.VelocityAt(r2) - body1.VelocityAt(r1);
            // Softness × accumulated lets the constraint give way in proportion to the load it
            // already carries.
            Vector2 impulse = Multiply(pointMass, bias - dv - Softness * accumulated);
            body1.ApplyImpulseAt(-impulse, r1);
            body2.ApplyImpulseAt(impulse, r2);
            accumulated += impulse;
            stepImpulse = accumulated.Length();
        }
    }

    /// <summary>Pins a body to a fixed world point, with an optional motor.</summary>
    public class FixedRevoluteJoint : RevoluteJointBase
    {
        // The fixed pins that are in a simulator, so that a body is pinned only once.
        internal static readonly List<FixedRevoluteJoint> InWorld = new List<FixedRevoluteJoint>();

        public bool _Motor_Direction = true;
        Body body;

        public FixedRevoluteJoint()
        {
            MaxImpulse = float.MaxValue;
        }

        public FixedRevoluteJoint(Body body, Vector2 anchor) : this()
        {
            // Anchor is set before Body because the Body setter converts the stored anchor into
            // the body's local frame.
            Anchor = anchor;
            Body = body;
        }

        /// <summary>Setting the body pins it at the stored Anchor.</summary>
        [XmlIgnore]
        public Body Body
        {
            get { return body; }
            set
            {
                body = value;
                if (body != null)
                {
                    localAnchor2 = body.GetLocalPosition(anchor);
                    FirstObjectID = body.id;
                }
            }
        }

        public Vector2 Anchor
        {
            get { return anchor; }
            set
            {
                anchor = value;
                if (body != null)
                    localAnchor2 = body.GetLocalPosition(value);
            }
        }

        public float MaxImpulse { get; set; }

        public override bool Motor_Direction
        {
            get { return _Motor_Direction; }
            set { _Motor_Direction = value; }
        }

        [XmlIgnore]
        public List<ControllerObject> Controllers { get; set; }

        /// <summary>False when another fixed pin already holds this body.</summary>
        public bool CheckFor2OnOneObject(Body body)
        {
            // The list is static and shared by all fixed pins, so it is locked while scanned. A
            // disposed pin no longer counts.
            lock (InWorld)
                foreach (FixedRevoluteJoint other in InWorld)
                    if (other != this && other.body == body && !other.IsDisposed)
                        return false;
            return true;
        }

        public static void Clone(ref FixedRevoluteJoint source, out FixedRevoluteJoint copy)
        {
            // accumulated and motorImpulse are not copied, so the copy starts without warm-start
            // impulse; Controllers and Tag stay unset.
            copy = new FixedRevoluteJoint
            {
                anchor = source.anchor,
                Breakpoint = source.Breakpoint,
                Softness = source.Softness,
                BiasFactor = source.BiasFactor,
                MaxImpulse = source.MaxImpulse,
                HasAMotor = source.HasAMotor,
                Motor_Enabled = source.Motor_Enabled,
                Motor_MaxTorque = source.Motor_MaxTorque,
                _Motor_Direction = source._Motor_Direction,
                _TopMotorSpeed = source._TopMotorSpeed,
                Enabled = source.Enabled,
            };
            // Assigned after the initializer, so localAnchor2 is computed from the copied anchor.
            // FirstObjectID is then overwritten with the source's value, which also covers a null
            // body.
            copy.Body = source.body;
            copy.FirstObjectID = source.FirstObjectID;
        }

        internal override bool IsLive()
        {
            return body != null && !body.IsDisposed;
        }

        internal override void PreStep(float inverseDt)
        {
            stepImpulse = 0;
            if (MotorOn)
                body.Enabled = true;
            r2 = Body.Rotate(localAnchor2, body.Rotation);
            // Null first body: the world side is immovable, so only this body's mass and inertia
            // enter the matrix.
            pointMass = PointMass(null, Vector2.Zero, body, r2, Softness);
            bias = -BiasFactor * inverseDt * ((body.Position + r2) - anchor);
            maxMotorImpulse = Motor_MaxTorque * inverseDt;
            // There is only one body, so the warm-start impulse goes on it alone, with the world
            // taking the opposite share.
            body.ApplyImpulseAt(accumulated, r2);
            if (MotorOn)
                body.AngularVelocity += motorImpulse * body.InverseInertiaForSolver;
            else
                motorImpulse = 0;
        }

        internal override void Update()
        {
            if (MotorOn && body.InverseInertiaForSolver > 0)
            {
                float input = ControllerInput(Controllers);
                // When the summed controller input is exactly 0, the motor is skipped and
                // motorImpulse keeps its last value.
                if (input != 0)
                {
                    // Inverse inertia 0.5, spin 1 and target 5 give error -4, an impulse change of
                    // 8 and a spin change of +4, reaching 5.
                    float error = body.AngularVelocity - MotorTarget(Controllers);
                    float old = motorImpulse;
                    motorImpulse = MathHelper.Clamp(old - error / body.InverseInertiaForSolver, -maxMotorImpulse, maxMotorImpulse);
                    body.AngularVelocity += (motorImpulse - old) * body.InverseInertiaForSolver;
                }
            }
            Vector2 impulse = Multiply(pointMass, bias - body.VelocityAt(r2) - Softness * accumulated);
            Vector2 total = accumulated + impulse;
            if (total.Length() > MaxImpulse)
                total = Vector2.Normalize(total) * MaxImpulse;
            impulse = total - accumulated;
            body.ApplyImpulseAt(impulse, r2);
            accumulated = total;
            stepImpulse = accumulated.Length();
        }
    }
}
