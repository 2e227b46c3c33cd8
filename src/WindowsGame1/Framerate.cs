using Microsoft.Xna.Framework;

namespace WindowsGame1
{
    /// <summary>Counts the frames drawn each second.</summary>
    public class Framerate : DrawableGameComponent
    {
        int framesThisSecond;
        double secondElapsed;

        public Framerate(Game game) : base(game) { }

        /// <summary>Frames drawn in the last whole second.</summary>
        public int FramesPerSecond { get; private set; }

        public override void Update(GameTime gameTime)
        {
            // Subtracting one second instead of resetting keeps the leftover fraction, so each
            // count covers a full second. FramesPerSecond stays 0 until the first second has
            // passed.
            secondElapsed += gameTime.ElapsedGameTime.TotalSeconds;
            if (secondElapsed >= 1)
            {
                secondElapsed -= 1;
                FramesPerSecond = framesThisSecond;
                framesThisSecond = 0;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Draw calls are counted, not updates.
            framesThisSecond++;
        }
    }
}
