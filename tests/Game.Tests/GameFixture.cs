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
            // Triggers rest at the low end of their axis.
            SDL_JoystickSetVirtualAxis(pad, LeftTrigger, short.MinValue);
            SDL_JoystickSetVirtualAxis(pad, RightTrigger, short.MinValue);
        }

        public const int A = 0, B = 1, X = 2, Y = 3, Back = 4, Start = 6, DPadUp = 11, DPadDown = 12, DPadLeft = 13, DPadRight = 14;
        const int LeftTrigger = 4, RightTrigger = 5;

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

        /// <summary>Pulls the right trigger (the editor's accept) and lets it go.</summary>
        public void Click()
        {
            SDL_JoystickSetVirtualAxis(pad, RightTrigger, short.MaxValue);
            RunFor(0.1);
            SDL_JoystickSetVirtualAxis(pad, RightTrigger, short.MinValue);
            RunFor(0.1);
        }

        /// <summary>Holds the right trigger from one point of the screen to another.</summary>
        public void Drag(Vector2 from, Vector2 to)
        {
            Cursor(from);
            SDL_JoystickSetVirtualAxis(pad, RightTrigger, short.MaxValue);
            RunFor(0.1);
            Cursor(to);
            SDL_JoystickSetVirtualAxis(pad, RightTrigger, short.MinValue);
            RunFor(0.1);
        }

        /// <summary>Puts the pad's cursor at a point of the screen (the stick would take it there).</summary>
        public void Cursor(Vector2 screen)
        {
            typeof(StackIt.Code.g_Controller).GetField("MousePositionOnScreen", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(StackIt.Code.g_Controller.GET, screen);
            RunFor(0.05);
        }

        /// <summary>Types a key (an SDL key code: a letter is its lower-case character).</summary>
        public void Key(int key)
        {
            KeyEvent(true, key);
            RunFor(0.1);
            KeyEvent(false, key);
            RunFor(0.1);
        }

        public const int Control = 0x400000E0, Delete = 127, Escape = 27, Enter = 13, Down = 0x40000051;

        public void KeyEvent(bool down, int key)
        {
            byte[] e = new byte[56];
            BitConverter.GetBytes(down ? 0x300u : 0x301u).CopyTo(e, 0);
            e[12] = (byte)(down ? 1 : 0);
            BitConverter.GetBytes(key).CopyTo(e, 20);
            GCHandle handle = GCHandle.Alloc(e, GCHandleType.Pinned);
            SDL_PushEvent(handle.AddrOfPinnedObject());
            handle.Free();
        }

        /// <summary>
        /// Back to a fresh main menu the way the game recovers when no screen is left, optionally
        /// without the autosave (so that the menu starts with New).
        /// </summary>
        public void MainMenu(bool withoutAutosave = true)
        {
            StartToMainMenu();
            if (withoutAutosave)
                Levels.Source.g_SaveManager.GET.DeleteTempSave();
            ScreenManager.GET.screens.Clear();
            RunUntil(() => TopScreen is MainMenuScreen && TopScreen.ScreenState == ScreenState.Active, 30);
        }

        /// <summary>Moves down the main menu to an entry and selects it.</summary>
        public void Choose(int entry)
        {
            for (int i = 0; i < entry; i++)
                Press(DPadDown);
            Press(A);
        }

        public bool WaitFor<T>(double seconds = 30) where T : GameScreen
        {
            return RunUntil(() => TopScreen is T && TopScreen.ScreenState == ScreenState.Active, seconds);
        }

        public void Hold(int button, bool down)
        {
            SDL_JoystickSetVirtualButton(pad, button, (byte)(down ? 1 : 0));
        }

        /// <summary>Sets the left stick (up is a negative y on the pad's axis).</summary>
        public void Stick(short x, short y)
        {
            SDL_JoystickSetVirtualAxis(pad, 0, x);
            SDL_JoystickSetVirtualAxis(pad, 1, y);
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

        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_PushEvent(IntPtr sdlEvent);
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }
}
