/*
 * Shows the trial-mode screen and, while active, leaves it for a new category screen once the game
 * is no longer a trial or the player presses A. X opens the marketplace if the player can buy
 * content; otherwise it shows a purchase box that B dismisses. If the purchase check throws, the
 * system sign-in is shown instead. Update checks the trial flag before reading input each frame.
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
    /// <summary>
    /// Handles showing the trial mode screen and transitions to the category screen
    /// when the player moves on or the game is no longer a trial. Also handles button presses.
    /// </summary>
    public class TrialScreen : Screen
    {
        private Sprite background;
        private Sprite signInBox;

        /// <summary>
        /// While true, only B is read, and the purchase box is drawn centred over the background.
        /// </summary>
        private bool showSignIn;

        public TrialScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;

            background = new Sprite();
            signInBox = new Sprite();
        }

        public override void LoadContent()
        {
            base.LoadContent();

            background.LoadContent(screenManager.Content, "Trial Screen//trial mode");
            signInBox.LoadContent(screenManager.Content, "Trial Screen//purchaseBox");
        }

        public override void HandleInput()
        {
            // Input is ignored during screen transitions.
            if (currentScreenState != ScreenState.Active)
                return;

            if (!showSignIn)
            {
                if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.X))
                {
                    // Any exception from the purchase check or the marketplace call falls to the
                    // catch, which opens a one-pane sign-in limited to online profiles.
                    try
                    {
                        if (screenManager.Player.IsAbleToPurchaseContent(screenManager.Player.Index))
                            Guide.ShowMarketplace(screenManager.Player.Index);
                        else
                            showSignIn = true;
                    }
                    catch
                    {
                        Guide.ShowSignIn(1, true);
                    }
                }

                if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A))
                {
                    // A fresh CategoryScreen replaces any earlier one before the swap, so the
                    // category screen starts from its initial state.
                    screenManager.ReplaceScreen("Category", "Category", new CategoryScreen(screenManager));
                    screenManager.SwapScreen("Trial", "Category");
                }
            }
            else
            {
                if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.B))
                {
                    showSignIn = false;
                }
            }

            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            if (currentScreenState == ScreenState.Active)
            {
                // Polling the trial flag each frame moves the player on automatically once the
                // game is no longer a trial, for example after a purchase made through the
                // marketplace.
                if (!Guide.IsTrialMode)
                {
                    screenManager.ReplaceScreen("Category", "Category", new CategoryScreen(screenManager));
                    screenManager.SwapScreen("Trial", "Category");
                }
            }

            HandleInput();

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();

            background.Draw(spriteBatch, new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight), new Color(Color.White, TransitionAlpha));

            if (showSignIn)
                signInBox.Draw(spriteBatch, ScreenManager.ScreenCenter, new Color(Color.White, TransitionAlpha));

            spriteBatch.End();

            base.Draw(spriteBatch);
        }
    }
}
