using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CyviRex.Phys;
using CyviRex.Phys.Controllers;

using CastleCrushers.Source;

namespace Tutorials.Source
{
    /// <summary>
    /// Singleton Class
    /// </summary>
    public class g_Game
    {
        public InactivityController inactivityController;
        public PhysicsSimulator physicsSimulator;
        public List<PhysicsObjects.PhysicsObject> WorldObjects;

        public GameMode CurrentGameMode = GameMode.MENUSCREEN;

        #region singleton
        /// <summary>
        /// Created eagerly by the static initializer, so GET never returns null. physicsSimulator
        /// and inactivityController stay null until Initialize runs.
        /// </summary>
        private static readonly g_Game m_Instance = new g_Game();

        public static g_Game GET
        {
            get { return m_Instance; }
        }
        #endregion

        private static readonly Library.Profiling.Profiler ProfilerGamePhysics = new Library.Profiling.Profiler("Update Game Physics");
        private static readonly Library.Profiling.Profiler ProfilerParticles = new Library.Profiling.Profiler("Draw Particles");
        private static readonly Library.Profiling.Profiler ProfilerUpdateParticles = new Library.Profiling.Profiler("Update Particles");
        /// <summary>
        /// Iterate through both lists to find the ID
        /// </summary>
        /// <param name="in_ID">ID to look for</param>
        /// <returns></returns>
        public PhysicsObjects.PhysicsObject FindPhysicsObjectFromID(int in_ID)
        {
            // Only the editor copy lists are searched, not WorldObjects. Objects are checked
            // before spring parents, so on a duplicate ID the object wins. Returns null when
            // nothing matches.
            for (int i = 0; i < GameStateManagement.g_EditorStats.GET.copyListObjects.Count; ++i)
            {
                if (GameStateManagement.g_EditorStats.GET.copyListObjects[i].ID == in_ID)
                {
                    return GameStateManagement.g_EditorStats.GET.copyListObjects[i];
                }
            }


            for (int e = 0; e < GameStateManagement.g_EditorStats.GET.copyListSpringParents.Count; ++e)
            {
                if (GameStateManagement.g_EditorStats.GET.copyListSpringParents[e].ID == in_ID)
                {
                    return GameStateManagement.g_EditorStats.GET.copyListSpringParents[e];
                }
            }


            return null;
        }

