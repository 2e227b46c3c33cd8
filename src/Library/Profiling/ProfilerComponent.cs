/*
 * Every five seconds of game time, makes all registered profilers publish and reset their
 * averages. While the editor is running, it then checks the average frame time against three
 * thresholds. Above 100 ms it shows a message and forces the editor screen back to edit mode, and
 * above 60 ms it shows a message every period. Above 30 ms it shows a message only while a shared
 * flag is unset, and then sets that flag.
 */
using Microsoft.Xna.Framework;
using CastleCrushers.Source;

namespace Library.Profiling
{
    public class ProfilerComponent:GameComponent
    {
        /// <summary>
        /// Set by the constructor so Profiler.Print can write TotalFrameMS back here.
        /// </summary>
        public static ProfilerComponent Instance;

        public float TotalFrameMS = 0;

        private double totalTime = 0;

        public ProfilerComponent(Game game)
            : base(game)
        {
            Instance = this;
        }

        public override void Update(GameTime gameTime)
        {
            totalTime += gameTime.ElapsedGameTime.TotalSeconds;

            if (totalTime >= 5)
            {
                foreach (var profiler in Profiler.AllProfilers)
                {
                    profiler.Print(totalTime);
                }

                totalTime = 0;

                // TotalFrameMS keeps its last value if no "Whole Game" profiler exists, so the
                // checks below can reuse an old figure.
                if (g_Constants.GET.EditorState == EditorStateType.RUNNING)
                {
                    if (TotalFrameMS > 100)
                    {
                        new Project_Universe_XNA.Source.Textors.TextorMessage("Warning critical framerate detected.", "Delete some objects now !!!");

                        // The editor screen may not exist, in which case only the message is
                        // shown.
                        if (GameStateManagement.EditorScreen.GET != null)
                        {
                            GameStateManagement.EditorScreen.GET.ChangeToEditMode();
                            GameStateManagement.EditorScreen.GET.TimeToCanChangeStateAgain = 1.0f;
                        }
                    }
                    else if (TotalFrameMS > 60)
                    {
                        new Project_Universe_XNA.Source.Textors.TextorMessage("Warning very low framerate detected.", "You should delete some objects");
                    }
                    else if (TotalFrameMS > 30)
                    {
                        // The flag is not cleared here, so this lowest warning appears at most
                        // once unless other code resets it.
                        if (!g_Constants.GET.HasShownFrameRateWarning)
                        {
                            new Project_Universe_XNA.Source.Textors.TextorMessage("Warning low framerate detected.", "Dont add too many more objects");
                            g_Constants.GET.HasShownFrameRateWarning = true;
                        }
                    }
                }
            }
        }
    }
}
