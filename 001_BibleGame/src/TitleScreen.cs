/*
 * Shows the title scene: a sky and camels stretched over the screen, a sun that sinks while the
 * sky darkens, and a prompt near the bottom-right of the safe area. Each Update reads input first
 * and then advances the sun, and pressing A moves on to the main menu.
 */
using System;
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
    public class TitleScreen : Screen
    {

        public Sprite sky;
        public Sprite sun;
        public Sprite camels;
        public Sprite pressA;
        public Color skyColor;

        public TitleScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;

            sky = new Sprite();
            sun = new Sprite();
            // The sun starts at the top edge at x 600, and UpdateSun lowers it from there.
            sun.Position = new Vector2(600, 0);
            pressA = new Sprite();
            camels = new Sprite();
            this.skyColor = Color.White;
        }

        public override void LoadContent()
        {

            sky.LoadContent(screenManager.Content, "Title Screen\\Title Sky");
            sun.LoadContent(screenManager.Content, "Title Screen\\Title Sun");
            camels.LoadContent(screenManager.Content, "Title Screen\\Title Camels");
            pressA.LoadContent(screenManager.Content, "Title Screen\\Press A");
            // Placed against the bottom-right corner of the safe area, pulled inward by the
            // sprite's origin.
            pressA.Position = new Vector2(screenManager.SafeArea.Right - pressA.Origin.X, screenManager.SafeArea.Bottom - pressA.Origin.Y);
            base.LoadContent();
        }

        public override void HandleInput()
        {
            // Input is ignored unless the screen state is Active.
            if (currentScreenState != ScreenState.Active)   return;
            
            // Keyboard A is also checked on the first pass, where i is 0, so it sets
            // PlayerIndex.One. The first pad found pressing A wins, and the loop stops there.
            for (int i = 0; i < 4; i++)   // goes through each gamepad
            {
             


                if (screenManager.Input.ButtonPressed((PlayerIndex)i, Buttons.A) 

                    || screenManager.Input.keyPressed(Keys.A))
                {
                    screenManager.Player.Index =(PlayerIndex)i;     // sets player index to whatever gamepad is pressed
                    screenManager.SwapScreen("Title", "MainMenu");
                    break;
                }
            }
            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            HandleInput();
            UpdateSun(gameTime);
            base.Update(gameTime);
        }

        public void UpdateSun(GameTime gameTime)
        {
            // The sun moves down 0.3 per update until Y reaches 370, about 1234 updates from 0.
            // The sky starts dimming once Y passes 350, about 1167 updates in.
            if (sun.Position.Y < 370)
                sun.SetPosition(sun.Position.X, sun.Position.Y + 0.3f);

            if (sun.Position.Y > 350)       //changes sky color
            {
                // Each channel goes down by 0.5 and the byte cast truncates, so 255 becomes 254,
                // then 253 and so on, one step per update, stopping at 100.
                skyColor = new Color((byte)MathHelper.Clamp(skyColor.R - 0.5f, 100, 255), 
                    (byte)MathHelper.Clamp(skyColor.G - 0.5f, 100, 255),
                    (byte)MathHelper.Clamp(skyColor.B - 0.5f, 100, 255), TransitionAlpha);
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            // Sky, sun and camels each carry TransitionAlpha as their alpha. The sky and camels
            // are stretched to the full screen size.
            sky.Draw(spriteBatch, new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight), new Color(skyColor, TransitionAlpha));
            sun.Draw(spriteBatch, sun.Position, new Color(Color.White, TransitionAlpha));
            camels.Draw(spriteBatch, new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight), new Color(Color.White, TransitionAlpha));
            pressA.Draw(spriteBatch);
            base.Draw(spriteBatch);
            spriteBatch.End();
        }
    }
}
