#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace GameStateManagement
{
    /// <summary>
    /// Helper class represents a single entry in a MenuScreen. By default this
    /// just draws the entry text string, but it can be customized to display menu
    /// entries in different ways. This also provides an event that will be raised
    /// when the menu entry is selected.
    /// </summary>
    class MenuEntry
    {
        #region Fields

        /// <summary>
        /// The text rendered for this entry.
        /// </summary>
        string text;

        /// <summary>
        /// Fades between a glowing and a normal representation as
        /// the highighted menu entry changes.
        /// </summary>
        float selectionFade;


        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the text of this menu entry.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Mirrors the isSelected flag passed to the most recent Update call.
        /// </summary>
        public bool ISSELECTED;



        #endregion


        #region Events


        /// <summary>
        /// Event raised when the menu entry is selected.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Selected;

        /// <summary>
        /// Method for raising the Selected event.
        /// </summary>
        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            // With no subscribers, selecting the entry has no effect.
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }


        #endregion


        #region Initialization


        /// <summary>
        /// Constructs a new menu entry with the specified text.
        /// </summary>
        public MenuEntry(string text)
        {
            this.text = text;
        }


        #endregion


        #region Update and Draw


        /// <summary>
        /// Updates the menu entry.
        /// </summary>
        public virtual void Update(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            // Four units per second, so a full fade takes a quarter second. At 60 frames per
            // second, each frame moves about 0.067, reaching 1 in about 15 frames.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;
            ISSELECTED = isSelected;
            // selectionFade stays clamped to the range 0 to 1 in both directions.
            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }

        /// <summary>
        /// Draws the menu entry. This can be overridden to customize the appearance.
        /// </summary>
        public virtual void Draw(MenuScreen screen, Vector2 position,
                                 bool isSelected, GameTime gameTime)
        {
            Color color = isSelected ? Color.Yellow : Color.White;

            double time = gameTime.TotalGameTime.TotalSeconds;

            // Shifted by 1 so pulsate runs from 0 to 2 and never shrinks the text. The period is
            // 2π/6, about 1.05 seconds.
            float pulsate = (float)Math.Sin(time * 6) + 1;

            // A fully selected entry scales between 1.0 and 1.1. An unselected entry (fade 0)
            // stays at exactly 1.
            float scale = 1 + pulsate * 0.05f * selectionFade;

            // Alpha follows the screen's transition, so entries fade in and out with their screen.
            color = new Color(color.R, color.G, color.B, screen.TransitionAlpha);

            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.Font;

            // Half the line spacing vertically, so position marks the left edge at mid-height and
            // scaling grows from that point.
            Vector2 origin = new Vector2(0, font.LineSpacing / 2);


            spriteBatch.DrawString(font, text, position, color, 0,
                                   origin, scale, SpriteEffects.None, 0);
        }


        /// <summary>
        /// Queries how much space this menu entry requires.
        /// </summary>
        public virtual int GetHeight(MenuScreen screen)
        {
            // One line of the font, ignoring the up to 10% pulse growth from Draw.
            return screen.ScreenManager.Font.LineSpacing;
        }


        #endregion
    }
}
