/*
 * Checks particle effects, a polygon brush and bloom tweening inside the running game. The shared
 * fixture starts the game to the main menu before each test, so content and the main game object
 * exist. Particle effects are loaded from content and initialised before they are triggered; the
 * brush and bloom settings are built directly and checked value by value.
 */
using System.IO;
using System.Xml.Serialization;
using CastleCrushers.Source;
using CyviRex.Phys.Collisions;
using Microsoft.Xna.Framework;
using ProjectMercury;
using ProjectMercury.Emitters;
using RalriDor.SimpleSamplesXNA.RenderingSystem;
using SpaceGame;
using Tutorials.Source;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class RenderingTests
    {
        readonly GameFixture game;

        public RenderingTests(GameFixture game)
        {
            this.game = game;
            game.StartToMainMenu();
        }

        static ParticleEffect Load(string name)
        {
            ParticleEffect effect = g_ContentLoader.ParticleContent.Load<ParticleEffect>("Particles//" + name);
            effect.Initialise();
            return effect;
        }

        [Fact]
        public void TriggeredParticlesMoveAndAreGoneAfterTheirLifetime()
        {
            ParticleEffect rain = Load("FullscreenRain");
            rain.Trigger(new Vector2(0, -1500));
            Emitter emitter = rain[0];
            Assert.True(emitter.Particles.Count > 0);
            float y = emitter.Particles[0].Position.Y;

            rain.Update(0.5f);
            Assert.True(emitter.Particles[0].Position.Y > y, "rain falls");
            // Updating by the emitter's Term ages every particle past it, so none remain.
            rain.Update(emitter.Term);
            Assert.Empty(emitter.Particles);

            rain.Trigger(Vector2.Zero);
            // KillAllParticles empties the emitter right after a trigger, with no update between.
            rain.KillAllParticles();
            Assert.Empty(emitter.Particles);
        }

        [Fact]
        public void TriggerPolyReleasesParticlesInsideThePlacedPolygon()
        {
            ParticleEffect smoke = Load("SmokePoly");
            PolygonPointCollection box = new PolygonPointCollection { new Vector2(-40, -10), new Vector2(40, -10), new Vector2(40, 10), new Vector2(-40, 10) };
            Vector2 position = new Vector2(500, 300);
            float rotation = MathHelper.PiOver2, amount = 20, size = 1;
            Color colour = Color.Red;

            // The arguments are passed by ref, so the test's own locals are the values used.
            smoke.TriggerPoly(ref position, ref rotation, ref amount, ref size, ref colour, ref box);

            Assert.True(smoke[0].Particles.Count > 10);
            foreach (Particle particle in smoke[0].Particles)
            {
                // Turned a quarter, the 80 by 20 box stands 20 wide and 80 tall.
                Assert.InRange(particle.Position.X, 490, 510);
                // Centred on (500, 300), the turned box spans x 490 to 510 and y 260 to 340.
                Assert.InRange(particle.Position.Y, 260, 340);
                // The colour passed in tints every released particle.
                Assert.Equal(Color.Red, particle.Colour);
            }
        }

        [Fact]
        public void ABrushKeepsWhatALevelSavesOfIt()
        {
            Vertices outline = Vertices.CreateRectangle(100, 40);
            for (int i = 0; i < outline.Count; i++)
                outline[i] += new Vector2(300, 200);
            PolygonBrush brush = new PolygonBrush(outline, new Color(10, 20, 30, 40), Color.Black, 3, 0.5f, TextureType.Lava);
            // ActualVertices holds the outline relative to its centre, so the shift to (300, 200)
            // is taken back out and the first corner reads (-50, -20).
            Assert.Equal(new Vector2(-50, -20), brush.ActualVertices[0]);

            XmlSerializer serializer = new XmlSerializer(typeof(PolygonBrush));
            StringWriter text = new StringWriter();
            serializer.Serialize(text, brush);
            PolygonBrush loaded = (PolygonBrush)serializer.Deserialize(new StringReader(text.ToString()));

            // After the round trip, Vertices holds the shifted outline, not the centred one.
            Assert.Equal(outline, loaded.Vertices);
            Assert.Equal(brush.Color, loaded.Color);
            Assert.Equal(Color.Black, loaded.BorderColor);
            Assert.Equal(3, loaded.BorderThickness);
            Assert.Equal(0.5f, loaded.Layer);
            Assert.Equal(TextureType.Lava, loaded.MyTexture);
        }

        [Fact]
        public void BloomSettingsTweenTowardTheirTargetByTheStep()
        {
            BloomComponent bloom = CCNAMESPACE.CCMain.GET.Bloom;
            bloom.Settings = new BloomSettings("from", 0, 5, 1, 0.2f, 1.3f, 1);
            BloomSettings target = new BloomSettings("to", 1, 1, 0, 1, 1, 1);

            // Each setting moves by at most 0.25 toward the target: threshold 0 to 0.25, blur 5 to
            // 4.75, intensity 1 to 0.75, base intensity 0.2 to 0.45, saturation 1.3 to 1.05, while
            // base saturation is already 1.
            bloom.TweenTowardsBloomSetting(target, 0.25f);
            Assert.Equal(0.25f, bloom.Settings.BloomThreshold);
            Assert.Equal(4.75f, bloom.Settings.BlurAmount);
            Assert.Equal(0.75f, bloom.Settings.BloomIntensity);
            // Five decimal places, because 0.2 + 0.25 and 1.3 - 0.25 are not exact in float.
            Assert.Equal(0.45f, bloom.Settings.BaseIntensity, 5);
            Assert.Equal(1.05f, bloom.Settings.BloomSaturation, 5);
            Assert.Equal(1f, bloom.Settings.BaseSaturation);

            // Blur has the largest gap left, 3.75, which takes 15 steps; twenty steps are enough
            // for every setting to reach its target exactly.
            for (int i = 0; i < 20; i++)
                bloom.TweenTowardsBloomSetting(target, 0.25f);
            Assert.Equal(1f, bloom.Settings.BlurAmount);
            Assert.Equal(0f, bloom.Settings.BloomIntensity);
        }
    }
}
