using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhysicsObjects;
using Tutorials.Source;
using Microsoft.Xna.Framework.Input;

namespace Library.Editor_Objects
{
    /// <summary>
    /// Stores a named level together with the objects of the game world.
    /// </summary>
    public struct Level
    {
        #region Public Member Data

        /// <summary>
        /// The physics objects of the current game world.
        /// </summary>
        public List<PhysicsObject> WorldObjects
        {
            // Not stored in the struct: every Level value reads and replaces the one list held by
            // g_Game.GET.
            get { return g_Game.GET.WorldObjects; }
            set { g_Game.GET.WorldObjects = value; }
        }

        /// <summary>
        /// The player readable name of the Level.
        /// </summary>
        public string Name;

        /// <summary>
        /// If true, the level is ready to be saved.
        /// </summary>
        public bool ReadyToSave;

        /// <summary>
        /// The time spent on the level, in seconds.
        /// </summary>
        public float SecondsSpent;

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the default values for a new level.
        /// </summary>
        public void SetDefaults()
        {
            // Only Name is reset; ReadyToSave and SecondsSpent keep their current values.
            Name = String.Empty;
        }

        #endregion
    }
}
