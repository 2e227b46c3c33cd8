/*
 * Holds an empty per-frame update and render pair, and neither method reads its input or changes
 * any state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace PhysicsObjects.Routines
{
    public class Routine
    {
        public void Update(GameTime in_GameTime)
        {

        }

        public void Render()
        {
            
        }
    }
}
