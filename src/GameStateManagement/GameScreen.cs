using System;
using Microsoft.Xna.Framework;

namespace GameStateManagement
{
    /// <summary>
    /// One layer of the screen stack. A screen transitions on when added, off when covered or
    /// exiting, and is removed once it has transitioned off after ExitScreen.
    /// </summary>
    public abstract class GameScreen
    {
        bool otherScreenHasFocus;
        ScreenManager screenManager;

        protected GameScreen()
        {
            TransitionPosition = 1;
            ScreenState = ScreenState.TransitionOn;
        }

        /// <summary>The manager this screen was added to (the only one there is until then).</summary>
        public ScreenManager ScreenManager
        {
            get { return screenManager ?? ScreenManager.GET; }
            internal set { screenManager = value; }
        }

        /// <summary>The player whose pad drives this screen; null accepts any player.</summary>
        public PlayerIndex? ControllingPlayer { get; internal set; }

        public TimeSpan TransitionOnTime { get; protected set; }
        public TimeSpan TransitionOffTime { get; protected set; }

        /// <summary>0 when fully on, 1 when fully off.</summary>
        public float TransitionPosition { get; protected set; }

        /// <summary>The opacity the transition gives, 255 when fully on.</summary>
        public byte TransitionAlpha
        {
            get { return (byte)(255 - TransitionPosition * 255); }
        }

        public ScreenState ScreenState { get; protected set; }
        public bool IsExiting { get; protected internal set; }
        public bool IsPopup { get; protected set; }
        public string ScreenName { get; protected set; }

        /// <summary>Whether this screen is the one that takes input.</summary>
        public bool IsActive
        {
            get { return !otherScreenHasFocus && (ScreenState == ScreenState.TransitionOn || ScreenState == ScreenState.Active); }
        }

        public virtual void LoadContent() { }
        public virtual void UnloadContent() { }

        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            this.otherScreenHasFocus = otherScreenHasFocus;
            if (IsExiting)
            {
                ScreenState = ScreenState.TransitionOff;
                if (!UpdateTransition(gameTime, TransitionOffTime, 1))
                    ScreenManager.RemoveScreen(this);
            }
            else if (coveredByOtherScreen)
                ScreenState = UpdateTransition(gameTime, TransitionOffTime, 1) ? ScreenState.TransitionOff : ScreenState.Hidden;
            else
                ScreenState = UpdateTransition(gameTime, TransitionOnTime, -1) ? ScreenState.TransitionOn : ScreenState.Active;
        }

        // Moves the transition; false once it has reached its end.
        bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            float delta = time == TimeSpan.Zero ? 1 : (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);
            TransitionPosition += delta * direction;
            if ((direction < 0 && TransitionPosition <= 0) || (direction > 0 && TransitionPosition >= 1))
            {
                TransitionPosition = MathHelper.Clamp(TransitionPosition, 0, 1);
                return false;
            }
            return true;
        }

        public virtual void HandleInput(InputState input) { }

        public virtual void Draw(GameTime gameTime) { }

        /// <summary>Transitions the screen off and removes it; at once when it has no off time.</summary>
        public void ExitScreen()
        {
            if (TransitionOffTime == TimeSpan.Zero)
                ScreenManager.RemoveScreen(this);
            else
                IsExiting = true;
        }
    }
}
