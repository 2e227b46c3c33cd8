/*
 * Four button states with MAX_TYPES as their count; INACTIVE (0) is the default.
 */
namespace InputClassModifiables
{
    

    public enum ButtonStateAdvanced
    {
        INACTIVE = 0,
        PRESSED = 1,
        RELEASED = 2,
        HELD = 3,
        MAX_TYPES = 4,
    }
}
