#region File Description
//collection of other games
#endregion

#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Library.Helper;
#endregion

namespace OtherGamesReflectionsName
{
    /// <summary>
    /// carousel of promo sprites over three cross-fading backgrounds. input is only read while
    /// currentSpriteIndex == lastSpriteIndex; when they differ a slide is in progress and the
    /// sprites are stepped instead
    /// </summary>
    public class OtherGamesReflections : DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        Effect effect;

        
        /// <summary>
        /// only the first background starts visible. FadeSpeed is the step handed to TweenTowards
        /// on each Update
        /// </summary>
        float backgroundAlpha = 1;
        float background2Alpha = 0;
        float background3Alpha = 0;
        float FadeSpeed = .01f;

        /// <summary>
        /// lastSpriteIndex only catches up once every sprite sits exactly on its target position
        /// and scale, which is what ends a slide
        /// </summary>
        int currentSpriteIndex = 0;
        int lastSpriteIndex = 0;

        int spacing = 150;

        public OtherGamesReflections(Game game)
            : base(game)
        {

        }

        public override void Initialize()
        {
            

            base.Initialize();
        }


        /// <summary>
        /// public way in, as LoadContent is protected
        /// </summary>
        public void LoadContentReal()
        {
            LoadContent();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(CastleCrushers.Cameras.g_Camera.GET.Graphics.GraphicsDevice);
            effect = g_ContentLoader.GeneralContent.Load<Effect>("Ad Things/LinearFade");
            effect.Parameters["Visibility"].SetValue(.85f);

            //perfect set up for the centre sprite
            g_ContentLoader.GET.AdvertisementSprites[0].Move(spacing);
            // sprite 0 is the centre one, so it is the only one at full scale
            g_ContentLoader.GET.AdvertisementSprites[0].Scale = 1;

            //position the sprite to the right of the centre sprite       
            for (int i = 1; i < g_ContentLoader.GET.AdvertisementSprites.Length; i++)
            {                
                // each later sprite is placed off the previous one's position, plus its own width
                // at the previous scale, minus 3.1 * spacing (465 px with spacing 150). its start
                // scale is 1 - i/Length, e.g. with 4 sprites: 0.75, 0.5, 0.25
                g_ContentLoader.GET.AdvertisementSprites[i].Move(g_ContentLoader.GET.AdvertisementSprites[i-1].Position.X + ((g_ContentLoader.GET.AdvertisementSprites[i].Texture.Width * g_ContentLoader.GET.AdvertisementSprites[i-1].Scale)) - (3.1f * spacing));
                //make sure they start off scaled smaller
                g_ContentLoader.GET.AdvertisementSprites[i].Scale = (1 - ((float)i/(float)g_ContentLoader.GET.AdvertisementSprites.Length));
            }
            
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            //fading alpha for backgrounds
            switch (currentSpriteIndex)
            {
                // indices 0-2 show the first background, 3-5 the second and 6-7 the third. any
                // other index has no case, so the alphas stay where they are
                case 0:
                case 1:
                case 2:
                    PeldezaMath.GET.TweenTowards(ref backgroundAlpha, 1, FadeSpeed);
                    PeldezaMath.GET.TweenTowards(ref background2Alpha, 0, FadeSpeed);
                    PeldezaMath.GET.TweenTowards(ref background3Alpha, 0, FadeSpeed);
                    break;
                case 3:

                case 4:
                case 5:
                    PeldezaMath.GET.TweenTowards(ref backgroundAlpha, 0, FadeSpeed);
                    PeldezaMath.GET.TweenTowards(ref background2Alpha, 1, FadeSpeed);
                    PeldezaMath.GET.TweenTowards(ref background3Alpha, 0, FadeSpeed);
                    break;
                case 6:
                case 7:
                    PeldezaMath.GET.TweenTowards(ref backgroundAlpha, 0, FadeSpeed);
                    PeldezaMath.GET.TweenTowards(ref background2Alpha, 0, FadeSpeed);
                    PeldezaMath.GET.TweenTowards(ref background3Alpha, 1, FadeSpeed);
                    break;
            }


            
            //check if not currently doing a sliding transition
            if (currentSpriteIndex == lastSpriteIndex)
            {
                //check for inputs to move left or right a little bit
                //need this for multi controller support
                if (currentSpriteIndex < g_ContentLoader.GET.AdvertisementSprites.Length - 1 && (StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.LTRIGHT) || StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.RTRIGHT) || StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.DRIGHT)))
                {
                    // 1 + 1/Length, e.g. 1.125 with 8 sprites. the outgoing centre sprite grows to
                    // this scale while it moves left by its enlarged width
                    float dimmingTotal = 1 + (1f / (float)g_ContentLoader.GET.AdvertisementSprites.Length);
                    //set up the postion to move off screen
                    g_ContentLoader.GET.AdvertisementSprites[currentSpriteIndex].TargetPosition = -(g_ContentLoader.GET.AdvertisementSprites[currentSpriteIndex].Texture.Width * dimmingTotal);
                    // the loop below gives each later sprite the current position and scale of the
                    // one before it. these are read before any sprite moves, because the lerping
                    // only runs in the slide branch on later frames
                    g_ContentLoader.GET.AdvertisementSprites[currentSpriteIndex].TargetScale = dimmingTotal;
                                                                                                                                
                    //i increases
                    currentSpriteIndex++;
                    //keep this i variable as it will use it but incrementaly increase it
                    for (int i = currentSpriteIndex; i < g_ContentLoader.GET.AdvertisementSprites.Length; i++)
                    {
                        //set the position relative to the ones behind
                        g_ContentLoader.GET.AdvertisementSprites[i].TargetPosition = g_ContentLoader.GET.AdvertisementSprites[i-1].Position.X;
                        //srt the scale relative to the ones behind
                        g_ContentLoader.GET.AdvertisementSprites[i].TargetScale = g_ContentLoader.GET.AdvertisementSprites[i - 1].Scale;
                    }                        
                }
                //check for inputs to move left or right a little bit
                else if (currentSpriteIndex > 0 && (StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.LTLEFT) || StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.RTLEFT) || StackIt.Code.g_Controller.GET.IsButtonDown(StackIt.Code.Button.DLEFT)))
                {
                    //place this sprite which is not in view, at the end but ready to be brought to the left
                    g_ContentLoader.GET.AdvertisementSprites[g_ContentLoader.GET.AdvertisementSprites.Length - 1].TargetPosition += (g_ContentLoader.GET.AdvertisementSprites[g_ContentLoader.GET.AdvertisementSprites.Length - 1].Texture.Width * g_ContentLoader.GET.AdvertisementSprites[g_ContentLoader.GET.AdvertisementSprites.Length - 1].Scale) + spacing;

                    //set its scale smaller again
                    g_ContentLoader.GET.AdvertisementSprites[g_ContentLoader.GET.AdvertisementSprites.Length - 1].TargetScale -= (1f / (float)g_ContentLoader.GET.AdvertisementSprites.Length);

                    //decrement i
                    currentSpriteIndex --;

                    //keep this i variable as it will use it but incrementaly decrease it
                    for (int i = currentSpriteIndex; i < g_ContentLoader.GET.AdvertisementSprites.Length - 1; i++)
                    {
                        //set the position relative to the ones infront
                        g_ContentLoader.GET.AdvertisementSprites[i].TargetPosition = g_ContentLoader.GET.AdvertisementSprites[i + 1].Position.X;
                        //srt the scale relative to the ones infront
                        g_ContentLoader.GET.AdvertisementSprites[i].TargetScale = g_ContentLoader.GET.AdvertisementSprites[i + 1].Scale;
                    } 
                }
            }
            else
            {
                // the first sprite that moves: the one that just left when sliding right (current
                // - 1), the new centre when sliding left. sprites before it are not stepped
                int largestSpriteIndex = (currentSpriteIndex > lastSpriteIndex ? currentSpriteIndex - 1 : currentSpriteIndex);                
                
                //goes through each sprite that needs to be updated
                for (int i = largestSpriteIndex; i < g_ContentLoader.GET.AdvertisementSprites.Length; i++)
                {
                    //lerps position and scale to target position and scale
                    g_ContentLoader.GET.AdvertisementSprites[i].Set(MathHelper.Lerp(g_ContentLoader.GET.AdvertisementSprites[i].Position.X, g_ContentLoader.GET.AdvertisementSprites[i].TargetPosition, 0.2f));
                    // a factor of 0.2 closes a fifth of the remaining gap each Update (gap 100 ->
                    // 80 -> 64 ...), so it never lands exactly on the target by itself
                    g_ContentLoader.GET.AdvertisementSprites[i].Scale = MathHelper.Lerp(g_ContentLoader.GET.AdvertisementSprites[i].Scale, g_ContentLoader.GET.AdvertisementSprites[i].TargetScale, 0.2f);

                    //chekc for near target position and set it there
                    if (MathHelper.Distance(g_ContentLoader.GET.AdvertisementSprites[i].Position.X, g_ContentLoader.GET.AdvertisementSprites[i].TargetPosition) < 0.1f)
                    {
                        // without these snaps the exact equality check below would never pass, and
                        // the slide would never end
                        g_ContentLoader.GET.AdvertisementSprites[i].Set(g_ContentLoader.GET.AdvertisementSprites[i].TargetPosition);
                    }

                    //chekc for near target scale and set it there
                    if (MathHelper.Distance(g_ContentLoader.GET.AdvertisementSprites[i].Scale, g_ContentLoader.GET.AdvertisementSprites[i].TargetScale) < 0.005f)
                    {
                        g_ContentLoader.GET.AdvertisementSprites[i].Scale = g_ContentLoader.GET.AdvertisementSprites[i].TargetScale;
                    }
                }

                //check to see if all sprites have reached their positions
                //seeing how their y target is always 0, only using to check for X
                //basically asking how many of our sprites havent hit their new positions
                if (g_ContentLoader.GET.AdvertisementSprites.Where(sprite => (sprite.Position.X != sprite.TargetPosition || sprite.Scale != sprite.TargetScale)).Count() == 0)
                {
                    //if none (equal to 0) then reset the last sprite index
                    lastSpriteIndex = currentSpriteIndex;
                }
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// draw order sets the layering: backgrounds, then reflections through the fade effect,
        /// then the upright sprites, then the controller hint on top
        /// </summary>
        public override void Draw(GameTime gameTime)
        {            
            //for the backgrounds
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend,SpriteSortMode.Deferred, SaveStateMode.None);
            //draw ourt backgrounds
            spriteBatch.Draw(g_ContentLoader.GET.AdvertisementBackground, Vector2.Zero,new Color(255,255,255,backgroundAlpha));
            // all three backgrounds are drawn every frame. their alphas alone decide what shows,
            // and two overlap during a cross-fade
            spriteBatch.Draw(g_ContentLoader.GET.AdvertisementBackground2, Vector2.Zero, new Color(255, 255, 255, background2Alpha));
            spriteBatch.Draw(g_ContentLoader.GET.AdvertisementBackground3, Vector2.Zero, new Color(255, 255, 255, background3Alpha));
            spriteBatch.End();
            
            //for the reflecttions
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
            // only the reflection batch is wrapped in the LinearFade effect. backgrounds and
            // upright sprites are drawn without it
            effect.Begin();
            effect.CurrentTechnique.Passes[0].Begin();

            //to draw an overly starting at the end other wised it gets drawn behind the middle one
            for (int i = g_ContentLoader.GET.AdvertisementSprites.Length - 1; i >= 0; i--)
            {
                //only draw reflections
                //flip verrticaally using spriteeffects.flipverticla as we are drawing the reflections
                spriteBatch.Draw(g_ContentLoader.GET.AdvertisementSprites[i].Texture, g_ContentLoader.GET.AdvertisementSprites[i].Reflection, null,
                    Color.White, 0,
                    g_ContentLoader.GET.AdvertisementSprites[i].Origin,
                    g_ContentLoader.GET.AdvertisementSprites[i].Scale, SpriteEffects.FlipVertically, 0);
            }

            effect.CurrentTechnique.Passes[0].End();
            effect.End();
            spriteBatch.End();

            //for the advertisemenmt sctual sprites
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            //to draw an overly starting at the end other wised it gets drawn behind the middle one
            for (int i = g_ContentLoader.GET.AdvertisementSprites.Length - 1; i >= 0; i--)
            {
                spriteBatch.Draw(g_ContentLoader.GET.AdvertisementSprites[i].Texture, g_ContentLoader.GET.AdvertisementSprites[i].Position, null,
                    Color.White, 0,
                    g_ContentLoader.GET.AdvertisementSprites[i].Origin,
                    g_ContentLoader.GET.AdvertisementSprites[i].Scale, SpriteEffects.None, 0);
            }

            //draw our controller hint at the bottom
            spriteBatch.Draw(g_ContentLoader.GET.AdvertisementControllerHint, CastleCrushers.Cameras.g_Camera.GET.ScreenSizeDiv2 - new Vector2(g_ContentLoader.GET.AdvertisementControllerHint.Width / 2, g_ContentLoader.GET.AdvertisementControllerHint.Height / 2) + new Vector2(0, 250), Color.White);

            spriteBatch.End();
            base.Draw(gameTime);
        }

        
    }
}
