using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using GameStateManagement;

using CCMainGame = Tutorials.Source.g_Game;

using Project_Universe_XNA;
using Project_Universe_XNA.Source.Textors;

using Library.Profiling;
using NORTALOR;
using StackIt;
using Library.Helper;
using Levels.Source.Save_and_load_system;
using Levels.Source;
using CastleCrushers.Cameras;
using CastleCrushers;
using CastleCrushers.Source;
using Tutorials.Source;



namespace CCNAMESPACE
{
#if WINDOWS || LINUX
    /// <summary>
    /// The main class.
    /// </summary>
    static class Program
    {
        public static CCMain SunGame;

        public static CCMain GET
        {
            get
            {
                return SunGame;
            }
        }

        static void Main(string[] args)
        {
            SunGame = new CCMain();
            CCNAMESPACE.CCMain.GET.Run();
        }

    }
#endif
}
