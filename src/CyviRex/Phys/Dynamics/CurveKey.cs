namespace CyviRex.Phys.Dynamics
{
    /// <summary>A key of a CurveKeyCollection, ordered by Position.</summary>
    public class CurveKey
    {
        public float Position;
    }
}
