// Stand-in for XNA's Video, VideoPlayer and the video content reader. MonoGame DesktopGL
// declares Video and VideoPlayer but throws NotImplementedException from both constructors,
// so these types of the same names are compiled into the game itself (the compiler prefers
// them, warning CS0436). This is a device stand-in: a video plays nothing. The player is
// Playing for the video's duration and then Stopped, and GetTexture() gives a blank frame of
// the video's size. The video's content (width, height, duration in seconds) is read by
// VideoReader below, which its .xnb names.
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    public class Video
    {
        public Video(GraphicsDevice device, int width, int height, TimeSpan duration)
        {
            GraphicsDevice = device;
            Width = width;
            Height = height;
            Duration = duration;
        }

        public GraphicsDevice GraphicsDevice { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public TimeSpan Duration { get; private set; }
    }

    public class VideoPlayer
    {
        private Video video;
        private Texture2D frame;
        private readonly Stopwatch clock = new Stopwatch();

        public MediaState State
        {
            get
            {
                if (video == null || clock.Elapsed >= video.Duration)
                    return MediaState.Stopped;
                return MediaState.Playing;
            }
        }

        public void Play(Video video)
        {
            this.video = video;
            frame = new Texture2D(video.GraphicsDevice, video.Width, video.Height);
            clock.Restart();
        }

        public Texture2D GetTexture()
        {
            return frame;
        }
    }

    public class VideoReader : ContentTypeReader<Video>
    {
        protected override Video Read(ContentReader input, Video existingInstance)
        {
            var graphics = (IGraphicsDeviceService)input.ContentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService));
            int width = input.ReadInt32();
            int height = input.ReadInt32();
            float seconds = input.ReadSingle();
            return new Video(graphics.GraphicsDevice, width, height, TimeSpan.FromSeconds(seconds));
        }
    }
}
