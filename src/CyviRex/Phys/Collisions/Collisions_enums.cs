/*
 * Enums for an edge's orientation and for the outcome of a polygon union, where None means no
 * error.
 */
namespace CyviRex.Phys.Collisions
{
    public enum EdgeAlignment
    {
        Vertical,
        Horizontal
    }

    public enum PolyUnionError
    {
        None,
        NoIntersections,
        Poly1InsidePoly2,
        InfiniteLoop
    }
}
