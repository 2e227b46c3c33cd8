using System;
using NORTALOR;
using Levels.Source;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Project_Universe_XNA;
using Project_Universe_XNA.Source.Textors;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Levels.Source.Save_and_load_system;
using CCMainGame = Tutorials.Source.g_Game;
using StackIt;
using Library.Profiling;
using CastleCrushers.Cameras;
using CastleCrushers.Source;
using GameStateManagement;
using WindowsGame1;

namespace CCNAMESPACE
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class CCMain : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Host game: sets up the graphics device, services and components, and turns any exception
        /// in Update or Draw into an error screen.
        /// </summary>
        public Framerate framerate;
        public GraphicsDeviceManager graphics;
        public ScreenManager screenManager;
        public SpriteBatch spriteBatch;
        private string CrashLogDiscription;
        private string CrashLogName;
        private string CrashLogStack;
        private bool HasCrashed = false;

        private static readonly Profiler WholeGame           = new Profiler("Whole Game");
        private static readonly Profiler Profilerupdate = new Profiler("Update");
        private static readonly Profiler Profilerdraw   = new Profiler("Draw");

        public SpaceGame.BloomComponent Bloom;
        public CCMain()
        {
            // Set before anything else so CCMain.GET works for code run during construction.
            Program.SunGame = this;
            Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));
            Components.Add(new StorageDeviceManager(this));
            StorageDeviceManager.GET.DeviceDisconnected += DeviceDisconnected;
            StorageDeviceManager.GET.DeviceSelectorCanceled += DeviceSelectorCanceled;
            Components.Add(new ProfilerComponent(this));
            Textor.GET.StartUp(); // initializes the Text class so we can see the pretty text
            // Components added here are initialized and updated in the order they were added.
            screenManager = new ScreenManager(this);// this is the guy who managers all of the screens and transitions between screens seriously this so important
            Components.Add(screenManager);
            // Bloom is not added to Components; Initialize sets it up and loads its content
            // directly.
            Bloom = new SpaceGame.BloomComponent(this);

            graphics = new GraphicsDeviceManager(this);
            // The content loader needs Services before any content is loaded; the particle
            // renderers get the device manager, not a device, because none exists yet.
            g_ContentLoader.GET.Startup(Services);
            g_ParticleEmitters.GET.Renderer = new ProjectMercury.Renderers.PointSpriteRenderer { GraphicsDeviceService = graphics };
            g_ParticleEmitters.GET.SpriteRenderer = new ProjectMercury.Renderers.SpriteBatchRenderer { GraphicsDeviceService = graphics };

            framerate = new Framerate(this) { Enabled = true };

            Components.Add(framerate);

            // Shader Model 3.0 is required, so devices without it fail to start.
            graphics.MinimumPixelShaderProfile = ShaderProfile.PS_3_0;
            graphics.MinimumVertexShaderProfile = ShaderProfile.VS_3_0;
            graphics.PreferredBackBufferWidth = 1280; //this makes it so that the videos are better resolution
            graphics.PreferredBackBufferHeight = 720;
            graphics.SynchronizeWithVerticalRetrace = true;
            // PlatformContents keeps the back buffer contents the platform provides when render
            // targets change, so earlier drawing is not lost.
            graphics.PreparingDeviceSettings += new System.EventHandler<PreparingDeviceSettingsEventArgs>(PrepareDeviceSettings);
            graphics.PreferMultiSampling = true;
            graphics.IsFullScreen = false;
            graphics.PreferredDepthStencilFormat = DepthFormat.Depth24Stencil8;

            // Variable time step: every Update gets the real elapsed time, which timing code such
            // as the carousel relies on.
            IsFixedTimeStep = false;

            // The instance is not stored here; AudioManager.GET is used later, so its constructor
            // is assumed to register itself.
            new AudioManager();
        }
        public static CCMain GET
        {
            get
            {
                return Program.GET;
            }
        }


        /// <summary>
        /// Both handlers force the storage selector to show again, so the player cannot go on
        /// without a device.
        /// </summary>
        private void DeviceDisconnected(object sender, StorageDeviceEventArgs e)
        {
            e.EventResponse = StorageDeviceSelectorEventResponse.Force;
        }
        private void DeviceSelectorCanceled(object sender, StorageDeviceEventArgs e)
        {
            e.EventResponse = StorageDeviceSelectorEventResponse.Force;
        }

        private void PrepareDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e)
        {
            e.GraphicsDeviceInformation.PresentationParameters.RenderTargetUsage = RenderTargetUsage.PlatformContents;
            // XNA only multisampled where the device could; MonoGame asks for 32 samples and fails to
            // start where they are not there, so the back buffer is not multisampled.
            e.GraphicsDeviceInformation.PresentationParameters.MultiSampleCount = 0;
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            StackIt.Code.g_Controller.GET.Startup();
            g_Camera.GET.Startup(graphics);
            Bloom.Initialize();
            Bloom.LoadContent();
            // The game singleton and the first screen are set up before base.Initialize so their
            // components get initialized in the same pass.
            CCMainGame.GET.Initialize(this);
            screenManager.AddScreen(new PresentsScreen(), null);
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            base.LoadContent();
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Falls back to the main menu when every screen has exited, so the game never runs with an
        /// empty screen stack; returns whether it did so.
        /// </summary>
        public bool EmergencyMainMenuCall()
        {
            if (ScreenManager.GET.screens.Count == 0)
            {
                ScreenManager.GET.AddScreen(new LoadingScreen(new MainMenuScreen(), ContentType.MainMenu));
                Console.WriteLine("All screens have exited. Player dumped into main menu");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        /// 
        protected override void Update(GameTime gameTime)
        { 
            // The whole-game profiler is stopped and restarted every Update, so each sample covers
            // one full frame.
            if (WholeGame.stopwatch != null)
                WholeGame.Stop();
            WholeGame.Start();

            Profilerupdate.Start();
            // Any exception thrown by a component or screen is swallowed: the screen stack is
            // cleared and only an error screen is left.
            try
            {
                StackIt.Code.g_Controller.GET.Update(gameTime);
                NORTALOR.Timer.Update(gameTime);
                AudioManager.GET.Update(gameTime);
                base.Update(gameTime);
            }
            catch (Exception)
            {
                GameStateManagement.ScreenManager.GET.screens.Clear();
                GameStateManagement.ScreenManager.GET.AddScreen(new ErrorScreen());
            }
            Profilerupdate.Stop();
        }

        protected override void Draw(GameTime gameTime)
        {
            Profilerdraw.Start();
            try
            {
                // The device is cleared through the camera's device manager, which is the same one
                // set up in Initialize.
                g_Camera.GET.Graphics.GraphicsDevice.Clear(Color.Black);

                base.Draw(gameTime);
            }
            catch (Exception)
            {
                GameStateManagement.ScreenManager.GET.screens.Clear();
                GameStateManagement.ScreenManager.GET.AddScreen(new ErrorScreen());
            }
            Profilerdraw.Stop();

        }
    }
}
