// Stand-in for XNA's Video and VideoPlayer (the pause screen's trailer), which MonoGame DesktopGL does
// not have. A Video is only its size and duration, as its content file gives them; the player keeps its
// state and volume and shows a blank frame of the video's size.
using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    public sealed class Video
    {
        internal Texture2D Frame;

        public int Width { get; private set; }
        public int Height { get; private set; }
        public TimeSpan Duration { get; private set; }

        internal Video(GraphicsDevice graphicsDevice, int width, int height, TimeSpan duration)
        {
            Width = width;
            Height = height;
            Duration = duration;
            Frame = new Texture2D(graphicsDevice, width, height);
            Color[] black = new Color[width * height];
            for (int i = 0; i < black.Length; i++)
                black[i] = Color.Black;
            Frame.SetData(black);
        }
    }

    public sealed class VideoPlayer
    {
        Video video;

        public MediaState State { get; private set; } = MediaState.Stopped;
        public float Volume { get; set; } = 1f;

        public void Play(Video video)
        {
            this.video = video;
            State = MediaState.Playing;
        }

        public void Stop()
        {
            State = MediaState.Stopped;
        }

        public Texture2D GetTexture()
        {
            return video.Frame;
        }
    }
}

namespace Microsoft.Xna.Framework.Content
{
    // Reads the placeholder video file: its duration in milliseconds, width and height.
    public class VideoReader : ContentTypeReader<Microsoft.Xna.Framework.Media.Video>
    {
        protected override Microsoft.Xna.Framework.Media.Video Read(ContentReader input, Microsoft.Xna.Framework.Media.Video existingInstance)
        {
            int duration = input.ReadInt32();
            int width = input.ReadInt32();
            int height = input.ReadInt32();
            IGraphicsDeviceService graphics = (IGraphicsDeviceService)input.ContentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService));
            return new Microsoft.Xna.Framework.Media.Video(graphics.GraphicsDevice, width, height, TimeSpan.FromMilliseconds(duration));
        }
    }
}
