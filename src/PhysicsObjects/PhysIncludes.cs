/*
 * Kinds of body, motor and physics object, each member given an explicit integer value.
 */
namespace PhysicsObjects
{
    
    public enum BodyType
    {
        /// <summary>
        /// UNSET is 0, so a new BodyType field starts out unset.
        /// </summary>
        UNSET = 0,
        GEAR = 1,
        BOX = 2,
        CUSTOM = 3,
        CIRCLE = 4,
        ELIPSE = 5,
        GRAVITYWELL = 6,
        ROCKET = 7,
        JOINT = 8,
    }

    public enum MotorType
    {
        Pin = 0,
        FixedPin = 1,
        Spin = 2,
        /// <summary>
        /// None is 3, not 0, so an unset MotorType field reads as Pin.
        /// </summary>
        None = 3,
    }

    public enum PhysicsTypes
    {
        BODY = 0,
        SPRING = 1,
        FIXEDSPRING = 2,
        PIN = 3,
        FIXEDPIN = 4,
        SPINMOTOR = 5,
        FIXEDMOTOR = 6,
        UNFIXEDMOTOR = 7,
        ROCKET = 8,
        POINTGRAVITY = 9,
        CAMERATRACK = 10,
        ROUTINE = 11,
        PARTICLEEMITTER = 12,
        OBJECTEMITTER = 13,
        CONTROLLER = 14,
        /// <summary>
        /// UNSET1 to UNSET3 take 15 to 17, so MAX_TYPES (18) counts them as well.
        /// </summary>
        UNSET1 = 15,
        UNSET2 = 16,
        UNSET3 = 17,
        MAX_TYPES = 18,
    }
}
