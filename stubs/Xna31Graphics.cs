// Replacement for XNA 3.1 graphics members that MonoGame (the XNA 4 API) lacks: the 3.1 blend and
// state enums with the SpriteBatch.Begin overloads that take them, Effect/EffectPass Begin/End,
// ResolveTexture2D with GraphicsDevice.ResolveBackBuffer, SetRenderTarget(int, ...), the shader
// profile settings, GameTime.ElapsedRealTime and Thread.SetProcessorAffinity.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode { None, AlphaBlend, Additive }

    public enum SaveStateMode { None, SaveState }

    public enum ShaderProfile { PS_1_1, PS_2_0, PS_3_0, VS_1_1, VS_2_0, VS_3_0 }

    /// <summary>A texture that receives a copy of the back buffer (XNA 3.1).</summary>
    public class ResolveTexture2D : Texture2D
    {
        public ResolveTexture2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
            : base(graphicsDevice, width, height, numberLevels > 1, format) { }
    }

    public static class Xna31GraphicsExtensions
    {
        // XNA 3.1 blended alpha without premultiplying it.
        static BlendState Map(SpriteBlendMode mode)
        {
            switch (mode)
            {
                case SpriteBlendMode.Additive: return BlendState.Additive;
                case SpriteBlendMode.None: return BlendState.Opaque;
                default: return BlendState.NonPremultiplied;
            }
        }

        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, Map(blendMode));
        }

        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            spriteBatch.Begin(sortMode, Map(blendMode));
        }

        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode, Matrix transformMatrix)
        {
            spriteBatch.Begin(sortMode, Map(blendMode), null, null, null, null, transformMatrix);
        }

        // A pass sets its shaders when it begins. An Immediate SpriteBatch draws with them; a
        // Deferred one sets its own shaders at End, so an effect begun around it changes nothing.
        public static void Begin(this Effect effect) { }
        public static void End(this Effect effect) { }
        public static void Begin(this EffectPass pass) { pass.Apply(); }
        public static void End(this EffectPass pass) { }

        public static void SetRenderTarget(this GraphicsDevice graphicsDevice, int renderTargetIndex, RenderTarget2D renderTarget)
        {
            graphicsDevice.SetRenderTarget(renderTarget);
        }

        /// <summary>
        /// The game asks for the copy during Update, when the back buffer holds nothing drawn yet,
        /// so the copy is made at the end of the next frame's Draw.
        /// </summary>
        public static void ResolveBackBuffer(this GraphicsDevice graphicsDevice, ResolveTexture2D resolveTarget)
        {
            BackBufferCopier.Request(resolveTarget);
        }

        extension(GraphicsDeviceManager graphics)
        {
            public ShaderProfile MinimumPixelShaderProfile
            {
                get => graphics.GraphicsProfile == GraphicsProfile.HiDef ? ShaderProfile.PS_3_0 : ShaderProfile.PS_2_0;
                set => graphics.GraphicsProfile = value == ShaderProfile.PS_3_0 ? GraphicsProfile.HiDef : graphics.GraphicsProfile;
            }

            public ShaderProfile MinimumVertexShaderProfile
            {
                get => graphics.GraphicsProfile == GraphicsProfile.HiDef ? ShaderProfile.VS_3_0 : ShaderProfile.VS_2_0;
                set => graphics.GraphicsProfile = value == ShaderProfile.VS_3_0 ? GraphicsProfile.HiDef : graphics.GraphicsProfile;
            }
        }
    }

    /// <summary>Copies the back buffer into the requested textures once a frame has been drawn.</summary>
    sealed class BackBufferCopier : DrawableGameComponent
    {
        static readonly List<ResolveTexture2D> pending = new List<ResolveTexture2D>();
        static BackBufferCopier copier;

        BackBufferCopier(Game game) : base(game) { DrawOrder = int.MaxValue; }

        internal static void Request(ResolveTexture2D target)
        {
            lock (pending)
                pending.Add(target);
            Game game = RunningGame.Get();
            if (copier == null && game != null)
            {
                copier = new BackBufferCopier(game);
                game.Components.Add(copier);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            ResolveTexture2D[] targets;
            lock (pending)
            {
                targets = pending.ToArray();
                pending.Clear();
            }
            foreach (ResolveTexture2D target in targets)
            {
                Color[] pixels = new Color[target.Width * target.Height];
                GraphicsDevice.GetBackBufferData(new Rectangle(0, 0, target.Width, target.Height), pixels, 0, pixels.Length);
                target.SetData(pixels);
            }
        }
    }

    static class RunningGame
    {
        // MonoGame keeps the running game in an internal static property.
        static readonly PropertyInfo instance = typeof(Game).GetProperty("Instance", BindingFlags.Static | BindingFlags.NonPublic);

        internal static Game Get() => instance?.GetValue(null) as Game;
    }
}

namespace Microsoft.Xna.Framework
{
    public static class Xna31GameTimeExtensions
    {
        extension(GameTime gameTime)
        {
            public TimeSpan ElapsedRealTime => gameTime.ElapsedGameTime;
        }
    }
}

namespace System.Threading
{
    public static class Xna31ThreadExtensions
    {
        public static void SetProcessorAffinity(this Thread thread, params int[] hardwareThreads)
        {
            // Xbox 360 only: a PC schedules threads itself.
        }
    }
}
