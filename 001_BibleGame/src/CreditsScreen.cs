using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using XNALibrary;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Diagnostics;

namespace BibleGame
{
    /// <summary>
    /// Credits screen: a static backdrop with a bobbing camel, credits that scroll upward visible
    /// only through the clear part of an overlay mask, a falling spit sprite drawn through a
    /// shader, and a key to return to the main menu.
    /// </summary>
    public class CreditsScreen : Screen
    {
        public Sprite background;
        public Sprite overlayGrass;
        public Sprite charlieCamel;
        public Sprite spit;
        public Sprite credits;
        public Sprite creditsOverlay;
        public Sprite pressBack;
        public Effect spitEffect;
        public float spitMovement;
        /// <summary>
        /// Starts at zero so the first camel action fires on the first update instead of after a
        /// wait.
        /// </summary>
        public TimeSpan spitTimer = TimeSpan.FromSeconds(0); // varibles for camel timer
        public TimeSpan timeSinceSpit = TimeSpan.FromSeconds(0);
        public Random rand = new Random(); // used to determin whether camel blinks or spits
        /// <summary>
        /// Holds a value from 0 to 9; 6 to 9 makes the next action a spit (4 in 10), 0 to 5 makes
        /// it a blink (6 in 10).
        /// </summary>
        public int actionChance;

        public CreditsScreen(ScreenManager screenManager) : base()
        {
            this.screenManager = screenManager;
            background = new Sprite();
            overlayGrass = new Sprite();
            charlieCamel = new Sprite(1, 4, 418, 430 ,4, 10f);
            charlieCamel.AddAnimation("Blink", 4, 7, true, Color.White);
            charlieCamel.Position = new Vector2(1100, 450);
            charlieCamel.Play(1);
            spit = new Sprite(2,6, 300, 300, 15, 5f);
            spit.Position  = new Vector2(1044, 423);
            spit.Play(1);
            spit.LoopBack = false;
            spit.Scale = new Vector2(0.5f, 0.5f);
            spitMovement = 0f;
            credits = new Sprite();
            // Starts below the screen and scrolls up 1 pixel per update; see the loop and
            // slow-down in Update.
            credits.Position = new Vector2(485, 1440); // starting coordinates of credits image
            creditsOverlay = new Sprite();
            // Picked up front so the first action, which is due immediately, already knows whether
            // to spit or blink.
            actionChance = rand.Next(10);
            pressBack = new Sprite();
        }

        public override void LoadContent()
        {
            background.LoadContent(screenManager.Content, "Credits Screen\\Credits Grass");
            overlayGrass.LoadContent(screenManager.Content, "Credits Screen\\Overlay Grass");
            charlieCamel.LoadContent(screenManager.Content, "Credits Screen\\Camel Sprite");
            spit.LoadContent(screenManager.Content,"Credits Screen\\Spit3");
            credits.LoadContent(screenManager.Content, "Credits Screen\\Credits");
            creditsOverlay.LoadContent(screenManager.Content, "Credits Screen\\Credits Overlay");
            pressBack.LoadContent(screenManager.Content, "Credits Screen\\PressBack");
            spitEffect = screenManager.Content.Load<Effect>("Credits Screen\\SpitFX");
            base.LoadContent();
        }
        //Handles the input of the player. Right now it just lets go back to main menue
        public override void HandleInput()
        {
            if (currentScreenState != ScreenState.Active)
            {
                return;
            }

            // Both keyboard Escape and the pad Back button leave the screen, and only while it is
            // the active screen.
            if (screenManager.Input.keyPressed(Keys.Escape) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Back))
            {
                screenManager.SwapScreen("Credits", "MainMenu");
            }
            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            HandleInput();
            // Once the credits have scrolled past -750 they jump back to the start position, so
            // they repeat forever.
            if (credits.Position.Y < -750) credits.Position = new Vector2(485,1440); // Loops the credits if it reaches the end
            charlieCamel.Update(gameTime);
            UpdateCamel(gameTime);
            spit.Update(gameTime);
            // The credits move in whole 1-pixel steps from 1440, so they land on -476 inside the
            // window (-480, -475) and then creep 0.01 per update, about 400 updates, before
            // leaving it. This acts as a pause at that scroll point.
            if (credits.Position.Y < -475 && credits.Position.Y > -480) credits.SetPositionY(credits.Position.Y - 0.01f); else credits.SetPositionY(credits.Position.Y - 1f); // Animates the credits if they get to the point where we need to slow them down
            base.Update(gameTime);
        }
        
