using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using CCNAMESPACE;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game itself, started under the test display, with a virtual pad plugged into SDL.
    /// Frames are run one at a time as the game's own loop runs them.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        public readonly CCMain Game;
        readonly object platform;
        readonly MethodInfo pumpEvents, runQueuedWork;
        readonly IntPtr pad;

        public GameFixture()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
            Game = new CCMain();
            platform = typeof(Microsoft.Xna.Framework.Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
            pumpEvents = platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance);
            runQueuedWork = typeof(Microsoft.Xna.Framework.Game).Assembly.GetType("Microsoft.Xna.Framework.Threading").GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Static);
            pad = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
        }

        /// <summary>One turn of the game's loop: window and pad events, a frame, work queued for this thread.</summary>
        public void Frame()
        {
            pumpEvents.Invoke(platform, null);
            Game.RunOneFrame();
            runQueuedWork.Invoke(null, null);
        }

        /// <summary>Runs frames until the condition holds; false if it has not after the given seconds.</summary>
        public bool RunUntil(Func<bool> condition, double seconds)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < end)
            {
                Frame();
                if (condition())
                    return true;
                System.Threading.Thread.Sleep(5);
            }
            return false;
        }

        public void RunFor(double seconds)
        {
            RunUntil(() => false, seconds);
        }

        public bool SawIntro, SawLoading, SawError, ReachedMainMenu;

        /// <summary>
        /// Runs the game from its start until the main menu is up, noting the screens it went
        /// through; the tests that need the game's content loaded start from there.
        /// </summary>
        public void StartToMainMenu()
        {
            if (ReachedMainMenu)
                return;
            ReachedMainMenu = RunUntil(() =>
            {
                SawIntro |= TopScreen is IntroScreen;
                SawLoading |= TopScreen is LoadingScreen;
                SawError |= ScreenManager.GET.screens.OfType<ErrorScreen>().Any();
                return TopScreen is MainMenuScreen && TopScreen.ScreenState == ScreenState.Active;
            }, 60);
        }

        /// <summary>Goes from the main menu into the editor with its first entry (New, or Resume).</summary>
        public bool EnterEditor()
        {
            StartToMainMenu();
            if (!(TopScreen is EditorScreen))
                Press(0);
            return RunUntil(() => TopScreen is EditorScreen && TopScreen.ScreenState == ScreenState.Active, 30);
        }

        public GameScreen TopScreen
        {
            get { return ScreenManager.GET.screens.LastOrDefault(); }
        }

        /// <summary>Presses a pad button (SDL's game controller order: A=0, B=1, X=2, Y=3, Back=4, Start=6...) for a few frames.</summary>
        public void Press(int button)
        {
            SDL_JoystickSetVirtualButton(pad, button, 1);
            RunFor(0.1);
            SDL_JoystickSetVirtualButton(pad, button, 0);
            RunFor(0.1);
        }

        public void Dispose()
        {
            Game.Dispose();
        }

        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_JoystickAttachVirtual(int type, int axes, int buttons, int hats);

        [DllImport("libSDL2-2.0.so.0")]
        static extern IntPtr SDL_JoystickOpen(int deviceIndex);

        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }
}
