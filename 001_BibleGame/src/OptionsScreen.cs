/*
 * Shows a menu of audio options and changes them when the player presses a button or key: Y steps
 * through the music choices, X turns sound effects on and off, A turns animal effects on and off,
 * and Back returns to the main menu. currSong, soundFX and animalFX store the current choices.
 * Their starting values match the labels set in the constructor, and each input handler updates
 * the flag, the menu text and the audio setting together. Update calls HandleInput once per frame.
 * Draw places the backdrop, the menu text and the button prompts, all faded by the transition
 * alpha.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALibrary;

namespace BibleGame
{
    public class OptionsScreen : MenuScreen
    {      
        private Sprite background;
        private Sprite pressA;
        private Sprite pressB;
        /// <summary>
        /// Drawn at the bottom-right of the safe area and not at a stored position.
        /// </summary>
        private Sprite PressBack;
        private Sprite pressX;
        private Sprite pressY;

        /// <summary>
        /// 0 is Night Cave, 1 is Revival and 2 is no music. It starts at 0 to match the label on
        /// menu entry 1.
        /// </summary>
        private int currSong;
        private bool soundFX = true;
        private bool animalFX = true;
       

        #region Inititalization

        public OptionsScreen(ScreenManager screenManager)
        {           
            this.screenManager = screenManager;

            // HandleInput rewrites these entries by index: 1 holds the song name, 3 the sound
            // label and 4 the animal label. Entry 2 is an empty spacer line.
            menuEntries = new List<MenuEntry>();
            menuEntries.Add(new MenuEntry(0, "Music:"));
            menuEntries.Add(new MenuEntry(1, "Night Cave"));
            menuEntries.Add(new MenuEntry(2, ""));
            menuEntries.Add(new MenuEntry(3, "Sound FX: On"));
            menuEntries.Add(new MenuEntry(4, "Animal FX: On"));

            background = new Sprite();

            // The four button prompts are drawn at half size. PressBack keeps the default scale.
            pressA = new Sprite();
            pressA.Scale = new Vector2(.5f);

            pressB = new Sprite();
            pressB.Scale = new Vector2(0.5f);

            pressX = new Sprite();
            pressX.Scale = new Vector2(0.5f);

            pressY = new Sprite();
            pressY.Scale = new Vector2(0.5f);

            PressBack = new Sprite();
        }


        #endregion


        #region Load/Unload
        /// <summary>
        /// Loads the graphics for this screen.
        /// </summary>
        public override void LoadContent()
        {            
            background.LoadContent(screenManager.Content, "Options Screen//backdrop");

            pressA.LoadContent(screenManager.Content, "Options Screen//PressA");
            // After all the assignments in this method, the positions are: pressY (555, 257),
            // pressX (555, 406), pressA (555, 457) and pressB (555, 508).
            pressY.Position = new Vector2(555f, 257f);

            pressB.LoadContent(screenManager.Content, "Options Screen//PressB");
            pressX.Position = new Vector2(555f, 406f);

            pressX.LoadContent(screenManager.Content, "Options Screen//PressX");
            pressA.Position = new Vector2(555f, 457f);

            pressY.LoadContent(screenManager.Content, "Options Screen//PressY");
            pressB.Position = new Vector2(555f, 508f);

            PressBack.LoadContent(screenManager.Content, "Options Screen//PressBack");

            base.LoadContent();
        }
        #endregion


        #region Update/Draw/Input


        /// <summary>
        /// Responds to user input, be it keyboard or controller
        /// </summary>
        public override void HandleInput()
        {
            // Input is ignored while the screen is not Active, for example during a transition.
            if (currentScreenState != ScreenState.Active)
                return;
                            
            //Next Song
            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Y) || screenManager.Input.keyPressed(Keys.Y))
            {
                currSong++;

                // Wraps around, so the choices cycle 0, 1, 2, 0.
                if (currSong > 2)
                    currSong = 0;

                if (currSong == 0)
                {
                    menuEntries[1].EntryText = "Night Cave";
                    screenManager.AudioManager.PlaySong("Night Cave", true);
                }

                if (currSong == 1)
                {
                    menuEntries[1].EntryText = "Revival";
                    screenManager.AudioManager.PlaySong("Revival", true);
                }

                if (currSong == 2)
                {
                    // The "None" choice does not stop the playing song. It only mutes music
                    // volume, and the next choice sets volume back to 1.
                    screenManager.AudioManager.MusicVolume = 0;
                    menuEntries[1].EntryText = "None";
                }
                else
                    screenManager.AudioManager.MusicVolume = 1;
            }

            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.X) || screenManager.Input.keyPressed(Keys.X))
            {
                if (soundFX)
                {
                    soundFX = false;
                    menuEntries[3].EntryText = "Sound FX: Off";
                    // Mutes sound effects by setting their volume to 0. Turning them back on sets
                    // full volume (1) and does not restore any earlier level.
                    screenManager.AudioManager.SoundVolume = 0.0f;
                }
                else
                {
                    soundFX = true;
                    menuEntries[3].EntryText = "Sound FX: On";
                    screenManager.AudioManager.SoundVolume = 1;
                }
            }
            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A) || screenManager.Input.keyPressed(Keys.A))
            {
                if (animalFX)
                {
                    animalFX = false;
                    menuEntries[4].EntryText = "Animal FX: Off";
                    // A static flag on Game1, so the setting is not tied to this screen instance.
                    Game1.animalsOn = false;
                }
                else
                {
                    animalFX = true;
                    menuEntries[4].EntryText = "Animal FX: On";
                    Game1.animalsOn = true;

                }
            }
            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Back) || screenManager.Input.keyPressed(Keys.Back))
            {
                // Leaves this screen and shows the main menu, using the screen names known to the
                // ScreenManager.
                screenManager.SwapScreen("Options", "MainMenu");
            }
            base.HandleInput();
        }


        #region Update and Draw


        public override void Update(GameTime gameTime)
        {
            // Input is polled once per frame here, before the base update runs.
            HandleInput();

            base.Update(gameTime);
        }


        /// <summary>
        /// Draws the options screen
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            // The backdrop is stretched to fill the whole screen. Like everything else drawn here,
            // it fades with TransitionAlpha.
            background.Draw(spriteBatch, new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight), new Color(Color.White, TransitionAlpha));

            for (int i = 0; i < menuEntries.Count(); i++)
            {
                // The text is centred 50 pixels left of screen centre. Rows are 50 pixels apart,
                // starting 100 pixels above centre, so entry 4 sits 100 pixels below centre.
                screenManager.GameText.Draw(menuEntries[i].EntryText, new Vector2(
                ScreenManager.ScreenCenter.X - 50,
                ScreenManager.ScreenCenter.Y - 100 + 50 * i), new Color(Color.White, TransitionAlpha), 0f, Text.Justification.Center); 
            }
            pressA.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
            pressX.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));

            pressY.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
            // The position offsets the sprite's origin from the safe area's bottom-right corner
            // and lifts it a further 50 pixels.
            PressBack.Draw(spriteBatch, new Vector2(ScreenManager.SafeArea.Right - PressBack.Origin.X, ScreenManager.SafeArea.Bottom - PressBack.Origin.Y - 50), new Color(Color.White, TransitionAlpha));
            spriteBatch.End();
            base.Draw(spriteBatch);

        }


        #endregion

        #endregion
    }
}
