/*
 * Records an UndoAction together with a list position and a repeat count. The count defaults to 1
 * when it is not given.
 */
using Microsoft.Xna.Framework;


namespace GameStateManagement
{
    public class UndoActionPlacement
    {
        /// <summary>
        /// Stays 0 when the one-argument constructor is used.
        /// </summary>
        public int ListPlace;
        public UndoAction UndoAction;
        public int UndoQuantity;

        public UndoActionPlacement(UndoAction in_UndoAction)
        {
            UndoAction = in_UndoAction;
            UndoQuantity = 1;
        }

        public UndoActionPlacement(UndoAction in_UndoAction, int in_ListLocation)
        {
            UndoAction = in_UndoAction;
            ListPlace = in_ListLocation;
            UndoQuantity = 1;
        }
        public UndoActionPlacement(UndoAction in_UndoAction, int in_ListLocation, int in_UndoQuantity)
        {
            UndoAction = in_UndoAction;
            ListPlace = in_ListLocation;
            UndoQuantity = in_UndoQuantity;
        }
    }
}
