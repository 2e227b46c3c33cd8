/*
 * Keeps one shared list of text messages that age each frame and fade out while drifting down the
 * screen. Update ages them and drops expired ones, and Render draws them through the camera. The
 * list must exist, through StartUp or a first TextorMessage, before Update or Render runs.
 */
namespace Project_Universe_XNA.Source.Textors
{
    using CastleCrushers.Cameras;

    using global::Project_Universe_XNA.Source.Textors;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    using System.Collections.Generic;

    public class Textor
    {
        public List<TextorMessage> Messages;

        public Texture2D BackPlate;

        private static readonly Source.Textors.Textor Instance = new Source.Textors.Textor();
        public static Source.Textors.Textor GET
        {
            get { return Instance; }
        }

        /// <summary>
        /// Replaces the list, so any messages queued before this call are dropped.
        /// </summary>
        public void StartUp()
        {
            Messages = new List<TextorMessage>();
        }

        public void Update(GameTime in_GameTime)
        {
            for (int i = 0; i < Messages.Count; i++)
            {
                // Milliseconds is the whole-millisecond part of the frame time, so a 16 ms frame
                // removes 0.016 seconds.
                Messages[i].TimeLeftToLive -= (in_GameTime.ElapsedGameTime.Milliseconds / 1000f);

                // Fraction of life remaining: 2.5 seconds left of 5 gives 0.5.
                Messages[i].AlphaAmount = Messages[i].TimeLeftToLive / Messages[i].TimeToLive;
                // One minus the alpha, so the same message is at 0.5 of its life.
                Messages[i].LifeTimePercent = (Messages[i].AlphaAmount * -1f) + 1f;

                // Removing shifts the next message into index i, so stepping back keeps it from
                // being skipped.
                if (Messages[i].TimeLeftToLive <= 0f) { Messages.Remove(Messages[i]); i--; }
            }
        }

        public void Render()
        {
            Vector2 v = new Vector2(100, 400);

            for (int i = 0; i < Messages.Count; i++)
            {
                g_Camera.GET.RenderText(
                    Messages[i].Text,
                    v + new Vector2(0, Messages[i].LifeTimePercent * 400),
                    1,
                    0,
                    new Color((byte)255, (byte)255, (byte)255, (byte)(255 * Messages[i].AlphaAmount)));

                if (!string.IsNullOrEmpty(Messages[i].TextLineTwo))
                {
                    g_Camera.GET.RenderText(
                        Messages[i].TextLineTwo,
                        v + new Vector2(0, (Messages[i].LifeTimePercent * 400) + 45),
                        1,
                        0,
                        new Color((byte)255, (byte)255, (byte)255, (byte)(255 * Messages[i].AlphaAmount)));
                }
            }
        }
    }
}
