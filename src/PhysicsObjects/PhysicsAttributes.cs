using Microsoft.Xna.Framework;

namespace PhysicsObjects
{
    /// <summary>
    /// Certain physical properties that can be applied to a PhysicsObject class, these define how the body should behave
    /// when physics has been applied.
    /// </summary>
    public class PhysicsAttributes
    {
        // Modifies the way gravity should be applied to an obstacle (similar to accel/decel)
        public Vector2 GravityMod = Vector2.Zero;

        // True if this object does not experience gravity
        public bool IgnoreGravity = true;

        // True if this object is a static body
        public bool IsStatic = true;

        // How massive is this object
        public float Mass = 1.0f;
    }
}
