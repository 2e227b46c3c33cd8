namespace GameStateManagement
{
    /// <summary>The size the game is drawn at (the back buffer is fixed at it).</summary>
    static class g_ReferenceManager
    {
        public const int NativeScreenWidth = 1280;
        public const int NativeScreenHeight = 720;
    }
}
