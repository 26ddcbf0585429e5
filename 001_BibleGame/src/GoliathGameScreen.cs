/*
 * Runs a slingshot minigame: the thumbstick slides an aiming cursor sideways, and while the stone
 * is loaded it mirrors the cursor across the screen centre. Pressing A fixes a direction toward
 * the cursor and fires. Goliath paces left and right inside the safe area, and a hidden hit-marker
 * sprite follows him. A stone within 20 units of that marker wins; a stone reaching the top of the
 * screen without a hit loses. Update moves the stone, rebuilds the rubber bands, moves Goliath,
 * runs the death and shake effects, and then reads input. Once the round ends, Y restarts it by
 * building a fresh screen.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using XNALibrary;
using Microsoft.Xna.Framework.Media;
namespace BibleGame
{
    public class GoliathGameScreen : Screen
    {
        /// <summary>
        /// shakeScreen is raised when Goliath's animation reaches frame 2; shakeTimer adds up
        /// elapsed seconds so the shake lasts about one second; shake is handed to
        /// SpriteBatch.Begin so the whole scene is offset.
        /// </summary>
        bool shakeScreen;
        float shakeTimer;
        Matrix shake = Matrix.Identity;

        Sprite goliath, stone, handle, rubberString, rubberStringFlipped, stoneSaddle;
        /// <summary>
        /// Left and right rubber-band rectangles, rebuilt every update by UpdateString and drawn by
        /// Draw.
        /// </summary>
        Rectangle stringRect, stringRect2;
        Sprite cursor;
        Sprite background;
        /// <summary>
        /// Never drawn; kept 130 units above Goliath's position and used as the target for both the
        /// win-distance test and the per-pixel test.
        /// </summary>
        Sprite collision;

        Sprite PressBack;
        Sprite PressY;

        Sprite instruct;

        /// <summary>
        /// Angle from Movement.FaceTarget, fixed at the moment of firing, so moving the cursor
        /// afterwards does not steer the stone.
        /// </summary>
        float stoneDirection;
        bool goliathMovingLeft;
        bool stoneShot;
        /// <summary>
        /// Neither flag is cleared in this class; a restart replaces the whole screen instead.
        /// </summary>
        bool gameWon, gameLost;

        Random rand = new Random();

        public GoliathGameScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            goliath = new Sprite(1, 3, 240, 355, 3, 10);
            goliath.Play(0, false);
            // rand.Next(10) yields 0 to 9, and only 6 to 9 pass, so Goliath starts walking left 4
            // times in 10 and right otherwise.
            if(rand.Next(10) > 5)
                goliathMovingLeft = true;
            collision = new Sprite();

            stone = new Sprite();
            handle = new Sprite();
            rubberString = new Sprite();
            rubberStringFlipped = new Sprite();
            stoneSaddle = new Sprite();
            cursor = new Sprite();
            cursor.Scale = new Vector2(.75f, .75f);
            PressBack = new Sprite();
            PressBack.Position = new Vector2(900, 120);
            PressY = new Sprite();
            PressY.Position = new Vector2(340, 120);
            background = new Sprite();
            instruct = new Sprite();

        }

        public override void LoadContent()
        {
            goliath.LoadContent(screenManager.Content, ("Goliath Game\\Goliath"));
            goliath.Position = ScreenManager.ScreenCenter;

            stone.LoadContent(screenManager.Content, ("Goliath Game\\Stone"));
            // Stone and handle share the centre X and Y 700, so the two bands start symmetric.
            stone.Position = new Vector2(ScreenManager.ScreenCenter.X, 700);

            collision.LoadContent(screenManager.Content, ("Goliath Game\\Goliath Collision"));

            handle.LoadContent(screenManager.Content, ("Goliath Game\\Sling Shot Handle"));
            handle.Position = new Vector2(ScreenManager.ScreenCenter.X, 700);
            rubberString.LoadContent(screenManager.Content, ("Goliath Game\\String"));
            rubberStringFlipped.LoadContent(screenManager.Content, ("Goliath Game\\String - Flipped"));
            stoneSaddle.LoadContent(screenManager.Content, ("Goliath Game\\StoneSaddle"));
            cursor.LoadContent(screenManager.Content, ("Goliath Game\\Goliath Cursor"));
            cursor.Position = new Vector2(ScreenManager.ScreenCenter.X, 230);
            background.LoadContent(screenManager.Content, ("Goliath Game\\Goliath Background"));
            PressBack.LoadContent(screenManager.Content, ("Goliath Game\\PressBack"));
            PressY.LoadContent(screenManager.Content, ("Goliath Game\\PressY"));

            instruct.LoadContent(screenManager.Content, ("Goliath Game\\Goliath instructions"));
            base.LoadContent();
        }

        public override void HandleInput()
        {
            // Input is ignored unless the screen is in the Active state.
            if (currentScreenState != ScreenState.Active)
                return;

            HandleCursor();
            ShootStone();

            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Back) || screenManager.Input.keyPressed(Keys.Escape))
            {
                screenManager.SwapScreen("Goliath", "MainMenu");
            }

            base.HandleInput();
        }

        public void HandleCursor()
        {
            // Moves the cursor by three times the thumbstick X each call; Update clamps it to the
            // safe area afterwards.
            cursor.SetPositionX(cursor.Position.X + (screenManager.Input.ThumbStickPositionX(screenManager.Player.Index, false) * 3));
        }

        public void ShootStone()
        {
            // The !stoneShot guard covers both the A key and the pad button, so a stone in flight
            // is never re-aimed.
            if ((screenManager.Input.keyPressed(Keys.A) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A)) && !stoneShot)
                {
                    if (!stoneShot && !screenManager.AudioManager.IsSoundPlaying("SlingShot"))
                    {
                        screenManager.AudioManager.PlaySound("SlingShot");
                    }
                    // The direction runs from the stone's current spot, which mirrors the cursor,
                    // to the cursor itself.
                    stoneDirection = Movement.FaceTarget(stone.Position, cursor.Position);
                    stoneShot = true;
                }
            if (gameLost || gameWon)
            {
                if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Y) || screenManager.Input.keyPressed(Keys.Y))
                {
                    // Registers a brand-new instance under "Goliath" so every field starts over,
                    // then swaps to it.
                    screenManager.ReplaceScreen("Goliath", "Goliath", new GoliathGameScreen(screenManager));
                    screenManager.SwapScreen("Goliath", "Goliath");
                }
            }
        }




        public override void Update(GameTime gameTime)
        {
            // The stone moves before the bands are rebuilt so the bands follow it in the same
            // frame; input is read last, so a shot fired now starts moving on the next update.
            MoveStone();
            UpdateString(gameTime);
            MoveGoliath();
            GoliathDies(gameTime);
            ShakeScreen(gameTime);
            HandleInput();


            // Clamping after HandleInput keeps the cursor inside the safe area whatever the
            // thumbstick added this frame.
            cursor.SetPositionX(MathHelper.Clamp(cursor.Position.X, ScreenManager.SafeArea.Left, ScreenManager.SafeArea.Right));

            base.Update(gameTime);
        }

        /// <summary>
        /// Each band runs from a handle tip (handle X ±108, Y handle.Y-180) to a side of the stone
        /// (stone X ±35, bottom stone.Y+35). X is the smaller end and Width the difference, so the
        /// width stays non-negative. Example: with handle and stone both at X 640 and Y 700, the
        /// left band is X 532, width 73, and the right band is X 675, width 73, each 215 high.
        /// </summary>
        public void UpdateString(GameTime gameTime)
        {
            rubberString.Update(gameTime);
            if (stone.Position.X - 35 < handle.Position.X - 108)
            {
                stringRect = new Rectangle();
                stringRect.X = (int)(stone.Position.X - 35);
                stringRect.Y = (int)(handle.Position.Y - 180);
                stringRect.Width = (int)((handle.Position.X - 108) - (stone.Position.X - 35));
                stringRect.Height = (int)((stone.Position.Y + 35) - (handle.Position.Y - 180));
            }
            else
            {
                stringRect = new Rectangle();
                stringRect.X = (int)(handle.Position.X - 108);
                stringRect.Y = (int)(handle.Position.Y - 180);
                stringRect.Width = (int)((stone.Position.X - 35) - (handle.Position.X - 108));
                stringRect.Height = (int)((stone.Position.Y + 35) - (handle.Position.Y - 180));
            }

            if (stone.Position.X + 35 < handle.Position.X + 108)
            {
                stringRect2 = new Rectangle();
                stringRect2.X = (int)(stone.Position.X + 35);
                stringRect2.Y = (int)(handle.Position.Y - 180);
                stringRect2.Width = (int)((handle.Position.X + 108) - (stone.Position.X + 35));
                stringRect2.Height = (int)((stone.Position.Y + 35) - (handle.Position.Y - 180));
            }
            else
            {
                stringRect2 = new Rectangle();
                stringRect2.X = (int)(handle.Position.X + 108);
                stringRect2.Y = (int)(handle.Position.Y - 180);
                stringRect2.Width = (int)((stone.Position.X + 35) - (handle.Position.X + 108));
                stringRect2.Height = (int)((stone.Position.Y + 35) - (handle.Position.Y - 180));
            }
        }

        /// <summary>
        /// After a win, the death animation (index 1) starts only while the stone also overlaps the
        /// marker pixel-for-pixel; the shake starts whenever the current frame is 2.
        /// </summary>
        public void GoliathDies(GameTime gameTime)
        {
            if (gameWon)
            {
                if (Collision.PerPixelCollision(collision, stone))
                {
                    goliath.Play(1, false);
                }
            }
            goliath.Update(gameTime);
            if (goliath.CurrFrame == 2)
                shakeScreen = true;
        }

        /// <summary>
        /// Goliath walks 5 units per update and turns round when his edge (Position ± Origin.X)
        /// passes a safe-area side; he and the marker stop once the game is won.
        /// </summary>
        public void MoveGoliath()
        {
            if (!gameWon)
            {
                if (goliathMovingLeft)
                    goliath.SetPositionX(goliath.Position.X - 5);
                if (!goliathMovingLeft)
                    goliath.SetPositionX(goliath.Position.X + 5);

                if (goliath.Position.X - goliath.Origin.X < ScreenManager.SafeArea.Left)
                    goliathMovingLeft = false;
                if (goliath.Position.X + goliath.Origin.X > ScreenManager.SafeArea.Right)
                    goliathMovingLeft = true;

                collision.Position = new Vector2(goliath.Position.X, goliath.Position.Y - 130);
            }
        }
        public void ShakeScreen(GameTime gameTime)
        {
            // While shaking, each frame uses a random offset from -5 to 4 on both axes plus full
            // vibration; the "Goliath" sound starts only on frame 2 and only if it is not already
            // playing.
            if (shakeScreen && shakeTimer < 1)
            {
                shake = Matrix.CreateTranslation(rand.Next(-5, 5), rand.Next(-5, 5), 0);
                shakeTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;

                GamePad.SetVibration(screenManager.Player.Index, 1, 1);
                if (!screenManager.AudioManager.IsSoundPlaying("Goliath") && goliath.CurrFrame == 2)
                    screenManager.AudioManager.PlaySound("Goliath");
            }
            else
            {
                // Runs on every frame outside the shake, so vibration is kept at zero.
                shake = Matrix.Identity;
                GamePad.SetVibration(screenManager.Player.Index, 0, 0);
            }
        }
        public void MoveStone()
        {
            if (stoneShot)
            {
                // A fired stone travels 25 units per update along the fixed angle.
                stone.Position += Movement.MoveDirection(stoneDirection, 25);
            }
            else
            {
                // A cursor 100 right of centre puts the stone 100 left of centre, like pulling the
                // sling back opposite the aim.
                float distance = ScreenManager.ScreenCenter.X - cursor.Position.X;
                stone.SetPositionX(ScreenManager.ScreenCenter.X + distance);
            }
            // Scale shrinks as the stone rises: Y 700 gives about 0.47, and Y 150 gives 0.1.
            stone.Scale = new Vector2(stone.Position.Y / 1500);

            if (Vector2.Distance(stone.Position, collision.Position) < 20)
            {
                gameWon = true;
            }

            // The stone passing Y 10 without a hit ends the round as a loss.
            if (!gameWon && stone.Position.Y < 10)
            {
                gameLost = true;
            }
        }


        public override void Draw(SpriteBatch spriteBatch)
        {
			// The shake matrix is the batch transform, so every sprite below moves with it.
			spriteBatch.Begin(SpriteBlendMode.AlphaBlend,SpriteSortMode.Deferred, SaveStateMode.None, shake);
            background.Draw(spriteBatch, new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight), new Color(Color.White, TransitionAlpha));
            if(!gameLost && !gameWon)
            {
                instruct.Draw(spriteBatch, new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight), new Color(Color.White, TransitionAlpha));   
            }
            goliath.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
            handle.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
            // Uses the same test as UpdateString, so the flipped texture is drawn whenever the
            // rectangle was built from the handle side.
            if (stone.Position.X - 35 < handle.Position.X - 108)
                rubberString.Draw(spriteBatch, stringRect, new Color(Color.White, TransitionAlpha));
            else
                rubberStringFlipped.Draw(spriteBatch, stringRect, new Color(Color.White, TransitionAlpha));

            if (stone.Position.X + 35 < handle.Position.X + 108)
                rubberString.Draw(spriteBatch, stringRect2, new Color(Color.White, TransitionAlpha));
            else
                rubberStringFlipped.Draw(spriteBatch, stringRect2, new Color(Color.White, TransitionAlpha));

            // The stone is hidden once it hits.
            if(!gameWon)
                stone.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
            // The saddle is drawn under a loaded stone at 60% height and disappears once it is
            // fired.
            if (!stoneShot)
            {
                stoneSaddle.Scale = new Vector2(1, .6f);
                stoneSaddle.Position = stone.Position;
                stoneSaddle.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
            }  
            cursor.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
            
            if(gameWon || gameLost)
            {
                // Offsetting by the origin keeps the prompt fully below the top of the safe area;
                // PressBack below does the same for the bottom-right corner.
                PressY.Draw(spriteBatch, new Vector2(ScreenManager.ScreenCenter.X, ScreenManager.SafeArea.Top + PressY.Origin.Y), new Color(Color.White, TransitionAlpha));   
            }

            PressBack.Draw(spriteBatch, new Vector2(ScreenManager.SafeArea.Right - PressBack.Origin.X, ScreenManager.SafeArea.Bottom - PressBack.Origin.Y), new Color(Color.White, TransitionAlpha));

            spriteBatch.End();

            base.Draw(spriteBatch);
        }

    }
}
