/*
 * Loads, updates and draws two fixed sets of ProjectMercury particle effects through one shared
 * instance: nine gameplay effects drawn by a point-sprite renderer and four full-screen weather
 * effects drawn by a sprite-batch renderer. Startup must run first, because it creates both arrays
 * that Update and Render index. Both renderers must be assigned before Load passes them gameplay
 * content. Each frame, Update advances every effect by the elapsed seconds, and Render draws each
 * emitter of each effect through the camera transform.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using CyviRex.Phys;
using NORTALOR;
using StackIt.Code;
using GameStateManagement;
using CyviRex;
using CastleCrushers.Source;
using CastleCrushers.Cameras;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Renderers;
using ParticleEffect = ProjectMercury.ParticleEffect;

namespace CastleCrushers.Source
{
    public class g_ParticleEmitters 
    {
        /// <summary>
        /// Created once when the type initialises, and GET always returns this same object.
        /// </summary>
        private static readonly g_ParticleEmitters instance = new g_ParticleEmitters();
        public static g_ParticleEmitters GET
        {
            get
            {
                return instance;
            }
        }

        public ParticleEffect[] PolyParticleEffects;
        public PointSpriteRenderer Renderer;

        public SpriteBatchRenderer SpriteRenderer;
        
        //0 = snow
        //1 = rain
        //2 = clouds
        //3 = storm
        public ParticleEffect[] WorldParticleEffects;

        public void Startup()
        {
            PolyParticleEffects = new ParticleEffect[9];
            WorldParticleEffects = new ParticleEffect[4];

            for (int i = 0; i < 9; i++)
            {
                // The asset name is the ParticleType member name for each index from 0 to 8, so
                // the first nine members of that enum must match asset files.
                PolyParticleEffects[i] = g_ContentLoader.ParticleContent.Load<ParticleEffect>("Particles//" + (ParticleType)i);
            }
            WorldParticleEffects[0] = g_ContentLoader.ParticleContent.Load<ParticleEffect>("Particles//FullscreenSnow");
            WorldParticleEffects[1] = g_ContentLoader.ParticleContent.Load<ParticleEffect>("Particles//FullscreenRain");
            WorldParticleEffects[2] = g_ContentLoader.ParticleContent.Load<ParticleEffect>("Particles//FullscreenClouds");
            WorldParticleEffects[3] = g_ContentLoader.ParticleContent.Load<ParticleEffect>("Particles//FullscreenStorm");

            // All effects are loaded before any is initialised, and each then takes its content
            // from the general content manager.
            for (int i = 0; i < 9; i++)
            {
                PolyParticleEffects[i].Initialise();
                PolyParticleEffects[i].LoadContent(g_ContentLoader.GeneralContent);
            }
            for (int i = 0; i < 4; i++)
            {
                WorldParticleEffects[i].Initialise();
                WorldParticleEffects[i].LoadContent(g_ContentLoader.GeneralContent);
            }

        }

        public void Load()
        {
            this.Renderer.LoadContent(g_ContentLoader.ContentGameplay);
            this.SpriteRenderer.LoadContent(g_ContentLoader.ContentGameplay);
        }

        public void Update(GameTime in_GameTime)
        {
            // Elapsed time in seconds: a 16 ms frame gives 0.016.
            float dt = (float)in_GameTime.ElapsedGameTime.TotalSeconds;

            for (int i = 0; i < PolyParticleEffects.Length; i++)
            {
                PolyParticleEffects[i].Update(dt);
            }

            for(int i = 0; i < WorldParticleEffects.Length; i++)
            {
                WorldParticleEffects[i].Update(dt);
            }
        }

        public void Render(GameTime in_GameTime)
        {
            for(int i = 0; i < 9; i++)
            {
                // Indexing an effect gives one of its emitters, and Count is how many emitters it
                // holds.
                for(int j = 0; j < PolyParticleEffects[i].Count; j++)
                {
                    Renderer.RenderEmitter(PolyParticleEffects[i][j], ref g_Camera.GET.transform);
                }
            }

            for(int i = 0; i < 4; i++)
            {
                for(int j = 0; j < WorldParticleEffects[i].Count; j++)
                {
                    SpriteRenderer.RenderEmitter(WorldParticleEffects[i][j], ref g_Camera.GET.transform);
                }
            }
        }
    }
}
