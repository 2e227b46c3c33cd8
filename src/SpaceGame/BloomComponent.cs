/*
 * Reads what the frame has drawn back from the back buffer into a full-size target, then
 * ping-pongs through two half-size targets: the extract pass goes into the first, the horizontal
 * blur into the second, and the vertical blur back into the first. The combine pass then draws
 * that result over the back buffer, with the scene as its base. Draw does nothing until
 * LoadContent has run. TweenTowardsBloomSetting eases the live settings toward another set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Library.Helper;

namespace SpaceGame
{
    /// <summary>
    /// Bloom over what the frame has drawn so far: the bright parts are extracted, blurred both
    /// ways at half size and combined with the picture. The game calls Initialize, LoadContent
    /// and Draw itself; the three effects come from g_ContentLoader once it has loaded them.
    /// </summary>
    public class BloomComponent : DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        RenderTarget2D sceneTarget, target1, target2;
        Color[] scenePixels;

        public BloomComponent(Game game) : base(game)
        {
            Settings = new BloomSettings("Default", 0.25f, 4, 1.25f, 1, 1, 1);
        }

        public BloomSettings Settings { get; set; }

        /// <summary>
        /// Hides the base method rather than overriding it, so only a direct call through a
        /// BloomComponent reference runs it.
        /// </summary>
        public new void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            PresentationParameters pp = GraphicsDevice.PresentationParameters;
            sceneTarget = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth, pp.BackBufferHeight);
            // Half the back buffer on each side, so a 1280×720 buffer gives 640×360 blur targets.
            target1 = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth / 2, pp.BackBufferHeight / 2);
            target2 = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth / 2, pp.BackBufferHeight / 2);
            scenePixels = new Color[pp.BackBufferWidth * pp.BackBufferHeight];
        }

        /// <summary>Moves every setting toward the target's by at most step.</summary>
        public void TweenTowardsBloomSetting(BloomSettings target, float step)
        {
            // BloomSettings is a class, so s is the live Settings object and each ref call changes
            // it in place. Name is left as it was.
            BloomSettings s = Settings;
            PeldezaMath.GET.TweenTowards(ref s.BloomThreshold, target.BloomThreshold, step);
            PeldezaMath.GET.TweenTowards(ref s.BlurAmount, target.BlurAmount, step);
            PeldezaMath.GET.TweenTowards(ref s.BloomIntensity, target.BloomIntensity, step);
            PeldezaMath.GET.TweenTowards(ref s.BaseIntensity, target.BaseIntensity, step);
            PeldezaMath.GET.TweenTowards(ref s.BloomSaturation, target.BloomSaturation, step);
            PeldezaMath.GET.TweenTowards(ref s.BaseSaturation, target.BaseSaturation, step);
        }

        public override void Draw(GameTime gameTime)
        {
            Effect extract = g_ContentLoader.GET.bloomExtractEffect, blur = g_ContentLoader.GET.gaussianBlurEffect, combine = g_ContentLoader.GET.bloomCombineEffect;
            // Without a sprite batch or any of the three effects the back buffer is left
            // untouched.
            if (spriteBatch == null || extract == null || blur == null || combine == null)
                return;

            // Copies the drawn frame through CPU memory into sceneTarget so the effects can sample
            // it as a texture.
            GraphicsDevice.GetBackBufferData(scenePixels);
            sceneTarget.SetData(scenePixels);

            SetParameter(extract, "BloomThreshold", Settings.BloomThreshold);
            DrawInto(sceneTarget, target1, extract);

            // Offsets are in texture coordinates, so 1/width is one texel across. Both half-size
            // targets are the same size, so target1's size also serves the pass that reads
            // target2.
            SetBlurParameters(blur, 1f / target1.Width, 0);
            DrawInto(target1, target2, blur);
            SetBlurParameters(blur, 0, 1f / target1.Height);
            DrawInto(target2, target1, blur);

            SetParameter(combine, "BloomIntensity", Settings.BloomIntensity);
            SetParameter(combine, "BaseIntensity", Settings.BaseIntensity);
            SetParameter(combine, "BloomSaturation", Settings.BloomSaturation);
            SetParameter(combine, "BaseSaturation", Settings.BaseSaturation);
            // The blurred bloom comes in as the sprite texture; the untouched scene is bound
            // separately as the base.
            EffectParameter baseTexture = combine.Parameters["BaseTexture"];
            if (baseTexture != null)
                baseTexture.SetValue(sceneTarget);
            DrawInto(target1, null, combine);
        }

        void DrawInto(Texture2D source, RenderTarget2D destination, Effect effect)
        {
            // Setting a target resets the viewport to that target's size, so the rectangle below
            // fills the destination and scales the source to fit. A null destination means the
            // back buffer.
            GraphicsDevice.SetRenderTarget(destination);
            Viewport viewport = GraphicsDevice.Viewport;
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque, SamplerState.LinearClamp, null, null, effect);
            spriteBatch.Draw(source, new Rectangle(0, 0, viewport.Width, viewport.Height), Color.White);
            spriteBatch.End();
        }

        static void SetParameter(Effect effect, string name, float value)
        {
            EffectParameter parameter = effect.Parameters[name];
            if (parameter != null)
                parameter.SetValue(value);
        }

        /// <summary>Gaussian weights and offsets for a blur along (dx, dy), as wide as BlurAmount.</summary>
        void SetBlurParameters(Effect effect, float dx, float dy)
        {
            EffectParameter weights = effect.Parameters["SampleWeights"], offsets = effect.Parameters["SampleOffsets"];
            if (weights == null || offsets == null)
                return;
            // The sample count is taken from the effect's array. Index 0 is the centre, and each
            // pair that follows is mirrored on both sides: with 15 samples there are 7 pairs at
            // ±1.5, ±3.5, … ±13.5 texels. The half-texel positions let LinearClamp filtering blend
            // two neighbouring texels in each fetch.
            int count = weights.Elements.Count;
            float[] sampleWeights = new float[count];
            Vector2[] sampleOffsets = new Vector2[count];
            sampleWeights[0] = Gaussian(0);
            float total = sampleWeights[0];
            for (int i = 0; i < count / 2; i++)
            {
                float weight = Gaussian(i + 1);
                sampleWeights[i * 2 + 1] = sampleWeights[i * 2 + 2] = weight;
                total += weight * 2;
                Vector2 delta = new Vector2(dx, dy) * (i * 2 + 1.5f);
                sampleOffsets[i * 2 + 1] = delta;
                sampleOffsets[i * 2 + 2] = -delta;
            }
            // Dividing by the sum makes the weights add up to 1, so the blur keeps overall
            // brightness.
            for (int i = 0; i < count; i++)
                sampleWeights[i] /= total;
            weights.SetValue(sampleWeights);
            offsets.SetValue(sampleOffsets);
        }

        float Gaussian(float n)
        {
            // The clamp keeps theta above zero, so a BlurAmount of 0 or less does not divide by
            // zero. With the default BlurAmount of 4, Gaussian(0) ≈ 0.1995 and Gaussian(1) ≈
            // 0.1934; the leading factor cancels once the weights are normalized.
            float theta = Math.Max(0.01f, Settings.BlurAmount);
            return (float)(1.0 / Math.Sqrt(2 * Math.PI * theta) * Math.Exp(-(n * n) / (2 * theta * theta)));
        }
    }

    /// <summary>How strong the bloom is and how it blends with the picture.</summary>
    public class BloomSettings
    {
        public string Name;
        /// <summary>
        /// Public fields rather than properties, because TweenTowardsBloomSetting passes them by
        /// ref. BloomThreshold feeds the extract pass, BlurAmount sets the Gaussian width, and the
        /// other four feed the combine pass.
        /// </summary>
        public float BloomThreshold;
        public float BlurAmount;
        public float BloomIntensity;
        public float BaseIntensity;
        public float BloomSaturation;
        public float BaseSaturation;

        public BloomSettings(string name, float bloomThreshold, float blurAmount, float bloomIntensity, float baseIntensity, float bloomSaturation, float baseSaturation)
        {
            Name = name;
            BloomThreshold = bloomThreshold;
            BlurAmount = blurAmount;
            BloomIntensity = bloomIntensity;
            BaseIntensity = baseIntensity;
            BloomSaturation = bloomSaturation;
            BaseSaturation = baseSaturation;
        }
    }
}
