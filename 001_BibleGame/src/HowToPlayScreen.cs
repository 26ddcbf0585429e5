/*
 * Shows one full-screen instruction image and returns to the main menu when A or B is pressed, on
 * the gamepad or the keyboard. Update calls HandleInput itself before the base update, and input
 * counts only while the screen is Running.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALibrary;

namespace BibleGame
{
    public class HowToPlayScreen : Screen
    {
        Sprite background;

        public HowToPlayScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            background = new Sprite();
        }

        public override void LoadContent()
        {
            background.LoadContent(screenManager.Content, "How To Play//HowToPlay");
            base.LoadContent();
        }

        public override void HandleInput()
        {
            if (currentScreenState != ScreenState.Running) return;

            // Any of the four presses leaves, as there is nothing to select on this screen.
            if(screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.B) ||
                screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A) ||
                screenManager.Input.keyPressed(Keys.A) ||
                screenManager.Input.keyPressed(Keys.B))
                screenManager.SwapScreen("HowToPlay", "MainMenu");

            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            HandleInput();
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            background.Draw(spriteBatch, new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight), new Color(Color.White, TransitionAlpha));
            spriteBatch.End();

            base.Draw(spriteBatch);
        }
    }
}
