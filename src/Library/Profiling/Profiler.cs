/*
 * Times named sections across frames and turns their total into an average per frame. Each
 * instance adds itself to a shared static list. Start must come before Stop, and Print publishes
 * the average and resets the totals.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Library.Profiling
{
    public class Profiler
    {
        public static List<Profiler> AllProfilers = new List<Profiler>();

        double elapsedTime;

        public float FramesOfData = 0;

        string name;

        public Stopwatch stopwatch;

        public Profiler(string name)
        {
            this.name = name;

            AllProfilers.Add(this);
        }

        public void Start()
        {
            stopwatch = Stopwatch.StartNew();
        }

        public void Stop()
        {
            // Reads the running stopwatch without stopping it; calling Stop before any Start
            // throws because stopwatch is still null.
            elapsedTime += stopwatch.Elapsed.TotalSeconds;

            FramesOfData++;
        }

        public void Print(double totalTime)
        {
            switch (name)
            {

                case "Whole Game":
                    // Only the "Whole Game" profiler publishes a value. For example, 4 s over 50
                    // frames gives 1000*4/50 = 80 ms; with no frames both values are 0 and the
                    // result is NaN.
                    ProfilerComponent.Instance.TotalFrameMS = (float)(1000 * (elapsedTime) / FramesOfData);
                    break;
            }

            elapsedTime = 0;
            FramesOfData = 0;
        }
    }
}
