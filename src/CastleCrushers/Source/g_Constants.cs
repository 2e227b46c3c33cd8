/*
 * Keeps one shared object, reached through GET, that holds game-wide constants alongside
 * changeable state such as the controlling player, the signed-in gamer, the editor state, the
 * world type, the gravity vectors and the editor's colours and sizes. Const members are read
 * through the type name, while every other field is read and written on the shared object, so a
 * change made by one caller is seen by all others. The object limit is worked out from
 * Guide.IsTrialMode on each read. Setting the editor state through EditorState also clears the
 * frame-rate warning flag whenever the new state is RUNNING.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace CastleCrushers.Source
{
    /// <summary>
    /// A class containing mast game constants used for
    /// keeping track of certain entities between states
    /// and other general constants for easier access
    /// </summary>
    public class g_Constants
    {
        public static g_Constants GET
        {
            get { return instance; }
        }

        /// <summary>
        /// Created once when the type is initialised and never replaced, so GET returns the same
        /// object for the whole run.
        /// </summary>
        private static readonly g_Constants instance = new g_Constants();

        public const int ButtonHoldFrames = 16;

        public Color BackGroundColor = new Color(0.2f, 0.2f, 0.7f, 1f);

        public const float JointGrabRadius = 16.0f;

        public PlayerIndex ControllingPlayer;

        public bool TrialQuit = false;

        /// <summary>
        /// Checks Guide.IsTrialMode on every read rather than caching it, so it gives 20 in trial
        /// mode and 200 otherwise, and it follows any change in trial state.
        /// </summary>
        public int MaxObjectsPro
        {
            get
            {
                return Guide.IsTrialMode ? MaxObjectsTrial : MaxObjects;
            }
        }

        public const int MaxGamepadStates = 32;
        public const int MaxKeyboardStates = 32;
        public const int MaxMouseStates = 32;

        // speed multipliers (must be float for calculations!)
        public const float MouseSpeedMulti = 4.0f;
        public const float AccuracySpeedMulti = 10.0f;
        public const float CameraSpeedMulti = 4.0f;
        public const float AccuracyCameraSpeedMulti = 12.0f;

        public const float ObjectMinSize = 24.0f;
        public const float PileSelectMouseWobbleTolerance = 6.0f;

        public Color SelectionColorJoints = new Color(0, 255, 255, 125);
        public Color SelectionColorObjects = new Color(75, 75, 75, 75);
        public Color SelectionBoxColor = new Color(100, 100, 100, 100);

        public const float SpringGrabRadius = 16.0f;
        public const float CustomConnectRadius = 10.0f;

        public int MenuButtonHeight = 46;
        public int MenuButtonWidth = 460;

        public int MenuButtonHeightBuffer = 0;

        public bool ShowBoxSelect;

        public const float RotationSpeed = 0.1f;
        public const float MaxZoomOut = (float)0.4641589; // cubert of 0.1
        public const float MaxZoomIn = (float)1.587401; // cubert of 4
		
		public const int MaxObjects = 200;
        public const int MaxObjectsTrial = 20;
		
        public GamerProfile SignedInPlayer;
        public SignedInGamer SignedInGamer;

        /// <summary>The editor's states under the names the tutorial code uses.</summary>
        public static class EditorMode
        {
            public const EditorStateType EDIT = EditorStateType.EDITING;
        }

        /// <summary>
        /// Wraps EditorStateReal; each set to RUNNING clears HasShownFrameRateWarning so the
        /// warning can be shown again on that run, while a set to any other state leaves the flag
        /// as it is.
        /// </summary>
        public EditorStateType EditorState
        {
            get
            {
                return EditorStateReal;
            }
            set
            {
                EditorStateReal = value;
                if (EditorStateReal == EditorStateType.RUNNING) HasShownFrameRateWarning = false;
            }
        }

        public bool m_AgeLockout;

        public bool m_GameHasStarted;

        public bool m_GameOver;

        /// <summary>
        /// Code in the same assembly can write this field directly, which skips the flag reset done
        /// by the EditorState setter.
        /// </summary>
        internal EditorStateType EditorStateReal = EditorStateType.EDITING;
        public WorldTypes WorldType = WorldTypes.GrassyPlains;

        /// <summary>
        /// Starts true and is not linked to Guide.IsTrialMode here; MaxObjectsPro does not read it.
        /// </summary>
        public bool IsNotTrialMode = true;

        public bool HasShownFrameRateWarning = false;

        // Gravity
        public Vector2 GravityVoid = new Vector2(0.0f, 102.04082f);
        /// <summary>
        /// Both vectors point along positive Y, and the plains value is about 2.45 times the void
        /// value (250 / 102.04082).
        /// </summary>
        public Vector2 GravityPlains = new Vector2(0.0f, 250.0f);

        // Preview Screen
        public Vector2 WindowPreviewObjectPosition = new Vector2(1075.0f,370.0f);
        public Vector2 WindowPreviewEmmitterPosition = new Vector2(1075.0f, 150.0f);
        public Vector2 WindowPreviewEmmitterBulletPosition = new Vector2(1075.0f, 500.0f);

        public float SlowMotion = 1.0f;
    }
}
