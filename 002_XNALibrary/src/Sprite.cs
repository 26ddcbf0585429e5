using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// A texture drawn whole, or a sheet of frames laid out row by row (frame n sits at column
    /// n % Columns, row n / Columns) and played at FPS frames a second.
    /// </summary>
    public class Sprite
    {
        /// <summary>
        /// A named run of frames on the sheet.
        /// </summary>
        class Animation
        {
            public int First, Last;
            public bool Loop;
            public Color Color;
        }

        public Texture2D texture;

        Vector2 position;
        Dictionary<string, Animation> animations = new Dictionary<string, Animation>();
        int firstFrame;
        int lastFrame;
        bool endless = true;
        bool playing = true;
        int loopsToPlay;
        float frameTime;
        bool originSet;
        Color color = Color.White;

        public int Rows { get; private set; }
        public int Columns { get; private set; }
        public int FrameWidth { get; private set; }
        public int FrameHeight { get; private set; }
        public int FrameNum { get; private set; }
        public float FPS { get; private set; }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Vector2 Scale { get; set; }
        public float Rotation { get; set; }
        public float Depth { get; set; }

        /// <summary>
        /// The frame shown; whole frame numbers only.
        /// </summary>
        public int CurrFrame { get; set; }

        /// <summary>
        /// What a run does when it ends: true goes back to its first frame, false holds its last.
        /// </summary>
        public bool LoopBack { get; set; }

        /// <summary>
        /// Runs completed since the last Play or PlayAnimation.
        /// </summary>
        public int LoopNumber { get; private set; }

        Vector2 origin;

        /// <summary>
        /// The centre of a frame unless a caller sets it.
        /// </summary>
        public Vector2 Origin
        {
            get { return origin; }
            set { origin = value; originSet = true; }
        }

        /// <summary>
        /// The part of the texture that holds the current frame.
        /// </summary>
        public Rectangle FrameRect
        {
            get { return new Rectangle((CurrFrame % Columns) * FrameWidth, (CurrFrame / Columns) * FrameHeight, FrameWidth, FrameHeight); }
        }

        /// <summary>
        /// One frame: the whole texture.
        /// </summary>
        public Sprite()
            : this(1, 1, 0, 0, 1, 0)
        {
        }

        /// <summary>
        /// An animated sheet. It plays its frames over and over until Play says otherwise.
        /// </summary>
        public Sprite(int rows, int columns, int frameWidth, int frameHeight, int frameNum, float fps)
        {
            Rows = rows;
            Columns = columns;
            FrameWidth = frameWidth;
            FrameHeight = frameHeight;
            FrameNum = frameNum;
            FPS = fps;
            Scale = Vector2.One;
            LoopBack = true;
            lastFrame = frameNum - 1;
        }

        public void LoadContent(ContentManager content, string assetName)
        {
            texture = content.Load<Texture2D>(assetName);
            if (FrameWidth == 0)
            {
                FrameWidth = texture.Width;
                FrameHeight = texture.Height;
            }
            if (!originSet)
                origin = new Vector2(FrameWidth / 2, FrameHeight / 2);
        }

        public void SetPosition(float x, float y)
        {
            position = new Vector2(x, y);
        }

        public void SetPositionX(float x)
        {
            position.X = x;
        }

        public void SetPositionY(float y)
        {
            position.Y = y;
        }

        /// <summary>
        /// Plays the current run of frames the given number of times from its first frame, then
        /// ends it as LoopBack says; 0 stops it on the frame it shows. A call while a counted run
        /// is still going leaves it going.
        /// </summary>
        public void Play(int times)
        {
            if (times <= 0)
            {
                playing = false;
                return;
            }
            if (playing && !endless)
                return;

            playing = true;
            endless = false;
            loopsToPlay = times;
            LoopNumber = 0;
            frameTime = 0;
            CurrFrame = firstFrame;
        }

        public void Play(int times, bool loopBack)
        {
            LoopBack = loopBack;
            Play(times);
        }

        public void AddAnimation(string name, int first, int last, bool loop, Color color)
        {
            animations[name] = new Animation { First = first, Last = last, Loop = loop, Color = color };
        }

        /// <summary>
        /// Switches to a named run and starts it from its first frame, over and over if it loops,
        /// else once; the sprite takes the run's colour.
        /// </summary>
        public void PlayAnimation(string name)
        {
            Animation animation = animations[name];
            firstFrame = animation.First;
            lastFrame = animation.Last;
            color = animation.Color;
            playing = false;
            Play(1);
            endless = animation.Loop;
        }

        public void Update(GameTime gameTime)
        {
            if (!playing || FPS <= 0)
                return;

            frameTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            while (playing && frameTime >= 1 / FPS)
            {
                frameTime -= 1 / FPS;
                if (CurrFrame < lastFrame)
                {
                    CurrFrame++;
                    continue;
                }

                LoopNumber++;
                if (endless || LoopNumber < loopsToPlay)
                {
                    CurrFrame = firstFrame;
                    continue;
                }

                playing = false;
                if (LoopBack)
                    CurrFrame = firstFrame;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Draw(spriteBatch, position, color);
        }

        public void Draw(SpriteBatch spriteBatch, Color color)
        {
            Draw(spriteBatch, position, color);
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position, Color color)
        {
            spriteBatch.Draw(texture, position, FrameRect, color, Rotation, origin, Scale, SpriteEffects.None, Depth);
        }

        /// <summary>
        /// Stretches the current frame over the rectangle.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Rectangle rectangle, Color color)
        {
            spriteBatch.Draw(texture, rectangle, FrameRect, color, Rotation, Vector2.Zero, SpriteEffects.None, Depth);
        }
    }
}
