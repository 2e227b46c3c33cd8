/*
 * Enums for editor state, particle kinds and world types, each member given an explicit integer
 * value.
 */
namespace CastleCrushers.Source
{
    public enum EditorStateType
    {
        BUSY = 0,
        RUNNING = 1,
        EDITING = 2,
        /// <summary>
        /// EDITOR equals EDITING and TESTING equals MENU, so each pair is one value at run time and
        /// cannot be told apart.
        /// </summary>
        EDITOR = EDITING,
        MENU = 3,
        TESTING = MENU,
        SAVING = 4,
        LOADING = 5,
        MAX_STATES = 6,
    }

    public enum ParticleType
    {
        SmokePoly = 0,
        FirePoly = 1,
        SparksPoly = 2,
        BubblesPoly = 3,
        SnowPoly = 4,
        HeartsPoly = 5,
        GasPoly = 6,
        DarknessPoly = 7,
        LeavesPoly = 8,
        Snow = 9,
        Rain = 10,
        Clouds = 11,
        Storm = 12,
        Max_ParticleTypes = 13,
    }

    public enum WorldTypes
    {
        Void = 0,
        GrassyPlains = 1,
        Space = 2,
        MAXWORLDTYPES = 3,
        /// <summary>
        /// Moon is 4, above MAXWORLDTYPES (3), so a loop bounded by MAXWORLDTYPES covers only Void,
        /// GrassyPlains and Space.
        /// </summary>
        Moon = 4,
    }
}
