/*
 * Applies a force to a parent body each frame while the physics simulator is enabled, and draws
 * that force as a short line for debugging. The angle passed to GetOffset is ThrustDirection plus
 * π plus the body's rotation, so the thrust turns with the body.
 */
using System;
using Microsoft.Xna.Framework;
using CyviRex.Phys;
using Microsoft.Xna.Framework.Graphics;
using CyviRex;
using CyviRex.Phys.Dynamics;
using CastleCrushers.Source;
using CastleCrushers;

namespace PhysicsObjects.Rockets
{
    public class Rocket
    {
        public float Power;       
        public float Speed;   
        public float ThrustDirection;

        Vector2 parentPosition;

        Vector2 Thrust = new Vector2();

        public Rocket()
        {

        }

        public Rocket(Body in_MyBody, float in_Power, float in_Speed, float in_ThrustDirection)
        {
            Power = in_Power;          
            Speed = in_Speed;
            ThrustDirection = in_ThrustDirection;
        }

        public void Update(GameTime in_GameTime, ref Body in_ParentBody)
        {
            if (Tutorials.Source.g_Game.GET.physicsSimulator.Enabled == true)
            {
                // The length passed to GetOffset is Power times Speed. For example, Power 10 and
                // Speed 5 give 50.
                Thrust = Library.Helper.PeldezaMath.GET.GetOffset(ThrustDirection + (float)Math.PI + in_ParentBody.Rotation, (Power * Speed));

                in_ParentBody.ApplyForce(Thrust);

                // Stored only while the simulator is enabled, so Render keeps drawing the last
                // stored values during a pause.
                parentPosition = in_ParentBody.Position;
            }

        }

        public void Render()
        {
            CastleCrushers.Cameras.g_Camera.GET.BeginCameraRender();
            // Draws the thrust scaled to one hundredth, pointing from the body against the applied
            // force.
            CastleCrushers.Cameras.g_Camera.GET.RenderLine(parentPosition, parentPosition - Thrust / 100, Color.Purple);
            CastleCrushers.Cameras.g_Camera.GET.EndRender();
        }
    }
}
