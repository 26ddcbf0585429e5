/*
 * Sets up the game shell: the constructor creates the audio, input and device managers, then the
 * screen manager that receives those three plus the content manager and graphics, and adds each as
 * a game component. Initialize registers every screen under a string key, and LoadContent loads
 * songs and sounds under keys for later lookup. Static fields carry state between screens: the
 * chosen question file name, the per-file pools of questions not yet asked (which QuestionsReader
 * reads and shrinks), an options flag and right/wrong counters.
 */
#region
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using XNALibrary;


#endregion


namespace BibleGame
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {

        #region Declarations
        //Graphics
        private GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatch;

        //Gamer
        GamerServicesComponent gComponent;

        //Managers
        ScreenManager screenManager;
        InputManager inputManager;
        AudioManager audioManager;
        DeviceManager deviceManager;
        
        //Options
        public static bool animalsOn = true;

        //Questions Left
        public static List<string> oldLevel1RemainingList = new List<string>();
        public static List<string> oldLevel2RemainingList = new List<string>();
        public static List<string> newLevel1RemainingList = new List<string>();
        public static List<string> newLevel2RemainingList = new List<string>();

        //Question Set
        public static string questionSet;

        public static int questionsRight;
        public static int questionsWrong;

        
        #endregion
        //start
        public Game1()
        {

            //Setting up managers
            graphics = new GraphicsDeviceManager(this);


            audioManager = new AudioManager(this);
            Components.Add(audioManager);


            inputManager = new InputManager(this);
            Components.Add(inputManager);


            deviceManager = new DeviceManager(this);
            Components.Add(deviceManager);


            Content.RootDirectory = "Content";
            graphics.PreferredDepthStencilFormat = DepthFormat.Depth24Stencil8;
            //Seting resolution for window

            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            graphics.ApplyChanges();

            // Created after the other managers because its constructor takes them. It also gets
            // Content and graphics for loading and drawing screens.
            screenManager = new ScreenManager(this, inputManager, audioManager, deviceManager, Content, graphics);
            Components.Add(screenManager);

            gComponent = new GamerServicesComponent(this);
            Components.Add(gComponent);
        }


        #region Initialization
        /// Initializes components before everything.

        protected override void Initialize()
        {
            // The keys given here are the names screens use to switch, for example TitleScreen
            // swaps "Title" for "MainMenu".
            screenManager.AddScreen("Company", new CompanyScreen(screenManager));
            screenManager.AddScreen("Title", new TitleScreen(screenManager));
            screenManager.AddScreen("MainMenu", new MainMenuScreen(screenManager));
            screenManager.AddScreen("Credits", new CreditsScreen(screenManager));


            screenManager.AddScreen("SliderPuzzle", new SliderPuzzleScreen(screenManager));
            screenManager.AddScreen("SliderPuzzle2", new SliderPuzzleScreen2(screenManager));

            screenManager.AddScreen("JigsawPuzzle", new JigsawPuzzleScreen(screenManager));
            screenManager.AddScreen("JigsawPuzzle2", new JigsawPuzzleScreen2(screenManager));

            screenManager.AddScreen("MainGame", new MainGameScreen(screenManager));

            screenManager.AddScreen("Goliath", new GoliathGameScreen(screenManager));
            screenManager.AddScreen("MisMatch", new MisMatchGameScreen(screenManager));

            screenManager.AddScreen("HowToPlay", new HowToPlayScreen(screenManager));
            screenManager.AddScreen("Score", new ScoreScreen(screenManager));

            screenManager.AddScreen("Category", new CategoryScreen(screenManager));
            screenManager.AddScreen("Raft", new RaftScreen(screenManager));
            

            screenManager.AddScreen("Options", new OptionsScreen(screenManager));

            screenManager.AddScreen("Trial", new TrialScreen(screenManager));



            screenManager.AddScreen("Other", new OtherGamesScreen(screenManager));

            // Called after the screens are added. In XNA this initializes the registered
            // components and then calls LoadContent.
            base.Initialize();

        }


        #endregion

        #region Loadcontent
        /// Load sound, songs, and spritebatch.

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Each song or sound is stored under the first string and loaded from the second, a
            // path under the Content root. Later PlaySong and sound calls look it up by that key.
            audioManager.LoadSong("Night Cave", "Sounds//Night Cave");
            audioManager.LoadSong("Revival", "Sounds//Revival");
            audioManager.PlaySong("Night Cave", true);

            audioManager.LoadSound("fly", "Sounds//fly");
            audioManager.LoadSound("Donkey", "Sounds//Donkey");

            audioManager.LoadSound("Spit", "Sounds//Spit");
            audioManager.LoadSound("Goliath", "Sounds//Goliath");
            audioManager.LoadSound("SlingShot", "Sounds//SlingShot");



            audioManager.LoadSound("Click", "Sounds//Click");


        }
        #endregion

        #region UnloadContent
        /// Unload contents
        protected override void UnloadContent()
        {
        }


        #endregion

        #region Update
        protected override void Update(GameTime gameTime)
        {
            
            base.Update(gameTime);
        }

        #endregion

        #region Draw
        protected override void Draw(GameTime gameTime)
        {
            // Clears to black each frame, then base.Draw lets the components, including the screen
            // manager, draw on top.
            GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
        }

        #endregion
        //end

    }
}
