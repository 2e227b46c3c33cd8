/*
 * Drives a physics body toward a target angular velocity on each step, scaled and signed by summed
 * controller inputs, and caps the accumulated angular impulse with a torque limit. The
 * constructors record the target body and convert the world anchor into body-local coordinates.
 * Update must then be called each step with a nonzero dt while TargetBod is set, and it also
 * passes the body's spin speed to the audio manager. Clone copies motor state but not the body
 * reference, so the copy needs TargetBod assigned before Update.
 */
using System;
using System.Collections.Generic;
using CyviRex.Phys.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;
using PhysicsObjects.Components;

namespace PhysicsObjects
{
    public class SpinMotor
    {
        /// <summary>
        /// Accumulated impulse carried between steps. It is reapplied for warm starting and is what
        /// the clamp limits.
        /// </summary>
        private float _motorImpulse;
        public Vector2 AnchorPoint;
        public float CurrentMotorSpeed;
        public bool Enabled;
        public Vector2 LocalAnchorPoint;
        private float maxImpulse;
        public float MaxMotorTorque;
        private float MotorMass;
        [XmlIgnore, ContentSerializerIgnore]
        public bool Selected;
        public Body TargetBod;
        public int TargetID; // Body ID
        public float TargetMotorSpeed;
        /// <summary>
        /// Backing field for Motor_Direction. When false, Update negates the controller value, so
        /// the motor spins the other way.
        /// </summary>
        public bool _Motor_Direction; // False for Spin Left, true for Spin right

        [XmlIgnore, ContentSerializerIgnore]
        public Object Tag { get; set; }


        [ContentSerializerIgnore, XmlIgnore]
        public Cue AudioSound;

        public bool Motor_Direction
        {
            get
            {
                return _Motor_Direction;
            }

            set
            {
                _Motor_Direction = value;
            }
        }

        public SpinMotor()
        {
        }

        public SpinMotor(Body in_Body, Vector2 in_Anchor)
        {
            // First assign the target body
            TargetID = in_Body.id;
            TargetBod = in_Body;

            // Find the anchor point in local body coordinates
            AnchorPoint = in_Anchor;
            // LocalAnchorPoint is computed only here. Update later overwrites AnchorPoint with the
            // body position but never recomputes this.
            TargetBod.GetLocalPosition(ref AnchorPoint, out LocalAnchorPoint);

            Enabled = true;
            MaxMotorTorque = 500.0f;
            TargetMotorSpeed = 5.0f;
            Motor_Direction = true;
        }

        public SpinMotor(Body in_Body, Vector2 in_Anchor, float in_MaxMotorTorque, float in_TargetMotorSpeed)
        {
            if (in_Body == null)
            {
                throw new Exception("Cannot create a spin motor with a null body!");
            }
            // First assign the target body
            TargetID = in_Body.id;
            TargetBod = in_Body;

            // Find the anchor point in local body coordinates
            AnchorPoint = in_Anchor;
            TargetBod.GetLocalPosition(ref AnchorPoint, out LocalAnchorPoint);

            Enabled = true;
            MaxMotorTorque = in_MaxMotorTorque;
            TargetMotorSpeed = in_TargetMotorSpeed;
            Motor_Direction = true;
        }

