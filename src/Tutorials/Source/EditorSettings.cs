/*
 * Enums for editor and game modes and for the built-in texture choices.
 */
namespace Tutorials.Source
{

    public enum GameMode
    {
        /// <summary>
        /// EDITOR2DMODE is 0, so an unset GameMode reads as the 2D editor.
        /// </summary>
        EDITOR2DMODE = 0,
        EDITOR3DMODE = 1,
        GAME2DMODE = 2,
        GAME3DMODE = 3,
        MENUSCREEN = 4,
        OTHER = 5,
        ERROR = 6,
    }

    public enum TextureType
    {
        CheckerBoard = 0,
        CrazyTiles = 1,
        GraniteTile = 2,
        Lava = 3,
        MetalRibbions = 4,
        MetalRock = 5,
        SteelNotched = 6,
        Translusntflesh = 7,
        Weave = 8,
        White = 9,
        WornMetal = 10,
        /// <summary>
        /// MaxTypes (11) equals the number of textures listed above it.
        /// </summary>
        MaxTypes = 11,
    }
}
