/*
 * Lets the player pick one of four question categories, laid out as a two-by-two grid, and starts
 * a game with it. HandleInput moves the index chosen around the grid and sets isChosen on A.
 * Update places the glow over the chosen cell. Once isChosen is set, Update stores a question file
 * name in Game1.questionSet and swaps to a newly built MainGameScreen. The file depends on both
 * the cell and whether the game runs in trial mode, and Back returns to the main menu.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using XNALibrary;

namespace BibleGame
{
    public class CategoryScreen : Screen
    {
        Sprite background;
        /// <summary>
        /// Highlight moved over the selected cell; its start position matches cell 0, so it is
        /// already right before the first Update.
        /// </summary>
        Sprite glow;

        Sprite PressBack;

        /// <summary>
        /// Grid index: 0 and 1 are the top row (Y 497) and 2 and 3 the bottom row (Y 573); even
        /// numbers sit in the left column (X 271) and odd ones in the right (X 983). The main menu
        /// builds a new screen for each Play, so this starts at 0 there.
        /// </summary>
        int chosen;
        /// <summary>
        /// Set by A and read on a later Update, which leaves the screen once it is true.
        /// </summary>
        bool isChosen;
        
         public CategoryScreen(ScreenManager screenManager)
        {
            background = new Sprite();

            glow = new Sprite();
            glow.Position = new Vector2(271, 497);
            this.screenManager = screenManager;

            PressBack = new Sprite();
        }

        public override void LoadContent()
        {
            background.LoadContent(screenManager.Content, "Category Screen//Category");
            glow.LoadContent(screenManager.Content, "Category Screen//Glow");
            PressBack.LoadContent(screenManager.Content, "Category Screen//PressBack");
            base.LoadContent();
        }

        public override void HandleInput()
        {
            // Input counts only while the screen is in its Running state, so presses in any other
            // state change nothing.
            if (currentScreenState != ScreenState.Running) return;

            if (screenManager.Input.keyPressed(Keys.Back) ||
                screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Back))
            {
                screenManager.SwapScreen("Category", "MainMenu");
            }

            // With two columns, Right and Left both just toggle within the current row: 0 and 1
            // swap, as do 2 and 3, so stepping past an edge wraps to the other cell.
            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.DPadRight)
                || screenManager.Input.ThumbStickTimedRight(screenManager.Player.Index, false)
                || screenManager.Input.keyPressed(Keys.Right))
            {
                //Right logic
                if (chosen == 0) chosen = 1;
                else if (chosen == 1) chosen = 0;
                else if (chosen == 2) chosen = 3;
                else if (chosen == 3) chosen = 2;
            }

            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.DPadLeft)
                || screenManager.Input.ThumbStickTimedLeft(screenManager.Player.Index, false)
                || screenManager.Input.keyPressed(Keys.Left))
            {
                //Left logic
                if (chosen == 0) chosen = 1;
                else if (chosen == 1) chosen = 0;
                else if (chosen == 2) chosen = 3;
                else if (chosen == 3) chosen = 2;
            }
            // Up and Down both flip rows, as there are only two: an index below 2 gains 2 and any
            // other loses 2, so 1 becomes 3 and 3 becomes 1.
            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.DPadUp)
                || screenManager.Input.ThumbStickTimedUp(screenManager.Player.Index, false)
                || screenManager.Input.keyPressed(Keys.Up))
            {
                //Up logic
                if (chosen < 2) chosen += 2;
                else chosen -= 2;
            }
            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.DPadDown)
                || screenManager.Input.ThumbStickTimedDown(screenManager.Player.Index, false)
                || screenManager.Input.keyPressed(Keys.Down))
            {
                //Down logic
                if (chosen > 1) chosen -= 2;
                else chosen += 2;
            }

            // Only marks the choice; the switch to the game happens in Update, after the glow for
            // the same index is placed.
            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A) 
             || screenManager.Input.keyPressed(Keys.A))
            {
                isChosen = true;
            }

            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            // Each branch places the glow for its own cell and, if a choice was made, loads that
            // cell's question set. Since chosen holds one value, only one of the four branches
            // runs.
            if (currentScreenState == ScreenState.Running)
            {
                if (chosen == 0)
                {
                    glow.Position = new Vector2(271, 497);
                    if (isChosen == true)
                    {
                        // Trial mode picks a different file for the same cell; the name is stored
                        // before the MainGameScreen is created and swapped in.
                        if(Guide.IsTrialMode == false) Game1.questionSet = "oldlevel1.txt";
                        else Game1.questionSet = "oldlevel3.txt";

                        // The new MainGameScreen is built only after questionSet is set, then
                        // handed to the manager under "MainGame" before the swap from "Category".
                        screenManager.ReplaceScreen("MainGame", "MainGame", new MainGameScreen(screenManager));
                        screenManager.SwapScreen("Category", "MainGame");
                    }
                }

                if (chosen == 1)
                {
                    glow.Position = new Vector2(983, 497);
                    if (isChosen == true)
                    {
                        if (Guide.IsTrialMode == false) Game1.questionSet = "newlevel1.txt";
                        else Game1.questionSet = "newlevel3.txt";

                        screenManager.ReplaceScreen("MainGame", "MainGame", new MainGameScreen(screenManager));
                        screenManager.SwapScreen("Category", "MainGame");
                    }
                }

                if (chosen == 2)
                {
                    glow.Position = new Vector2(271, 573);
                    if (isChosen == true)
                    {
                        if (Guide.IsTrialMode == false) Game1.questionSet = "oldlevel2.txt";
                        else Game1.questionSet = "oldlevel4.txt";

                        screenManager.ReplaceScreen("MainGame", "MainGame", new MainGameScreen(screenManager));
                        screenManager.SwapScreen("Category", "MainGame");
                    }
                }
                
                if (chosen == 3)
                {
                    glow.Position = new Vector2(983, 573);
                    if (isChosen == true)
                    {
                        if (Guide.IsTrialMode == false) Game1.questionSet = "newlevel2.txt";
                        else Game1.questionSet = "newlevel4.txt";

                        screenManager.ReplaceScreen("MainGame", "MainGame", new MainGameScreen(screenManager));
                        screenManager.SwapScreen("Category", "MainGame");
                    }
                }
            }

            // Input is read after the selection logic, so an A press seen here is acted on during
            // the next Update.
            HandleInput();

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            // Every sprite uses TransitionAlpha as its tint's alpha, so all of them fade together.
            background.Draw(spriteBatch, new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight), new Color(Color.White, TransitionAlpha));
            glow.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));

            // The prompt sits at the bottom-right corner of the safe area, pulled in on each axis
            // by its own origin.
            PressBack.Draw(spriteBatch, new Vector2(ScreenManager.SafeArea.Right - PressBack.Origin.X, ScreenManager.SafeArea.Bottom - PressBack.Origin.Y),
                 new Color(Color.White, TransitionAlpha));

            spriteBatch.End();

            base.Draw(spriteBatch);
        }

    }
}
