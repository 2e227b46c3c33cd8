using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CastleCrushers.Cameras;
using CyviRex.Phys.Collisions;
using Tutorials.Source;

namespace RalriDor.SimpleSamplesXNA.RenderingSystem
{
    /// <summary>
    /// Draws a body's outline filled with one of the object textures (none for
    /// TextureType.MaxTypes) and tinted with its colour, with a border, in world space through
    /// the camera. The fill is rasterized into a texture when first drawn; drawing uses a batch of its own
    /// with the screen transform worked out here, so an open HUD batch around it is left as it
    /// was. Levels are saved by serializing brushes, so the settings are public.
    /// </summary>
    public class PolygonBrush
    {
        // The largest side of a fill texture; bigger shapes are stretched from it.
        const int MaxFillSize = 256;

        static SpriteBatch batch;
        static Texture2D pixel;
        static readonly Dictionary<TextureType, Color[]> texturePixels = new Dictionary<TextureType, Color[]>();

        public Color _color;
        public Color _borderColor;

        /// <summary>The outline centred on its centroid: the shape as the body holds it.</summary>
        [XmlIgnore]
        public Vertices ActualVertices = new Vertices();

        Vertices vertices;
        Texture2D fill;
        TextureType fillTexture;
        bool fillTextured;
        Vector2 fillMin;
        float fillStep;

        public PolygonBrush() { }

        public PolygonBrush(Vertices vertices, Color color, Color borderColor, float borderThickness, float layer, TextureType texture)
        {
            Vertices = vertices;
            _color = color;
            _borderColor = borderColor;
            BorderThickness = borderThickness;
            Layer = layer;
            MyTexture = texture;
        }

        public Color Color { get { return _color; } }
        public Color BorderColor { get { return _borderColor; } }
        public float BorderThickness { get; set; }
        public float Layer { get; set; }
        public TextureType MyTexture { get; set; }

        /// <summary>Setting the outline (even to itself) rebuilds what is drawn.</summary>
        public Vertices Vertices
        {
            get { return vertices; }
            set
            {
                vertices = value;
                ActualVertices = new Vertices();
                if (value == null)
                    return;
                Vector2 centroid = value.GetCentroid();
                foreach (Vector2 v in value)
                    ActualVertices.Add(v - centroid);
                fill = null;
            }
        }

        public void Load(GraphicsDevice graphicsDevice)
        {
            if (batch == null || batch.GraphicsDevice != graphicsDevice)
            {
                batch = new SpriteBatch(graphicsDevice);
                pixel = new Texture2D(graphicsDevice, 1, 1);
                pixel.SetData(new[] { Color.White });
            }
        }

        /// <summary>The colours are applied as the brush is drawn, so nothing needs rebuilding.</summary>
        public void UpdateColor() { }

        public void Render(Vector2 position, float rotation)
        {
            Render(position, rotation, _color, _borderColor);
        }

        public void Render(Vector2 position, float rotation, Color color, Color borderColor)
        {
            Draw(position, rotation, color, borderColor, MyTexture != TextureType.MaxTypes);
        }

        /// <summary>Plain fill in the brush colour and its outline, whatever the texture.</summary>
        public void RenderUntexturedWithOutline(Vector2 position, float rotation)
        {
            Draw(position, rotation, _color, _borderColor, false);
        }

        void Draw(Vector2 position, float rotation, Color color, Color borderColor, bool textured)
        {
            GraphicsDevice device = g_Camera.GET.Graphics.GraphicsDevice;
            if (batch == null || batch.GraphicsDevice != device)
                Load(device);
            if (fill == null || fillTextured != textured || (textured && fillTexture != MyTexture))
                BuildFill(device, textured);

            Matrix transform = g_Camera.GET.transform;
            float zoom = transform.M11;
            Vector2 screen = Vector2.Transform(position, transform);
            batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.LinearClamp, null, null);
            if (fill != null)
                batch.Draw(fill, screen, null, color, rotation, -fillMin / fillStep, zoom * fillStep, SpriteEffects.None, 0);
            float thickness = Math.Max(1f, BorderThickness * zoom);
            for (int i = 0; i < ActualVertices.Count; i++)
            {
                Vector2 a = screen + Rotate(ActualVertices[i], rotation) * zoom;
                Vector2 b = screen + Rotate(ActualVertices[(i + 1) % ActualVertices.Count], rotation) * zoom;
                Vector2 edge = b - a;
                batch.Draw(pixel, a, null, borderColor, (float)Math.Atan2(edge.Y, edge.X), new Vector2(0, 0.5f),
                    new Vector2(edge.Length(), thickness), SpriteEffects.None, 0);
            }
            batch.End();
        }

