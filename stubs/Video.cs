// Stand-in for XNA's Video: DesktopGL's Video cannot be made (it throws NotImplementedException),
// so the game's videos load as this type instead. It is in the global namespace so that the
// game's files, which import Microsoft.Xna.Framework.Media, find it first. A video holds only
// what the game reads of it; the VideoPlayer stand-in plays it.
using System;
using Microsoft.Xna.Framework.Content;

public class Video
{
    public TimeSpan Duration { get; private set; }
    public int Width { get; private set; }
    public int Height { get; private set; }
    public float FramesPerSecond { get; private set; }

    /// <summary>Reads a video: its length in milliseconds, its size and its frame rate.</summary>
    public class Reader : ContentTypeReader<Video>
    {
        protected override Video Read(ContentReader input, Video existingInstance)
        {
            return new Video
            {
                Duration = TimeSpan.FromMilliseconds(input.ReadInt32()),
                Width = input.ReadInt32(),
                Height = input.ReadInt32(),
                FramesPerSecond = input.ReadSingle(),
            };
        }
    }
}
