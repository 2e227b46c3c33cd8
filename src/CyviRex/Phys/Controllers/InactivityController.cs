/*
 * Sends slow bodies to sleep and wakes sleeping bodies near moving ones, in two passes over the
 * simulator's body list on each Update. The first pass grows IdleTime for auto-idle bodies and
 * disables those past MaxIdleTime. The second lets enabled bodies whose IdleTime is zero re-enable
 * sleepers near them.
 */
using Microsoft.Xna.Framework;
using CyviRex.Phys.Dynamics;

namespace CyviRex.Phys.Controllers
{
    /// <summary>
    /// Puts bodies to sleep that have been slower than their MinimumVelocity for MaxIdleTime, and
    /// wakes sleeping bodies that a moving body comes within ActivationDistance of.
    /// </summary>
    public class InactivityController : Controller
    {
        readonly PhysicsSimulator physicsSimulator;

        public float MaxIdleTime = 1f;

        public InactivityController(PhysicsSimulator physicsSimulator)
        {
            this.physicsSimulator = physicsSimulator;
        }

        public override void Validate() { }

        public override void Update(float dt, float dtReal)
        {
            BodyList bodies = physicsSimulator.BodyList;
            foreach (Body body in bodies)
            {
                if (!body.Enabled || body.IsStatic || !body.IsAutoIdle)
                    continue;
                // With MaxIdleTime 1 and dt 1/60, a body that stays slow is disabled after about
                // 60 steps, and a single faster step resets the count.
                if (body.LinearVelocity.Length() < body.MinimumVelocity && System.Math.Abs(body.AngularVelocity) < 0.1f)
                    body.IdleTime += dt;
                else
                    body.IdleTime = 0;
                if (body.IdleTime > MaxIdleTime)
                {
                    body.Enabled = false;
                    body.LinearVelocity = Vector2.Zero;
                    body.AngularVelocity = 0;
                }
            }

            foreach (Body mover in bodies)
            {
                // Any idle time at all keeps a body from waking others. A sleeper woken further
                // down the list has IdleTime 0, so it can wake others when the outer loop reaches
                // it.
                if (!mover.Enabled || mover.IsStatic || mover.IdleTime > 0)
                    continue;
                foreach (Body sleeper in bodies)
                {
                    if (sleeper.Enabled || sleeper.IsStatic || sleeper.IsDisposed)
                        continue;
                    // The two ranges add: with the default 1000 on each body, bodies within 2000
                    // units wake.
                    if (Vector2.Distance(mover.Position, sleeper.Position) < mover.ActivationDistance + sleeper.ActivationDistance)
                    {
                        sleeper.Enabled = true;
                        sleeper.IdleTime = 0;
                    }
                }
            }
        }
    }
}
