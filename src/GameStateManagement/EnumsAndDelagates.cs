/*
 * Enums for menu content, editor placement and spawn steps, menu entry kinds and sizes, undo
 * actions, screen transitions and editor window types.
 */
namespace GameStateManagement
{

    public enum ContentType
    {
        Game = 0,
        MainMenu = 1,
        LevelSelect = 2,
        Advertisments = 3,
        CodeBox = 4,
        Other = 5,
        Debug = 6,
        VideoTutorials = 7,
        None = 8,
        Error = 9,
    }


    public enum EditorPlaceState
    {
        SELECTOBJECTS = 0,
        /// <summary>
        /// NONE is another name for SELECTOBJECTS (0), so a test against either one matches the
        /// same value.
        /// </summary>
        NONE = SELECTOBJECTS,
        SPRING = 1,
        PIN = 2,
        SPINMOTOR = 3,
        PINFIXED = 4,
        MOTORFIXED = 5,
        UNFIXEDMOTOR = 6,
        GRAVITY = 7,
        ROCKET = 8,
        BOX = 9,
        CUSTOM = 10,
        CIRCLE = 11,
        ELIPSE = 12,
        GEAR = 13,
        OBJECTEMITTER = 14,
        RAGDOLL = 15,
        BOXSELECT = 16,
        ROTATIONSELECTION = 17,
        PINPLACEMENT = 18,
        COPYPASTE = 19,
        CHOOSEEMITTERBULLET = 20,
        /// <summary>
        /// MAX_TYPES (21) equals the number of distinct values above it, so it can size per-state
        /// arrays. The same holds for each other MAX_STATES, Max_Types, MAX_ACTIONS and MaxTypes
        /// member in this file.
        /// </summary>
        MAX_TYPES = 21,
    }

    public enum EditorSpawnObjectState
    {
        DONE = 0,
        /// <summary>
        /// DONE, NONE and SPAWN are all 0, so a state of 0 cannot show which of them was meant.
        /// BEGIN and HALFWAY follow as 1 and 2.
        /// </summary>
        NONE = DONE,
        SPAWN = DONE,
        BEGIN = 1,
        HALFWAY = 2,
        MAX_STATES = 3,
    }

    public enum EntrySizes
    {
        Small = 0,
        Medium = 1,
        Large = 2,
        Max_Types = 3,
    }

    public enum EntryTypes
    {
        Button = 0,
        CheckBox = 1,
        Slider = 2,
        ValueSlider = 3,
        TextBox = 4,
        Max_Types = 5,
    }

    public enum UndoAction
    {
        Addition = 0,
        Edit = 1,
        Removal = 2,
        MAX_ACTIONS = 3,
    }

    public enum ScreenState
    {
        /// <summary>
        /// ScreenState has no count member, and TransitionOn is 0, so it is the value of an unset
        /// field.
        /// </summary>
        TransitionOn = 0,
        Active = 1,
        TransitionOff = 2,
        Hidden = 3,
    }

    public enum WindowTypes
    {
        CreateController = 0,
        CreateControllerFull = 1,
        CreateParticleEmitter = 2,
        CreateObject = 3,
        EditBody = 4,
        EditBodyEmitter = 5,
        EditBodyGravity = 6,
        EditBodyTexture = 7,
        EditMotor = 8,
        EditVector2D = 9,
        EditWorld = 10,
        MaxTypes = 11,
    }
}
