/*
 * Singleton camera and 2D drawing helper for an XNA game, reached through GET. Startup stores the
 * graphics manager, creates the one SpriteBatch that every drawing helper uses, and builds the
 * first transform. Each Update averages the tracked objects' positions to centre the view and
 * derives a zoom from how far they spread; CreateTransform turns that position and zoom into the
 * matrix that the camera Begin methods pass to the batch. The Begin methods and EndRender share a
 * flag so only one batch is open at a time. Lines, circles and boxes are built from many
 * single-dot draws, with Bresenham stepping and, in the faded variants, an alpha that changes at
 * each step.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using CastleCrushers.Source;

namespace CastleCrushers.Cameras
{
    public class g_Camera
    {
        /// <summary>
        /// Fixed 1280x720 layout size set in the constructor; the transform itself reads the live
        /// viewport size instead.
        /// </summary>
        public readonly float ScreenHeight;
        private readonly float ScreenHeightDiv2;
        public readonly float ScreenWidth;
        private readonly float ScreenWidthDiv2;
        /// <summary>
        /// Created eagerly when the class is first used; the constructor is private, so GET is the
        /// only way to reach it.
        /// </summary>
        private static readonly g_Camera instance = new g_Camera();
        /// <summary>
        /// Objects whose positions Update averages to place the camera and whose spread sets the
        /// zoom; an empty list leaves position and scale untouched.
        /// </summary>
        public List<PhysicsObjects.CameraTrackObjects.CameraTrackObject> CameraObjects;
        public GraphicsDeviceManager Graphics;
        public float MovementSpeed;
        /// <summary>
        /// Holds the negated centroid of the tracked objects, not the centroid itself, so that
        /// adding it in CreateTransform shifts the centroid to the viewport centre.
        /// </summary>
        public Vector2 RealPosition;
        /// <summary>
        /// Cube root of the applied zoom: CreateTransform scales by scale cubed, so scale 0.6 gives
        /// about 0.216 and scale 1.08 gives about 1.26.
        /// </summary>
        public float scale;
        /// <summary>
        /// Set to 1/scale on every CreateTransform call.
        /// </summary>
        public float scaleInverse;
        /// <summary>
        /// Half of the fixed 1280x720 size, that is (640, 360); RenderSpriteMainScreen adds it to
        /// positions.
        /// </summary>
        public Vector2 ScreenSizeDiv2;
        public bool ShouldGameDie;
        public SpriteBatch SpriteBatch;
        public Matrix transform;

        /// <summary>
        /// Raw zoom target from the last Update, 500 divided by the largest stretched distance,
        /// before the cube root and the clamp.
        /// </summary>
        public float Multiplyer;

        public static g_Camera GET
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Plain alias for RealPosition, so it carries the same negated-centroid meaning.
        /// </summary>
        public Vector2 Position
        {
            get
            {
                return RealPosition;
            }
            set
            {
                RealPosition = value;
            }
        } 

        /// <summary>
        /// The screen size is hard-coded rather than read from the device; Graphics and SpriteBatch
        /// stay null until Startup runs.
        /// </summary>
        private g_Camera()
        {
            ShouldGameDie = false;
            ScreenWidth = 1280f;
            ScreenHeight = 720f;
            ScreenWidthDiv2 = ScreenWidth/2f;
            ScreenHeightDiv2 = ScreenHeight/2f;
            ScreenSizeDiv2 = new Vector2(ScreenWidthDiv2, ScreenHeightDiv2);
            CameraObjects = new List<PhysicsObjects.CameraTrackObjects.CameraTrackObject>();
            scale = 1f;
        }

        /// <summary>
        /// The early return makes a second Begin call a no-op while a batch is open, instead of
        /// letting SpriteBatch throw on a nested Begin. Deferred sorting draws sprites in call
        /// order and applies the camera transform to each.
        /// </summary>
        public void BeginCameraRender()
        {
            if (SpritebatchEnabled)
            {
                return;
            }
            SpritebatchEnabled = true;

            SpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState, transform);
        }

        /// <summary>
        /// Same as BeginCameraRender but with the caller's blend mode.
        /// </summary>
        public void BeginCameraRender(SpriteBlendMode mode)
        {
            if (SpritebatchEnabled)
            {
                return;
            }
            SpritebatchEnabled = true;
            SpriteBatch.Begin(mode, SpriteSortMode.Deferred, SaveStateMode.SaveState, transform);
        }
        /// <summary>
        /// Additive blending with the camera transform, so overlapping sprites brighten each other.
        /// </summary>
        public void BeginCameraRenderAdditive()
        {
            if (SpritebatchEnabled)
            {
                return;
            }
            SpritebatchEnabled = true;
            SpriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.Deferred, SaveStateMode.SaveState, transform);
        }

        /// <summary>
        /// Passes no transform, so HUD drawing uses raw viewport pixels whatever the camera
        /// position or zoom; Immediate sorting sends each draw as it is called.
        /// </summary>
        public void BeginHudRender()
        {
            if (SpritebatchEnabled)
            {
                return;
            }
            SpritebatchEnabled = true;
            SpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
        }

        /// <summary>
        /// Closes whichever Begin variant opened the batch; with no open batch it does nothing, so
        /// extra calls are harmless.
        /// </summary>
        public void EndRender()
        {
            if (!SpritebatchEnabled) return;
            SpritebatchEnabled = false;
            SpriteBatch.End();
        }

        /// <summary>
        /// Shared by all Begin methods and EndRender to track whether SpriteBatch.Begin is
        /// currently in effect.
        /// </summary>
        private bool SpritebatchEnabled = false;

        /// <summary>
        /// Only moves and zooms while the editor state is RUNNING and at least one object is
        /// tracked; in every case the transform is rebuilt at the end, so scale and position
        /// changes made elsewhere still take effect. Example: objects at (0,0) and (2000,0) give
        /// centroid (1000,0), largest distance 1000, Multiplyer 0.5, scale about 0.794 and an
        /// applied zoom of 0.5.
        /// </summary>
        public void Update(GameTime in_GameTime)
        {
            if (CameraObjects.Count > 0 && g_Constants.GET.EditorState == EditorStateType.RUNNING)
            {
                Vector2 Multiply = Vector2.Zero;
                int count = CameraObjects.Count;
                for (int i = 0; i < count; ++i)
                {
                    Multiply += CameraObjects[i].Position;
                }
                // count is at least 1 here because of the guard above.
                Multiply /= (float)count;

                RealPosition =  -Multiply;
                
                float BiggestDistance = 0;
                float DistanceToOther = 0;
                for (int i = 0; i < count; ++i)
                {
                    // Y is stretched by 1.75 before measuring, so vertical spread counts more than
                    // horizontal spread and forces a wider zoom-out. The distance is measured from
                    // the centroid stretched the same way.
                    DistanceToOther = Library.Helper.PeldezaMath.GET.GetActualDistance(new Vector2(Multiply.X, Multiply.Y * 1.75f), new Vector2(CameraObjects[i].Position.X, CameraObjects[i].Position.Y * 1.75f));
                    if (BiggestDistance < DistanceToOther)
                    {
                        BiggestDistance = DistanceToOther;
                    }
                }
                // Distances beyond the 1280 screen width grow only two thirds as fast, so very
                // wide spreads zoom out less; for example 1600 becomes 1600 − 320/3 ≈ 1493.3.
                if (BiggestDistance > ScreenWidth)
                    BiggestDistance -= (BiggestDistance - ScreenWidth) / 3;

                // 500 is the spread at which the zoom is exactly 1. Objects at (0,0) and (400,0)
                // give distance 200 and Multiplyer 2.5.
                Multiplyer = 500 / (BiggestDistance);

                // With a single object the scale keeps its previous value, so the camera follows
                // that object without changing zoom.
                if (CameraObjects.Count != 1)
                {
                    // The cube root here is undone by the cube in CreateTransform, so between the
                    // clamps the applied zoom equals Multiplyer. For 2.5 the root is about 1.357,
                    // which the upper clamp cuts to 1.08.
                    scale =  (float)Math.Pow(Multiplyer, 1/3.0);

                    if (scale > 1.08f)
                        scale = 1.08f;
                    else if (scale < 0.6f)
                        scale = 0.6f;

                }

            }
            
            CreateTransform();
        }

        /// <summary>
        /// A world point p maps to (p + RealPosition) * scale³ + viewport/2, because dividing by
        /// (1/scale)³ equals multiplying by scale³; with RealPosition as the negated centroid, the
        /// centroid lands at the viewport centre. The zero rotation adds nothing, and the zero Z
        /// scale flattens depth, which 2D sprites do not use.
        /// </summary>
        public void CreateTransform()
        {
            float scalePower = 1/scale;
            scaleInverse = scalePower;
                transform =
                    Matrix.CreateScale(new Vector3((float)Math.Pow(scale, 3), (float)Math.Pow(scale, 3), 0)) *
                    Matrix.CreateRotationZ(0) *
                    Matrix.CreateTranslation(new Vector3(Graphics.GraphicsDevice.Viewport.Width/2 + (RealPosition.X / (float)Math.Pow(scalePower, 3)), (float)Graphics.GraphicsDevice.Viewport.Height/2 + ((RealPosition.Y) / (float)Math.Pow(scalePower, 3)), 0));
        }

        /// <summary>
        /// Must run before Update, any Begin call or any drawing helper, since CreateTransform
        /// reads Graphics.GraphicsDevice and all drawing goes through the SpriteBatch made here.
        /// </summary>
        public void Startup(GraphicsDeviceManager in_Graphics)
        {
            Graphics = in_Graphics;
            SpriteBatch = new SpriteBatch(Graphics.GraphicsDevice);
            Position = Vector2.Zero;
            CreateTransform();
        }
        #region Rendering Functions
        /// <summary>
        /// The only helper that draws into a caller-supplied batch instead of the shared one. The
        /// origin at the texture's centre makes Position the sprite's centre.
        /// </summary>
        public void RenderSprite(Texture2D texture, Vector2 Position, SpriteEffects in_SpriteEffect, SpriteBatch in_SpriteBatch)
        {
            in_SpriteBatch.Draw(texture, Position, null, Color.White, 0f, new Vector2(texture.Width / 2f, texture.Height / 2f), 1f, in_SpriteEffect, 0);
        }

        /// <summary>
        /// Size buckets: below 8 draws at half size, above 12 at FontSize × 0.1 (20 gives 2.0), and
        /// 8 to 12 at size 1. Each call draws a black copy one pixel down and right with the text's
        /// alpha, then the coloured text over it, so the shadow follows fades.
        /// </summary>
        public void HudRenderText(string text, Vector2 Position, int FontSize, Color in_Color)
        {
            Color ColB = Color.Black;
            ColB.A = in_Color.A;
            if (FontSize < 8)
            {
                SpriteBatch.DrawString(g_ContentLoader.GET.GameFont, text, Position + new Vector2(1, 1), ColB, 0, Vector2.Zero, .5f, SpriteEffects.None, 1);
                SpriteBatch.DrawString(g_ContentLoader.GET.GameFont, text, Position, in_Color, 0, Vector2.Zero, .5f, SpriteEffects.None, 1);
            }
            else if (FontSize > 12)
            {
                SpriteBatch.DrawString(g_ContentLoader.GET.GameFont, text, Position + new Vector2(1, 1), ColB, 0, Vector2.Zero, FontSize*.1f, SpriteEffects.None, 1);
                SpriteBatch.DrawString(g_ContentLoader.GET.GameFont, text, Position, in_Color, 0, Vector2.Zero, FontSize*.1f, SpriteEffects.None, 1);
            }
            else
            {
                SpriteBatch.DrawString(g_ContentLoader.GET.GameFont, text, Position + new Vector2(1, 1), ColB, 0, Vector2.Zero, 1f, SpriteEffects.None, 1);
                SpriteBatch.DrawString(g_ContentLoader.GET.GameFont, text, Position, in_Color, 0, Vector2.Zero, 1f, SpriteEffects.None, 1);
            }
        }

        /// <summary>
        /// Uses the same size buckets as HudRenderText to measure the text, then halves the result
        /// to get the offset to the centre. Example: scale 20 with a measured 100x20 gives 200x40,
        /// halved to 100x20, so drawing starts at Position − (100,20).
        /// </summary>
        public void HudRenderTextCentered(string text, Vector2 Position, Color color, int scale)
        {
            Vector2 size = g_ContentLoader.GET.GameFont.MeasureString(text);
            if (scale < 8)
                size *= 0.5f;
            else if (scale > 12)
                size *= scale * 0.1f;
            size *= .5f;
            HudRenderText(text, Position - size, scale, color);
        }

        /// <summary>
        /// Every line and shape helper here is built from this call: one WhiteDot centred on
        /// Position and tinted with Col.
        /// </summary>
        public void RenderDot(Vector2 Position, Color Col)
        {
            SpriteBatch.Draw(g_ContentLoader.GET.WhiteDot, Position, null, Col, 0, new Vector2(g_ContentLoader.GET.WhiteDot.Width / 2f, g_ContentLoader.GET.WhiteDot.Height / 2f), 1, SpriteEffects.None, 1);
        }

        /// <summary>
        /// Nine dots form a plus sign five pixels across each axis; the centre pixel comes from the
        /// horizontal row, so the vertical column skips offset 0.
        /// </summary>
        public void RenderCross(Vector2 Position, Color Col)
        {
            SpriteBatch.Draw(g_ContentLoader.GET.WhiteDot, Position + new Vector2(2, 0), null, Col, 0, new Vector2(g_ContentLoader.GET.WhiteDot.Width / 2f, g_ContentLoader.GET.WhiteDot.Height / 2f), 1, SpriteEffects.None, 1);
            SpriteBatch.Draw(g_ContentLoader.GET.WhiteDot, Position + new Vector2(1, 0), null, Col, 0, new Vector2(g_ContentLoader.GET.WhiteDot.Width / 2f, g_ContentLoader.GET.WhiteDot.Height / 2f), 1, SpriteEffects.None, 1);
            SpriteBatch.Draw(g_ContentLoader.GET.WhiteDot, Position + new Vector2(0, 0), null, Col, 0, new Vector2(g_ContentLoader.GET.WhiteDot.Width / 2f, g_ContentLoader.GET.WhiteDot.Height / 2f), 1, SpriteEffects.None, 1);
            SpriteBatch.Draw(g_ContentLoader.GET.WhiteDot, Position + new Vector2(-1, 0), null, Col, 0, new Vector2(g_ContentLoader.GET.WhiteDot.Width / 2f, g_ContentLoader.GET.WhiteDot.Height / 2f), 1, SpriteEffects.None, 1);
            SpriteBatch.Draw(g_ContentLoader.GET.WhiteDot, Position + new Vector2(-2, 0), null, Col, 0, new Vector2(g_ContentLoader.GET.WhiteDot.Width / 2f, g_ContentLoader.GET.WhiteDot.Height / 2f), 1, SpriteEffects.None, 1);

            SpriteBatch.Draw(g_ContentLoader.GET.WhiteDot, Position + new Vector2(0, 2), null, Col, 0, new Vector2(g_ContentLoader.GET.WhiteDot.Width / 2f, g_ContentLoader.GET.WhiteDot.Height / 2f), 1, SpriteEffects.None, 1);
            SpriteBatch.Draw(g_ContentLoader.GET.WhiteDot, Position + new Vector2(0, 1), null, Col, 0, new Vector2(g_ContentLoader.GET.WhiteDot.Width / 2f, g_ContentLoader.GET.WhiteDot.Height / 2f), 1, SpriteEffects.None, 1);
            SpriteBatch.Draw(g_ContentLoader.GET.WhiteDot, Position + new Vector2(0, -1), null, Col, 0, new Vector2(g_ContentLoader.GET.WhiteDot.Width / 2f, g_ContentLoader.GET.WhiteDot.Height / 2f), 1, SpriteEffects.None, 1);
            SpriteBatch.Draw(g_ContentLoader.GET.WhiteDot, Position + new Vector2(0, -2), null, Col, 0, new Vector2(g_ContentLoader.GET.WhiteDot.Width / 2f, g_ContentLoader.GET.WhiteDot.Height / 2f), 1, SpriteEffects.None, 1);

        }

        /// <summary>
        /// These overloads divide the texture size by 2 as integers, so an odd width or height puts
        /// the origin half a pixel left of or above centre.
        /// </summary>
        public void RenderSprite(Texture2D texture, Vector2 Position, float in_Scale)
        {
            SpriteBatch.Draw(texture, Position, null, Color.White, 0, new Vector2(texture.Width / 2, texture.Height / 2), in_Scale, SpriteEffects.None, 1);
        }

        public void RenderSprite(Texture2D texture, Vector2 Position, Color in_Color)
        {
            SpriteBatch.Draw(texture, Position, null, in_Color, 0, new Vector2(texture.Width / 2, texture.Height / 2), 1f, SpriteEffects.None, 1);
        }


        public void RenderSprite(Texture2D texture, Vector2 Position, Color in_Color, float in_Rotation)
        {
            SpriteBatch.Draw(texture, Position, null, in_Color, in_Rotation, new Vector2(texture.Width / 2, texture.Height / 2), 1, SpriteEffects.None, 1);
        }

        public void RenderSpriteForGrid(Texture2D texture, Vector2 Position, float in_Rotation)
        {
        }

        /// <summary>
        /// With a 1280x720 viewport and scale 1, subtracting Position and (640,360) cancels the
        /// camera translation, so in_Position becomes a screen pixel while camera rendering is
        /// active. In general the result is scale³ × in_Position + 640·(1 − scale³) per axis, and
        /// likewise for Y with 360.
        /// </summary>
        public void RenderSpriteHud(Texture2D texture, Vector2 in_Position, float Scale)
        {
            in_Position -= Position;
            in_Position -= new Vector2(640, 360);
            SpriteBatch.Draw(texture, in_Position, null, Color.White, 0, new Vector2(texture.Width / 2, texture.Height / 2), Scale, SpriteEffects.None, 1);
        }

        /// <summary>
        /// Same screen-space offset as the overload above, adding rotation about the texture
        /// centre.
        /// </summary>
        public void RenderSpriteHud(Texture2D texture, Vector2 in_Position, float Scale, float Rotation)
        {
            in_Position -= Position;
            in_Position -= new Vector2(640, 360);
            SpriteBatch.Draw(texture, in_Position, null, Color.White, Rotation, new Vector2(texture.Width / 2, texture.Height / 2), Scale, SpriteEffects.None, 1);
        }

        /// <summary>
        /// Same screen-space offset as the overloads above, adding rotation and a flip.
        /// </summary>
        public void RenderSpriteHud(Texture2D texture, Vector2 in_Position, float Scale, float Rotation, SpriteEffects effect)
        {
            in_Position -= Position;
            in_Position -= new Vector2(640, 360);
            SpriteBatch.Draw(texture, in_Position, null, Color.White, Rotation, new Vector2(texture.Width / 2, texture.Height / 2), Scale, effect, 1);
        }

        public void RenderSprite(Texture2D texture, Vector2 Position, SpriteEffects in_SpriteEffect)
        {
            SpriteBatch.Draw(texture, Position, null, Color.White, 0f, new Vector2(texture.Width / 2, texture.Height / 2), 1f, in_SpriteEffect, 0);

        }
        public void RenderSpriteRotated(Texture2D texture, Vector2 Position, float rotation)
        {
            SpriteBatch.Draw(texture, Position, null, Color.White, rotation, new Vector2(texture.Width / 2, texture.Height / 2), 1f, SpriteEffects.None, 0);
        }

        public void RenderSpriteRotatedEditor(Texture2D texture, Vector2 Position, float rotation, Color Col)
        {
            SpriteBatch.Draw(texture, Position, null, Col, rotation, new Vector2(texture.Width / 2, texture.Height / 2), 1f, SpriteEffects.None, 0);
        }

        public void RenderSpriteRotatedEditor(Texture2D texture, Vector2 Position, float rotation, SpriteEffects effect, Color Col)
        {
            SpriteBatch.Draw(texture, Position, null, Col, rotation, new Vector2(texture.Width / 2, texture.Height / 2), 1f, effect, 0);

        }
        public void RenderSpriteRotatedOffseted(Texture2D texture, Vector2 Position, float rotation, Vector2 Offset, Color Col)
        {
            SpriteBatch.Draw(texture, Position, null, Col, rotation, new Vector2(texture.Width / 2, texture.Height / 2) - Offset, 1f, SpriteEffects.None, 0);

        }

        public void RenderSpriteRotatedOffseted(Texture2D texture, Vector2 Position, float rotation, Vector2 Offset, SpriteEffects effect, Color Col)
        {
            SpriteBatch.Draw(texture, Position, null, Col, rotation, new Vector2(texture.Width / 2, texture.Height / 2) - Offset, 1f, effect, 0);
        }


        public void RenderSpriteScaled(Texture2D texture, Vector2 Position, float scale)
        {
            SpriteBatch.Draw(texture, Position, null, Color.White, 0, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// When centerSprite is false the origin is the top-left corner, so Position marks that
        /// corner and scaling stretches right and down from it.
        /// </summary>
        public void RenderSpriteScaled(Texture2D texture, Vector2 Position, Vector2 scale, bool centerSprite)
        {
            if (centerSprite)
            {
                SpriteBatch.Draw(texture, Position, null, Color.White, 0, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 0);

            }
            else
            {
                SpriteBatch.Draw(texture, Position, null, Color.White, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
            }
        }

        public void RenderSpriteScaledColored(Texture2D texture, Vector2 Position, Color in_Color, Vector2 scale, bool centerSprite)
        {
            if (centerSprite)
            {
                SpriteBatch.Draw(texture, Position, null, in_Color, 0, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 0);

            }
            else
            {
                SpriteBatch.Draw(texture, Position, null, in_Color, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
            }
        }
        public void RenderSpriteScaled(Texture2D texture, Vector2 Position, Color in_Color, Vector2 scale, bool centerSprite)
        {
            if (centerSprite)
            {
                SpriteBatch.Draw(texture, Position, null, in_Color, 0, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 0);

            }
            else
            {
                SpriteBatch.Draw(texture, Position, null, in_Color, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
            }
        }

        public void RenderSpriteScaledRotated(Texture2D texture, Vector2 Position, Color in_Color, Vector2 scale, float Rotation, bool centerSprite)
        {
            if (centerSprite)
            {
                SpriteBatch.Draw(texture, Position, null, in_Color, Rotation, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 0);

            }
            else
            {
                SpriteBatch.Draw(texture, Position, null, in_Color, Rotation, Vector2.Zero, scale, SpriteEffects.None, 0);
            }
        }
        /// <summary>
        /// Layer is passed through as the layer depth; with the Deferred and Immediate modes the
        /// Begin methods use, draw order still follows call order.
        /// </summary>
        public void RenderSpriteScaledRotated(Texture2D texture, Vector2 Position, float rotation, float scale, float Layer)
        {
            SpriteBatch.Draw(texture, Position, null, Color.White, rotation, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, Layer);
        }


        public void RenderSpriteScaledRotatedColored(Texture2D texture, Vector2 Position, Color color, float rotation, float scale, float Layer)
        {
            SpriteBatch.Draw(texture, Position, null, color, rotation, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, Layer);
        }

        public void RenderSpriteScaledRotatedColored(Texture2D texture, Vector2 Position, Color color, float rotation, Vector2 scale, float Layer)
        {
            SpriteBatch.Draw(texture, Position, null, color, rotation, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, Layer);
        }

        /// <summary>
        /// Position is measured from the centre of the fixed 1280x720 layout.
        /// </summary>
        public void RenderSpriteMainScreen(Texture2D texture, Vector2 Position, Color color, float rotation, float scale)
        {
            SpriteBatch.Draw(texture, Position + ScreenSizeDiv2, null, color, rotation, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 1);
        }

        public void RenderSpriteScaledRotatedColored(Texture2D texture, Vector2 Position, Color color, float rotation, float scale, float Layer, SpriteEffects effect)
        {
            SpriteBatch.Draw(texture, Position, null, color, rotation, new Vector2(texture.Width / 2, texture.Height / 2), scale, effect, Layer);
        }

        public void RenderSpriteEverything(Texture2D texture, Vector2 Position, Color color, float rotation, float scale, SpriteEffects effects, float layerDepth)
        {
            SpriteBatch.Draw(texture, Position, null, color, rotation, new Vector2(texture.Width / 2, texture.Height / 2), scale, effects, layerDepth);
        }

        public void RenderSpriteRect(Texture2D texture, Rectangle rect, Color color)
        {
            SpriteBatch.Draw(texture, rect, color);
        }

        /// <summary>
        /// rect's X and Y are an offset from Position, and its size is the drawn size. Example:
        /// rect (10,0,100,50) at Position (200,200) becomes X = 10 + 150 = 160 and Y = 0 + 175 =
        /// 175. With a zero origin, any rotation pivots on that shifted top-left corner, not the
        /// centre.
        /// </summary>
        public void RenderSpriteEverythingWithRect(Texture2D texture, Vector2 Position, Color color, float rotation,
                       float layerDepth, Rectangle rect)
        {
            Vector2 Translate = Vector2.Zero;
            Translate.X = rect.Width / 2f;
            Translate.Y = rect.Height / 2f;

            // The int cast truncates fractional positions before the shift.
            rect.X = rect.X + (int)(Position.X - Translate.X);
            rect.Y = rect.Y + (int)(Position.Y - Translate.Y);
            SpriteBatch.Draw(texture, rect, null, color, rotation, new Vector2(0), SpriteEffects.None, layerDepth);
        }

        public void CamRenderLine(Vector2 start, Vector2 end, Color color)
        {
            RenderDot(start, color);
            RenderDot(end, color);
        }

        /// <summary>
        /// Truncates both ends to whole pixels and uses the fade-in variant whose alpha ramps up
        /// toward half opacity.
        /// </summary>
        public void RenderFadedLine(Vector2 in_0, Vector2 in_1, Color in_Color)
        {
            RenderFadedLine((int)in_0.X, (int)in_0.Y, (int)in_1.X, (int)in_1.Y, in_Color);
        }

        /// <summary>
        /// Draws two segments along in_Angle using PeldezaMath offsets. The first runs from the
        /// start to in_FadeInLength with fading in; the second runs from that point to in_Length
        /// with the fade-out branch. The step budget of the second segment is reduced by
        /// in_FadeInLength.
        /// </summary>
        public void RenderLaserLine(Vector2 in_StartPosition, float in_Angle, int in_Length, int in_FadeInLength, Color in_LaserColor, int in_ChopLength)
        {
            Vector2 FadePoint = Library.Helper.PeldezaMath.GET.GetOffset(in_Angle, in_FadeInLength);
            this.RenderFadedLine(in_StartPosition, FadePoint + in_StartPosition, in_LaserColor, in_ChopLength, true);
            Vector2 EndPoint = Library.Helper.PeldezaMath.GET.GetOffset(in_Angle, in_Length);
            this.RenderFadedLine(FadePoint + in_StartPosition, EndPoint + in_StartPosition, in_LaserColor, in_ChopLength - in_FadeInLength, false);
        }

        /// <summary>
        /// Bresenham stepping along the longer axis, drawing one dot per step. dx and dy are
        /// doubled so the half-step error test stays in integers. FadeChopDivider counts steps from
        /// 2, and drawing stops when it reaches in_ChopLength, so at most in_ChopLength − 2 dots
        /// are drawn. Unlike RenderLine, the start point itself is never drawn.
        /// </summary>
        public void RenderFadedLine(Vector2 in_0, Vector2 in_1, Color in_Color, int in_ChopLength, bool in_FadeStart)
        {
            int x0 = (int)in_0.X;
            int y0 = (int)in_0.Y;
            int x1 = (int)in_1.X;
            int y1 = (int)in_1.Y;
            int dy = y1 - y0;
            int dx = x1 - x0;
            int stepx, stepy;

            float Size = Library.Helper.PeldezaMath.GET.GetActualDistance( new Vector2((float)x0, (float)y0), new Vector2((float)x1, (float)y1));
            // Alpha per step is the step count times 255/length, so in fade-in mode it rises
            // toward full opacity near the far end of the segment.
            float Multiplyer = 255 / Size;

            if (dy < 0) { dy = -dy; stepy = -1; }
            else { stepy = 1; }

            if (dx < 0) { dx = -dx; stepx = -1; }
            else { stepx = 1; }

            dy <<= 1;
            dx <<= 1;
            int FadeChopDivider = 1;
            byte Alpha = (byte)0;
            if (!in_FadeStart)
            {
                Alpha = (byte)255;
            }

            if (dx > dy)
            {
                int fraction = dy - (dx >> 1);
                while (x0 != x1)
                {
                    FadeChopDivider++;
                    if (FadeChopDivider >= in_ChopLength)
                    {
                        return;
                    }
                    
                    // In the fade-out branch, the value from PercentMultiplierCapped is turned
                    // into one minus itself and scaled by 245, so alpha moves opposite to the
                    // fade-in ramp.
                    Alpha = (byte)(FadeChopDivider * Multiplyer);
                    if (!in_FadeStart)
                    {
                        float NewAlpha = Library.Helper.PeldezaMath.GET.PercentMultiplierCapped(256, (float)Alpha);
                        NewAlpha--;
                        NewAlpha *= -1f;
                        in_Color.A = (byte)(NewAlpha*245);
                    }
                    else
                    {
                        in_Color.A = Alpha;
                    }

                    if (fraction >= 0)
                    {
                        y0 += stepy;
                        fraction -= dx;
                    }
                    x0 += stepx;
                    fraction += dy;
                    this.RenderDot(new Vector2((float)x0, (float)y0), in_Color);
                }
            }
            else
            {
                // Ties where dx equals dy take this branch, which steps y every time and x when
                // the error term allows.
                int fraction = dx - (dy >> 1);
                while (y0 != y1)
                {
                    FadeChopDivider++;
                   if (fraction >= 0)
                    {
                        x0 += stepx;
                        fraction -= dy;
                    }
                    
                    
                    if (FadeChopDivider >= in_ChopLength)
                    {
                        return;
                    }

                    Alpha = (byte)(FadeChopDivider * Multiplyer);
                    if (!in_FadeStart)
                    {
                        float NewAlpha = Library.Helper.PeldezaMath.GET.PercentMultiplierCapped(256, (float)Alpha);
                        NewAlpha--;
                        NewAlpha *= -1;
                        in_Color.A = (byte)(NewAlpha * 245);
                    }
                    else
                    {
                        in_Color.A = Alpha;
                    }

                    y0 += stepy;
                    fraction += dx;
                    this.RenderDot(new Vector2((float)x0, (float)y0), in_Color);
                }
            }
        }

        /// <summary>
        /// Same stepping as the chopped variant but without a step limit or fade-out mode.
        /// Multiplyer is halved, so alpha ends near 127. Example: a 100-pixel line has Multiplyer
        /// 1.275, and step 50 (counter 51) gets alpha 65.
        /// </summary>
        public void RenderFadedLine(int x0, int y0, int x1, int y1, Color in_Color)
        {
            int dy = y1 - y0;
            int dx = x1 - x0;
            int stepx, stepy;

            float Size = Library.Helper.PeldezaMath.GET.GetActualDistance(new Vector2((float)x0, (float)y0), new Vector2((float)x1, (float)y1));
            float Multiplyer = 255 / Size;
            Multiplyer *= .5f;

            if (dy < 0) { dy = -dy; stepy = -1; }
            else { stepy = 1; }

            if (dx < 0) { dx = -dx; stepx = -1; }
            else { stepx = 1; }

            dy <<= 1;
            dx <<= 1;
            int FadeChopDivider = 1;
            byte Alpha = (byte)0;
            
            if (dx > dy)
            {
                int fraction = dy - (dx >> 1);
                while (x0 != x1)
                {
                    FadeChopDivider++;
                    Alpha = (byte)(FadeChopDivider * Multiplyer);

                    in_Color.A = Alpha;

                    if (fraction >= 0)
                    {
                        y0 += stepy;
                        fraction -= dx;
                    }
                    x0 += stepx;
                    fraction += dy;
                    this.RenderDot(new Vector2((float)x0, (float)y0), in_Color);
                }
            }
            else
            {
                int fraction = dx - (dy >> 1);
                while (y0 != y1)
                {
                    FadeChopDivider++;
                    Alpha = (byte)(FadeChopDivider * Multiplyer);

                    in_Color.A = Alpha;

                    if (fraction >= 0)
                    {
                        x0 += stepx;
                        fraction -= dy;
                    }

                    y0 += stepy;
                    fraction += dx;
                    this.RenderDot(new Vector2((float)x0, (float)y0), in_Color);
                }
            }
        }

        public void RenderLine(Vector2 in_Position1, Vector2 in_Position2, Color in_Color)
        {
            this.RenderLine((int)in_Position1.X, (int)in_Position1.Y, (int)in_Position2.X, (int)in_Position2.Y, in_Color);
        }

        /// <summary>
        /// Standard integer Bresenham line that draws the start point and then one dot per step
        /// along the longer axis. Example: (0,0) to (4,2) doubles to dx 8 and dy 4 with fraction 0,
        /// and yields dots (0,0), (1,1), (2,1), (3,2), (4,2).
        /// </summary>
        public void RenderLine(int x0, int y0, int x1, int y1, Color in_Color)
        {
            int dy = y1 - y0;
            int dx = x1 - x0;
            int stepx, stepy;

            if (dy < 0) { dy = -dy; stepy = -1; }
            else { stepy = 1; }

            if (dx < 0) { dx = -dx; stepx = -1; }
            else { stepx = 1; }
            dy <<= 1;
            dx <<= 1;


            this.RenderDot(new Vector2((float)x0, (float)y0), in_Color);

            if (dx > dy)
            {
                int fraction = dy - (dx >> 1);
                while (x0 != x1)
                {
                    if (fraction >= 0)
                    {
                        y0 += stepy;
                        fraction -= dx;
                    }
                    x0 += stepx;
                    fraction += dy;
                    this.RenderDot(new Vector2((float)x0, (float)y0), in_Color);
                }
            }
            else
            {
                int fraction = dx - (dy >> 1);
                while (y0 != y1)
                {
                    if (fraction >= 0)
                    {
                        x0 += stepx;
                        fraction -= dy;
                    }

                    y0 += stepy;
                    fraction += dx;

                    this.RenderDot(new Vector2((float)x0, (float)y0), in_Color);
                }
            }
        }

        public void RenderLineGrid(int x0, int y0, int x1, int y1, Color in_Color)
        {
        }

        /// <summary>
        /// Treats the rectangle's X and Y as its centre, and halves the size with integer division,
        /// so odd sizes shrink by one pixel. The rectangle is passed by ref but only read.
        /// </summary>
        public void CamRenderBox(ref Rectangle in_RectToRender)
        {
            int x0 = in_RectToRender.X;
            int y0 = in_RectToRender.Y;

            int sizeX = in_RectToRender.Width / 2;
            int sizeY = in_RectToRender.Height / 2;

            Color ColWhite = Color.White;

            var vec1 = new Vector2(x0 - sizeX, y0 - sizeY);
            var vec2 = new Vector2(x0 + sizeX, y0 - sizeY);
            var vec3 = new Vector2(x0 - sizeX, y0 + sizeY);
            var vec4 = new Vector2(x0 + sizeX, y0 + sizeY);

            CamRenderLine(vec1, vec2, ColWhite);
            CamRenderLine(vec2, vec4, ColWhite);
            CamRenderLine(vec4, vec3, ColWhite);
            CamRenderLine(vec3, vec1, ColWhite);
        }

        /// <summary>
        /// Sin feeds X and Cos feeds Y, so the start point is straight below the centre in Y-down
        /// screen space. The loop takes 1°, 11° … 351° (36 points), and the final call joins the
        /// last point back to the 0° start.
        /// </summary>
        public void CamRenderCircle(Vector2 in_Pos, float in_Size)
        {
            Vector2 CurPos = Vector2.Zero;
            Vector2 PrevPos = Vector2.Zero;
            Color Col = Color.White;
            PrevPos.X = in_Pos.X + (float)System.Math.Sin(0) * in_Size;
            PrevPos.Y = in_Pos.Y + (float)System.Math.Cos(0) * in_Size;
            var strt = PrevPos;

            for (int i = 1; i <= 360; i += 10)
            {
                float heading = MathHelper.ToRadians(i);

                CurPos.X = in_Pos.X + (float)System.Math.Sin(heading) * in_Size;
                CurPos.Y = in_Pos.Y + (float)System.Math.Cos(heading) * in_Size;
                CamRenderLine(PrevPos, CurPos, Col);
                PrevPos = CurPos;
            }
            CamRenderLine(PrevPos, strt, Col);
        }


        public void RenderText(string text, Vector2 position, float scale, Color color)
        {
            _RenderText(text, position, scale, 0, color);
        }

        public void RenderText(string text, Vector2 position, float scale, float Rotation, Color color)
        {
            _RenderText(text, position, scale, Rotation, color);
        }

        /// <summary>
        /// MeasureString times scale/2 is half the drawn size, so subtracting it centres unrotated
        /// text on Position.
        /// </summary>
        public void RenderTextCentered(string text, Vector2 Position, float scale, Color color)
        {
            Vector2 size = g_ContentLoader.GET.GameFont.MeasureString(text);
            size *= (scale / 2f);
            RenderText(text, Position - size, scale, color);
        }

        /// <summary>
        /// Finds the angle and length of the half-size vector, then rebuilds it with
        /// PeldezaMath.GetOffset at that angle plus the text rotation and a quarter turn, and adds
        /// it to Position. The offset therefore turns with the text instead of staying
        /// axis-aligned.
        /// </summary>
        public void RenderTextCentered(string text, Vector2 Position, float scale, float rotation, Color color)
        {
            Vector2 size = g_ContentLoader.GET.GameFont.MeasureString(text);
            size *= (scale / 2f);
            float Angle = Library.Helper.PeldezaMath.GET.AngleFromVectorRadians(size);
            float Size = size.Length();
            size = Library.Helper.PeldezaMath.GET.GetOffset(rotation + ((float)Math.PI / 2f) + Angle, Size);
            _RenderText(text, Position + size, scale, rotation, color);
        }

        #endregion
        /// <summary>
        /// Draws a black shadow offset by 3 × Scale pixels down and right (6 pixels at scale 2)
        /// with the colour's alpha, then the text on top. Both copies use the same rotation about
        /// their own top-left origin.
        /// </summary>
        internal void _RenderText(string text, Vector2 Position, float Scale, float Rotation, Color in_Color)
        {
            Color ColB = Color.Black;
            ColB.A = in_Color.A;
            SpriteBatch.DrawString(g_ContentLoader.GET.GameFont, text, Position + new Vector2(Scale * 3f, Scale * 3), ColB, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 1);
            SpriteBatch.DrawString(g_ContentLoader.GET.GameFont, text, Position, in_Color, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 1);
        }
    }
}