        /// <summary>
        /// Only iterate through the List.WorldObject. Useful for search joints, for example
        /// </summary>
        /// <param name="in_ID">ID to look for</param>
        /// <returns></returns>
        public PhysicsObjects.PhysicsObject FindPhysicsObjectFromIDWorldListOnly(int in_ID)
        {
            // WorldObjects must be assigned before this is called. The first match wins, and null
            // means no match.
            for (int i = 0; i < GET.WorldObjects.Count; ++i)
            {
                if (GET.WorldObjects[i].ID == in_ID)
                {
                    return GET.WorldObjects[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Runs game start
        /// </summary>
        public void Initialize(Microsoft.Xna.Framework.Game in_Game)
        {
            // Positive Y pulls downward in XNA screen coordinates. The simulator must exist before
            // ResetPhysics, which clears it first.
            physicsSimulator = new PhysicsSimulator(new Vector2(0, 250));
            ResetPhysics();
        }

        /// <summary>
        /// Load Physics World Shapes/Objects Here
        /// </summary>
        public void Load(Microsoft.Xna.Framework.Game in_Game)
        {
        }

        /// <summary>
        /// Clear the physics simulator and Resets all
        /// the settings we created back to factory settings.
        /// The PhysicsDemo does not use all the settings that
        /// we initially set. So we use this to reset them.
        /// </summary>
        public void ResetPhysics()
        {
            // Clear runs before the settings are applied, so a reset never keeps stale bodies
            // under the new tuning.
            physicsSimulator.Clear();
            //these are just basic settings for any physics simulator
            physicsSimulator.AllowedPenetration = 0.03f;
            physicsSimulator.BiasFactor = 0.4f;
            physicsSimulator.Iterations = 7;
            physicsSimulator.MaxContactsToResolve = 2;
            physicsSimulator.EnableDiagnostics = false;

            //only one inactivity controller can be present in physicsSimulator.
            //so dont add another one if its already present.
            if (physicsSimulator.ControllerList.Count != 0)
                return;
            //make an inactivity controller                
            inactivityController = new InactivityController(physicsSimulator);
            // The guard counts any controller. If another controller is already present, none is
            // created here and inactivityController keeps its old value.
            physicsSimulator.Add(inactivityController);
        }

        /// <summary>
        /// Game Physics Simulation Updated Here. 
        /// This function is called after all input has been updated.<br></br>
        /// NOTE:<br></br>
        /// - Physics sim is only called if it's not in editor mode
        /// </summary>
        /// <param name="in_GameTime">Time passed since the last call to Draw.</param>
        public void Update(GameTime in_GameTime)
        {
            switch (CurrentGameMode)
            {
                case (GameMode.GAME2DMODE):
                case (GameMode.GAME3DMODE):
                case (GameMode.EDITOR2DMODE):
                case (GameMode.EDITOR3DMODE):

                    // In the EDIT state, both physics and particles freeze in all four play and
                    // editor modes.
                    if (g_Constants.GET.EditorState == g_Constants.EditorMode.EDIT)
                        break;

                    ProfilerGamePhysics.Start();
                    // The step is fixed and ignores GameTime, so simulated speed follows frame
                    // rate. At 60 fps with SlowMotion 1, one real second advances 0.6 simulated
                    // seconds. With SlowMotion 0.5, each step is 0.005.
                    physicsSimulator.Update(0.01f * g_Constants.GET.SlowMotion);
                    ProfilerGamePhysics.Stop();

                    ProfilerUpdateParticles.Start();
                    // Particles advance by real game time, so SlowMotion does not slow them.
                    g_ParticleEmitters.GET.Update(in_GameTime);
                    ProfilerUpdateParticles.Stop();
                    break;

                case (GameMode.ERROR):
                    // ERROR throws on every frame until the mode changes.
                    throw new Exception(@"Game Mode Is Set To Error :(");

                case (GameMode.MENUSCREEN):
                case (GameMode.OTHER):
                    break;
            }
        }

        /// <summary>
        /// All sprite batch rendering here. <br></br>
        /// This is called after rendering all shaders (e.g. White Background, Maths Shader). <br></br>
        /// This is  be called before applying other shaders (e.g. Particles, Post Processing)
        /// NOTE:
        /// - This is called BEFORE "g_Render.PostSpriteRender()"
        /// - This is called AFTER "g_Render.PostRenderingToScreen()"
        /// </summary>
        /// <param name="in_GameTime">Time passed since the last call to Draw.</param>
        public void RenderSpriteBatchStuff(GameTime in_GameTime, SpriteBatch in_SpriteBatch)
        {
            switch (CurrentGameMode)
            {
                case (GameMode.GAME2DMODE):
                case (GameMode.GAME3DMODE):                
                case (GameMode.EDITOR2DMODE):                
                case (GameMode.EDITOR3DMODE):
                    // Every mode except ERROR draws nothing here.
                    break;
                case (GameMode.ERROR):
                    throw new Exception(@"Game Mode Is Set To Error :(");
                case (GameMode.MENUSCREEN):
                case (GameMode.OTHER):
                    break;
            }
        }

        /// <summary>
        /// All Shader Rendering Here<br></br>
        /// NOTE: <br></br>
        /// - This is called BEFORE "g_Render.PostRenderingToScreen()"
        /// </summary>
        /// <param name="in_GameTime">Time passed since the last call to Draw.</param>
        public void RenderOtherShaders(GameTime in_GameTime)
        {
            //Do Rendering Stuff here
            switch (CurrentGameMode)
            {
                // Particles are drawn only in the 2D modes. The 3D modes fall through to the no-op
                // case.
                case(GameMode.EDITOR2DMODE):
                    ProfilerParticles.Start();
                    g_ParticleEmitters.GET.Render(in_GameTime);
                    ProfilerParticles.Stop();
                    break;

                case (GameMode.GAME2DMODE):
                    ProfilerParticles.Start();
                    g_ParticleEmitters.GET.Render(in_GameTime);
                    ProfilerParticles.Stop();
                    break;
          
                case(GameMode.ERROR):
                    throw new Exception(@"Game Mode Is Set To Error :(");

                case (GameMode.EDITOR3DMODE):
                case (GameMode.GAME3DMODE):
                case (GameMode.MENUSCREEN):
                case (GameMode.OTHER):
                    break;
            }
        }
    }
}
