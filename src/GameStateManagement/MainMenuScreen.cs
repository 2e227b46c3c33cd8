/*
 * Builds and runs the game's main menu as a small physics scene. Each menu choice is a tile body
 * that is pushed sideways, balls are fired across the screen, and a tile hangs from a static
 * anchor on two springs. The constructor fills MenuEntries, creates the simulator through
 * SetupPhysics and then builds every body, so the simulator must exist before any body is made.
 * Update advances the timers, applies forces, spawns and culls balls and steps the simulator. Draw
 * advances the background animation values, fades the picture in and draws each body at its
 * simulated position. An entry's index in MenuEntries is the selectedEntry value Draw uses to
 * brighten its tile, and every index shifts by one when a temporary save puts Resume first.
 */
namespace GameStateManagement {
    #region Using Statements
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;

    using Library.Helper;
    using NORTALOR;
    using Levels.Source;
    using Levels.Source.Save_and_load_system;
    using Tutorials.Source;
    using TutorialstateManagement;
    using CastleCrushers.Cameras;
    using CastleCrushers.Source;
    using CCNAMESPACE;
    using CastleCrushers;
    using SpaceGame;
    using PhysicsObjects;
    using CyviRex.Phys;
    using StackIt.Code;

    #endregion

    /// Represents the main menu screen, the first screen the player sees when entering
    /// the game. It consists of a background with a zoom effect, plus a list of
    /// menu entries. The player can navigate through the entries using the arrow keys
    /// or thumbstick, and select the highlighted entry with the A or Start buttons.
    class MainMenuScreen : MenuScreen {
        #region Fields

        /// Some variables used to control the physics side of things
        public static MainMenuScreen GET;
        /// <summary>
        /// Gravity and solver settings are set in SetupPhysics. Every body below is created against
        /// this one simulator and added to it, and Update steps it three times per call.
        /// </summary>
        public PhysicsSimulator physicsSimulator;
        public PhysicsObject MainGear;
        public PhysicsObject GearMotor;
        public PhysicsObject Floor;
        public PhysicsObject RightWall;
        public PhysicsObject AttachTile;
        public PhysicsObject PhysicsLab;
        public PhysicsObject LeftChain;
        public PhysicsObject RightChain;
        public PhysicsObject ResumeAttachTile;
        public PhysicsObject ResumeTile;
        public PhysicsObject ResumeLeftChain;
        public PhysicsObject ResumeRightChain;
        public PhysicsObject MenuNew;
        public PhysicsObject MenuLoad;
        public PhysicsObject MenuCredits;
        public PhysicsObject MenuSamples;
        public PhysicsObject MenuSettings;
        public PhysicsObject MenuTutorials;
        public PhysicsObject MenuCodebox;
        public PhysicsObject MenuOtherGames;
        public PhysicsObject MenuExit;
        public List<PhysicsObject> MenuBalls;

        /// The menu entries
        MenuEntry Resume;
        MenuEntry New;
        MenuEntry Load;
        MenuEntry Credits;
        MenuEntry Samples;
        MenuEntry Controls;
        MenuEntry Tutorials;
        MenuEntry Codebox;
        MenuEntry OtherGames;
        MenuEntry Exit;

        /// Some variables that help it fly about the screen
        float TimeTillNextBall = 3f;
        /// <summary>
        /// Cap on live balls: FireBalls only adds a ball while MenuBalls.Count is below this, so at
        /// most 16 exist at once. The countdown above starts at 3, so the first ball comes about
        /// three seconds in.
        /// </summary>
        int MaxBalls = 16;
        /// <summary>
        /// Seconds since the screen was created, summed in Update from whole milliseconds.
        /// MoveMenuItems scales the push on the menu tiles by it, capping it at 15.
        /// </summary>
        float TimeMenuIsUpFor = 0f;

        //The variables and fucntions for the auto image fadder
        Color FadeColor = new Color(0, 0, 0, 0);
        /// <summary>
        /// The four channels always change together, so FadeColor is a grey level with matching
        /// alpha, running from transparent black at 0 to opaque white at 1. FadeScreen is the only
        /// writer.
        /// </summary>
        float R = 0.0f;
        float G = 0.0f;
        float B = 0.0f;
        float A = 0.0f;
        /// <summary>
        /// Adds Amount to every channel and clamps each one to 0..1 before rebuilding FadeColor, so
        /// a negative Amount darkens. Example: the start-up timers add 0.4 and then 0.6, giving 0.4
        /// and then exactly 1.0. A further positive call would be clamped and leave the colour at
        /// full white.
        /// </summary>
        private void FadeScreen(float Amount) {
            R += Amount;
            G += Amount;
            B += Amount;
            A += Amount;

            if (R > 1.0f) R = 1.0f;
            if (G > 1.0f) G = 1.0f;
            if (B > 1.0f) B = 1.0f;
            if (A > 1.0f) A = 1.0f;

            if (R < 0.0f) R = 0.0f;
            if (G < 0.0f) G = 0.0f;
            if (B < 0.0f) B = 0.0f;
            if (A < 0.0f) A = 0.0f;

            // The float Color constructor reads these as 0..1 values, which is why the clamps
            // above keep each channel inside that range.
            FadeColor = new Color(R, G, B, A);
        }
        /// <summary>
        /// Draw uses this to schedule the music and fade timers once, so they are timed from the
        /// first draw rather than from construction.
        /// </summary>
        bool FirstFrame = true;

        /// Allows for diffrent Speeds to be applyed to the pumps
        float Pump1Speed = 1.9f;
        /// <summary>
        /// Each pump and gear has a speed per second and a running value that Draw advances. The
        /// differing start values put each pump at a different phase. For pumps the value feeds a
        /// sine; for gears and pump weights it is used directly as a rotation.
        /// </summary>
        float Pump1Value = 12.156f;
        float Pump2Speed = 1.2f;
        float Pump2Value = 152.56f;
        float Pump3Speed = 1.0f;
        float Pump3Value = 122.156f;
        float Pump4Speed = 1.0f;
        float Pump4Value = 112.70f;
        float Pump5Speed = 1.0f;
        float Pump5Value = 11.30f;
        float Gear1Speed = 1.7f;
        float Gear1Value = 0.0f;
        float Gear2Speed = 0.45f;
        float Gear2Value = 0.0f;
        float Gear3Speed = 1.0f;
        float Gear3Value = 0.0f;
        float Gear4Speed = 1.0f;
        float Gear4Value = 35.60032f;

        /// Determins if there is a loadable tempsave or not
        bool IsTempSave;

        /// The draw functions