        /// <summary>
        /// Does a very simple clone, copying the important variables across.
        /// </summary>
        /// <param name="in_SpinMotor"></param>
        /// <param name="out_SpinMotor"></param>
        public static void Clone(ref SpinMotor in_SpinMotor, out SpinMotor out_SpinMotor)
        {
            // The copy gets TargetID but not TargetBod, Selected, Tag or AudioSound.
            out_SpinMotor = new SpinMotor();
            out_SpinMotor.AnchorPoint = in_SpinMotor.AnchorPoint;
            out_SpinMotor.CurrentMotorSpeed = in_SpinMotor.CurrentMotorSpeed;
            out_SpinMotor.Enabled = in_SpinMotor.Enabled;
            out_SpinMotor.MaxMotorTorque = in_SpinMotor.MaxMotorTorque;
            out_SpinMotor.MotorMass = in_SpinMotor.MotorMass;
            out_SpinMotor.TargetMotorSpeed = in_SpinMotor.TargetMotorSpeed;
            out_SpinMotor.Motor_Direction = in_SpinMotor.Motor_Direction;
            out_SpinMotor._motorImpulse = in_SpinMotor._motorImpulse;
            out_SpinMotor.LocalAnchorPoint = in_SpinMotor.LocalAnchorPoint;
            out_SpinMotor.maxImpulse = in_SpinMotor.maxImpulse;
            out_SpinMotor.TargetID = in_SpinMotor.TargetID;
        }

        /// <summary>
        /// Updates the delta velocity of the spin motor
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="Controllers"></param>
        public void Update(float dt, ref List<ControllerObject> Controllers)
        {
            if (TargetBod != null)
            {
                TargetBod.Enabled = true;
            }

            // If there are no controllers at this time, set the controller value to full
            float ControllerValue = 0.0f;
            // A null or empty controller list runs the motor at full value 1. Otherwise the sum is
            // clamped to [-1, 1]. For example, controllers 0.7 and 0.6 sum to 1.3, which clamps to
            // 1.0; with Motor_Direction false and TargetMotorSpeed 5, CurrentMotorSpeed becomes
            // -5.
            if (Controllers != null)
            {
                if (Controllers.Count == 0) ControllerValue = 1.0f;
                else
                {
                    // Go through the controllers and sum their addition together to find the controller measurement
                    for (int i = 0; i < Controllers.Count; i++)
                    {
                        ControllerValue += Controllers[i].ControllerValue;
                    }
                    // And ensure we're within bounds
                    if (ControllerValue > 1.0f) ControllerValue = 1.0f;
                    else if (ControllerValue < -1.0f) ControllerValue = -1.0f;
                }
            }
            else
            {
                ControllerValue = 1.0f;
            }
            if (!Motor_Direction) ControllerValue = -ControllerValue;


            // Update our motor speed
            CurrentMotorSpeed = TargetMotorSpeed * ControllerValue;
            AnchorPoint = TargetBod.Position;

            // A dt of zero makes this infinite, which then feeds maxImpulse.
            float invDt = 1.0f / dt;

            float impulse = 0.0f;
            // Motor Control
            if (Enabled && ControllerValue != 0.0f)
            {
                MotorMass = 1.0f / TargetBod.InverseMomentOfInertia;
                // Limit is MaxMotorTorque divided by dt, e.g. 500 with dt 0.01 gives 50000.
                maxImpulse = invDt * MaxMotorTorque;

                // Warm Starting
                TargetBod.ApplyAngularImpulse(_motorImpulse);

                float Cdot = TargetBod.AngularVelocity;
                // Velocity error against the goal. With angular velocity 2, goal 5 and moment of
                // inertia 3, impulse = 3 * -(2 - 5) = 9.
                float impulseMagnitude = Cdot - CurrentMotorSpeed;
                impulse = MotorMass * -impulseMagnitude;

                float oldImpulse = _motorImpulse;
                // The running total is clamped rather than the single step's impulse. Only the
                // change from the old total is applied below, so the total stays within
                // ±maxImpulse.
                _motorImpulse = MathHelper.Clamp(_motorImpulse + impulse, -maxImpulse, maxImpulse);
                impulse = _motorImpulse - oldImpulse;

                TargetBod.ApplyAngularImpulse(impulse);
            }
            else
            {
                _motorImpulse = 0.0f;
            }

            // Update the audio
            NORTALOR.AudioManager.GET.PlayMotor(Math.Abs(TargetBod.AngularVelocity)*2, ref AudioSound);
        }
    }
}
