/*
 * Keeps the simulation's controllers in a list that raises Added and Removed callbacks for items
 * that pass through its own Add and Remove. RemoveDisposed purges every controller whose
 * IsDisposed flag is set, in two passes, with a scratch list held between them.
 */
using System.Collections.Generic;

namespace CyviRex.Phys.Controllers
{
    public class ControllerList : List<Controller>
    {


        /// <summary>
        /// Add and Remove hide the List methods with new, so these callbacks fire only when the
        /// call goes through a ControllerList reference, not through a List&lt;Controller&gt;
        /// reference.
        /// </summary>
        public ContentsChangedEventHandler Added;
        public ContentsChangedEventHandler Removed;

        private readonly List<Controller> _markedForRemovalList = new List<Controller>();

        /// <summary>
        /// Adds the specified controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        public new void Add(Controller controller)
        {
            base.Add(controller);

            if (Added != null)
                Added(controller);
        }

        /// <summary>
        /// Removes the specified controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        public new void Remove(Controller controller)
        {
            base.Remove(controller);

            if (Removed != null)
                Removed(controller);
        }

        public void RemoveDisposed()
        {
            // The first pass only marks controllers. Removing inside this loop would shift later
            // items down and skip the one after each removal.
            for (int i = 0; i < this.Count; i++)
            {
                if (IsDisposed(this[i]))
                    _markedForRemovalList.Add(this[i]);
            }

            for (int i = 0; i < _markedForRemovalList.Count; i++)
            {
                // Going through this class's Remove, not base.Remove, fires Removed for each
                // purged controller.
                Remove(_markedForRemovalList[i]);
            }

            // Clearing leaves the scratch list empty so the next call starts fresh.
            _markedForRemovalList.Clear();
        }

        internal static bool IsDisposed(Controller controller)
        {
            return controller.IsDisposed;
        }

        public delegate void ContentsChangedEventHandler(Controller controller);
    }
}
