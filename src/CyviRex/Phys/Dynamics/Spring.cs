/*
 * Delegate types for callbacks on springs fixed to one body or linking two, plus an enum of spring
 * collision areas.
 */
using CyviRex.Phys.Dynamics.Springs;

namespace CyviRex.Phys.Dynamics
{
    public delegate bool SpringDelegate(Spring sender, Body body1, Body body2);
    public delegate bool FixedSpringDelegate(Spring sender, Body body);
}

namespace CyviRex.Phys.Dynamics.Springs
{
    public enum SpringCollisionArea
    {
        NONE = 0,
        START = 1,
        END = 2,
        /// <summary>
        /// WHOLE (3) equals START | END (1 | 2), though the enum carries no Flags attribute.
        /// </summary>
        WHOLE = 3,
        MAX_TYPES = 4,
    }
}
