/*
 * Holds an empty, parameterless class with no members yet.
 */
using StackIt.Code;
 
namespace InputClassModifiables
{
    public class GamePadStateModifiable
    {
        public GamePadStateModifiable()
        {
            
        }
    }
}
