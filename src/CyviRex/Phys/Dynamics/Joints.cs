/*
 * Delegate types for update callbacks and for joint callbacks on one or two bodies. Position and
 * rotation are passed by ref, so a handler can change the caller's values.
 */
using Microsoft.Xna.Framework;

using CyviRex.Phys.Dynamics.Joints;

namespace CyviRex.Phys.Dynamics
{
    public delegate void UpdatedEventHandler(ref Vector2 position, ref float rotation);

    public delegate bool FixedJointDelegate(Joint sender, Body body);
    public delegate bool JointDelegate(Joint sender, Body body1, Body body2);
}