        public override void Draw(GameTime gameTime) {
            //Update all the motors
            Pump1Value += Pump1Speed * gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
            // Each value advances by its speed times the frame's whole milliseconds over 1000. At
            // 16 ms, Pump2 gains 1.2 × 16 / 1000 = 0.0192. Because this runs in Draw, the
            // animation advances once per drawn frame and stops whenever Draw is not called.
            Pump2Value += Pump2Speed * gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
            Pump3Value += Pump3Speed * gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
            Pump4Value += Pump4Speed * gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
            Pump5Value += Pump5Speed * gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
            // Subtracted, unlike the pumps and Gear2 and Gear3, so Gear1 turns the other way;
            // Gear4 below does the same.
            Gear1Value -= Gear1Speed * gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
            Gear2Value += Gear2Speed * gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
            Gear3Value += Gear3Speed * gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
            Gear4Value -= Gear4Speed * gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

            // Runs once. Music starts 1.0 s after the first draw, and the picture fades in over
            // two steps at 1.07 s and 1.35 s. Until those timers fire, FadeColor is black with
            // zero alpha, and every sprite below is tinted with it.
            if (FirstFrame == true) {
                NORTALOR.Timer.CreateTimer(1.0f, () => {
                    AudioManager.GET.PlayMusic("MainMenu");
                });
                NORTALOR.Timer.CreateTimer(1.07f, () => {
                    FadeScreen(0.4f);
                });
                NORTALOR.Timer.CreateTimer(1.35f, () => {
                    FadeScreen(0.6f);
                });
                FirstFrame = false;
            }

            // Only the colour target is cleared; depth and stencil are left as they are.
            this.ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.Black, 0, 0);

            g_Camera.GET.BeginHudRender();

            // If the background texture has been disposed, the main menu sprites are reloaded and
            // the background is skipped for this frame. The pump and gear calls below still run
            // either way.
            if (g_ContentLoader.GET.Background.IsDisposed == true) {
                g_ContentLoader.GET.LoadMainMenuSprites();
            } else {
                g_Camera.GET.RenderSpriteMainScreen(g_ContentLoader.GET.Background, new Vector2(0, 0), FadeColor, 0, 1.0f);
            }
            // Pumps are drawn in order of increasing scale, each with its own position and
            // animation value.
            RenderOilPump(0.5f, new Vector2(-50, -230), Pump1Value);
            RenderOilPump(0.7f, new Vector2(200, -150), Pump2Value);
            RenderOilPump(0.9f, new Vector2(0, -100), Pump3Value);
            RenderOilPump(1.06f, new Vector2(-300, -50), Pump4Value);
            RenderOilPump(1.3f, new Vector2(-100, 75), Pump5Value);

            g_Camera.GET.RenderSpriteMainScreen(g_ContentLoader.GET.Gear2, new Vector2(-450, 100), FadeColor, Gear2Value, 1.0f);
            g_Camera.GET.RenderSpriteMainScreen(g_ContentLoader.GET.Gear1, new Vector2(-550, 0), FadeColor, Gear1Value, 1.0f);
            g_Camera.GET.RenderSpriteMainScreen(g_ContentLoader.GET.Gear3, new Vector2(300, -300), FadeColor, Gear3Value, 1.0f);
            g_Camera.GET.RenderSpriteMainScreen(g_ContentLoader.GET.Gear4, new Vector2(540, -250), FadeColor, Gear4Value, 0.25f);
            g_Camera.GET.EndRender();

            // Bloom settings are rebuilt every frame. The bloom pass is drawn after the first HUD
            // batch ends and before the second batch, which holds the physics bodies.
            CCMain.GET.Bloom.Settings = new BloomSettings("1", 0.1f, 3.8f, 1.5f, 0.2f, 2.5f, 1.8f);
            CCMain.GET.Bloom.Draw(gameTime);

            // Start the render cycle
            g_Camera.GET.BeginHudRender();
            // The two springs holding the hanging tile are drawn first, then the tile itself.
            LeftChain.RenderSpring(false, FadeColor);
            RightChain.RenderSpring(false, FadeColor);

