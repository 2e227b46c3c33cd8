/*
 * Keeps the simulation's bodies in a list that raises Added and Removed callbacks for items
 * passing through its own Add and Remove. RemoveDisposed collects the disposed bodies first and
 * then removes them.
 */
using System.Collections.Generic;

namespace CyviRex.Phys.Dynamics
{
    public class BodyList : List<Body>
    {
        /// <summary>
        /// These callbacks are skipped when code reaches the hidden List&lt;Body&gt; methods
        /// through a base-typed reference.
        /// </summary>
        public ContentsChangedEventHandler Added;
        public ContentsChangedEventHandler Removed;

        private readonly List<Body> _markedForRemovalList = new List<Body>();

        /// <summary>
        /// Adds the specified body.
        /// </summary>
        /// <param name="body">The body.</param>
        public new void Add(Body body)
        {
            base.Add(body);

            if (Added != null)
                Added(body);
        }

        /// <summary>
        /// Removes the specified body.
        /// </summary>
        /// <param name="body">The body.</param>
        public new void Remove(Body body)
        {
            base.Remove(body);

            if (Removed != null)
                Removed(body);
        }

        public void RemoveDisposed()
        {
            // Marking before removing keeps indexes stable during the scan. Each later Remove call
            // also fires Removed.
            for (int i = 0; i < this.Count; i++)
            {
                if (IsDisposed(this[i]))
                    _markedForRemovalList.Add(this[i]);
            }

            for (int i = 0; i < _markedForRemovalList.Count; i++)
            {
                Remove(_markedForRemovalList[i]);
            }

            // The scratch list is emptied so bodies are not removed twice on the next call.
            _markedForRemovalList.Clear();
        }

        internal static bool IsDisposed(Body a)
        {
            return a.IsDisposed;
        }

        public delegate void ContentsChangedEventHandler(Body body);
    }
}
