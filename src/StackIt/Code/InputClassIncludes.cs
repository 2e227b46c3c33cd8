/*
 * Enums naming logical control actions, mouse buttons and gamepad inputs. Each ends in a count
 * member equal to its number of entries.
 */
namespace StackIt.Code
{

    public enum ControlButton
    {
        UNDO = 0,
        REDO = 1,
        EDITORMODE = 2,
        CREATE = 3,
        EDIT = 4,
        PAUSE = 5,
        SLOW = 6,
        CANCEL = 7,
        ACCEPT = 8,
        /// <summary>
        /// ACCEPT has separate held and released entries, and GRABRUNNING a held one, so each phase
        /// is its own index: ACCEPT is 8, ACCEPTHELD 9 and ACCEPTRELEASED 10.
        /// </summary>
        ACCEPTHELD = 9,
        ACCEPTRELEASED = 10,
        GRABRUNNING = 11,
        GRABRUNNINGHELD = 12,
        GRIDTOGGLE = 13,
        STATICTOGGLE = 14,
        ROTATIONRESET = 15,
        DELETE = 16,
        ZOOMIN = 17,
        ZOOMOUT = 18,
        MAX_TYPES = 19,
    }

    public enum MouseButton
    {
        LEFTMOUSE = 0,
        MIDDLEMOUSE = 1,
        RIGHTMOUSE = 2,
        XBUTON1 = 3,
        XBUTTON2 = 4,
        MAX_MOUSEBUTTONS = 5,
    }

    public enum SmoothButton
    {
        /// <summary>
        /// Triggers and each stick direction get entries beside the face buttons, so analog inputs
        /// are indexed like buttons. The left stick takes 8 to 11, going clockwise from Up.
        /// </summary>
        A_Button = 0,
        B_Button = 1,
        X_Button = 2,
        Y_Button = 3,
        Left_Bumper = 4,
        Right_Bumper = 5,
        Left_Trigger = 6,
        Right_Trigger = 7,
        Left_Stick_Up = 8,
        Left_Stick_Right = 9,
        Left_Stick_Down = 10,
        Left_Stick_Left = 11,
        Right_Stick_Up = 12,
        Right_Stick_Right = 13,
        Right_Stick_Down = 14,
        Right_Stick_Left = 15,
        MAX = 16,
    }
}