            g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexPLab, PhysicsLab.Bod.Position, FadeColor, PhysicsLab.Bod.Rotation, 1.0f, 1.0f);
            // The gear sprite is drawn 0.16 rad further round than its body's rotation.
            g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexGear, MainGear.Bod.Position, FadeColor, MainGear.Bod.Rotation + 0.16f, 1.0f, 1.0f);
            Vector2 Scale2 = new Vector2(1.0f, 0.78125f);
            // Without a temporary save, New is entry 0 and Exit is entry 8; the else branch
            // handles the shift by one when Resume takes index 0. Indices follow the order in
            // which the constructor adds entries. The highlighted tile uses FadeColor, and the
            // others use a fixed grey of 150 that keeps FadeColor's alpha, so they fade in with
            // the rest.
            if (IsTempSave == false) {
                // Render new entry
                if (selectedEntry == 0)
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel8, MenuNew.Bod.Position, FadeColor, MenuNew.Bod.Rotation, Scale2, 1.0f);
                else
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel8, MenuNew.Bod.Position, new Color(150, 150, 150, (int)FadeColor.A), MenuNew.Bod.Rotation, Scale2, 1.0f);
                // Render Load entry
                if (selectedEntry == 1)
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel7, MenuLoad.Bod.Position, FadeColor, MenuLoad.Bod.Rotation, Scale2, 1.0f);
                else
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel7, MenuLoad.Bod.Position, new Color(150, 150, 150, (int)FadeColor.A), MenuLoad.Bod.Rotation, Scale2, 1.0f);
                // Render Credits entry
                if (selectedEntry == 2)
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel6, MenuCredits.Bod.Position, FadeColor, MenuCredits.Bod.Rotation, Scale2, 1.0f);
                else
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel6, MenuCredits.Bod.Position, new Color(150, 150, 150, (int)FadeColor.A), MenuCredits.Bod.Rotation, Scale2, 1.0f);
                // Render SampleBox entry
                if (selectedEntry == 3)
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexButtonSamples, MenuSamples.Bod.Position, FadeColor, MenuSamples.Bod.Rotation, Scale2, 1.0f);
                else
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexButtonSamples, MenuSamples.Bod.Position, new Color(150, 150, 150, (int)FadeColor.A), MenuSamples.Bod.Rotation, Scale2, 1.0f);
                // Render Settings entry
                if (selectedEntry == 4)
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel5, MenuSettings.Bod.Position, FadeColor, MenuSettings.Bod.Rotation, Scale2, 1.0f);
                else
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel5, MenuSettings.Bod.Position, new Color(150, 150, 150, (int)FadeColor.A), MenuSettings.Bod.Rotation, Scale2, 1.0f);
                // Render Tutorial List entry
                if (selectedEntry == 5)
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel4, MenuTutorials.Bod.Position, FadeColor, MenuTutorials.Bod.Rotation, Scale2, 1.0f);
                else
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel4, MenuTutorials.Bod.Position, new Color(150, 150, 150, (int)FadeColor.A), MenuTutorials.Bod.Rotation, Scale2, 1.0f);
                // Render Magic Box entry
                if (selectedEntry == 6)
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel3, MenuCodebox.Bod.Position, FadeColor, MenuCodebox.Bod.Rotation, Scale2, 1.0f);
                else
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel3, MenuCodebox.Bod.Position, new Color(150, 150, 150, (int)FadeColor.A), MenuCodebox.Bod.Rotation, Scale2, 1.0f);
                // Render Other Games entry
                if (selectedEntry == 7)
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel2, MenuOtherGames.Bod.Position, FadeColor, MenuOtherGames.Bod.Rotation, Scale2, 1.0f);
                else
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel2, MenuOtherGames.Bod.Position, new Color(150, 150, 150, (int)FadeColor.A), MenuOtherGames.Bod.Rotation, Scale2, 1.0f);
                // Render Exit entry
                if (selectedEntry == 8)
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel1, MenuExit.Bod.Position, FadeColor, MenuExit.Bod.Rotation, Scale2, 1.0f);
                else
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel1, MenuExit.Bod.Position, new Color(150, 150, 150, (int)FadeColor.A), MenuExit.Bod.Rotation, Scale2, 1.0f);
            } else {
                // Render new entry
                if (selectedEntry == 1)
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel8, MenuNew.Bod.Position, FadeColor, MenuNew.Bod.Rotation, Scale2, 1.0f);
                else
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel8, MenuNew.Bod.Position, new Color(150, 150, 150, (int)FadeColor.A), MenuNew.Bod.Rotation, Scale2, 1.0f);
                // Render Load entry
                if (selectedEntry == 2)
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel7, MenuLoad.Bod.Position, FadeColor, MenuLoad.Bod.Rotation, Scale2, 1.0f);
                else
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel7, MenuLoad.Bod.Position, new Color(150, 150, 150, (int)FadeColor.A), MenuLoad.Bod.Rotation, Scale2, 1.0f);
                // Render Credits entry
                if (selectedEntry == 3)
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel6, MenuCredits.Bod.Position, FadeColor, MenuCredits.Bod.Rotation, Scale2, 1.0f);
                else
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel6, MenuCredits.Bod.Position, new Color(150, 150, 150, (int)FadeColor.A), MenuCredits.Bod.Rotation, Scale2, 1.0f);
                // Render SampleBox entry
                if (selectedEntry == 4)
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexButtonSamples, MenuSamples.Bod.Position, FadeColor, MenuSamples.Bod.Rotation, Scale2, 1.0f);
                else
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexButtonSamples, MenuSamples.Bod.Position, new Color(150, 150, 150, (int)FadeColor.A), MenuSamples.Bod.Rotation, Scale2, 1.0f);
                // Render Settings entry
                if (selectedEntry == 5)
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel5, MenuSettings.Bod.Position, FadeColor, MenuSettings.Bod.Rotation, Scale2, 1.0f);
                else
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel5, MenuSettings.Bod.Position, new Color(150, 150, 150, (int)FadeColor.A), MenuSettings.Bod.Rotation, Scale2, 1.0f);
                // Render Tutorial List entry
                if (selectedEntry == 6)
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel4, MenuTutorials.Bod.Position, FadeColor, MenuTutorials.Bod.Rotation, Scale2, 1.0f);
                else
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel4, MenuTutorials.Bod.Position, new Color(150, 150, 150, (int)FadeColor.A), MenuTutorials.Bod.Rotation, Scale2, 1.0f);
                // Render Magic Box entry
                if (selectedEntry == 7)
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel3, MenuCodebox.Bod.Position, FadeColor, MenuCodebox.Bod.Rotation, Scale2, 1.0f);
                else
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel3, MenuCodebox.Bod.Position, new Color(150, 150, 150, (int)FadeColor.A), MenuCodebox.Bod.Rotation, Scale2, 1.0f);
                //Render Other Games entry
                if (selectedEntry == 8)
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel2, MenuOtherGames.Bod.Position, FadeColor, MenuOtherGames.Bod.Rotation, Scale2, 1.0f);
                else
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel2, MenuOtherGames.Bod.Position, new Color(150, 150, 150, (int)FadeColor.A), MenuOtherGames.Bod.Rotation, Scale2, 1.0f);
                // Render Exit entry
                if (selectedEntry == 9)
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel1, MenuExit.Bod.Position, FadeColor, MenuExit.Bod.Rotation, Scale2, 1.0f);
                else
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.TexLabel1, MenuExit.Bod.Position, new Color(150, 150, 150, (int)FadeColor.A), MenuExit.Bod.Rotation, Scale2, 1.0f);

                // The Resume chains are drawn only in this branch because their bodies are created
                // only when a temporary save exists.
                ResumeLeftChain.RenderSpring(false, FadeColor);
                ResumeRightChain.RenderSpring(false, FadeColor);
            }
            if (IsTempSave == true) {
                // Resume is always entry 0 when it exists, so its tile is bright only at that
                // index.
                if (selectedEntry == 0)
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.ResumeTex, ResumeTile.Bod.Position, FadeColor, ResumeTile.Bod.Rotation, 1.0f, 1.0f);
                else
                    g_Camera.GET.RenderSpriteScaledRotatedColored(g_ContentLoader.GET.ResumeTex, ResumeTile.Bod.Position, new Color(150, 150, 150, (int)FadeColor.A), ResumeTile.Bod.Rotation, 1.0f, 1.0f);
            }

            // In trial mode a purchase hint is drawn; Update handles the Y button while in trial
            // mode.
            if (Guide.IsTrialMode == true)
                g_Camera.GET.RenderSprite(g_ContentLoader.GET.PurchaseHint, new Vector2(400, 500), FadeColor);
            // The label stays dark orange and takes only FadeColor's alpha, so it fades in without
            // being greyed.
            g_Camera.GET.RenderText("v1.1", new Vector2(110, 590), 0.8f, new Color(Color.DarkOrange, FadeColor.A));
            g_Camera.GET.EndRender();

            // Balls, wall and floor are drawn after the HUD batch ends, with an offset of (-640,
            // -360). That is the negative of Pos1, which the constructor adds to every body
            // position.
            for (int i = 0; i < MenuBalls.Count; i++)
                MenuBalls[i].RenderBodyPlusOffset(new Vector2(-640, -360));

            // The wall and floor brushes take the current FadeColor every frame, and UpdateColor
            // is called after each change, so these bodies follow the fade too.
            RightWall.Brush._color = FadeColor;
            RightWall.Brush.UpdateColor();
            RightWall.RenderBodyPlusOffset(new Vector2(-640, -360));

            Floor.Brush._color = FadeColor;
            Floor.Brush.UpdateColor();
            Floor.RenderBodyPlusOffset(new Vector2(-640, -360));
        }
        /// <summary>
        /// Draws one pump from four sprites whose offsets are multiplied by Size, so a pump at 0.5
        /// places its top at (0, -50) from Position. The top rocks by sin(SpinValue)/2, staying
        /// within ±0.5 rad, while the weight turns through SpinValue itself and keeps rotating.
        /// </summary>
        void RenderOilPump(float Size, Vector2 Position, float SpinValue) {
            g_Camera.GET.RenderSpriteMainScreen(g_ContentLoader.GET.PumpStand, new Vector2(0, 0) * Size + Position, FadeColor, 0.0f, Size);
            g_Camera.GET.RenderSpriteMainScreen(g_ContentLoader.GET.PumpTop, new Vector2(0, -100) * Size + Position, FadeColor, (float)Math.Sin((double)SpinValue) / 2, Size);
            g_Camera.GET.RenderSpriteMainScreen(g_ContentLoader.GET.PumpBase, new Vector2(200, 100) * Size + Position, FadeColor, 0.0f, Size);
            g_Camera.GET.RenderSpriteMainScreen(g_ContentLoader.GET.PumpWeight, new Vector2(200, 55) * Size + Position, FadeColor, SpinValue, Size);
        }
        #endregion

        #region Initialization
        /// Constructor.
        public MainMenuScreen()
            : base("") {
            // Load the sprites wanted
            g_ContentLoader.GET.LoadGeneralSprites();
            // The static field is set before any body is built and again in every Update, so it
            // points at the instance being built and then at whichever instance updated last.
            GET = this;
            MenuBalls = new List<PhysicsObject>();
            // Checked only here. IsTempSave decides whether Resume exists, whether the Resume
            // bodies are built and how Draw maps selectedEntry, so a save made later does not
            // change this instance.
            IsTempSave = g_SaveManager.GET.DoesSaveExist("TempFileSave");
            #region The Menu Entries
            #region Resume
            if (IsTempSave == true) {
                Resume = new MenuEntry("Resume");
            }
            #endregion
            // Create our menu entries.
            New = new MenuEntry("New");
            Load = new MenuEntry("Load");
            Credits = new MenuEntry("Samples");
            Samples = new MenuEntry("Samples");
            Controls = new MenuEntry("Controls");
            Tutorials = new MenuEntry("Tlkopkutorials");
            Codebox = new MenuEntry("2.0 Codebox");
            OtherGames = new MenuEntry("Other Games");
            Exit = new MenuEntry("Exit laboratory");

            #region Bind events

            #region Resume
            if (IsTempSave == true) {
                Resume.Selected += PlayCurrentSelected;
            }
            #endregion

            // Each Selected event is bound to the handler that leaves this screen. Exit goes to a
            // confirmation box rather than closing directly.
            New.Selected += PlayNewSelected;
            Load.Selected += LoadSelected;
            Credits.Selected += CreditsMenuEntrySelected;
            Samples.Selected += SamplesMenuEntrySelected;
            Tutorials.Selected += TutorialsMenuEntrySelected;
            Controls.Selected += ControllerLayoutScreen;
            Codebox.Selected += CodeBoxMenuEntrySelected;
            OtherGames.Selected += OtherGamesScreen;
            Exit.Selected += OnCancelButton;
            #endregion

            #region Menu Entries
            #region Resume
            if (IsTempSave == true) {
                // Resume is added first, so it takes index 0 and pushes New to 1; Draw depends on
                // this order.
                MenuEntries.Add(Resume);
            }
            #endregion
            // Add entries to the menu.
            MenuEntries.Add(New);
            MenuEntries.Add(Load);
            MenuEntries.Add(Credits);
            MenuEntries.Add(Samples);
            MenuEntries.Add(Controls);
            MenuEntries.Add(Tutorials);
            MenuEntries.Add(Codebox);
            MenuEntries.Add(OtherGames);
            MenuEntries.Add(Exit);
            #endregion
            #endregion

            // Create physics world and all objects needed
            SetupPhysics();
            // Make some nice pastel variables to work with
            Vector2 Pos1 = new Vector2(640, 360);
            // Body positions are Pos1 (640, 360) plus one of these offsets. For example, the floor
            // sits at (640, 360) + (200, 320) + (0, 48) = (840, 728), and the right wall at (640,
            // 360) + (580, 0) + (48, 0) = (1268, 360).
            Vector2 Pos2 = new Vector2(-570, 480);
            Vector2 Pos3 = new Vector2(200, 320);
            Vector2 Pos4 = new Vector2(580, 0);
            Vector2 Pos5 = new Vector2(-280, -550);
            Vector2 Pos6 = new Vector2(-280, -250);
            Vector2 Pos7 = new Vector2(180, -750);
            Vector2 Pos8 = new Vector2(180, -600);
            Vector2 Pos9 = new Vector2(556, 0);
            // sx is the width of the next menu tile and sy its vertical offset, starting at 0;
            // both are increased after most tiles.
            float sx = 128.0f;
            float sy = 128.0f - 128.0f;
            float diff = 50;
            #region Create Objects
            MainGear = new PhysicsObject(Pos1 + Pos2, 232.0f, 12, 30.0f, 3.0f, this.physicsSimulator);
            MainGear.AddToPhysics(this.physicsSimulator);
            // The motor is placed at the gear's own point, Pos1 + Pos2 = (70, 840), and drives
            // MainGear. It keeps its default top speed divided by 6 and its default maximum torque
            // doubled, with the direction flag cleared.
            GearMotor = new PhysicsObject(PhysicsTypes.FIXEDMOTOR, Pos1 + Pos2, MainGear.Bod, null);
            GearMotor.FixedPin.Motor_Direction = false;
            GearMotor.FixedPin.Top_Motor_Speed = GearMotor.FixedPin.Top_Motor_Speed / 6;
            GearMotor.FixedPin.Motor_MaxTorque = GearMotor.FixedPin.Motor_MaxTorque * 2;
            GearMotor.AddToPhysics(this.physicsSimulator);
            // Floor and right wall are static bodies, 1024 × 128 and 128 × 720, both with the worn
            // metal texture.
            Floor = new PhysicsObject(new Vector2(1024, 128), Pos1 + Pos3 + new Vector2(0, 48), this.physicsSimulator);
            Floor.Bod.Rotation = 0;
            Floor.Bod.IsStatic = true;
            Floor.Brush.MyTexture = TextureType.WornMetal;
            Floor.AddToPhysics(this.physicsSimulator);
            RightWall = new PhysicsObject(new Vector2(128, 720), Pos1 + Pos4 + new Vector2(48, 0), this.physicsSimulator);
            RightWall.Bod.Rotation = 0;
            RightWall.Bod.IsStatic = true;
            RightWall.Brush.MyTexture = TextureType.WornMetal;
            RightWall.AddToPhysics(this.physicsSimulator);
            // AttachTile is static and PhysicsLab is not, so the lab tile at (360, 110) hangs 300
            // below the anchor at (360, -190), held by the two springs. Its high linear drag damps
            // the swing.
            AttachTile = new PhysicsObject(new Vector2(256, 64), Pos1 + Pos5, this.physicsSimulator);
            AttachTile.Bod.IsStatic = true;
            AttachTile.AddToPhysics(this.physicsSimulator);
            PhysicsLab = new PhysicsObject(new Vector2(512, 128), Pos1 + Pos6, this.physicsSimulator);
            PhysicsLab.Bod.LinearDragCoefficient = 750.0f;
            PhysicsLab.AddToPhysics(this.physicsSimulator);
            // The chains join AttachTile and PhysicsLab at mirrored attach points, ±100 on the
            // anchor and ±200 on the lab tile. The left chain is given 20000 and the right 2000
            // for the same argument.
            LeftChain = new PhysicsObject(PhysicsTypes.SPRING, new Vector2(-100, 0), new Vector2(-200, 0), AttachTile.Bod, PhysicsLab.Bod, 20000, 1f);
            LeftChain.AddToPhysics(this.physicsSimulator);
            RightChain = new PhysicsObject(PhysicsTypes.SPRING, new Vector2(100, 0), new Vector2(200, 0), AttachTile.Bod, PhysicsLab.Bod, 2000, 1f);
            RightChain.AddToPhysics(this.physicsSimulator);
            #region Resume
            if (IsTempSave == true) {
                // Built only with a temporary save. The Resume anchor is static at (820, -390) and
                // the tile starts at (820, -240), both above the screen. A rest length of 500 is
                // longer than the 150 starting gap, so the springs push the tile down toward about
                // y = 110.
                ResumeAttachTile = new PhysicsObject(new Vector2(356, 64), Pos1 + Pos7, this.physicsSimulator);
                ResumeAttachTile.Bod.IsStatic = true;
                ResumeAttachTile.AddToPhysics(this.physicsSimulator);
                ResumeTile = new PhysicsObject(new Vector2(356, 64), Pos1 + Pos8, this.physicsSimulator);
                // Very high rotational drag keeps the Resume tile from spinning while it hangs.
                ResumeTile.Bod.LinearDragCoefficient = 500;
                ResumeTile.Bod.RotationalDragCoefficient = 50000;
                ResumeTile.AddToPhysics(this.physicsSimulator);
                ResumeLeftChain = new PhysicsObject(PhysicsTypes.SPRING, new Vector2(-160, 0), new Vector2(-160, 0), ResumeAttachTile.Bod, ResumeTile.Bod, 5000, 1f);
                ResumeLeftChain.Spring.RestLength = 500;
                ResumeLeftChain.AddToPhysics(this.physicsSimulator);
                ResumeRightChain = new PhysicsObject(PhysicsTypes.SPRING, new Vector2(160, 0), new Vector2(160, 0), ResumeAttachTile.Bod, ResumeTile.Bod, 5000, 1f);
                ResumeRightChain.Spring.RestLength = 500;
                ResumeRightChain.AddToPhysics(this.physicsSimulator);
            }
            #endregion
            // Tiles are 50 high at x = 1196 - sx/2 and y = -40 + sy, stepping down by 50. Widths
            // run New 128, Load 192, Credits 256, Samples 256, Settings 320, Tutorials 384,
            // Codebox 448, Other Games 512 and Exit 576, with Exit at y = 360. Only the Samples
            // tile is built without the trailing true argument.
            MenuNew = new PhysicsObject(new Vector2(sx, diff), Pos1 + Pos9 + new Vector2(-sx / 2, -400 + sy), this.physicsSimulator, true);
            MenuNew.Bod.LinearDragCoefficient = 40.0f;
            MenuNew.AddToPhysics(this.physicsSimulator);
            sx = sx + 64;
            sy = sy + diff;
            MenuLoad = new PhysicsObject(new Vector2(sx, diff), Pos1 + Pos9 + new Vector2(-sx / 2, -400 + sy), this.physicsSimulator, true);
            MenuLoad.Bod.LinearDragCoefficient = 40.0f;
            MenuLoad.AddToPhysics(this.physicsSimulator);
            sx = sx + 64;
            sy = sy + diff;
            MenuCredits = new PhysicsObject(new Vector2(sx, diff), Pos1 + Pos9 + new Vector2(-sx / 2, -400 + sy), this.physicsSimulator, true);
            MenuCredits.Bod.LinearDragCoefficient = 40.0f;
            MenuCredits.AddToPhysics(this.physicsSimulator);
            // sx is not increased here, so Samples gets the same width as Credits.
            sx = sx + 0;
            sy = sy + diff;
            MenuSamples = new PhysicsObject(new Vector2(sx, diff), Pos1 + Pos9 + new Vector2(-sx / 2, -400 + sy), this.physicsSimulator);
            MenuSamples.Bod.LinearDragCoefficient = 30.0f;
            MenuSamples.AddToPhysics(this.physicsSimulator);
            sx = sx + 64;
            sy = sy + diff;
            MenuSettings = new PhysicsObject(new Vector2(sx, diff), Pos1 + Pos9 + new Vector2(-sx / 2, -400 + sy), this.physicsSimulator, true);
            MenuSettings.Bod.LinearDragCoefficient = 60.0f;
            MenuSettings.AddToPhysics(this.physicsSimulator);
            sx = sx + 64;
            sy = sy + diff;
            MenuTutorials = new PhysicsObject(new Vector2(sx, diff), Pos1 + Pos9 + new Vector2(-sx / 2, -400 + sy), this.physicsSimulator, true);
            MenuTutorials.Bod.LinearDragCoefficient = 40.0f;
            MenuTutorials.AddToPhysics(this.physicsSimulator);
            sx = sx + 64;
            sy = sy + diff;
            MenuCodebox = new PhysicsObject(new Vector2(sx, diff), Pos1 + Pos9 + new Vector2(-sx / 2, -400 + sy), this.physicsSimulator, true);
            MenuCodebox.Bod.LinearDragCoefficient = 30.0f;
            MenuCodebox.AddToPhysics(this.physicsSimulator);
            sx = sx + 64;
            sy = sy + diff;
            MenuOtherGames = new PhysicsObject(new Vector2(sx, diff), Pos1 + Pos9 + new Vector2(-sx / 2, -400 + sy), this.physicsSimulator, true);
            MenuOtherGames.Bod.LinearDragCoefficient = 20.0f;
            MenuOtherGames.AddToPhysics(this.physicsSimulator);
            sx = sx + 64;
            sy = sy + diff;
            MenuExit = new PhysicsObject(new Vector2(sx, diff), Pos1 + Pos9 + new Vector2(-sx / 2, -400 + sy), this.physicsSimulator, true);
            // Exit gets the lowest linear drag of the tiles and a friction coefficient of 0.3 on
            // its first geometry.
            MenuExit.Bod.LinearDragCoefficient = 10;
            MenuExit.Geo[0].FrictionCoefficient = 0.3f;
            MenuExit.AddToPhysics(this.physicsSimulator);
            #endregion

            // Set again after the bodies are built, so the next Draw schedules the fade and music
            // timers.
            FirstFrame = true;

            // Codes are started and checked here. The Resume, New and Codebox handlers check
            // unlocks again before they leave the screen.
            CodesManager.g_CodesManager.GET.Startup();
            CodesManager.g_CodesManager.GET.CheckUnlocks();

            //Reset Up The Camera
            g_Camera.GET.Position = Vector2.Zero;
            // The camera is a shared singleton. Resetting its position and both scale fields, then
            // calling CreateTransform, puts it at the origin at scale 1 before the first draw.
            g_Camera.GET.scale = 1;
            g_Camera.GET.scaleInverse = 1;
            g_Camera.GET.CreateTransform();
        }

        // Create the physics objects needed for the menu system to work properly.
        void SetupPhysics() {
            // Gravity of 400 points along positive y, down the screen, so bodies created above y =
            // 0 fall in. The solver runs ten iterations with the SAT narrow phase. This must run
            // before any PhysicsObject is created, because each one is given physicsSimulator.
            this.physicsSimulator = new PhysicsSimulator(new Vector2(0, 400)) {
                AllowedPenetration = 0.01f,
                BiasFactor = 0.5f,
                Iterations = 10,
                MaxContactsToResolve = 10,
                EnableDiagnostics = true,
                NarrowPhaseCollider = NarrowPhaseCollider.SAT,
            };
        }
        #endregion

        #region Update and Draw
        /// Updates the background screen. Unlike most screens, this should not
        /// transition off even if it has been covered by another screen: it is
        /// supposed to be covered, after all! This overload forces the
        /// coveredByOtherScreen parameter to false in order to stop the base
        /// Update method wanting to transition off.
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen) {
            // Reasserts the static reference on every update, so GET follows whichever menu
            // instance updated last.
            GET = this;
            // Elapsed time is taken from whole milliseconds, so fractions of a millisecond are
            // dropped.
            TimeMenuIsUpFor = TimeMenuIsUpFor + ((float)gameTime.ElapsedGameTime.Milliseconds / 1000f);
            // Forces are applied before stepping, so this frame's pushes act during the three
            // steps below.
            MoveMenuItems(TimeMenuIsUpFor);
            FireBalls(gameTime);
            CheckBallsInScreen(gameTime);

            // Three fixed steps of 0.003 s, 0.009 s in all, run on every update regardless of real
            // frame time, so simulated speed follows the update rate.
            this.physicsSimulator.Update(0.003f);
            this.physicsSimulator.Update(0.003f);
            this.physicsSimulator.Update(0.003f);

            // In trial mode, Y runs the purchase flow. Guests get CannotBuyMeScreen(true),
            // profiles allowed to buy open the marketplace, and other profiles get
            // CannotBuyMeScreen(false). With no profile signed in, the sign-in guide opens. Any
            // exception inside the try also shows CannotBuyMeScreen(false).
            if (Guide.IsTrialMode == true && g_Controller.GET.IsButtonDown(Button.Y)){
                // The gamer lookup sits outside the try, so the catch below does not cover it.
                SignedInGamer SIG = Gamer.SignedInGamers[ControllingPlayer.Value];
                try {
                        if (SIG != null) {
                            if (SIG.IsGuest) {
                                // show a message box saying thier gamer can't has trial mode
                                ScreenManager.AddScreen(new CannotBuyMeScreen(true), ControllingPlayer);
                            } else {
                                // does the current user have Privileges to purchase content?
                                if (SIG.Privileges.AllowPurchaseContent)
                                // navigate to purchase full version
                                    Guide.ShowMarketplace(ControllingPlayer.Value);
                                else
                                // show message about Parental control lock
                                    ScreenManager.AddScreen(new CannotBuyMeScreen(false), ControllingPlayer);
                            }
                        } else {
                            // no user signed into the gamer profile
                            Guide.ShowSignIn(1, false);
                        }
                }
                catch {
                    // If error then show this message.
                    ScreenManager.AddScreen(new CannotBuyMeScreen(false), ControllingPlayer);
                }
            }


            // The base menu update runs after the physics step.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Ages each ball, clamps its timer, pushes it left by 1500 times that timer, then drops
        /// any ball that IsWithinScreen reports. The timer snaps to 0 whenever it ends below 1
        /// after the add, and falls back to 5 once it passes 7. So the push is either zero or
        /// between 1500 × 1 and 1500 × 7.
        /// </summary>
        void CheckBallsInScreen(GameTime in_GameTime) {
            // Go through the list of menu balls
            for (int n = 0; n < MenuBalls.Count; n++) {
                // Age all ball's
                MenuBalls[n].TimeLeftToLive = MenuBalls[n].TimeLeftToLive + ((float)in_GameTime.ElapsedGameTime.Milliseconds / 1000f);
                if (MenuBalls[n].TimeLeftToLive < 1f) {
                    MenuBalls[n].TimeLeftToLive = 0f;
                }
                if (MenuBalls[n].TimeLeftToLive > 7f) {
                    MenuBalls[n].TimeLeftToLive = 5f;
                }
                // Apply a force based on age
                MenuBalls[n].Bod.ApplyForce(new Vector2(-1500f * MenuBalls[n].TimeLeftToLive, 0f));
                // If it's off the screen remove it
                if (IsWithinScreen(MenuBalls[n].Bod.Position)) {
                    // The body is taken out of the simulator before the ball leaves the list.
                    MenuBalls[n].RemoveFromPhysics(this.physicsSimulator);
                    MenuBalls.Remove(MenuBalls[n]);
                }
            }
        }

        /// <summary>
        /// Returns true when the point lies more than 100 outside the box from (0, 0) to (1280,
        /// 720) on any side, that is, outside x -100..1380 or y -100..820.
        /// </summary>
        static bool IsWithinScreen(Vector2 in_Position) {
            return (in_Position.X < -100f || in_Position.Y < -100f || in_Position.X > 1380f || in_Position.Y > 820f);
        }

        /// <summary>
        /// Counts down in whole-millisecond time. When it drops below 0, the next gap is drawn
        /// between 1.8 and 3 s, and a ball is added only under the MaxBalls cap. A new ball starts
        /// at (150, -50), above the top edge, and gets one large push to the right, friction 0.4
        /// and restitution 0.6.
        /// </summary>
        void FireBalls(GameTime gameTime) {// Update the timer until it gets below 0
            TimeTillNextBall = TimeTillNextBall - ((float)gameTime.ElapsedGameTime.Milliseconds / 1000f);
            if (TimeTillNextBall < 0f) {
                // Once it's below 0 reset it to a new number
                TimeTillNextBall = PeldezaMath.GET.GetRandomFloat(1.8f, 3f);
                // Check to see if there's already max balls
                if (MenuBalls.Count < MaxBalls) {
                    // Add a new ball
                    this.MenuBalls.Add(new PhysicsObject(36f, new Vector2(150f, -50f), 20, this.physicsSimulator));
                    // The new ball is the last element, so it is read back at index Count - 1 to
                    // add and configure it.
                    this.MenuBalls[this.MenuBalls.Count - 1].AddToPhysics(this.physicsSimulator);
                    this.MenuBalls[this.MenuBalls.Count - 1].Bod.ApplyForce(new Vector2(5000000f, 0f));
                    this.MenuBalls[this.MenuBalls.Count - 1].Geo[0].FrictionCoefficient = 0.4f;
                    this.MenuBalls[this.MenuBalls.Count - 1].Geo[0].RestitutionCoefficient = 0.6f;
                }
                else {
                    // The timer has already been reset by this point, so the next attempt comes
                    // after another random gap.
                    Console.WriteLine("Main Menu Ball Buffer Full");
                }
            }
        }

        /// <summary>
        /// Pushes the menu tiles right with a force that grows with time on screen: DaForce = 16000
        /// × seconds, capped at 15 s, which gives 240000. At 2 s, New gets 8000, Load and Credits
        /// 16000, Samples about 21333, and the rest 32000. Resume and the hanging lab tile are not
        /// pushed.
        /// </summary>
        void MoveMenuItems(float in_Multi) {
            if (in_Multi > 15f) {
                in_Multi = 15f;
            }
            float DaForce = 16000f * in_Multi;
            this.MenuNew.Bod.ApplyForce(new Vector2(DaForce / 4f, 0f));
            this.MenuLoad.Bod.ApplyForce(new Vector2(DaForce / 2f, 0f));
            this.MenuCredits.Bod.ApplyForce(new Vector2(DaForce / 2f, 0f));
            this.MenuSamples.Bod.ApplyForce(new Vector2(DaForce / 1.5f, 0f));
            this.MenuSettings.Bod.ApplyForce(new Vector2(DaForce, 0f));
            this.MenuTutorials.Bod.ApplyForce(new Vector2(DaForce, 0f));
            this.MenuCodebox.Bod.ApplyForce(new Vector2(DaForce, 0f));
            this.MenuOtherGames.Bod.ApplyForce(new Vector2(DaForce, 0f));
            this.MenuExit.Bod.ApplyForce(new Vector2(DaForce, 0.0f));
        }
        #endregion

        #region Handle Input

        /// Event handler for when the Tutorials menu entry is selected.
        void TutorialsMenuEntrySelected(object sender, PlayerIndexEventArgs e) {
            // Fades the music, queues the tutorials screen behind a loading screen, then removes
            // this menu at once with RemoveScreen rather than ExitScreen.
            AudioManager.GET.StopMusicSlowly();
            ScreenManager.AddScreen(new LoadingScreen(TutorialsScreen.GET, ContentType.VideoTutorials));
            ScreenManager.RemoveScreen(this);
        }


        // Event handler for when the Current menu entry is selected.
        void PlayCurrentSelected(object sender, PlayerIndexEventArgs e) {
            // Check CodesStuff
            CodesManager.g_CodesManager.GET.CheckUnlocks();

            // Goes to the editor without deleting the temporary save; PlayNewSelected clears it
            // first.
            AudioManager.GET.StopMusicSlowly();

            ScreenManager.AddScreen(new LoadingScreen(new EditorScreen(), ContentType.Game));
            ScreenManager.RemoveScreen(this);
            GC.Collect();
        }


        /// Event handler for when the New menu entry is selected.
        void PlayNewSelected(object sender, PlayerIndexEventArgs e) {
            // Check CodesStuff
            CodesManager.g_CodesManager.GET.CheckUnlocks();

            AudioManager.GET.StopMusicSlowly();

            // Deleted before the editor loads, so a fresh game starts and the next menu built will
            // not offer Resume.
            g_SaveManager.GET.DeleteTempSave();

            ScreenManager.AddScreen(new LoadingScreen(new EditorScreen(), ContentType.Game));
            ScreenManager.RemoveScreen(this);
            GC.Collect();
        }

        // Event handler for when the Load menu entry is selected.
        void LoadSelected(object sender, PlayerIndexEventArgs e) {
            AudioManager.GET.StopMusicSlowly();

            // The level list loads with ContentType.None, then the menu is removed and a
            // collection is forced.
            ScreenManager.AddScreen(new LoadingScreen(new LoadLevelScreen(), ContentType.None));
            ScreenManager.RemoveScreen(this);
            GC.Collect();
        }

        // Event handler for when the Samples menu entry is selected.
        void SamplesMenuEntrySelected(object sender, PlayerIndexEventArgs e) {
            // Samples and Credits leave through ExitScreen and do not stop the music here.
            ScreenManager.AddScreen(new SamplesSelectionScreen());
            ExitScreen();
            GC.Collect();
        }

        // Event handler for when the Credits menu entry is selected.
        void CreditsMenuEntrySelected(object sender, PlayerIndexEventArgs e) {
            ScreenManager.AddScreen(new CreditsMenuScreen());
            ExitScreen();
            GC.Collect();
        }

        // Event handler for when the Codebox menu entry is selected.
        void CodeBoxMenuEntrySelected(object sender, PlayerIndexEventArgs e) {
            // Check CodesStuff
            CodesManager.g_CodesManager.GET.CheckUnlocks();

            // The Codebox needs a storage device first. Without one, the device prompt opens and
            // nothing else happens on this selection.
            if (StorageDeviceManager.GetDevice == null) {
                StorageDeviceManager.GET.PromptForDevice();
            } else {
                #region Check Online
                // Looked up by ControllingPlayer, while the screens below are shown for
                // e.PlayerIndex.
                SignedInGamer CurrentUser = Gamer.SignedInGamers[ControllingPlayer.Value];

                // Trial mode runs the same purchase flow as the Y button in Update, so the Codebox
                // itself opens only in full mode.
                if (Guide.IsTrialMode == true) {
                        try {
                            if (CurrentUser != null) {
                                if (CurrentUser.IsGuest) {
                                    // show a message box saying thier gamer can't has trial mode
                                    ScreenManager.AddScreen(new CannotBuyMeScreen(true), e.PlayerIndex);
                                } else {
                                    // does the current user have Privileges to purchase content?
                                    if (CurrentUser.Privileges.AllowPurchaseContent)
                                    // navigate to purchase full version
                                        Guide.ShowMarketplace(e.PlayerIndex);
                                    else
                                    // show message about Parental control lock
                                        ScreenManager.AddScreen(new CannotBuyMeScreen(false), e.PlayerIndex);
                                }
                            }
                            else {
                                // no user signed into the gamer profile
                                Guide.ShowSignIn(1, false);
                            }
                        }
                        catch {
                            // If error then show this message.
                            ScreenManager.AddScreen(new CannotBuyMeScreen(false), e.PlayerIndex);
                            GC.Collect();
                        }

                }
                else {
                    // In full mode, the gamer must be signed in, not a guest, and signed into
                    // Live. Each failed check shows its own message box and leaves the menu in
                    // place.
                    if (CurrentUser == null) {
                        ScreenManager.AddScreen(new MessageBoxScreen("No gamer signed in"), e.PlayerIndex);
                    }
                    else {
                        if (CurrentUser.IsGuest) {
                            ScreenManager.AddScreen(new MessageBoxScreen("Guests not supported"), e.PlayerIndex);
                        } else {
                            if (CurrentUser.IsSignedInToLive == false) {
                                ScreenManager.AddScreen(new MessageBoxScreen("Sign into live to use feature"), e.PlayerIndex);
                            }
                            else {
                                #region Get Sign in data
                                // The gamer and profile are stored in g_Constants before codes
                                // start, so both are set before the Codebox screen is queued.
                                g_Constants.GET.SignedInGamer = CurrentUser;
                                g_Constants.GET.SignedInPlayer = CurrentUser.GetProfile();
                                #endregion
                                // Check CodesStuff
                                CodesManager.g_CodesManager.GET.Startup();
                                #region Presence Mode?
                                // Presence modes
                                foreach (SignedInGamer gamer in Gamer.SignedInGamers) {
                                    // Every signed-in gamer gets the same presence mode, cast from
                                    // the number 51.
                                    gamer.Presence.PresenceMode = (GamerPresenceMode)51;
                                }
                                #endregion

                                AudioManager.GET.StopMusicSlowly();
                                GC.Collect();
                                // This path forces a collection before adding the loading screen;
                                // the other handlers do so after.
                                ScreenManager.AddScreen(new LoadingScreen(new MagicBoxScreen(), ContentType.CodeBox));
                                ExitScreen();
                            }
                        }
                    }
                }
                #endregion
            }
        }

        // Event handler for when the Controls menu entry is selected.
        void ControllerLayoutScreen(object sender, PlayerIndexEventArgs e) {
            // The controls screen is added for e.PlayerIndex before this menu exits.
            AudioManager.GET.StopMusicSlowly();
            ScreenManager.AddScreen(new ControllerLayoutScreen(), e.PlayerIndex);
            GC.Collect();
            ExitScreen();
        }

        /// <summary>
        /// Other Games loads behind a loading screen with ContentType.Advertisments, then this menu
        /// exits.
        /// </summary>
        void OtherGamesScreen(object sender, PlayerIndexEventArgs e) {
            AudioManager.GET.StopMusicSlowly();
            ScreenManager.AddScreen(new LoadingScreen(new OtherGames(), ContentType.Advertisments), e.PlayerIndex);
            GC.Collect();
            ExitScreen();
        }

        // Event handler for when the Options menu entry is selected.
        void OptionsMenuEntrySelected(object sender, PlayerIndexEventArgs e) {
        }

        // Cancelling the menu does nothing; exiting goes through the Exit entry.
        protected override void OnCancel(PlayerIndex playerIndex) {
        }

        /// Event handler for when the Exit menu entry is selected; asks if
        /// the user really wants to exit.
        protected void OnCancelButton(object sender, PlayerIndexEventArgs e) {
            // Exit only asks; the game closes from ConfirmExitMessageBoxAccepted once the box is
            // accepted.
            MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen("Really Exit Physics Lab?");

            confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmExitMessageBox, ControllingPlayer);
        }

        /// Event handler for when the user selects ok on the "are you sure you
        /// want to exit" message box.
        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e) {
            // The game exits in every case but one: in trial mode, a signed-in non-guest who is
            // allowed to buy gets BuyMeScreen, and only this menu exits. Any exception in the
            // trial checks also exits the game.
            SignedInGamer CurrentUser = Gamer.SignedInGamers[ControllingPlayer.Value];
            if (Guide.IsTrialMode == true) {
                try {
                        // Finish buying screen
                        if (CurrentUser != null) {
                            if (CurrentUser.IsGuest) {
                                // C'mon just exit
                                ScreenManager.Game.Exit();
                            } else {
                                // does the current user have Privileges to purchase content?
                                if (CurrentUser.Privileges.AllowPurchaseContent) {
                                    // navigate to purchase full version
                                    ScreenManager.AddScreen(new BuyMeScreen());
                                    ExitScreen();
                                }
                                else {
                                    ScreenManager.Game.Exit();
                                }
                            }
                        }
                        else {
                            ScreenManager.Game.Exit();
                        }
                }
                catch {
                    ScreenManager.Game.Exit();
                }
            }
            else {
                ScreenManager.Game.Exit();
            }
        }
        #endregion
    }
}
