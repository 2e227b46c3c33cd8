/*
 * Enums for curve shape and looping, friction mixing, gravity falloff, link kinds and the choice
 * of narrow-phase collider. Their values are implicit, starting at 0 in declaration order.
 */
namespace CyviRex.Phys
{
    public enum CurveContinuity
    {
        Smooth,
        Step
    }

    public enum CurveLoopType
    {
        Constant,
        Cycle,
        CycleOffset,
        Oscillate,
        Linear
    }

    public enum CurveTangent
    {
        Flat,
        Linear,
        Smooth
    }

    public enum FrictionType
    {
        /// <summary>
        /// Average is 0, so an unset FrictionType field means Average.
        /// </summary>
        Average,
        Minimum,
        Maximum
    }

    public enum GravityType
    {
        DistanceSquared,
        Linear
    }

    public enum LinkType
    {
        RevoluteJoint,
        PinJoint,
        SliderJoint,
        LinearSpring
    }

    public enum NarrowPhaseCollider
    {
        DistanceGrid,
        SAT
    }
}
