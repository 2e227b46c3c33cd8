// Stand-in for the video player: MonoGame DesktopGL's VideoPlayer throws NotImplementedException.
// Declared in the game's namespace ReflectionsName so that it is the one the tutorials use. It
// keeps the play state and position and hands out a blank frame of the video's size.
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace ReflectionsName
{
    public class VideoPlayer : IDisposable
    {
        readonly Stopwatch clock = new Stopwatch();
        Video video;
        Texture2D frame;

        public float Volume { get; set; }
        public bool IsMuted { get; set; }
        public bool IsLooped { get; set; }
        public MediaState State { get; private set; } = MediaState.Stopped;
        public TimeSpan PlayPosition => clock.Elapsed;

        public void Play(Video newVideo)
        {
            video = newVideo;
            clock.Restart();
            State = MediaState.Playing;
        }

        public void Pause()
        {
            if (State != MediaState.Playing)
                return;
            clock.Stop();
            State = MediaState.Paused;
        }

        public void Resume()
        {
            if (State != MediaState.Paused)
                return;
            clock.Start();
            State = MediaState.Playing;
        }

        public void Stop()
        {
            clock.Reset();
            State = MediaState.Stopped;
        }

        public Texture2D GetTexture()
        {
            if (frame == null && video != null)
            {
                frame = new Texture2D(RunningGame.Get().GraphicsDevice, Math.Max(1, video.Width), Math.Max(1, video.Height));
            }
            return frame;
        }

        public void Dispose()
        {
            Stop();
            frame?.Dispose();
            frame = null;
        }
    }
}
