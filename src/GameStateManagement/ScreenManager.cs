using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CastleCrushers.Source;

namespace GameStateManagement
{
    /// <summary>
    /// Keeps the stack of screens: updates them from the top down, where only the top active
    /// screen gets input and a screen that is not a popup covers those below, and draws them from
    /// the bottom up. Adds and removes made on the game's thread take effect at once; those from
    /// the loading and saving threads wait for the next Update.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        /// <summary>
        /// The stack, bottom first. It is replaced, not changed, when a screen is added or
        /// removed, so the loading thread that reads it never sees it half changed.
        /// </summary>
        public List<GameScreen> screens = new List<GameScreen>();

        readonly List<GameScreen> screensToUpdate = new List<GameScreen>();
        readonly List<KeyValuePair<GameScreen, PlayerIndex?>> addsFromThreads = new List<KeyValuePair<GameScreen, PlayerIndex?>>();
        readonly List<GameScreen> removesFromThreads = new List<GameScreen>();
        readonly InputState input = new InputState();
        readonly int gameThread;
        Texture2D blankTexture;
        bool isInitialized;

        public ScreenManager(Game game) : base(game)
        {
            GET = this;
            gameThread = Thread.CurrentThread.ManagedThreadId;
        }

        public static ScreenManager GET { get; private set; }

        public SpriteBatch SpriteBatch { get; private set; }
        public SpriteFont Font { get; private set; }

        bool OnGameThread { get { return Thread.CurrentThread.ManagedThreadId == gameThread; } }

        public override void Initialize()
        {
            base.Initialize();
            isInitialized = true;
        }

        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            Font = g_ContentLoader.GeneralContent.Load<SpriteFont>("Fonts//CrystalClear");
            blankTexture = new Texture2D(GraphicsDevice, 1, 1);
            blankTexture.SetData(new[] { Color.White });
            foreach (GameScreen screen in screens.ToArray())
                screen.LoadContent();
        }

        protected override void UnloadContent()
        {
            foreach (GameScreen screen in screens.ToArray())
                screen.UnloadContent();
        }

        public override void Update(GameTime gameTime)
        {
            ApplyRequestsFromThreads();
            input.Update();

            screensToUpdate.Clear();
            screensToUpdate.AddRange(screens);
            bool otherScreenHasFocus = !Game.IsActive;
            bool coveredByOtherScreen = false;
            while (screensToUpdate.Count > 0)
            {
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);
                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
                if (screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active)
                {
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);
                        otherScreenHasFocus = true;
                    }
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }

            if (screens.Count == 0 && CCNAMESPACE.CCMain.GET != null)
                CCNAMESPACE.CCMain.GET.EmergencyMainMenuCall();
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in screens.ToArray())
            {
                if (screen.ScreenState != ScreenState.Hidden)
                    screen.Draw(gameTime);
            }
        }

        /// <summary>Adds a screen driven by the game's controlling player.</summary>
        public void AddScreen(GameScreen screen)
        {
            AddScreen(screen, g_Constants.GET.ControllingPlayer);
        }

        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            if (!OnGameThread)
            {
                lock (addsFromThreads)
                    addsFromThreads.Add(new KeyValuePair<GameScreen, PlayerIndex?>(screen, controllingPlayer));
                return;
            }
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            screen.IsExiting = false;
            // A screen added again while it is still on the stack stays where it is.
            if (screens.Contains(screen))
                return;
            if (isInitialized)
                screen.LoadContent();
            screens = new List<GameScreen>(screens) { screen };
        }

        public void RemoveScreen(GameScreen screen)
        {
            if (!OnGameThread)
            {
                lock (removesFromThreads)
                    removesFromThreads.Add(screen);
                return;
            }
            if (!screens.Contains(screen))
                return;
            if (isInitialized)
                screen.UnloadContent();
            List<GameScreen> remaining = new List<GameScreen>(screens);
            remaining.Remove(screen);
            screens = remaining;
            screensToUpdate.Remove(screen);
        }

        void ApplyRequestsFromThreads()
        {
            GameScreen[] removes;
            KeyValuePair<GameScreen, PlayerIndex?>[] adds;
            lock (removesFromThreads)
            {
                removes = removesFromThreads.ToArray();
                removesFromThreads.Clear();
            }
            lock (addsFromThreads)
            {
                adds = addsFromThreads.ToArray();
                addsFromThreads.Clear();
            }
            foreach (GameScreen screen in removes)
                RemoveScreen(screen);
            foreach (KeyValuePair<GameScreen, PlayerIndex?> add in adds)
                AddScreen(add.Key, add.Value);
        }

        /// <summary>A copy of the stack, bottom first.</summary>
        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }

        /// <summary>Darkens the whole screen: alpha 0 leaves it, 255 makes it black.</summary>
        public void FadeBackBufferToBlack(int alpha)
        {
            Viewport viewport = GraphicsDevice.Viewport;
            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            SpriteBatch.Draw(blankTexture, new Rectangle(0, 0, viewport.Width, viewport.Height), new Color(0, 0, 0, alpha));
            SpriteBatch.End();
        }
    }
}
