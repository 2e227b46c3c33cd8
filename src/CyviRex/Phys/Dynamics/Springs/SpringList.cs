#region Using Statements

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace CyviRex.Phys.Dynamics.Springs
{
    /// <summary>
    /// A generic list of springs.
    /// </summary>
    public class SpringList : List<Spring>
    {
        /// <summary>
        /// Extended add method, raises the Added event when a spring is added.
        /// </summary>
        /// <param name="spring"></param>
        new public void Add(Spring spring)
        {
            // The spring is stored before Added fires, so a handler already sees it in the list.
            base.Add(spring);
            // A null check guards the call, so with no subscribers adding still works and raises
            // nothing.
            if (Added != null) Added(spring);
        }

        /// <summary>
        /// Extended remove method, raises the Removed event when a spring is removed.
        /// </summary>
        /// <param name="spring"></param>
        new public void Remove(Spring spring)
        {
            // Removed fires even when the spring was not in the list, because the result of
            // base.Remove is ignored.
            base.Remove(spring);
            if (Removed != null) Removed(spring);
        }

        /// <summary>
        /// Delegate for the event handlers for functions that will respond to the contents changed event.
        /// </summary>
        /// <param name="spring"></param>
        public delegate void ContentsChangedEventHandler(Spring spring);

        /// <summary>
        /// Contents changed event.  Raised when a spring is added.
        /// </summary>
        public ContentsChangedEventHandler Added;
        /// <summary>
        /// Contents changed event.  Raised when a spring is removed.
        /// </summary>
        public ContentsChangedEventHandler Removed;

        /// <summary>
        /// List of springs to be removed once this function has finished.
        /// </summary>
        private readonly List<Spring> _markedForRemovalList = new List<Spring>();

        /// <summary>
        /// Remove all springs that have been disposed.
        /// </summary>
        public void RemoveDisposed()
        {
            // Disposed springs are only collected here; removing inside this loop would shift
            // indices and skip the next spring.
            for (int i = 0; i < Count; i++)
            {
                if (IsDisposed(this[i]))
                {
                    _markedForRemovalList.Add(this[i]);
                }
            }

            for (int i = 0; i < _markedForRemovalList.Count; i++)
            {
                // This goes through the new Remove, so the Removed event fires once for each
                // disposed spring.
                Remove(_markedForRemovalList[i]);
            }

            // The buffer is shared across calls and is cleared so the next call starts empty.
            _markedForRemovalList.Clear();
        }

        internal static bool IsDisposed(Spring controller)
        {
            return controller.IsDisposed;
        }
    }
}