        /// <summary>
        /// Picks blink or spit at random intervals. A spit is not committed until the camel
        /// animation passes frame 3, so the spit leaves in step with the mouth.
        /// </summary>
        public void UpdateCamel(GameTime gameTime)
        { // This function should randomly determine when the camel blinks or spits
            // Time builds up every frame and is compared against the randomly chosen wait for the
            // next action.
            timeSinceSpit = timeSinceSpit.Add(gameTime.ElapsedGameTime);
            if (timeSinceSpit.TotalSeconds >= spitTimer.TotalSeconds)
            {
                if (actionChance > 5)
                {
                    // Restarts the camel animation only if it has not already looped once. The
                    // timer is not reset in this branch until the spit fires, so this check runs
                    // again every frame until frame 3 is passed.
                    if (charlieCamel.LoopNumber < 1) charlieCamel.Play(1);
                    if (charlieCamel.CurrFrame > 3) {
                        spit.Play(1);
                        // Skips the sound if the previous spit sound is still going, so the sounds
                        // do not stack.
                        if(!screenManager.AudioManager.IsSoundPlaying("Spit"))
                            screenManager.AudioManager.PlaySound("Spit");
                        // Draw moves the spit down 0.5 pixels every frame, so each new spit must
                        // start back at the mouth.
                        spit.Position = new Vector2(1044, 423);
                        // Random.Next excludes its upper bound, so the wait is 15 to 19 whole
                        // seconds.
                        spitTimer = TimeSpan.FromSeconds((double)(rand.Next(15, 20))); // we want the camel to happen every 15-20 seconds randomly
                        timeSinceSpit = TimeSpan.FromSeconds(0);
                        Debug.WriteLine("Spit");
                        // The next action is rolled only after this one finishes, so a pending
                        // spit keeps its choice across frames.
                        actionChance = rand.Next(10);
                    }
                }
                else //do a blink
                {
                    charlieCamel.PlayAnimation("Blink");
                    spitTimer = TimeSpan.FromSeconds((double)(rand.Next(15, 20))); // we want the camel to happen every 15-20 seconds randomly
                    timeSinceSpit = TimeSpan.FromSeconds(0);
                    Debug.WriteLine("Blink");
                    actionChance = rand.Next(10);
                }
            }
            // The sine term is added to the position each frame, so it acts as a speed rather than
            // an offset. The camel drifts up and down by a small amount around its start.
            charlieCamel.SetPositionY(charlieCamel.Position.Y + (float)Math.Sin(gameTime.TotalGameTime.TotalSeconds * 2) * 0.1f); // Camel glides up and down
        }

        public override void Draw(SpriteBatch spriteBatch) {
            // First batch draws the opaque scene. It must come before the mask passes, because
            // they only affect what is drawn after them.
            spriteBatch.Begin(); // Begin complete spriteBatch call
            // Draw non-transparent things (the background, the camel and the grass)
            
            background.Draw(spriteBatch,
                new Rectangle(0,0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight),
                new Color(Color.White, TransitionAlpha));
            charlieCamel.Draw(spriteBatch);
            overlayGrass.Draw(spriteBatch, new Vector2(ScreenManager.ScreenCenter.X, 640),
                new Color(Color.White, TransitionAlpha));
            spriteBatch.End(); // End complete spriteBatch call

            spriteBatch.Begin();
            // Changes the render state so everything draw from here until spriteBatch.End() only draws over the transparent part
            screenManager.GraphicsDevice.RenderState.AlphaTestEnable = true;
            screenManager.GraphicsDevice.RenderState.ReferenceAlpha = 0;
            screenManager.GraphicsDevice.RenderState.ColorWriteChannels = ColorWriteChannels.None;
            screenManager.GraphicsDevice.RenderState.StencilEnable = true;
            screenManager.GraphicsDevice.RenderState.StencilFunction = CompareFunction.Always;
            screenManager.GraphicsDevice.RenderState.StencilPass = StencilOperation.Replace;
            screenManager.GraphicsDevice.RenderState.ReferenceStencil = 1;
            // Draw transparency
            creditsOverlay.Draw(spriteBatch, new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight),
                new Color(Color.White, TransitionAlpha));
            spriteBatch.End();

            spriteBatch.Begin();
            // Change render state, anything drawn from here on will be masked using the transparent part
            screenManager.GraphicsDevice.RenderState.ColorWriteChannels = ColorWriteChannels.All;
            screenManager.GraphicsDevice.RenderState.StencilEnable = true;
            // Credits show only where the stencil is not 1, which is outside the overlay's opaque
            // pixels.
            screenManager.GraphicsDevice.RenderState.StencilFunction = CompareFunction.NotEqual; //only draw to things that AREN't masked
            screenManager.GraphicsDevice.RenderState.StencilPass = StencilOperation.Keep;
            screenManager.GraphicsDevice.RenderState.ReferenceStencil = 1;

            // Draw : this only draws to areas not masked
            
            credits.Draw(spriteBatch,
                new Color(Color.White, TransitionAlpha));

            // This copy of the press-back image sits at the top-right of the safe area and is
            // clipped by the same mask as the credits.
            pressBack.Draw(spriteBatch, new Vector2(ScreenManager.SafeArea.Right - pressBack.Origin.X, ScreenManager.SafeArea.Top + pressBack.Origin.Y),
                new Color(Color.White, TransitionAlpha));
            
            spriteBatch.End(); // End completey masked spriteBatch call
            // Stencil is turned off here so the spit and the second press-back image are not
            // clipped.
            screenManager.GraphicsDevice.RenderState.StencilEnable = false;

            // The spit effect runs inside this batch; Immediate sort mode draws the spit while the
            // effect's pass is applied. The shader's movement input grows by 0.4 every draw and is
            // never reset.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
            spitEffect.Parameters["movement"].SetValue(spitMovement);
            spitEffect.Begin();
            spitEffect.CurrentTechnique.Passes[0].Begin();
            spitMovement += 0.4f;

            spit.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
            // The spit sinks 0.5 pixels per draw until the next spit resets it to the mouth.
            spit.Position = new Vector2(spit.Position.X, spit.Position.Y + 0.5f);
            spriteBatch.End();
            spitEffect.CurrentTechnique.Passes[0].End();
            spitEffect.End();


            // Second press-back image at the bottom-left of the safe area, drawn last and
            // unmasked.
            spriteBatch.Begin();
            pressBack.Draw(spriteBatch, new Vector2(ScreenManager.SafeArea.Left + pressBack.Origin.X, ScreenManager.SafeArea.Bottom - pressBack.Origin.Y),
                new Color(Color.White, TransitionAlpha));
            spriteBatch.End();
        }
    }
}