        static Vector2 Rotate(Vector2 v, float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            return new Vector2(v.X * c - v.Y * s, v.X * s + v.Y * c);
        }

        /// <summary>
        /// Rasterizes the outline into a texture: the object texture tiled in the body's space
        /// (rotating with it), or plain white, and clear outside the shape.
        /// </summary>
        void BuildFill(GraphicsDevice device, bool textured)
        {
            fill = null;
            fillTextured = textured;
            fillTexture = MyTexture;
            if (ActualVertices.Count < 3)
                return;
            Vector2 min = new Vector2(float.MaxValue), max = new Vector2(float.MinValue);
            foreach (Vector2 v in ActualVertices)
            {
                min = Vector2.Min(min, v);
                max = Vector2.Max(max, v);
            }
            Vector2 size = max - min;
            float step = Math.Max(1f, Math.Max(size.X, size.Y) / MaxFillSize);
            int width = Math.Max(1, (int)Math.Ceiling(size.X / step)), height = Math.Max(1, (int)Math.Ceiling(size.Y / step));

            Texture2D source = textured ? g_ContentLoader.GET.ObjectTextures[(int)MyTexture] : null;
            Color[] sourcePixels = source == null ? null : PixelsOf(MyTexture, source);
            Color[] pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Vector2 p = min + new Vector2(x + 0.5f, y + 0.5f) * step;
                    if (!ActualVertices.Encloses(p))
                        continue;
                    if (sourcePixels == null)
                        pixels[y * width + x] = Color.White;
                    else
                    {
                        int sx = Wrap((int)Math.Floor(p.X), source.Width), sy = Wrap((int)Math.Floor(p.Y), source.Height);
                        Color c = sourcePixels[sy * source.Width + sx];
                        c.A = 255;
                        pixels[y * width + x] = c;
                    }
                }
            }
            Texture2D texture = new Texture2D(device, width, height);
            texture.SetData(pixels);
            fillMin = min;
            fillStep = step;
            fill = texture;
        }

        static Color[] PixelsOf(TextureType type, Texture2D texture)
        {
            lock (texturePixels)
            {
                Color[] pixels;
                if (!texturePixels.TryGetValue(type, out pixels))
                {
                    pixels = new Color[texture.Width * texture.Height];
                    texture.GetData(pixels);
                    texturePixels[type] = pixels;
                }
                return pixels;
            }
        }

        static int Wrap(int value, int size)
        {
            int wrapped = value % size;
            return wrapped < 0 ? wrapped + size : wrapped;
        }
    }

    /// <summary>A ring drawn as one sprite through a batch that is already open.</summary>
    public class CircleBrush
    {
        static readonly Dictionary<int, Texture2D> rings = new Dictionary<int, Texture2D>();

        readonly int radius;
        readonly Color fillColor, borderColor;
        Texture2D ring;

        public CircleBrush(int radius, Color fillColor, Color borderColor)
        {
            this.radius = radius;
            this.fillColor = fillColor;
            this.borderColor = borderColor;
        }

        /// <summary>Makes (once for each radius and pair of colours) the ring's texture.</summary>
        public void Load(GraphicsDevice graphicsDevice)
        {
            int key = radius ^ (int)fillColor.PackedValue * 31 ^ (int)borderColor.PackedValue * 17;
            lock (rings)
            {
                if (rings.TryGetValue(key, out ring) && ring.GraphicsDevice == graphicsDevice)
                    return;
                int size = radius * 2 + 1;
                Color[] pixels = new Color[size * size];
                for (int y = 0; y < size; y++)
                    for (int x = 0; x < size; x++)
                    {
                        float distance = Vector2.Distance(new Vector2(x, y), new Vector2(radius, radius));
                        if (distance <= radius)
                            pixels[y * size + x] = distance > radius - 2 ? borderColor : fillColor;
                    }
                ring = new Texture2D(graphicsDevice, size, size);
                ring.SetData(pixels);
                rings[key] = ring;
            }
        }

        public void Render(SpriteBatch spriteBatch, Vector2 position)
        {
            spriteBatch.Draw(ring, position, null, Color.White, 0, new Vector2(radius, radius), 1f, SpriteEffects.None, 0);
        }
    }
}
