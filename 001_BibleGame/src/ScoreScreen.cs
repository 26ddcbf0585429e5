/*
 * Shows the quiz result: the counts of right and wrong answers kept in Game1, their ratio as a
 * percentage, an animated figure, and one message frame picked at random from a band set by that
 * ratio. Update picks the message once, advances both animations, then reads input. Pressing A
 * sends the player to a freshly built minigame screen: Goliath in trial mode, otherwise one of six
 * chosen at random. Draw recomputes the percentage every frame from the same static counters.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNALibrary;
namespace BibleGame
{
    //This is used whenever the user is done using a menu screen and displays the score for the menu as well as plays a success/fail animation
    public class ScoreScreen : Screen
    {
        /// <summary>
        /// message is a nine-frame sheet with zero frame rate, so it holds whatever frame
        /// ChooseMessage sets, while bibleMan animates through its ten frames.
        /// </summary>
        Sprite background, bibleMan, message, PressA;
        /// <summary>
        /// Guards ChooseMessage so the random frame is chosen on the first update and not rerolled
        /// every frame.
        /// </summary>
        bool messageChosen;
        Random rand = new Random();

        public ScoreScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            background = new Sprite();
            bibleMan = new Sprite(2, 5, 300, 450, 10, 5.0f);
            bibleMan.Position = new Vector2(860, 420);
            message = new Sprite(3, 3, 600, 200, 9, 0f);
            message.Position = new Vector2(500, 170);
            PressA = new Sprite();
            PressA.Position = new Vector2(400, 600);
            
        }

        public override void LoadContent()
        {
            background.LoadContent(screenManager.Content, "Score Screen//background");
            bibleMan.LoadContent(screenManager.Content, "Score Screen//mansprite");
            message.LoadContent(screenManager.Content, "Score Screen//message");
            PressA.LoadContent(screenManager.Content, "Score Screen//PressA");
            base.LoadContent();
        }

        public override void HandleInput()
        {
            // Ignoring input until the screen is fully active stops an A press during the
            // transition from launching a game.
            if (currentScreenState != ScreenState.Active)
                return;

            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A) || screenManager.Input.keyPressed(Keys.A))
            {
                // ReplaceScreen installs a new screen instance under the name so the game starts
                // fresh, and SwapScreen then moves to it.
                if (Guide.IsTrialMode)
                {
                    screenManager.ReplaceScreen("Goliath", "Goliath", new GoliathGameScreen(screenManager));
                    screenManager.SwapScreen("Score", "Goliath");
                }
                else
                {
                    //Pick one of the six games at random
                    int gameNum = rand.Next(6);
                    // rand.Next(6) returns 0 to 5, and each value has exactly one branch below.
                    if (gameNum == 0)
                    {
                        screenManager.ReplaceScreen("Goliath", "Goliath", new GoliathGameScreen(screenManager));
                        screenManager.SwapScreen("Score", "Goliath");
                    }
                    if (gameNum == 1)
                    {
                        screenManager.ReplaceScreen("MisMatch", "MisMatch", new MisMatchGameScreen(screenManager));
                        screenManager.SwapScreen("Score", "MisMatch");
                    }
                    if (gameNum == 2)
                    {
                        screenManager.ReplaceScreen("JigsawPuzzle", "JigsawPuzzle", new JigsawPuzzleScreen(screenManager));
                        screenManager.SwapScreen("Score", "JigsawPuzzle");
                    }
                    if (gameNum == 3)
                    {
                        screenManager.ReplaceScreen("SliderPuzzle", "SliderPuzzle", new SliderPuzzleScreen(screenManager));
                        screenManager.SwapScreen("Score", "SliderPuzzle");
                    }
                    if (gameNum == 4)
                    {
                        screenManager.ReplaceScreen("JigsawPuzzle2", "JigsawPuzzle2", new JigsawPuzzleScreen2(screenManager));
                        screenManager.SwapScreen("Score", "JigsawPuzzle2");
                    }
                    if (gameNum == 5)
                    {
                        screenManager.ReplaceScreen("SliderPuzzle2", "SliderPuzzle2", new SliderPuzzleScreen2(screenManager));
                        screenManager.SwapScreen("Score", "SliderPuzzle2");
                    }

                }
            }

            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            ChooseMessage();
            bibleMan.Update(gameTime);
            message.Update(gameTime);
            HandleInput();
            base.Update(gameTime);
        }

        //Used to determine if the user should be congratulated or scolded
        private void ChooseMessage()
        {
            if(!messageChosen)
            {
                // For example, 4 right and 2 wrong gives 4 / 6 = 0.667, which falls in the middle
                // band. With no answers at all, 0 / 0 in float arithmetic is NaN, no band test
                // passes, and the frame is left as it was.
                float percent = (float)Game1.questionsRight / (Game1.questionsRight + Game1.questionsWrong);

                // rand.Next excludes its upper bound, so a low score shows frame 7 or 8, a middle
                // score frames 3 to 5, and a high score frames 0 to 2. A ratio exactly at a
                // boundary matches no band, and frame 6 is never picked.
                if(percent >=0 && percent < .33f)
                {
                    message.CurrFrame = rand.Next(7, 9);    
                }
                if(percent > .33f && percent < .77f)
                {
                    message.CurrFrame = rand.Next(3, 6);
                }
                if(percent > .77 && percent <=1)
                {
                    message.CurrFrame = rand.Next(3);
                }
                // Set whether or not a band matched, so the message is decided only once.
                messageChosen = true;
            }
        }
        //Displays the score that are set in the Game1 class
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();

            background.Draw(spriteBatch, new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight), new Color(Color.White, TransitionAlpha));
            bibleMan.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
            message.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
            PressA.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
            // The p format multiplies by 100 and adds a percent sign, so 0.5 is shown as 50
            // percent with two decimals.
            float percent = (float)Game1.questionsRight / (Game1.questionsRight + Game1.questionsWrong);
            screenManager.GameText.Draw("# of Wrong: " + Game1.questionsWrong, new Vector2(360, 420), new Color(Color.White, TransitionAlpha));
            screenManager.GameText.Draw("# of Right: " + Game1.questionsRight, new Vector2(360, 460), new Color(Color.White, TransitionAlpha));
            screenManager.GameText.Draw(String.Format("Percent: {0:p}", percent), new Vector2(360, 500), new Color(Color.White, TransitionAlpha));
            spriteBatch.End();

            base.Draw(spriteBatch);
        }

    }
}
