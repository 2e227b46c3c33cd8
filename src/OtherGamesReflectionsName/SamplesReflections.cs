/*
 * Shows the sample sprites from g_ContentLoader.GET.SampleSprites as a sliding row that can be
 * stepped left and right, drawn with vertically flipped reflections through a shader effect.
 * Update accepts input only while the row is at rest, which is when currentSpriteIndex equals
 * lastSpriteIndex. A press sets target positions and scales and changes currentSpriteIndex. Later
 * frames ease the sprites toward those targets until every sprite matches, and then
 * lastSpriteIndex catches up. Draw depends on LoadContent, also reachable through LoadContentReal,
 * having created spriteBatch and effect.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using CastleCrushers.Cameras;

namespace OtherGamesReflectionsName
{
    public class SamplesReflections : DrawableGameComponent
    {
#region Vars
        SpriteBatch spriteBatch;
        Effect effect;
        /// <summary>
        /// Index of the front sprite. It differs from lastSpriteIndex only while a slide is
        /// animating, and the sign of the difference tells Update which way the row moved.
        /// </summary>
        public int currentSpriteIndex = 0;
        int lastSpriteIndex = 0;
        float backgroundAlpha = 1f;
        float FadeSpeed = 0.01f;
        /// <summary>
        /// Pixel gap used in layout: the first sprite's starting X, 3.1 times it subtracted per
        /// step at load, and added when the last sprite is pushed right.
        /// </summary>
        int spacing = 150;
#endregion
        public SamplesReflections(Game game)
            : base(game)
        {
            
        }

        public override void Initialize()
        {
            base.Initialize(); 
        }

        public void LoadContentReal()
        {
            this.LoadContent();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(g_Camera.GET.Graphics.GraphicsDevice);

            effect = g_ContentLoader.GeneralContent.Load<Effect>("Ad Things/LinearFade");
            // Visibility is set once here and is never changed per frame.
            effect.Parameters["Visibility"].SetValue(0.85f);

            // Sprite 0 starts at X 150 with scale 1. With five sprites, scales run 1, 0.8, 0.6,
            // 0.4, 0.2. Each X is the previous X plus this sprite's width times the previous
            // scale, minus 465. For a 600 pixel width, sprite 1 lands at 150 + 600 - 465 = 285.
            g_ContentLoader.GET.SampleSprites[0].Move(spacing);
            g_ContentLoader.GET.SampleSprites[0].Scale = 1f;
            for (int i = 1; i < g_ContentLoader.GET.SampleSprites.Length; i++)
            {
                g_ContentLoader.GET.SampleSprites[i].Move(g_ContentLoader.GET.SampleSprites[i - 1].Position.X + g_ContentLoader.GET.SampleSprites[i].Texture.Width * g_ContentLoader.GET.SampleSprites[i - 1].Scale - 3.1f * spacing);
                g_ContentLoader.GET.SampleSprites[i].Scale = 1f - (float)i / (float)g_ContentLoader.GET.SampleSprites.Length;
            }

            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            if (currentSpriteIndex == lastSpriteIndex)
            {
                if (currentSpriteIndex < g_ContentLoader.GET.SampleSprites.Length - 1 &&
                    (StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.LTRIGHT) ||
                    StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.RTRIGHT) ||
                    StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.DRIGHT)))
                {
                    // With five sprites this is 1.2, so the departing sprite grows by one scale
                    // step while moving to minus its width times 1.2.
                    float CurrentSize = 1f + 1f / ((float)g_ContentLoader.GET.SampleSprites.Length);

                    g_ContentLoader.GET.SampleSprites[currentSpriteIndex].TargetPosition = g_ContentLoader.GET.SampleSprites[currentSpriteIndex].Texture.Width * -CurrentSize;
                    g_ContentLoader.GET.SampleSprites[currentSpriteIndex].TargetScale = CurrentSize;

                    currentSpriteIndex++;
                    // Each later sprite takes its left neighbour's current position and scale,
                    // shifting the row one slot. Reading Position rather than TargetPosition works
                    // because the row is at rest here, so the two already match.
                    for (int i = currentSpriteIndex; i < g_ContentLoader.GET.SampleSprites.Length; i++)
                    {
                        g_ContentLoader.GET.SampleSprites[i].TargetPosition = g_ContentLoader.GET.SampleSprites[i - 1].Position.X;
                        g_ContentLoader.GET.SampleSprites[i].TargetScale = g_ContentLoader.GET.SampleSprites[i - 1].Scale;
                    }
                }
                else if (currentSpriteIndex > 0 &&
                    (StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.LTLEFT) ||
                    StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.RTLEFT) ||
                    StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.DLEFT)))
                {
                    // Stepping back, only the last sprite gets a fresh slot. Its target moves
                    // right by its scaled width plus spacing, and its scale drops one step of 1/n.
                    // The loop below then moves every sprite from the new index up to the
                    // second-to-last into its right neighbour's slot.
                    g_ContentLoader.GET.SampleSprites[g_ContentLoader.GET.SampleSprites.Length - 1].TargetPosition +=
                        g_ContentLoader.GET.SampleSprites[g_ContentLoader.GET.SampleSprites.Length - 1].Texture.Width *
                        g_ContentLoader.GET.SampleSprites[g_ContentLoader.GET.SampleSprites.Length - 1].Scale +
                        spacing;
                    g_ContentLoader.GET.SampleSprites[g_ContentLoader.GET.SampleSprites.Length - 1].TargetScale -= 1f / (float)g_ContentLoader.GET.SampleSprites.Length;

                    currentSpriteIndex--;
                    for (int i = currentSpriteIndex; i < g_ContentLoader.GET.SampleSprites.Length - 1; i++)
                    {
                        g_ContentLoader.GET.SampleSprites[i].TargetPosition = g_ContentLoader.GET.SampleSprites[i + 1].Position.X;
                        g_ContentLoader.GET.SampleSprites[i].TargetScale = g_ContentLoader.GET.SampleSprites[i + 1].Scale;
                    }
                }
            }
            else
            {
                // Moving forward, the sprite that just left (current - 1) must still animate, so
                // the loop starts one earlier. Moving back, the returning sprite is already at
                // currentSpriteIndex. Sprites before start are not touched.
                int start = currentSpriteIndex > lastSpriteIndex ? (currentSpriteIndex - 1) : currentSpriteIndex;
                for (int i = start; i < g_ContentLoader.GET.SampleSprites.Length; i++)
                {
                    // Each frame closes 20% of the remaining gap, so a 100 pixel gap goes 80, 64,
                    // 51.2 and so on. Because the gap never quite reaches zero, the snaps below
                    // set exact values once it is under 0.1 pixel or 0.005 scale.
                    g_ContentLoader.GET.SampleSprites[i].Set(MathHelper.Lerp(g_ContentLoader.GET.SampleSprites[i].Position.X, g_ContentLoader.GET.SampleSprites[i].TargetPosition, 0.2f));
                    g_ContentLoader.GET.SampleSprites[i].Scale = MathHelper.Lerp(g_ContentLoader.GET.SampleSprites[i].Scale, g_ContentLoader.GET.SampleSprites[i].TargetScale, 0.2f);

                    if (MathHelper.Distance(g_ContentLoader.GET.SampleSprites[i].Position.X, g_ContentLoader.GET.SampleSprites[i].TargetPosition) < 0.1f)
                    {
                        g_ContentLoader.GET.SampleSprites[i].Set(g_ContentLoader.GET.SampleSprites[i].TargetPosition);
                    }
                    if (MathHelper.Distance(g_ContentLoader.GET.SampleSprites[i].Scale, g_ContentLoader.GET.SampleSprites[i].TargetScale) < 0.005f)
                    {
                        g_ContentLoader.GET.SampleSprites[i].Scale = g_ContentLoader.GET.SampleSprites[i].TargetScale;
                    }
                }

                // Exact equality is checked on every sprite. Only when all have snapped does
                // lastSpriteIndex update, and until then presses are ignored.
                if (g_ContentLoader.GET.SampleSprites.Where((sprite) =>
                    sprite.Position.X != sprite.TargetPosition ||
                    sprite.Scale != sprite.TargetScale).Count() == 0)
                {
                    lastSpriteIndex = currentSpriteIndex;
                }
            }



            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {

            // Float Color channels use a 0 to 1 range, so 255f saturates to white and
            // backgroundAlpha alone sets the background's opacity.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            spriteBatch.Draw(g_ContentLoader.GET.AdvertisementBackground, Vector2.Zero, new Color(255f, 255f, 255f, backgroundAlpha));
            spriteBatch.End();

            // Immediate sort mode sends each Draw as it is made, so the effect pass begun below
            // applies to these reflection draws.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
            effect.Begin();

            effect.CurrentTechnique.Passes[0].Begin();
            // Drawn from last to first, so lower indexes, the front and larger sprites, end up on
            // top.
            for (int i = g_ContentLoader.GET.SampleSprites.Length - 1; i >= 0; i--)
            {
                spriteBatch.Draw(g_ContentLoader.GET.SampleSprites[i].Texture,
                g_ContentLoader.GET.SampleSprites[i].Reflection, null, Color.White, 0f,
                g_ContentLoader.GET.SampleSprites[i].Origin, g_ContentLoader.GET.SampleSprites[i].Scale,
                SpriteEffects.FlipVertically, 0f);
            }
            effect.CurrentTechnique.Passes[0].End();
            effect.End();
            spriteBatch.End();

            // The sprites are drawn in the same back-to-front order as their reflections.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            for (int i = g_ContentLoader.GET.SampleSprites.Length - 1; i >= 0; i--)
            {
                // Entries 3 and 4 are always darkened to grey 50, and in trial mode they also get
                // the text below.
                if (i == 3 || i == 4)
                {
                    spriteBatch.Draw(g_ContentLoader.GET.SampleSprites[i].Texture,
                    g_ContentLoader.GET.SampleSprites[i].Position,
                    null,
                    new Color((byte)50, (byte)50, (byte)50, (byte)255), 0f,
                    g_ContentLoader.GET.SampleSprites[i].Origin, g_ContentLoader.GET.SampleSprites[i].Scale,
                    SpriteEffects.None, 0f);
                }
                else
                {
                    spriteBatch.Draw(g_ContentLoader.GET.SampleSprites[i].Texture,
                    g_ContentLoader.GET.SampleSprites[i].Position, null, Color.White, 0f,
                    g_ContentLoader.GET.SampleSprites[i].Origin, g_ContentLoader.GET.SampleSprites[i].Scale,
                    SpriteEffects.None, 0f);
                }
            }

            // The hint is centred horizontally and sits 250 pixels below screen centre. Its half
            // sizes use integer division.
            spriteBatch.Draw(g_ContentLoader.GET.AdvertisementControllerHint, g_Camera.GET.ScreenSizeDiv2 - new Vector2(g_ContentLoader.GET.AdvertisementControllerHint.Width / 2, g_ContentLoader.GET.AdvertisementControllerHint.Height / 2) + new Vector2(0f, 250f), Color.White);
            spriteBatch.End();

            // Indexes 3 and 4 are read directly, so this path needs at least five sample sprites.
            if (Guide.IsTrialMode)
            {
                g_Camera.GET.BeginHudRender();
                // The text sits at the sprite's position plus half its width across and 100 down,
                // both scaled by the sprite. The text scale follows the sprite, so it tracks the
                // sliding row.
                g_Camera.GET.RenderTextCentered("Not Availible in Trial", g_ContentLoader.GET.SampleSprites[3].Position +
                    new Vector2(g_ContentLoader.GET.SampleSprites[3].Texture.Width / 2f, 100f) * g_ContentLoader.GET.SampleSprites[3].Scale,
                    g_ContentLoader.GET.SampleSprites[3].Scale, Color.DarkRed);
                g_Camera.GET.RenderTextCentered("Not Availible in Trial", g_ContentLoader.GET.SampleSprites[4].Position +
                    new Vector2(g_ContentLoader.GET.SampleSprites[4].Texture.Width / 2f, 100f) * g_ContentLoader.GET.SampleSprites[4].Scale,
                    g_ContentLoader.GET.SampleSprites[4].Scale, Color.DarkRed);
                g_Camera.GET.EndRender();
            }

            base.Draw(gameTime);
        }
    }
}
