/*
 * Creates one shared loader that owns several XNA ContentManagers and keeps public references to
 * the textures, fonts, effects, videos and sprites loaded through them, grouped by the screen that
 * uses them. Startup must run first, because every Load method reads the static managers it
 * creates. After that, the Load methods can run in any order to fill their groups of fields.
 * LoadGameplaySprites also resets the editor and physics state, builds the window manager with its
 * editor windows, and sizes a resolve target to the back buffer. Keeping separate managers lets
 * one group, such as gameplay content, be unloaded while assets held by the others stay usable.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using CastleCrushers.Cameras;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework;



using CastleCrushers.Source;
using CCNAMESPACE;

using GameStateManagement;

using Tutorials.Source;

public class g_ContentLoader
{

    /*------------------------*/
    /*------Singleton---------*/
    private static readonly g_ContentLoader m_Instance = new g_ContentLoader();
    /// <summary>
    /// Returns the single instance made eagerly by the static field initializer above. The private
    /// constructor keeps any other code from making a second one.
    /// </summary>
    public static g_ContentLoader GET
    {
        get
        {
            return g_ContentLoader.m_Instance;
        }
    }

    /// <summary>
    /// Does no work, so every ContentManager field stays null until Startup is called.
    /// </summary>
    private g_ContentLoader()
    {
    }

    /// <summary>
    /// ContentManager.Unload disposes every asset loaded through ContentGameplay, but the fields
    /// that point at them are not cleared. LoadGameplaySprites must run again before those textures
    /// are drawn.
    /// </summary>
    public void UnloadGameplayContent()
    {

        // Compares each screen's name exactly, including case, and returns at the first match.
        // While any screen named EditorScreen is in the list, gameplay assets stay loaded.
        for (int i = 0; i < ScreenManager.GET.screens.Count; i++)
        {
            if (ScreenManager.GET.screens[i].ScreenName == "EditorScreen")
                return;
        }

        ContentGameplay.Unload();

    }

    /// <summary>
    /// Every manager is built on the same service provider, so they all resolve the same graphics
    /// device service. Each manager keeps its own cache and can be unloaded on its own.
    /// </summary>
    public void Startup(IServiceProvider in_MyServiceProvider)
    {
        //Create The Content Managers(using CCMain's service provider to add support for communicating with the Game)
        GeneralContent = new ContentManager(in_MyServiceProvider);
        GeneralContent.RootDirectory = "Content";

        DebugContent = new ContentManager(in_MyServiceProvider);
        DebugContent.RootDirectory = "Content";

        ParticleContent = new ContentManager(in_MyServiceProvider);
        // This is the one manager rooted at "XML Content" rather than "Content", so asset names
        // loaded through it resolve under that folder.
        ParticleContent.RootDirectory = "XML Content";

        ContentIntroScreens = new ContentManager(in_MyServiceProvider);
        ContentIntroScreens.RootDirectory = "Content";

        ContentTutorials = new ContentManager(in_MyServiceProvider);
        ContentTutorials.RootDirectory = "Content";

        MainMenuContent = new ContentManager(in_MyServiceProvider);
        MainMenuContent.RootDirectory = "Content";

        VideoContent = new ContentManager(in_MyServiceProvider);
        VideoContent.RootDirectory = "Content";

        ContentGameplay = new ContentManager(in_MyServiceProvider);
        ContentGameplay.RootDirectory = "Content";

        ContentCodeBox = new ContentManager(in_MyServiceProvider);
        ContentCodeBox.RootDirectory = "Content";

        ContentAdvertisements = new ContentManager(in_MyServiceProvider);
        ContentAdvertisements.RootDirectory = "Content";

    }

    /// <summary>
    /// Assets loaded through ContentGameplay are released by UnloadGameplayContent. The font and
    /// menu system textures go through GeneralContent and survive that unload.
    /// </summary>
    public void LoadGameplaySprites()
    {
        // LoadGeneralSprites loads the same name through the same manager. ContentManager caches
        // assets by name, so whichever call runs second gets back the Texture it already has.
        GameFont = GeneralContent.Load<SpriteFont>("Fonts//CrystalClear");

        // Asset names are verbatim strings with backslash separators, relative to the manager's
        // "Content" root and given without file extensions.
        JointSpritePin = ContentGameplay.Load<Texture2D>(@"Joint Sprites\Pin");
        JointSpritePinFixed = ContentGameplay.Load<Texture2D>(@"Joint Sprites\Pin Fixed");
        JointSpriteSpringMouse = ContentGameplay.Load<Texture2D>(@"Joint Sprites\Spring Mouse");

        JointSpriteMotorSpin = ContentGameplay.Load<Texture2D>(@"Joint Sprites\Motor Spin");

        SelectionBox = ContentGameplay.Load<Texture2D>(@"Joint Sprites\Box");

        GridSize16Small = ContentGameplay.Load<Texture2D>(@"Backgrounds\GridSize16Small");
        GridSize32Small = ContentGameplay.Load<Texture2D>(@"Backgrounds\GridSize32Small");
        GridSize64Small = ContentGameplay.Load<Texture2D>(@"Backgrounds\GridSize64Small");
        GridSize128Small = ContentGameplay.Load<Texture2D>(@"Backgrounds\GridSize128Small");

        TimerSprite = ContentGameplay.Load<Texture2D>(@"EditorSprites\Clock");
        TimerArrow = ContentGameplay.Load<Texture2D>(@"EditorSprites\ClockTicker");

        ObjectEmitter = ContentGameplay.Load<Texture2D>(@"EditorSprites\ObjectEmitter");
        ObjectEmitterTurret = ContentGameplay.Load<Texture2D>(@"EditorSprites\EmitterTurret");

        MoonUnlockSprite = ContentGameplay.Load<Texture2D>(@"EditorSprites\MoonPic");

        Cursor = ContentGameplay.Load<Texture2D>(@"Testing\Cursor");
        CursorEmitter = ContentGameplay.Load<Texture2D>(@"Testing\EmitterCursor");
        CtrlCursor = ContentGameplay.Load<Texture2D>(@"Testing\CtrlCursor");

        Grass = ContentGameplay.Load<Texture2D>(@"Backgrounds\Grass");
        GrassyPlainsSky = ContentGameplay.Load<Texture2D>(@"Backgrounds\GrassyPlainsSky");
        Star1 = ContentGameplay.Load<Texture2D>(@"Backgrounds\Star1");
        Star2 = ContentGameplay.Load<Texture2D>(@"Backgrounds\Star2");
        Star3 = ContentGameplay.Load<Texture2D>(@"Backgrounds\Star3");


        //MenuSystem
        WindowManagerBlankTexture = GeneralContent.Load<Texture2D>(@"common\blank");

        WindowManagerWindowPlate = GeneralContent.Load<Texture2D>(@"Menu System\MenuPlate");
        WindowManagerWindowPlateTop = GeneralContent.Load<Texture2D>(@"Menu System\MenuPlateTop");
        WindowManagerWindowPlateBottom = GeneralContent.Load<Texture2D>(@"Menu System\MenuPlateBottom");

        WindowManagerEntryPlate = GeneralContent.Load<Texture2D>(@"Menu System\Entryplate");

        WindowManagerItemPlateLarge = GeneralContent.Load<Texture2D>(@"Menu System\ItemPlateLarge");
        WindowManagerItemPlate = GeneralContent.Load<Texture2D>(@"Menu System\ItemPlate");
        WindowManagerItemPlateSmall = GeneralContent.Load<Texture2D>(@"Menu System\ItemPlateSmall");

        WindowManagerDataPlate = GeneralContent.Load<Texture2D>(@"Menu System\DataPlate");

        WindowManagerSlider = GeneralContent.Load<Texture2D>(@"Menu System\Slider");
        WindowManagerSliderNotch = GeneralContent.Load<Texture2D>(@"Menu System\SliderNotch");

        WindowManagerCheckBoxUnchecked = GeneralContent.Load<Texture2D>(@"Menu System\CheckBoxUnchecked");
        WindowManagerCheckBoxChecked = GeneralContent.Load<Texture2D>(@"Menu System\CheckBoxChecked");

        // The particle emitters are started before their content is loaded, and the two calls keep
        // that order.
        g_ParticleEmitters.GET.Startup();

        g_ParticleEmitters.GET.Load();

        // Replaces the world object list with an empty one, which drops objects from any earlier
        // session before the physics reset.
        Tutorials.Source.g_Game.GET.WorldObjects = new List<PhysicsObjects.PhysicsObject>();

        Tutorials.Source.g_Game.GET.CurrentGameMode = GameMode.EDITOR2DMODE;

        EditorScreen.GET.CurrentPoly = new List<Vector2>();

        // Runs after the world list and the editor polygon are cleared. The mode is set again
        // afterwards, so it is EDITOR2DMODE whatever ResetPhysics leaves behind.
        g_Game.GET.ResetPhysics();


        EditorScreen.GET.StatePhysicsPlace = EditorPlaceState.SELECTOBJECTS;

        Tutorials.Source.g_Game.GET.CurrentGameMode = GameMode.EDITOR2DMODE;

        // The new object is not kept in a variable here. The next line reaches the manager through
        // WindowManager.GET and loads its content.
        new WindowManager(CCMain.GET);

        WindowManager.GET.LoadContent();

        // Every window is constructed before any AddWindow call below, because those calls read
        // each window's GET.
        new CreationMenuWindow();
        new EditBodyWindow();
        new EditObjectEmitterWindow();
        new EditMotorWindow();
        new CreateControllerWindow();
        new CreateControllerFullWindow();
        new CreateEmitterWindow();
        new EditObjectGravityWindow();
        new EditVectorWindow();
        new EditWorldWindow();
        new EditSpringWindow();
        new EditLayerWindow();
        new EditTextureWindow();
        new SaveGameWindow();
        new SaveSlotWindow();

        // Registers the windows in the same order they were constructed.
        WindowManager.GET.AddWindow(CreationMenuWindow.GET);
        WindowManager.GET.AddWindow(EditBodyWindow.GET);
        WindowManager.GET.AddWindow(EditObjectEmitterWindow.GET);
        WindowManager.GET.AddWindow(EditMotorWindow.GET);
        WindowManager.GET.AddWindow(CreateControllerWindow.GET);
        WindowManager.GET.AddWindow(CreateControllerFullWindow.GET);
        WindowManager.GET.AddWindow(CreateEmitterWindow.GET);
        WindowManager.GET.AddWindow(EditObjectGravityWindow.GET);
        WindowManager.GET.AddWindow(EditVectorWindow.GET);
        WindowManager.GET.AddWindow(EditWorldWindow.GET);
        WindowManager.GET.AddWindow(EditSpringWindow.GET);
        WindowManager.GET.AddWindow(EditLayerWindow.GET);
        WindowManager.GET.AddWindow(EditTextureWindow.GET);
        WindowManager.GET.AddWindow(SaveGameWindow.GET);
        WindowManager.GET.AddWindow(SaveSlotWindow.GET);

        // Reads the current back buffer settings so the resolve target can match them.
        PresentationParameters pp = g_Camera.GET.Graphics.GraphicsDevice.PresentationParameters;

        int width = pp.BackBufferWidth;
        int height = pp.BackBufferHeight;
        SurfaceFormat format = pp.BackBufferFormat;

        // Creates a texture with one mip level, sized and formatted like the back buffer at the
        // moment of this call. A 1280x720 back buffer, for example, gives a 1280x720 target.
        EditorScreen.GET.resolveTarget = new ResolveTexture2D(g_Camera.GET.Graphics.GraphicsDevice, width, height, 1, format);

    }

    public void LoadAdvertisementSprites()
    {

    }

    /// <summary>
    /// The debug font has a manager of its own, so it can be released without touching general or
    /// gameplay assets.
    /// </summary>
    public void LoadDebugSprites()
    {
        DebugFont = DebugContent.Load<SpriteFont>("Fonts//Debug Font");
    }

    /// <summary>
    /// Everything here loads through GeneralContent, and no method in this class unloads that
    /// manager.
    /// </summary>
    public void LoadGeneralSprites()
    {

        Background = GeneralContent.Load<Texture2D>(@"Main Menu\Background");

        BuyMeScreen = GeneralContent.Load<Texture2D>(@"Ad Things//BuyFullVersion");
        GameFont = GeneralContent.Load<SpriteFont>("Fonts//CrystalClear");
        Spring = GeneralContent.Load<Texture2D>(@"Joint Sprites\SpringLength");
        JointSpriteSpring = GeneralContent.Load<Texture2D>(@"Joint Sprites\Spring");

        GuestBackplate = GeneralContent.Load<Texture2D>(@"Backgrounds\GuestBuyFail");
        GeneralBuyFailBackplate = GeneralContent.Load<Texture2D>(@"Backgrounds\General Buy Fail");

        // The array is sized to exactly 11 entries, and the loop below fills indexes 0 to 10.
        ObjectTextures = new Texture2D[11];

        for (int i = 0; i < 11; i++)
        {
            // Concatenating the enum value uses its name as the file name. Index 0 loads "Object
            // Textures\" followed by the name of TextureType member 0; a value with no named
            // member would put its number in the path instead.
            ObjectTextures[i] = GeneralContent.Load<Texture2D>(@"Object Textures\" + (TextureType)i);
        }

        MessageBoxBackplate = GeneralContent.Load<Texture2D>(@"gradient");

        // Each field's number is one above its file's number: Gear4 loads "Gear 3" and Gear3 loads
        // "Gear 2". The main menu loads Gear1 and Gear2 from "Gear 0" and "Gear 1".
        Gear4 = GeneralContent.Load<Texture2D>(@"Main Menu\Gear 3");
        Gear3 = GeneralContent.Load<Texture2D>(@"Main Menu\Gear 2");

        WhiteDot = GeneralContent.Load<Texture2D>(@"common\WhiteDot");
        blankTexture = GeneralContent.Load<Texture2D>(@"common\blank");

        // Loads again only when the texture is missing or has been disposed; otherwise the
        // existing object is kept.
        if (GenericBackplate == null || GenericBackplate.IsDisposed)
            GenericBackplate = GeneralContent.Load<Texture2D>(@"Backgrounds\GenericBackplate");
        
        //Advertisement Controlls
        ReflectionsBackground = GeneralContent.Load<Texture2D>("Ad Things/Background");
        // Also used for AdvertisementControllerHint below. Through the same manager, both fields
        // get one cached texture.
        ReflectionsControllerHint = GeneralContent.Load<Texture2D>("Ad Things/PressToScroll");
        ReflectionsBackplate = GeneralContent.Load<Texture2D>("Ad Things/Backplate");
        ReflectionsBackplateShadow = GeneralContent.Load<Texture2D>("Ad Things/BackplateShadow");

        bloomExtractEffect = GeneralContent.Load<Effect>(@"Shaders\BloomExtract");
        bloomCombineEffect = GeneralContent.Load<Effect>(@"Shaders\BloomCombine");
        gaussianBlurEffect = GeneralContent.Load<Effect>(@"Shaders\GaussianBlur");

        // LoadIntroSprites loads these same two names through GeneralContent, so either method
        // fills the fields with the same cached textures.
        IntroTexture = GeneralContent.Load<Texture2D>(@"common\Intro");
        PresentsTexture = GeneralContent.Load<Texture2D>(@"common\Presents");

        SaveTile = GeneralContent.Load<Texture2D>(@"Backgrounds\SaveTile");

        // Matches ReflectionsBackground's asset name, so this field gets the same cached texture
        // object.
        AdvertisementBackground = GeneralContent.Load<Texture2D>("Ad Things/Background");
        AdvertisementBackground2 = GeneralContent.Load<Texture2D>("Ad Things/Background2");
        AdvertisementBackground3 = GeneralContent.Load<Texture2D>("Ad Things/Background3");

        AdvertisementControllerHint = GeneralContent.Load<Texture2D>("Ad Things/PressToScroll");
        BtoQuit = GeneralContent.Load<Texture2D>("PressToQuit");

        // Index i loads file i + 1. With AddCount 8, indexes 0 to 7 load "Ad Things/1" through "Ad
        // Things/8", each wrapped in a Sprite.
        for (int i = 0; i < AddCount; i++)
        {
            AdvertisementSprites[i] = new ReflectionsName.Sprite(GeneralContent.Load<Texture2D>(@"Ad Things/" + (i + 1)));
        }
        
        // The loop bound of 5 matches the SampleSprites array size, and it loads "Samples/1"
        // through "Samples/5".
        for (int i = 0; i < 5; i++)
        {
            SampleSprites[i] = new ReflectionsName.Sprite(GeneralContent.Load<Texture2D>(@"Samples/" + (i + 1)));
            
        }
    }


    /// <summary>
    /// Uses two managers: VideoContent for the videos and their sprites, MainMenuContent for the
    /// backdrops and video controls. It then builds the Reflections component that TutorialsScreen
    /// uses.
    /// </summary>
    public void LoadVideos()
    {
        // With TutorialCount 12, this loads "Video 1" to "Video 12" and "Video Pic 1" to "Video
        // Pic 12". Every ReflectionSprites entry is built from the constant asset "Ad Things/1",
        // so all 12 wrap the same cached texture.
        for (int i = 0; i < TutorialCount; i++)
        {
            ReflectionsVideos[i] = VideoContent.Load<Video>(@"Ad Things//Video " + (i + 1));
            ReflectionsVideosTexture2D[i] = VideoContent.Load<Texture2D>(@"Ad Things//Video Pic " + (i + 1));
            
            //Backgrounds
            ReflectionSprites[i] = new ReflectionsName.Sprite(VideoContent.Load<Texture2D>(@"Ad Things/" + (1)));
        }
        
        // Loads the same names as AdvertisementSprites, but through VideoContent. Each manager
        // keeps its own cache, so these are separate texture objects from the GeneralContent ones.
        for (int i = 0; i < AddCount; i++)
            AddSprites[i] = new ReflectionsName.Sprite(VideoContent.Load<Texture2D>(@"Ad Things/" + (i + 1)));

        // These go through MainMenuContent, so unloading VideoContent does not dispose them.
        BackdropEasy = MainMenuContent.Load<Texture2D>(@"Ad Things\EasyBackdrop");
        BackdropMedium = MainMenuContent.Load<Texture2D>(@"Ad Things\MediumBackdrop");
        BackdropHard = MainMenuContent.Load<Texture2D>(@"Ad Things\HardBackdrop");
        BackdropCar = MainMenuContent.Load<Texture2D>(@"Ad Things\BuildACarBackdrop");

        //Video Pic
        VideoControlls = MainMenuContent.Load<Texture2D>(@"Ad Things\VideoControlls");

        //Video
        TutorialstateManagement.TutorialsScreen.GET.Tutorials = new ReflectionsName.Reflections(CCMain.GET);
        // The component is initialized before LoadContentReal is called on it, and both run right
        // after it is assigned to TutorialsScreen.
        TutorialstateManagement.TutorialsScreen.GET.Tutorials.Initialize();
        TutorialstateManagement.TutorialsScreen.GET.Tutorials.LoadContentReal();
    }

    /// <summary>
    /// Fills the same two fields that LoadGeneralSprites also loads, using the same names and
    /// manager.
    /// </summary>
    public void LoadIntroSprites()
    {
        IntroTexture = GeneralContent.Load<Texture2D>(@"common\Intro");
        PresentsTexture = GeneralContent.Load<Texture2D>(@"common\Presents");
    }

    /// <summary>
    /// Every asset here goes through ContentCodeBox, so unloading that manager affects only these
    /// six fields.
    /// </summary>
    public void LoadCodeBoxStuff()
    {
        CodeBoxScreen = ContentCodeBox.Load<Texture2D>(@"Backgrounds\CodeBoxBack");

        BaseKeyboardImage = ContentCodeBox.Load<Texture2D>(@"Code Box\KeyboardBase");
        // SelectedItemImage holds the asset named KeyboardOkButton, and OkButtonImage holds
        // KeyboardSelectItem. Code that draws these fields gets those files.
        SelectedItemImage = ContentCodeBox.Load<Texture2D>(@"Code Box\KeyboardOkButton");
        OkButtonImage = ContentCodeBox.Load<Texture2D>(@"Code Box\KeyboardSelectItem");

        MagicBoxEnterBackground = ContentCodeBox.Load<Texture2D>(@"Backgrounds\AchievementsBackground");
        MagicBoxHelpScreen = ContentCodeBox.Load<Texture2D>(@"Backgrounds\HelpScreen");
    }

    /// <summary>
    /// Each field loads only when it is null or disposed. Repeat calls reuse live textures, and
    /// fields whose textures were disposed when MainMenuContent was unloaded are reloaded.
    /// </summary>
    public void LoadMainMenuSprites()
    {
        if (PurchaseHint == null || PurchaseHint.IsDisposed)
            PurchaseHint = MainMenuContent.Load<Texture2D>(@"Ad Things\Press to Buy");

        if (CreditsScreen == null || CreditsScreen.IsDisposed)
            CreditsScreen = MainMenuContent.Load<Texture2D>(@"Backgrounds\Credits");

        if (ControllerLayout == null || ControllerLayout.IsDisposed)
            ControllerLayout = MainMenuContent.Load<Texture2D>(@"Backgrounds\Controller layout");

        if (TexPLab == null || TexPLab.IsDisposed)
            TexPLab = MainMenuContent.Load<Texture2D>(@"Main Menu\Logo");

        if (TexGear == null || TexGear.IsDisposed)
            TexGear = MainMenuContent.Load<Texture2D>(@"Main Menu\Gear");

        if (TexLabel1 == null || TexLabel1.IsDisposed)
            TexLabel1 = MainMenuContent.Load<Texture2D>(@"Main Menu\1");

        if (TexLabel2 == null || TexLabel2.IsDisposed)
            TexLabel2 = MainMenuContent.Load<Texture2D>(@"Main Menu\2");

        if (TexLabel3 == null || TexLabel3.IsDisposed)
            TexLabel3 = MainMenuContent.Load<Texture2D>(@"Main Menu\3");

        if (TexLabel4 == null || TexLabel4.IsDisposed)
            TexLabel4 = MainMenuContent.Load<Texture2D>(@"Main Menu\4");

        if (TexLabel5 == null || TexLabel5.IsDisposed)
            TexLabel5 = MainMenuContent.Load<Texture2D>(@"Main Menu\5");

        if (TexLabel6 == null || TexLabel6.IsDisposed)
            TexLabel6 = MainMenuContent.Load<Texture2D>(@"Main Menu\6");

        if (TexLabel7 == null || TexLabel7.IsDisposed)
            TexLabel7 = MainMenuContent.Load<Texture2D>(@"Main Menu\7");

        if (TexLabel8 == null || TexLabel8.IsDisposed)
            TexLabel8 = MainMenuContent.Load<Texture2D>(@"Main Menu\8");


        if (TexButtonSamples == null || TexButtonSamples.IsDisposed)
            TexButtonSamples = MainMenuContent.Load<Texture2D>(@"Main Menu\SamplesButton");

        if (ResumeTex == null || ResumeTex.IsDisposed)
            ResumeTex = MainMenuContent.Load<Texture2D>(@"Main Menu\Resume");

        if (Gear1 == null || Gear1.IsDisposed)
            Gear1 = MainMenuContent.Load<Texture2D>(@"Main Menu\Gear 0");

        if (Gear2 == null || Gear2.IsDisposed)
            Gear2 = MainMenuContent.Load<Texture2D>(@"Main Menu\Gear 1");

        if (PumpBase == null || PumpBase.IsDisposed)
            PumpBase = MainMenuContent.Load<Texture2D>(@"Main Menu\Oil Pump Counterweight Base");

        if (PumpWeight == null || PumpWeight.IsDisposed)
            PumpWeight = MainMenuContent.Load<Texture2D>(@"Main Menu\Oil Pump Counterweight");

        if (PumpStand == null || PumpStand.IsDisposed)
            PumpStand = MainMenuContent.Load<Texture2D>(@"Main Menu\Oil Pump Stand");

        if (PumpTop == null || PumpTop.IsDisposed)
            PumpTop = MainMenuContent.Load<Texture2D>(@"Main Menu\Oil Pump Top");

        // The PistonTop fields load the "Piston Shaft" files, and the PistonShaft fields below
        // load the "Piston top" files.
        if (PistonTop1 == null || PistonTop1.IsDisposed)
            PistonTop1 = MainMenuContent.Load<Texture2D>(@"Main Menu\Piston Shaft 1");

        if (PistonTop2 == null || PistonTop2.IsDisposed)
            PistonTop2 = MainMenuContent.Load<Texture2D>(@"Main Menu\Piston Shaft 2");

        if (PistonTop3 == null || PistonTop3.IsDisposed)
            PistonTop3 = MainMenuContent.Load<Texture2D>(@"Main Menu\Piston Shaft 3");

        if (PistonShaft1 == null || PistonShaft1.IsDisposed)
            PistonShaft1 = MainMenuContent.Load<Texture2D>(@"Main Menu\Piston top 1");

        if (PistonShaft2 == null || PistonShaft2.IsDisposed)
            PistonShaft2 = MainMenuContent.Load<Texture2D>(@"Main Menu\Piston top 2");

        if (PistonShaft3 == null || PistonShaft3.IsDisposed)
            PistonShaft3 = MainMenuContent.Load<Texture2D>(@"Main Menu\Piston top 3");

    }

    /*--------------------------------*/
    /*------Content Managers----------*/

    /// <summary>
    /// DebugContent Manager
    /// </summary>
    public static ContentManager DebugContent;

    /// <summary>
    /// These managers are static but are assigned by the instance method Startup, and they stay
    /// null until it runs.
    /// </summary>
    public static ContentManager GeneralContent;
    public static ContentManager MainMenuContent;
    public static ContentManager ParticleContent;
    public static ContentManager VideoContent;
    public static ContentManager ContentGameplay;
    public static ContentManager ContentCodeBox;
    public static ContentManager ContentAdvertisements;
    public static ContentManager ContentIntroScreens;
    public static ContentManager ContentTutorials;

    /*------------------------------------*/
    /*------------Level One---------------*/
    #region Level One
    /*--------------Joints-----------------*/
    public Texture2D JointSpriteMotorSpin;
    /// <summary>
    /// The textures in this region come from ContentGameplay through LoadGameplaySprites, except
    /// JointSpriteSpring and Spring, which LoadGeneralSprites loads through GeneralContent.
    /// </summary>
    public Texture2D JointSpritePin;
    public Texture2D JointSpritePinFixed;
    public Texture2D JointSpriteSpring;
    public Texture2D JointSpriteSpringMouse;
    public Texture2D Spring;
    public Texture2D SelectionBox;

    public Texture2D ObjectEmitter;
    public Texture2D ObjectEmitterTurret;

    /*-------------Cursors-----------------*/
    public Texture2D CtrlCursor;
    public Texture2D CursorEmitter;
    public Texture2D Cursor;

    /*-----------Backgrounds----------------*/
    public Texture2D Grass;
    public Texture2D GrassyPlainsSky;

    /*---------------UI--------------------*/
    public Texture2D TimerSprite;
    public Texture2D TimerArrow;
    public Texture2D GridSize16Small;
    public Texture2D GridSize32Small;
    public Texture2D GridSize64Small;
    public Texture2D GridSize128Small;

    /*--------------Stars------------------*/
    public Texture2D Star1;
    public Texture2D Star2;
    public Texture2D Star3;

    /// <summary>
    /// Sits in the Level One region, but LoadMainMenuSprites loads it through MainMenuContent.
    /// </summary>
    public Texture2D ResumeTex;
    #endregion
    /*----------------------------------------*/

    public Texture2D Background;

    /*------Pump----------*/
    public Texture2D Gear1;
    public Texture2D Gear2;
    public Texture2D Gear3;
    public Texture2D Gear4;

    public Texture2D PumpBase;
    public Texture2D PumpWeight;
    public Texture2D PumpStand;
    public Texture2D PumpTop;

    public Texture2D PistonTop1;
    public Texture2D PistonTop2;
    public Texture2D PistonTop3;

    public Texture2D PistonShaft1;
    public Texture2D PistonShaft2;
    public Texture2D PistonShaft3;

    /*------Material--------*/
    public Texture2D[] ObjectTextures;

    /*------Advertisement Controlls--------*/
    public Texture2D BuyMeScreen;

    /// <summary>
    /// Sizes the four video arrays and sets how many numbered video files LoadVideos expects.
    /// Raising it to 13 would require "Video 13" and "Video Pic 13" assets.
    /// </summary>
    public const int TutorialCount = 12;
    /// <summary>
    /// Sizes AddSprites and AdvertisementSprites and sets how many numbered "Ad Things" images are
    /// loaded.
    /// </summary>
    public const int AddCount = 8;

    //Backgrounds
    public readonly ReflectionsName.Sprite[] ReflectionSprites = new ReflectionsName.Sprite[TutorialCount];
    public readonly ReflectionsName.Sprite[] AddSprites = new ReflectionsName.Sprite[AddCount];
    /// <summary>
    /// The readonly arrays are fixed in length when the object is built, and LoadVideos fills their
    /// elements in place.
    /// </summary>
    public readonly Video[] ReflectionsVideos = new Video[TutorialCount];
    public readonly Texture2D[] ReflectionsVideosTexture2D = new Texture2D[TutorialCount];

    public Texture2D GenericBackplate;

    public Texture2D CodeBoxScreen;

    public Texture2D CreditsScreen;
    public Texture2D ControllerLayout;

    public Texture2D SaveTile;

    /// <summary>
    /// Not readonly, unlike the arrays above. LoadGeneralSprites fills it in place without
    /// replacing it.
    /// </summary>
    public ReflectionsName.Sprite[] AdvertisementSprites = new ReflectionsName.Sprite[AddCount];
    public ReflectionsName.Sprite[] SampleSprites = new ReflectionsName.Sprite[5];

    public Texture2D PurchaseHint;

    public Texture2D MoonUnlockSprite;

    /*-------------------------------------------*/
    /*    Tutorial UI Stored In Content Files    */
    /*-------------------------------------------*/

    public Texture2D TexPLab;
    public Texture2D TexGear;
    public Texture2D TexLabel1;
    public Texture2D TexLabel2;
    public Texture2D TexLabel3;
    public Texture2D TexLabel4;
    public Texture2D TexLabel5;
    public Texture2D TexLabel6;
    public Texture2D TexLabel7;
    public Texture2D TexLabel8;
    public Texture2D TexButtonSamples;

    // misc textures
    public Texture2D IntroTexture;
    /// <summary>
    /// Both intro fields can be filled by either LoadGeneralSprites or LoadIntroSprites.
    /// </summary>
    public Texture2D PresentsTexture;

    public Texture2D blankTexture;
    public Texture2D MessageBoxBackplate;
    public Texture2D BtoQuit;

    // Magical Code box and NameBox textures
    public Texture2D BaseKeyboardImage;
    public Texture2D SelectedItemImage;
    public Texture2D OkButtonImage;
    public Texture2D MagicBoxEnterBackground;
    public Texture2D MagicBoxHelpScreen;

    // Fonts
    public SpriteFont GameFont;
    public SpriteFont DebugFont;

    public Texture2D GuestBackplate;
    public Texture2D GeneralBuyFailBackplate;


    //Advertisement Controlls
    public Texture2D ReflectionsBackground;
    public Texture2D ReflectionsBackplate;
    public Texture2D ReflectionsBackplateShadow;
    public Texture2D ReflectionsControllerHint;
    public Texture2D VideoControlls;

    public Texture2D BackdropEasy;
    public Texture2D BackdropMedium;
    public Texture2D BackdropHard;
    public Texture2D BackdropCar;

    public Texture2D AdvertisementBackground;
    public Texture2D AdvertisementBackground2;
    public Texture2D AdvertisementBackground3;
    public Texture2D AdvertisementControllerHint;

    public Texture2D CameraControllerMouse;

    public Texture2D WhiteDot;

    public Effect bloomExtractEffect;
    public Effect bloomCombineEffect;
    public Effect gaussianBlurEffect;

    /*----------------------------*/
    /*-------WindowManager--------*/
    private Texture2D WindowManagerBlankTexture;
    /// <summary>
    /// LoadGameplaySprites fills these from GeneralContent, not ContentGameplay, so they stay valid
    /// after UnloadGameplayContent runs.
    /// </summary>
    public Texture2D WindowManagerCheckBoxChecked;
    public Texture2D WindowManagerCheckBoxUnchecked;
    public Texture2D WindowManagerDataPlate;
    public Texture2D WindowManagerEntryPlate;
    public Texture2D WindowManagerItemPlateLarge;
    public Texture2D WindowManagerItemPlate;
    public Texture2D WindowManagerItemPlateSmall;
    public Texture2D WindowManagerSlider;
    public Texture2D WindowManagerSliderNotch;
    public Texture2D WindowManagerWindowPlate;
    public Texture2D WindowManagerWindowPlateTop;
    public Texture2D WindowManagerWindowPlateBottom;

}
