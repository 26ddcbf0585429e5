using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// Holds the game's screens by name, moves between them with fades, and updates and draws
    /// every screen that is not hidden with one shared SpriteBatch.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        public const int ScreenWidth = 1280;
        public const int ScreenHeight = 720;

        public static Vector2 ScreenCenter
        {
            get { return new Vector2(ScreenWidth / 2, ScreenHeight / 2); }
        }

        Dictionary<string, Screen> screens = new Dictionary<string, Screen>();
        SpriteBatch spriteBatch;
        bool contentLoaded;

        public ContentManager Content { get; private set; }
        public InputManager Input { get; private set; }
        public AudioManager AudioManager { get; private set; }
        public Player Player { get; private set; }
        public Text GameText { get; private set; }

        /// <summary>
        /// The title-safe part of the screen: the middle 90%.
        /// </summary>
        public Rectangle SafeArea
        {
            get { return new Rectangle(ScreenWidth / 20, ScreenHeight / 20, ScreenWidth * 9 / 10, ScreenHeight * 9 / 10); }
        }

        public ScreenManager(Game game, InputManager inputManager, AudioManager audioManager, DeviceManager deviceManager, ContentManager content, GraphicsDeviceManager graphics)
            : base(game)
        {
            Input = inputManager;
            AudioManager = audioManager;
            Content = content;
            Player = new Player();
        }

        public void AddScreen(string name, Screen screen)
        {
            screens[name] = screen;
            if (contentLoaded)
                screen.LoadContent();
        }

        /// <summary>
        /// The first screen fades off and hides, the second fades on and takes input. A screen
        /// already on its way is left as it is, so calling this every frame changes nothing.
        /// </summary>
        public void SwapScreen(string from, string to)
        {
            Screen fromScreen = screens[from];
            Screen toScreen = screens[to];

            if (fromScreen.CurrentScreenState != Screen.ScreenState.Hidden)
                fromScreen.CurrentScreenState = Screen.ScreenState.TransitionOff;
            if (toScreen.CurrentScreenState != Screen.ScreenState.Active)
                toScreen.CurrentScreenState = Screen.ScreenState.TransitionOn;
        }

        /// <summary>
        /// A fresh screen takes the name, hidden, with its content loaded.
        /// </summary>
        public void ReplaceScreen(string oldName, string newName, Screen screen)
        {
            screens.Remove(oldName);
            AddScreen(newName, screen);
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            GameText = new Text(spriteBatch, Content.Load<SpriteFont>("Fonts\\GameFont"));

            foreach (Screen screen in screens.Values.ToList())
                screen.LoadContent();
            contentLoaded = true;

            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            // A list copy, since screens swap and replace each other while they update.
            foreach (Screen screen in screens.Values.ToList())
            {
                if (screen.CurrentScreenState == Screen.ScreenState.Hidden)
                    continue;
                screen.Update(gameTime);
                screen.UpdateTransition(gameTime);
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (Screen screen in screens.Values.ToList())
            {
                if (screen.CurrentScreenState != Screen.ScreenState.Hidden)
                    screen.Draw(spriteBatch);
            }

            base.Draw(gameTime);
        }
    }
}
