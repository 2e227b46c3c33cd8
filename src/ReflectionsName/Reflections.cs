/*
 * Shows a row of twelve video clips as a sliding carousel with mirrored reflections over a
 * crossfading backdrop, and drives it from gamepad input. Update moves the selection and slides
 * and scales the shared g_ContentLoader.GET.ReflectionSprites toward their targets. It also plays,
 * pauses or rewinds the player under the selection. Draw reads that same sprite and player state
 * to draw backdrops, reflections, front sprites and time labels. When currentSpriteIndex and
 * lastSpriteIndex differ, a slide is in progress and new left or right input is ignored.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Library.Helper;
using NORTALOR;

namespace ReflectionsName
{
    public class Reflections : DrawableGameComponent
    {
        /// <summary>
        /// Backdrop opacities, one per group of clips; Update eases the group holding
        /// currentSpriteIndex toward 1 and the others toward 0, and Draw uses them as alpha.
        /// </summary>
        float AlphaBackgroundEasy = 1.0f;
        float AlphaBackgroundMedium = 0.0f;
        float AlphaBackgroundHard = 0.0f;
        float AlphaBackgroundCar = 0.0f;
        /// <summary>
        /// Added to a sprite's position to place its time label.
        /// </summary>
        readonly Vector2 VideoOffset = new Vector2(400, 80);
        /// <summary>
        /// Index i in these arrays belongs to ReflectionSprites[i] and ReflectionsVideos[i]; the
        /// loops assume exactly twelve entries.
        /// </summary>
        readonly VideoPlayer[] TutorialVideoPlayers = new VideoPlayer[12];
        readonly Texture2D[] VidTextures = new Texture2D[12];
        /// <summary>
        /// Alpha of the dark overlay drawn over each clip: 0 for the selected clip, easing toward 1
        /// for the others.
        /// </summary>
        readonly float[] TutorialVideoShadows = new float[12];
        int currentSpriteIndex = 0;
        Effect effect;
        int lastSpriteIndex = 0;
        /// <summary>
        /// Reassigned from currentSpriteIndex at the start of every Update.
        /// </summary>
        int CurrentVideoPlaying = -1;
        float FadeSpeed = 0.01f;
        SpriteBatch spriteBatch;
        /// <summary>
        /// Negative, so it pulls neighbouring sprites closer together.
        /// </summary>
        int spacing = -128;
        /// <summary>
        /// Seconds since the last Reset; it gates the A button and video capture in Draw.
        /// </summary>
        public float TimeSinceCreation = 0;
        public float ZoomToGame = 0;
        public Reflections(Game game)
            : base(game)
        {
        }
        /// <summary>
        /// Only the index and CurrentVideoPlaying are set here; lastSpriteIndex, sprite positions
        /// and targets keep their values.
        /// </summary>
        public void ResetSelection()
        {
            currentSpriteIndex = 0;
            // Update overwrites this with currentSpriteIndex on its next run.
            CurrentVideoPlaying = 11;
        }
        public override void Initialize()
        {
            // The players are created here rather than in the field initializer, so Initialize
            // must run before any other method touches them.
            for (int i = 0; i < 12; ++i)
            {
                TutorialVideoPlayers[i] = new VideoPlayer();
                TutorialVideoPlayers[i].Volume = 1.0f;
            }
            base.Initialize();
        }
        /// <summary>
        /// Public wrapper so outside code can rerun the protected LoadContent, which resets sprite
        /// layout and overlays.
        /// </summary>
        public void LoadContentReal()
        {
            LoadContent();
        }
        /// <summary>
        /// Players are unusable afterwards, and Update and Draw index every one of them, so this
        /// belongs after the component stops updating and drawing.
        /// </summary>
        public void DisposeOfVideos(bool disposing)
        {
            // All twelve players are stopped and disposed here.
            for (int i = 0; i < 12; ++i)
            {
                TutorialVideoPlayers[i].Stop();
                TutorialVideoPlayers[i].Dispose();
            }
            Dispose(disposing);
        }
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(CastleCrushers.Cameras.g_Camera.GET.Graphics.GraphicsDevice);
            effect = g_ContentLoader.MainMenuContent.Load<Effect>("Ad Things/LinearFade");
            effect.Parameters["Visibility"].SetValue(0.75f);
            for (int i = 0; i < 12; i++)
                TutorialVideoShadows[i] = 1.0f;
            // Sprite 0 starts selected, so it alone starts with no overlay.
            TutorialVideoShadows[0] = 0;
            g_ContentLoader.GET.ReflectionSprites[0].Move(spacing);
            g_ContentLoader.GET.ReflectionSprites[0].Scale = 1;
            for (int i = 1; i < g_ContentLoader.GET.ReflectionSprites.Length; ++i)
            {
                // Each sprite's X is chained from the one before it. With 512-wide textures:
                // sprite 0 gets -128; sprite 1 gets -128 + 512*1 + 2.7*(-128) = 38.4; sprite 2
                // gets 38.4 + 512*0.875 - 345.6 = 140.8.
                g_ContentLoader.GET.ReflectionSprites[i].Move(g_ContentLoader.GET.ReflectionSprites[i - 1].Position.X + g_ContentLoader.GET.ReflectionSprites[i].Texture.Width * g_ContentLoader.GET.ReflectionSprites[i - 1].Scale + 2.7f * spacing);
                // Scale falls by 0.125 per slot: 1, 0.875, 0.75 and so on. It reaches 0 at index
                // 8, and the clamp keeps later sprites at 0.
                g_ContentLoader.GET.ReflectionSprites[i].Scale = 1 - i * 0.125f;
                if (g_ContentLoader.GET.ReflectionSprites[i].Scale < 0)
                {
                    g_ContentLoader.GET.ReflectionSprites[i].Scale = 0;
                }

            }
            base.LoadContent();
        }
        public void Reset()
        {
            TimeSinceCreation = 0;
            ZoomToGame = 0;
        }
        public override void Update(GameTime gameTime)
        {
            CurrentVideoPlaying = currentSpriteIndex;
            // Adds this frame's real elapsed milliseconds as seconds.
            TimeSinceCreation += gameTime.ElapsedRealTime.Milliseconds/1000.0f;

            // Indices 0–2, 3–6, 7–10 and 11 each select one backdrop; any other value leaves all
            // four alphas unchanged.
            switch (currentSpriteIndex)
            {
                case 0:
                case 1:
                case 2:
                    PeldezaMath.GET.TweenTowards(ref AlphaBackgroundEasy, 1.0f, FadeSpeed);
                    PeldezaMath.GET.TweenTowards(ref AlphaBackgroundMedium, 0.0f, FadeSpeed);
                    PeldezaMath.GET.TweenTowards(ref AlphaBackgroundHard, 0.0f, FadeSpeed);
                    PeldezaMath.GET.TweenTowards(ref AlphaBackgroundCar, 0.0f, FadeSpeed);
                    break;
                case 3:
                case 4:
                case 5:
                case 6:
                    PeldezaMath.GET.TweenTowards(ref AlphaBackgroundEasy, 0.0f, FadeSpeed);
                    PeldezaMath.GET.TweenTowards(ref AlphaBackgroundMedium, 1.0f, FadeSpeed);
                    PeldezaMath.GET.TweenTowards(ref AlphaBackgroundHard, 0.0f, FadeSpeed);
                    PeldezaMath.GET.TweenTowards(ref AlphaBackgroundCar, 0.0f, FadeSpeed);
                    break;
                case 7:
                case 8:
                case 9:
                case 10:
                    PeldezaMath.GET.TweenTowards(ref AlphaBackgroundEasy, 0.0f, FadeSpeed);
                    PeldezaMath.GET.TweenTowards(ref AlphaBackgroundMedium, 0.0f, FadeSpeed);
                    PeldezaMath.GET.TweenTowards(ref AlphaBackgroundHard, 1.0f, FadeSpeed);
                    PeldezaMath.GET.TweenTowards(ref AlphaBackgroundCar, 0.0f, FadeSpeed);
                    break;
                case 11:
                    PeldezaMath.GET.TweenTowards(ref AlphaBackgroundEasy, 0.0f, FadeSpeed);
                    PeldezaMath.GET.TweenTowards(ref AlphaBackgroundMedium, 0.0f, FadeSpeed);
                    PeldezaMath.GET.TweenTowards(ref AlphaBackgroundHard, 0.0f, FadeSpeed);
                    PeldezaMath.GET.TweenTowards(ref AlphaBackgroundCar, 1.0f, FadeSpeed);
                    break;
            }

            // This loop runs over ReflectionsVideos.Length but indexes the twelve-slot player
            // array, so that length must not exceed 12.
            for (int i = 0; i < g_ContentLoader.GET.ReflectionsVideos.Length; ++i)
            {
                // A finished clip is stopped, started and paused at once. It is left paused at the
                // start, so the next A press resumes from the beginning.
                if (TutorialVideoPlayers[i].PlayPosition >= g_ContentLoader.GET.ReflectionsVideos[i].Duration)
                {
                    TutorialVideoPlayers[i].Stop();
                    TutorialVideoPlayers[i].Play(g_ContentLoader.GET.ReflectionsVideos[i]);
                    TutorialVideoPlayers[i].Pause();
                }
            }

            // The 0.8 s gate keeps the A press that opened the screen from also toggling a clip.
            // IsButtonDown is true only on the frame A goes down, so holding A toggles once.
            if ((StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.A)) && (TimeSinceCreation>0.8f) && (CurrentVideoPlaying == currentSpriteIndex))
            {
                // An A press cycles the selected clip: Playing becomes Paused with the "Delete"
                // sound, Paused resumes and Stopped starts playing, both with "WindowOpen".
                if (TutorialVideoPlayers[currentSpriteIndex].State == MediaState.Playing)
                {
                    TutorialVideoPlayers[currentSpriteIndex].Pause();
                    AudioManager.GET.PlaySound("Delete");
                }
                else if (TutorialVideoPlayers[currentSpriteIndex].State == MediaState.Paused)
                {
                    TutorialVideoPlayers[currentSpriteIndex].Resume();
                    AudioManager.GET.PlaySound("WindowOpen");
                }
                else if (TutorialVideoPlayers[currentSpriteIndex].State == MediaState.Stopped)
                {
                    TutorialVideoPlayers[currentSpriteIndex].Play(g_ContentLoader.GET.ReflectionsVideos[currentSpriteIndex]);
                    AudioManager.GET.PlaySound("WindowOpen");
                }
            }

            // Only the selected clip keeps playing with sound. Any other clip found playing is
            // muted and paused, and its overlay fades back in.
            for (int i = 0; i < 12; ++i)
            {
                if (i != CurrentVideoPlaying)
                {
                    if (TutorialVideoPlayers[i].State == MediaState.Playing)
                    {
                        TutorialVideoPlayers[i].IsMuted = true;
                        TutorialVideoPlayers[i].Pause();
                        // Looping is always off; the end-of-clip check above handles restarting
                        // instead.
                        TutorialVideoPlayers[i].IsLooped = false;
                    }

                    PeldezaMath.GET.TweenTowards(ref TutorialVideoShadows[i], 1.0f, 0.1f);
                }
                else
                {
                    TutorialVideoPlayers[i].IsMuted = false;
                    TutorialVideoPlayers[i].IsLooped = false;
                    PeldezaMath.GET.TweenTowards(ref TutorialVideoShadows[i], 0f, 0.1f);
                }
            }

            // New navigation is accepted only once the last slide has settled (see the else
            // branch).
            if (currentSpriteIndex == lastSpriteIndex)
            {
                if (currentSpriteIndex < g_ContentLoader.GET.ReflectionSprites.Length-1 && (StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.LTRIGHT) || StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.RTRIGHT) || StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.DRIGHT)))
                {
                    // Moving right: the selected sprite is sent off the left edge and enlarged.
                    // With 12 sprites newScale is 1 + 1/12 ≈ 1.083, so a 512-wide texture targets
                    // X ≈ -554.7.
                    float newScale = 1 + 1.0f/g_ContentLoader.GET.ReflectionSprites.Length;
                    g_ContentLoader.GET.ReflectionSprites[currentSpriteIndex].TargetPosition = g_ContentLoader.GET.ReflectionSprites[currentSpriteIndex].Texture.Width*-newScale;
                    g_ContentLoader.GET.ReflectionSprites[currentSpriteIndex].TargetScale = newScale;
                    currentSpriteIndex++;
                    // Each later sprite targets the current position and scale of the one before
                    // it, so the whole row shifts one slot left.
                    for (int i = currentSpriteIndex; i < g_ContentLoader.GET.ReflectionSprites.Length; ++i)
                    {
                        g_ContentLoader.GET.ReflectionSprites[i].TargetPosition = g_ContentLoader.GET.ReflectionSprites[i - 1].Position.X;
                        g_ContentLoader.GET.ReflectionSprites[i].TargetScale = g_ContentLoader.GET.ReflectionSprites[i - 1].Scale;
                    }
                }
                else if (currentSpriteIndex > 0 && (StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.LTLEFT) || StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.RTLEFT) || StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.DLEFT)))
                {
                    // Moving left: the last sprite's target moves right by its scaled width plus
                    // spacing, and its scale target shrinks by 1/Length. Each sprite from the new
                    // selection up to the second-to-last then takes the position and scale of the
                    // sprite after it.
                    g_ContentLoader.GET.ReflectionSprites[g_ContentLoader.GET.ReflectionSprites.Length-1].TargetPosition += g_ContentLoader.GET.ReflectionSprites[g_ContentLoader.GET.ReflectionSprites.Length - 1].Texture.Width *  g_ContentLoader.GET.ReflectionSprites[g_ContentLoader.GET.ReflectionSprites.Length - 1].Scale + spacing;
                    g_ContentLoader.GET.ReflectionSprites[g_ContentLoader.GET.ReflectionSprites.Length - 1].TargetScale -= 1.0f / g_ContentLoader.GET.ReflectionSprites.Length;
                    currentSpriteIndex--;
                    for (int i = currentSpriteIndex; i < g_ContentLoader.GET.ReflectionSprites.Length-1; ++i)
                    {
                        g_ContentLoader.GET.ReflectionSprites[i].TargetPosition = g_ContentLoader.GET.ReflectionSprites[i + 1].Position.X;
                        g_ContentLoader.GET.ReflectionSprites[i].TargetScale = g_ContentLoader.GET.ReflectionSprites[i + 1].Scale;
                    }
                }
            }
            else
            {
                // After a right move the sprite just left behind, at currentSpriteIndex - 1, is
                // still animating off screen, so the loop starts there.
                int i = (currentSpriteIndex > lastSpriteIndex) ? currentSpriteIndex - 1 : currentSpriteIndex;//we want to make sure the correct sprites are swapping
                for (int j = i; j < g_ContentLoader.GET.ReflectionSprites.Length; ++j)
                {
                    //sets sprite position
                    g_ContentLoader.GET.ReflectionSprites[j].Set(MathHelper.Lerp(g_ContentLoader.GET.ReflectionSprites[j].Position.X, g_ContentLoader.GET.ReflectionSprites[j].TargetPosition, 0.2f));
                    // Each frame closes 20% of the remaining gap. A 100-pixel gap becomes 80, then
                    // 64, then 51.2, and so on.
                    g_ContentLoader.GET.ReflectionSprites[j].Scale = MathHelper.Lerp(g_ContentLoader.GET.ReflectionSprites[j].Scale, g_ContentLoader.GET.ReflectionSprites[j].TargetScale, 0.2f);
                    // The lerp never lands exactly, so values snap to target within 0.1 pixel or
                    // 0.005 scale. The exact-equality check below depends on this.
                    if (MathHelper.Distance(g_ContentLoader.GET.ReflectionSprites[j].Position.X, g_ContentLoader.GET.ReflectionSprites[j].TargetPosition) < 0.1f)
                    {
                        g_ContentLoader.GET.ReflectionSprites[j].Set(g_ContentLoader.GET.ReflectionSprites[j].TargetPosition);
                    }
                    if (MathHelper.Distance(g_ContentLoader.GET.ReflectionSprites[j].Scale, g_ContentLoader.GET.ReflectionSprites[j].TargetScale) < 0.005f)
                    {
                        g_ContentLoader.GET.ReflectionSprites[j].Scale = g_ContentLoader.GET.ReflectionSprites[j].TargetScale;
                    }
                }
                // All sprites, not only those animated above, must sit exactly on target before
                // input unlocks.
                if (g_ContentLoader.GET.ReflectionSprites.Where(sprite => sprite.Position.X != sprite.TargetPosition || sprite.Scale != sprite.TargetScale).Count() == 0)
                {
                    lastSpriteIndex = currentSpriteIndex;
                }
            }
            base.Update(gameTime);
        }
        public void StopAllVids()
        {
            for (int i = 0; i < 12; ++i)
            {
                TutorialVideoPlayers[i].Stop();
            }
        }
        private bool PlayVidHAck = false;
        public override void Draw(GameTime gameTime)
        {
            // Textures or the effect can be disposed while this component lives, so they are
            // reloaded on demand before drawing.
            if (g_ContentLoader.GET.ReflectionsBackplateShadow == null || g_ContentLoader.GET.ReflectionsBackplateShadow.IsDisposed)
                g_ContentLoader.GET.LoadGeneralSprites();
            if (effect.IsDisposed)
            {
                effect = g_ContentLoader.MainMenuContent.Load<Effect>("Ad Things/LinearFade");
                g_ContentLoader.GET.LoadMainMenuSprites();
            }
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            // Non-premultiplied blending lets these alpha values crossfade the four full-screen
            // backdrops.
            spriteBatch.Draw(g_ContentLoader.GET.BackdropEasy, Vector2.Zero, new Color(255, 255, 255, AlphaBackgroundEasy));
            spriteBatch.Draw(g_ContentLoader.GET.BackdropMedium, Vector2.Zero, new Color(255, 255, 255, AlphaBackgroundMedium));
            spriteBatch.Draw(g_ContentLoader.GET.BackdropHard, Vector2.Zero, new Color(255, 255, 255, AlphaBackgroundHard));
            spriteBatch.Draw(g_ContentLoader.GET.BackdropCar, Vector2.Zero, new Color(255, 255, 255, AlphaBackgroundCar));
            spriteBatch.End();

            // Immediate sorting keeps the LinearFade pass active while each reflection is drawn.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
            effect.Begin();
            effect.CurrentTechnique.Passes[0].Begin();
            // On the first Draw, every player is paused once and frames are captured whatever the
            // time. After that PlayVidHAck is true, so capture waits until TimeSinceCreation
            // passes 0.4 seconds.
            if (!PlayVidHAck || TimeSinceCreation > 0.4f)
            {
                if (!PlayVidHAck)
                {
                    for (int i = 0; i < 12; ++i)
                    {
                        TutorialVideoPlayers[i].Pause();
                    }
                }
                PlayVidHAck = true;
                for (int i = 11; i >= 0; --i)
                {
                    // Sprites below currentSpriteIndex have slid off to the left, so they are
                    // skipped.
                    if (i >= currentSpriteIndex)
                    {
                        // A player that has started or is paused supplies its current frame;
                        // otherwise the preloaded still in ReflectionsVideosTexture2D is used.
                        if ((TutorialVideoPlayers[i].PlayPosition.Milliseconds > 0 || TutorialVideoPlayers[i].State == MediaState.Paused))
                            VidTextures[i] = TutorialVideoPlayers[i].GetTexture();
                        else
                            VidTextures[i] = g_ContentLoader.GET.ReflectionsVideosTexture2D[i];
                    }
                }
            }
            // PlayVidHAck is already true here. This block therefore draws reflections only once
            // TimeSinceCreation exceeds 0.4, and on an early first frame it draws none.
            if (!PlayVidHAck || TimeSinceCreation > 0.4f)
            {
                if (!PlayVidHAck)
                {
                    for (int i = 0; i < 12; ++i)
                    {
                        TutorialVideoPlayers[i].Pause();
                    }
                }
                PlayVidHAck = true;
                // Drawing runs from index 11 down, so the selected, largest sprite is drawn last
                // and ends up on top.
                for (int i = 11; i >= 0; --i)
                {
                    if (i >= currentSpriteIndex)
                    {
                        // Insets the video inside its backplate in proportion to scale: at scale
                        // 0.5 the inset is (20, 11.25).
                        Vector2 second = new Vector2(40, 22.5f) *g_ContentLoader.GET.ReflectionSprites[i].Scale;
                        if (VidTextures[i] != null)
                            spriteBatch.Draw(VidTextures[i], g_ContentLoader.GET.ReflectionSprites[i].Reflection + new Vector2(360, 50) + second, null, Color.White, 0, g_ContentLoader.GET.ReflectionSprites[i].Origin, g_ContentLoader.GET.ReflectionSprites[i].Scale, SpriteEffects.FlipVertically, 0);
                        spriteBatch.Draw(g_ContentLoader.GET.ReflectionsBackplate, g_ContentLoader.GET.ReflectionSprites[i].Reflection + new Vector2(360, 50), null, Color.White, 0, g_ContentLoader.GET.ReflectionSprites[i].Origin, g_ContentLoader.GET.ReflectionSprites[i].Scale, SpriteEffects.FlipVertically, 0);
                        spriteBatch.Draw(g_ContentLoader.GET.ReflectionsBackplateShadow, g_ContentLoader.GET.ReflectionSprites[i].Reflection + new Vector2(360, 50) + second, null, new Color(Color.White, TutorialVideoShadows[i]), 0, g_ContentLoader.GET.ReflectionSprites[i].Origin, g_ContentLoader.GET.ReflectionSprites[i].Scale, SpriteEffects.FlipVertically, 0);
                    }
                }
            }
            effect.CurrentTechnique.Passes[0].End();
            effect.End();
            spriteBatch.End();

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);//all the actual sprites
            // The same three layers as the reflections, drawn upright at Position with no fade
            // effect.
            for (int i = 11; i >= 0; --i)
            {
                if (i >= currentSpriteIndex)
                {
                    Vector2 second = new Vector2(40, 22.5f) * g_ContentLoader.GET.ReflectionSprites[i].Scale;
                    if (VidTextures[i] != null)
                        spriteBatch.Draw(VidTextures[i], g_ContentLoader.GET.ReflectionSprites[i].Position + new Vector2(360, 50) + second, null, Color.White, 0, g_ContentLoader.GET.ReflectionSprites[i].Origin, g_ContentLoader.GET.ReflectionSprites[i].Scale, SpriteEffects.None, 0);
                    spriteBatch.Draw(g_ContentLoader.GET.ReflectionsBackplate, g_ContentLoader.GET.ReflectionSprites[i].Position + new Vector2(360, 50), null, Color.White, 0, g_ContentLoader.GET.ReflectionSprites[i].Origin, g_ContentLoader.GET.ReflectionSprites[i].Scale, SpriteEffects.None, 0);
                    spriteBatch.Draw(g_ContentLoader.GET.ReflectionsBackplateShadow, g_ContentLoader.GET.ReflectionSprites[i].Position + new Vector2(360, 50)  + second, null, new Color(Color.White, TutorialVideoShadows[i]), 0, g_ContentLoader.GET.ReflectionSprites[i].Origin, g_ContentLoader.GET.ReflectionSprites[i].Scale, SpriteEffects.None, 0);
                }
            }
            spriteBatch.End();

            //new batch for text so it doesn't fade
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            // Labels are drawn for all twelve sprites, including those that have slid off to the
            // left.
            for (int i = 11; i >= 0; --i)
            {
                Vector2 offset = new Vector2(g_ContentLoader.GET.ReflectionSprites[i].Position.X + VideoOffset.X, g_ContentLoader.GET.ReflectionSprites[i].Position.Y + VideoOffset.Y);
                // Builds "m : ss  /  m : ss" from the player's position and the clip's duration;
                // only seconds are zero-padded.
                string seconds = String.Format("{0:00}", TutorialVideoPlayers[i].PlayPosition.Seconds);
                string totalSeconds = String.Format("{0:00}", g_ContentLoader.GET.ReflectionsVideos[i].Duration.Seconds);
                string video = (TutorialVideoPlayers[i].PlayPosition.Minutes) + " : " + seconds + "  /  " + g_ContentLoader.GET.ReflectionsVideos[i].Duration.Minutes + " : " + totalSeconds;

                // offset is added on top of its own X, so the label's X is 2*offset.X + 22. For
                // Position (100, 400), offset is (500, 480), the black copy lands at (1022, 192)
                // and the white one at (1020, 190), giving a 2-pixel drop shadow.
                spriteBatch.DrawString(g_ContentLoader.GET.GameFont, video, new Vector2(22 + offset.X, -288) + offset, Color.Black, 0, Vector2.Zero, new Vector2(g_ContentLoader.GET.ReflectionSprites[i].Scale), SpriteEffects.None, 1);
                spriteBatch.DrawString(g_ContentLoader.GET.GameFont, video, new Vector2(20 + offset.X, -290) + offset, Color.White, 0, Vector2.Zero, new Vector2(g_ContentLoader.GET.ReflectionSprites[i].Scale), SpriteEffects.None, 1);
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }

    }
}
