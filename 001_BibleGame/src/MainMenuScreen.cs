/*
 * Runs the animated main menu. A donkey sprite walks in from the left, and the five menu buttons
 * and a track overlay move in step with it; once it stops, a fly fades in, follows a fixed path
 * and then heads off screen. Each Update moves the walk, the fly, the pulse of the selected button
 * and then input, in that order. Input moves selectedEntry over two rows of buttons: Play, Options
 * and Exit above, How To Play and Credits below. A or Enter opens the chosen screen or, for Exit,
 * a confirmation where A quits and B cancels. Draw uses the stencil buffer so the tracks show only
 * outside the overlay.
 */
using System;
using System.Collections.Generic;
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
    public class MainMenuScreen : MenuScreen
    {
        Sprite background;
        Sprite donkey;
        Sprite fly;
        Sprite tracks;
        Sprite tracksOverlay;

        Sprite playButton;
        Sprite optionsButton;
        Sprite exitButton;
        Sprite howtoplayButton;
        Sprite creditsButton;

        /// <summary>
        /// Buttons are kept in the same order as menuEntries, so selectedEntry indexes both lists;
        /// pulsate relies on that.
        /// </summary>
        List<Sprite> buttonList = new List<Sprite>();

        //Exit stuff
        Sprite confirm;
        /// <summary>
        /// True while the exit confirmation is up; it switches HandleMenuInput from moving the
        /// selection to reading A to quit or B to cancel.
        /// </summary>
        bool exitting = false;

        /// <summary>
        /// Index of the fly's next waypoint in flyPoints; once it equals the list's count, the fly
        /// heads for (2000, 300).
        /// </summary>
        int currentFlyPoint;
        List<Vector2> flyPoints = new List<Vector2>();
        /// <summary>
        /// Fly heading kept between updates, so Movement.TurnToTarget turns it from its previous
        /// value rather than from scratch.
        /// </summary>
        float direction;
        /// <summary>
        /// Starts fully transparent; UpdateFly raises the alpha by 5 per update, reaching 255 after
        /// 51 updates.
        /// </summary>
        Color flyColor = new Color(Color.White, 0);

        public MainMenuScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;

            menuEntries = new List<MenuEntry>();
            menuEntries.Add(new MenuEntry(0, "Play"));
            menuEntries.Add(new MenuEntry(1, "Options"));
            menuEntries.Add(new MenuEntry(2, "Exit"));
            menuEntries.Add(new MenuEntry(3, "How To Play"));
            menuEntries.Add(new MenuEntry(4, "Credits"));

            background = new Sprite();

            // Starts off screen to the left at X -470 and moves right 2 pixels per update until
            // UpdateDonkey stops it.
            donkey = new Sprite(6, 2, 1115, 340, 12, 10);
            donkey.Position = new Vector2(-470, 480);

            fly = new Sprite();
            fly.Scale = new Vector2(.75f, .75f);
            // The start is flyPoints[0] moved by (-60, 64), about 36 pixels from the first target,
            // which UpdateFly offsets by (-30, 44).
            fly.Position = new Vector2(609, 224) + new Vector2(-60, 64);

            tracks = new Sprite();
            tracks.Position = new Vector2(395, 565);
            tracksOverlay = new Sprite();
            // The overlay starts 11 pixels below its base point and then moves right with the
            // donkey, and the area it hides moves with it.
            tracksOverlay.Position = new Vector2(230, 556) + new Vector2(0, 11);

            playButton = new Sprite(5, 1, 350, 46, 5, 0.1f);
            playButton.CurrFrame = 0;
            // Each button starts far to the left and moves 2 pixels per update with the donkey;
            // all five share one sheet, each showing its own frame through CurrFrame.
            playButton.Position = new Vector2(-780, 523);

            optionsButton = new Sprite(5, 1, 350, 46, 5, 0);
            optionsButton.CurrFrame = 1;
            optionsButton.Position = new Vector2(-575, 523);

            exitButton = new Sprite(5, 1, 350, 46, 5, 0);
            exitButton.CurrFrame = 2;
            exitButton.Position = new Vector2(-370, 523);

            howtoplayButton = new Sprite(5, 1, 350, 46, 5, 0);
            howtoplayButton.CurrFrame = 3;
            howtoplayButton.Position = new Vector2(-700, 583);

            creditsButton = new Sprite(5, 1, 350, 46, 5, 0);
            creditsButton.CurrFrame = 4;
            creditsButton.Position = new Vector2(-400, 583);

            confirm = new Sprite();
            confirm.Position = ScreenManager.ScreenCenter;

            buttonList.Add(playButton);
            buttonList.Add(optionsButton);
            buttonList.Add(exitButton);
            buttonList.Add(howtoplayButton);
            buttonList.Add(creditsButton);

            currentFlyPoint = 0;

            // Twenty-four waypoints, visited in list order.
            flyPoints.Add(new Vector2(609, 224));
            flyPoints.Add(new Vector2(625, 238));
            flyPoints.Add(new Vector2(653, 245));
            flyPoints.Add(new Vector2(681, 249));
            flyPoints.Add(new Vector2(709, 251));
            flyPoints.Add(new Vector2(721, 254));

            flyPoints.Add(new Vector2(730, 239));
            flyPoints.Add(new Vector2(728, 227));
            flyPoints.Add(new Vector2(723, 213));
            flyPoints.Add(new Vector2(711, 219));
            flyPoints.Add(new Vector2(701, 226));
            flyPoints.Add(new Vector2(692, 237));

            flyPoints.Add(new Vector2(689, 260));
            flyPoints.Add(new Vector2(712, 276));
            flyPoints.Add(new Vector2(738, 279));
            flyPoints.Add(new Vector2(761, 278));
            flyPoints.Add(new Vector2(790, 276));
            flyPoints.Add(new Vector2(815, 277));
            flyPoints.Add(new Vector2(837, 287));

            flyPoints.Add(new Vector2(844, 298));
            flyPoints.Add(new Vector2(845, 318));
            flyPoints.Add(new Vector2(848, 338));
            flyPoints.Add(new Vector2(855, 351));
            flyPoints.Add(new Vector2(854, 369));
        }

        public override void LoadContent()
        {
            background.LoadContent(screenManager.Content, @"Main Menu Screen\MainMenuBackground");
            donkey.LoadContent(screenManager.Content, @"Main Menu Screen\Donkey Jeff");
            fly.LoadContent(screenManager.Content, @"Main Menu Screen\Fly Sprite");
            tracks.LoadContent(screenManager.Content, @"Main Menu Screen\Tracks");
            tracksOverlay.LoadContent(screenManager.Content, @"Main Menu Screen\Tracks Overlay");

            playButton.LoadContent(screenManager.Content, @"Main Menu Screen\MainMenuButtons");
            playButton.Origin = new Vector2(61, 22);
            optionsButton.LoadContent(screenManager.Content, @"Main Menu Screen\MainMenuButtons");
            optionsButton.Origin = new Vector2(101, 22);
            exitButton.LoadContent(screenManager.Content, @"Main Menu Screen\MainMenuButtons");
            exitButton.Origin = new Vector2(54, 22);
            howtoplayButton.LoadContent(screenManager.Content, @"Main Menu Screen\MainMenuButtons");
            howtoplayButton.Origin = new Vector2(160, 22);
            creditsButton.LoadContent(screenManager.Content, @"Main Menu Screen\MainMenuButtons");
            creditsButton.Origin = new Vector2(100, 22);

            confirm.LoadContent(screenManager.Content, @"Main Menu Screen\exit");

            base.LoadContent();
        }

        public override void HandleMenuInput()
        {
            //Can't go anywhere if screen isn't running
            if (currentScreenState != ScreenState.Running) return;

            // Up and Down both jump between the rows with the same map: Exit and Credits swap,
            // Play and Options both go to How To Play, and How To Play goes to Play. So Up from
            // Options and then Down lands on Play, not Options.
            if (exitting == false)
            {
                //If upped
                if (screenManager.Input.keyPressed(Keys.Up)
                    || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.DPadUp)
                    || screenManager.Input.ThumbStickTimedUp(screenManager.Player.Index, false))
                {
                    //Up logic
                    if (selectedEntry == 2) selectedEntry = 4;
                    else if (selectedEntry == 4) selectedEntry = 2;
                    else if (selectedEntry == 0) selectedEntry = 3;
                    else if (selectedEntry == 1) selectedEntry = 3;
                    else if (selectedEntry == 3) selectedEntry = 0;
                }

                //If downed
                if (screenManager.Input.keyPressed(Keys.Down)
                    || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.DPadDown)
                    || screenManager.Input.ThumbStickTimedDown(screenManager.Player.Index, false))
                {
                    //Down logic
                    if (selectedEntry == 2) selectedEntry = 4;
                    else if (selectedEntry == 4) selectedEntry = 2;
                    else if (selectedEntry == 0) selectedEntry = 3;
                    else if (selectedEntry == 1) selectedEntry = 3;
                    else if (selectedEntry == 3) selectedEntry = 0;
                }

                //If lefted
                if (screenManager.Input.keyPressed(Keys.Left)
                    || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.DPadLeft)
                    || screenManager.Input.ThumbStickTimedLeft(screenManager.Player.Index, false))
                {
                    // Left and Right step through the entry order 0 to 4, which runs along the top
                    // row and then the bottom row. The checks below wrap the result: Left on Play
                    // (0) gives -1, which becomes 4 (Credits).
                    selectedEntry--;
                }

                //If righted
                if (screenManager.Input.keyPressed(Keys.Right)
                    || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.DPadRight)
                    || screenManager.Input.ThumbStickTimedRight(screenManager.Player.Index, false))
                {
                    // Right on Credits (4) gives 5, which the wrap check turns into 0 (Play).
                    selectedEntry++;
                }

                //Selection fixing
                if (selectedEntry < 0) selectedEntry = menuEntries.Count - 1;
                if (selectedEntry > menuEntries.Count - 1) selectedEntry = 0;

            }
            else
            {
                //Exit
                if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A) || screenManager.Input.keyPressed(Keys.A)) screenManager.Game.Exit();
                if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.B) || screenManager.Input.keyPressed(Keys.B)) exitting = false;
            }

            //If entered
            HandleMenuSelection();
        }

        /// <summary>
        /// Runs on every HandleMenuInput call in either state, after the direction checks, so it
        /// acts on the selection including this update's move. Choosing Exit only sets exitting;
        /// the confirm branch in HandleMenuInput has already run for this call, so the same press
        /// doesn't also quit.
        /// </summary>
        public void HandleMenuSelection()
        {
            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A) ||
                screenManager.Input.keyPressed(Keys.Enter))
            {
                switch (selectedEntry)
                {
                    // Play goes to the trial screen when Guide.IsTrialMode is set and to a new
                    // category screen otherwise. In both cases the right and wrong answer counts
                    // are reset to 0.
                    case 0:
                        //If they haven't downloaded the full game
                        if (Guide.IsTrialMode)
                        {
                            screenManager.ReplaceScreen("Trial", "Trial", new TrialScreen(screenManager));
                            screenManager.SwapScreen("MainMenu", "Trial");
                        }
                        else
                        {
                            screenManager.ReplaceScreen("Category", "Category", new CategoryScreen(screenManager));
                            screenManager.SwapScreen("MainMenu", "Category");
                        }
                        Game1.questionsRight = 0;
                        Game1.questionsWrong = 0;
                        break;
                    // Options and How To Play swap to screens by name without building them, while
                    // Credits, like Category, gets a new instance first.
                    case 1:
                        screenManager.SwapScreen("MainMenu", "Options");
                        break;
                    case 2:
                        exitting = true;
                        break;
                    case 3:
                        screenManager.SwapScreen("MainMenu", "HowToPlay");
                        break;
                    case 4:
                        screenManager.ReplaceScreen("Credits", "Credits", new CreditsScreen(screenManager));
                        screenManager.SwapScreen("MainMenu", "Credits");
                        break;
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            // The walk is updated first, so UpdateFly tests this update's position and frame.
            // pulsate runs before input, so a change of selection shows in the button scales from
            // the next update.
            UpdateDonkey(gameTime);
            UpdateFly(gameTime);
            pulsate(gameTime);
            HandleMenuInput();

            

            base.Update(gameTime);
        }

        public void UpdateFly(GameTime gameTime)
        {
            // This is the same stop test as UpdateDonkey, so the fly moves only once the donkey
            // has passed X 470 on frame 0. From X -470 at 2 pixels per update, that takes at least
            // 471 updates.
            if (donkey.Position.X > 470 && donkey.CurrFrame == 0)
            {
                // Alpha steps by 5 from 0, so it lands exactly on 255 and stays within the byte
                // range.
                if (flyColor.A < 255) flyColor.A += 5;

                // Each update turns toward the current waypoint plus the offset, moves 2 pixels
                // along the new heading, and goes on to the next waypoint once within 20 pixels of
                // it.
                if (currentFlyPoint < flyPoints.Count())
                {
                    //Turn towards flyPoints[currentFlyPoint]
                    direction = Movement.TurnToTarget(fly.Position, flyPoints[currentFlyPoint] + new Vector2(-30, 44), direction, 0.1f);

                    //Move forward
                    fly.Position += Movement.MoveDirection(direction, 2);
                    // Rotation is the heading minus π, so the sprite is drawn half a turn from the
                    // heading it moves along.
                    fly.Rotation = direction - MathHelper.Pi;

                    // The buzz is restarted whenever it has ended, but only while waypoints
                    // remain; the leg off screen starts no sound.
                    if(!screenManager.AudioManager.IsSoundPlaying("fly"))
                        screenManager.AudioManager.PlaySound("fly");

                    //If he's close to his point, next point
                    if (Vector2.Distance(fly.Position, flyPoints[currentFlyPoint] + new Vector2(-30, 44)) < 20)
                        currentFlyPoint++;
                }
                else
                {
                    //Turn towards way off the screen
                    direction = Movement.TurnToTarget(fly.Position, new Vector2(2000, 300), direction, 0.1f);

                    //Move forward
                    fly.Position += Movement.MoveDirection(direction, 2);
                    // After the last waypoint the fly keeps turning toward (2000, 300) and moving
                    // every update, with no point at which it stops.
                    fly.Rotation = direction - MathHelper.Pi;
                }
            }
        }

        public void UpdateDonkey(GameTime gameTime)
        {
            // The walk stops only when both conditions hold, X past 470 and frame 0, so it ends on
            // that frame. Until then the donkey, the track overlay and all five buttons each move
            // 2 pixels right per update and keep their spacing. By the earliest stop, Play has
            // moved from -780 to 162.
            if (donkey.Position.X > 470 && donkey.CurrFrame == 0) 
            {
                // StopSound is called on every update after the stop, not just once.
                screenManager.AudioManager.StopSound("Donkey");
            }
            else
            {
                donkey.SetPositionX(donkey.Position.X + 2);
                donkey.Update(gameTime);

                tracksOverlay.SetPositionX(tracksOverlay.Position.X + 2);

                // A click starts on frames 0 and 6 unless one is still playing.
                if (donkey.CurrFrame == 0 || donkey.CurrFrame == 6)
                {
                    if (!screenManager.AudioManager.IsSoundPlaying("Click"))
                        screenManager.AudioManager.PlaySound("Click");
                }

                playButton.SetPositionX(playButton.Position.X + 2);
                optionsButton.SetPositionX(optionsButton.Position.X + 2);
                exitButton.SetPositionX(exitButton.Position.X + 2);
                howtoplayButton.SetPositionX(howtoplayButton.Position.X + 2);
                creditsButton.SetPositionX(creditsButton.Position.X + 2);
            }
        }

        public void pulsate(GameTime gameTime)
        {
            // The sine of game time at 2.5 radians per second, scaled to ±0.09, gives the selected
            // button a scale between 0.91 and 1.09 that repeats about every 2.5 seconds. For
            // example, at 0.63 s the sine is about 1 and the scale is 1.09.
            float pulsate = (float)Math.Sin(gameTime.TotalGameTime.TotalSeconds * 2.5) * .09f;

            buttonList[selectedEntry].Scale = new Vector2(1 + pulsate);

            // Every other button is set back to scale 1, so a button that loses the selection
            // drops to normal size mid-pulse.
            for (int i = 0; i < menuEntries.Count(); i++)
            {
                if (i != selectedEntry)
                    buttonList[i].Scale = Vector2.One;
            }
            
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            background.Draw(spriteBatch, new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight), new Color(Color.White, TransitionAlpha));
            spriteBatch.End();

            #region StencilBuffer

            spriteBatch.Begin();
            //Buffer the setting of the tracks
            screenManager.GraphicsDevice.RenderState.AlphaTestEnable = true;
            // With colour writes off, this pass changes only the stencil buffer: each overlay
            // pixel that passes the alpha test is written as 1.
            screenManager.GraphicsDevice.RenderState.ReferenceAlpha = 0;
            screenManager.GraphicsDevice.RenderState.ColorWriteChannels = ColorWriteChannels.None;

            screenManager.GraphicsDevice.RenderState.StencilEnable = true;
            screenManager.GraphicsDevice.RenderState.StencilFunction = CompareFunction.Always;
            screenManager.GraphicsDevice.RenderState.StencilPass = StencilOperation.Replace;
            screenManager.GraphicsDevice.RenderState.ReferenceStencil = 1;

            tracksOverlay.Draw(spriteBatch);
            spriteBatch.End();

            //Buffer the drawing of the tracks
            spriteBatch.Begin();
            // The second pass draws the tracks with colour on, only where the stencil isn't 1, so
            // the overlay's area hides them.
            screenManager.GraphicsDevice.RenderState.ColorWriteChannels = ColorWriteChannels.All;

            screenManager.GraphicsDevice.RenderState.StencilEnable = true;
            screenManager.GraphicsDevice.RenderState.StencilFunction = CompareFunction.NotEqual;
            screenManager.GraphicsDevice.RenderState.StencilPass = StencilOperation.Keep;
            screenManager.GraphicsDevice.RenderState.ReferenceStencil = 1;

            tracks.Draw(spriteBatch);
            spriteBatch.End();

            // Stencil testing is switched off before the remaining sprites, so they draw
            // everywhere.
            screenManager.GraphicsDevice.RenderState.StencilEnable = false;

            #endregion

            spriteBatch.Begin();
            donkey.Draw(spriteBatch);
            // Draw order puts the fly over the donkey and the buttons over both.
            fly.Draw(spriteBatch, flyColor);
            playButton.Draw(spriteBatch);
            optionsButton.Draw(spriteBatch);
            exitButton.Draw(spriteBatch);
            howtoplayButton.Draw(spriteBatch);
            creditsButton.Draw(spriteBatch);

            // The confirmation is drawn last in the batch, so it sits on top of the menu.
            if (exitting == true) confirm.Draw(spriteBatch, ScreenManager.ScreenCenter, new Color(Color.White, TransitionAlpha));

            spriteBatch.End();
        }
    }
}
