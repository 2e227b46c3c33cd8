/*
 * Direction, mode and type choices for a controller object, each ending in a MAX count. Positive
 * is the same value as Forward.
 */
namespace PhysicsObjects.Components
{
    public enum ControllerObjectDirection
    {
        Forward = 0,
        Positive = Forward,
        Backward = 1,
        MAX = 2,
    }

    public enum ControllerObjectMode
    {
        Hold = 0,
        Press = 1,
        MAX = 2,
    }

    public enum ControllerObjectType
    {
        Motor = 0,
        Fire = 1,
        Rotate = 2,
        MAX = 3,
    }
}
