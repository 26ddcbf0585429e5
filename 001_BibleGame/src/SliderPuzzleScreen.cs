using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using XNALibrary;
using System.Diagnostics;

namespace BibleGame
{
    /*
     * This screen is the slider puzzle. It contains the puzzle in a 4 by 4 matrix.
     * This screen can also switch to other screens when the user chooses to do so.
     */
    public class SliderPuzzleScreen : Screen
    {
        // The slider puzzle is made
        SliderPuzzle puzzle;
        Sprite finishedSprite;

        // Glow that display the selected puzzle tile
        Sprite glow;
        Sprite finishedGlow;
        Sprite background;
        Sprite pressBack;

        // Determines whether the puzzle is finished and the image/glow should be displayed
        public bool puzzleFinished = false;
        public bool drawFinished = false;

        // Tells the puzzle which tile to display the glow over
        int selectedPiece = 0;

        /*
         * Initializes all containers and sprites for the slider puzzle screen
         */
        public SliderPuzzleScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            glow = new Sprite(4, 3, 276, 276, 12, 10f);
            glow.Scale = new Vector2(.5f);
            finishedGlow = new Sprite(4, 2, 492, 492, 8, 11f);
            finishedGlow.Play(1);
            Sprite sheet = new Sprite( 2, 8,
                                       216, 216,
                                       16, 0 );
            finishedSprite = new Sprite();
            finishedSprite.Scale = new Vector2( .5f, .5f );
            background = new Sprite();
            puzzle = new SliderPuzzle(sheet, new Vector2(178, 248),
                                      4, 4 );
            // Removes the top-right tile to make the empty slot the other tiles slide into.
            puzzle.pieces[0, 3] = null;
            pressBack = new Sprite();
        }

        /*
         * Loads shared content needed for the screen
         */
        public override void LoadContent()
        {
            background.LoadContent(screenManager.Content, "Slider Puzzle\\Background");
            puzzle.LoadContent(screenManager.Content, "Slider Puzzle\\SliderPuzzle");
            finishedSprite.LoadContent(screenManager.Content, "Slider Puzzle\\FinishedPuzzle");
            glow.LoadContent(screenManager.Content, "Slider Puzzle\\SliderPuzzleGlow");
            pressBack.LoadContent(screenManager.Content, "Slider Puzzle\\PressBack");
            finishedGlow.LoadContent(screenManager.Content, "Slider Puzzle\\FinishedPuzzleGlow");

            // Starting layout of the 16 tiles; the top-right slot is blank, so its 0 is never read
            // and the other fifteen slots hold every tile but 3, the one that belongs there.
            int[,] ordering = { { 4, 7, 13, 0 },
                                { 1, 8, 2, 6 },
                                { 9, 0, 10, 14 },
                                { 12, 15, 5, 11} };

            puzzle.StartPuzzle(ordering);

            base.LoadContent();
        }

        /*
         * Handles input controls for the screen
         */
        public override void HandleInput()
        {
            // Only accept input while the screen is active.
            if (currentScreenState == ScreenState.Active)
            {
                // Moving and selecting tiles stop once the puzzle is solved, but Back still works.
                if (!puzzleFinished)
                {
                    // Move the selected puzzle tile
                    if (screenManager.Input.keyPressed(Keys.Up) ||
                        screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.DPadUp) ||
                        screenManager.Input.ThumbStickTimedUp(screenManager.Player.Index, false))
                        selectedPiece = puzzle.SelectPiece(selectedPiece, SliderPuzzle.Direction.Up);

                    // Move the selected puzzle tile
                    if (screenManager.Input.keyPressed( Keys.Down ) ||
                        screenManager.Input.ButtonPressed( screenManager.Player.Index, Buttons.DPadDown ) ||
                        screenManager.Input.ThumbStickTimedDown( screenManager.Player.Index, false ) )
                        selectedPiece = puzzle.SelectPiece( selectedPiece, SliderPuzzle.Direction.Down );

                    // Move the selected puzzle tile
                    if (screenManager.Input.keyPressed( Keys.Left ) ||
                        screenManager.Input.ButtonPressed( screenManager.Player.Index, Buttons.DPadLeft ) ||
                        screenManager.Input.ThumbStickTimedLeft( screenManager.Player.Index, false ) )
                        selectedPiece = puzzle.SelectPiece( selectedPiece, SliderPuzzle.Direction.Left );

                    // Move the selected puzzle tile
                    if (screenManager.Input.keyPressed( Keys.Right ) ||
                        screenManager.Input.ButtonPressed( screenManager.Player.Index, Buttons.DPadRight ) ||
                        screenManager.Input.ThumbStickTimedRight( screenManager.Player.Index, false ) )
                        selectedPiece = puzzle.SelectPiece( selectedPiece, SliderPuzzle.Direction.Right );


                    // The click sound is only started if not already playing, so rapid presses do
                    // not stack it.
                    if ( screenManager.Input.keyPressed( Keys.A ) || screenManager.Input.ButtonPressed( screenManager.Player.Index, Buttons.A ) ) {
                        if ( !screenManager.AudioManager.IsSoundPlaying( "Click" ) )
                            screenManager.AudioManager.PlaySound( "Click" );
                        // MovePiece returns the new selection, so the glow follows the tile after
                        // it slides.
                        selectedPiece = puzzle.MovePiece(selectedPiece);
                    }
                }




                if (screenManager.Input.keyPressed(Keys.Back) ||
                    screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Back))
                {
                    // Swap Screen
                    screenManager.SwapScreen("SliderPuzzle", "MainMenu");

                }

                Debug.WriteLine(selectedPiece);

                base.HandleInput();
            }
        }

        /*
         * Calls to HandleInput() the updates the glow over the selected piece
         */
        public override void Update(GameTime gameTime)
        {
            HandleInput();
            glow.Update( gameTime );

            if ( puzzleFinished )
                finishedGlow.Update( gameTime );

            // The finished image appears only once the completion glow reaches frame 4, so it
            // fades in under the glow instead of at once.
            if ( puzzleFinished && finishedGlow.CurrFrame == 4 )
                drawFinished = true;

            // Checked after the glow updates, so the finished glow starts on the next frame after
            // solving.
            if ( puzzle.checkFinishedPuzzle() )
                puzzleFinished = true;



            base.Update(gameTime);
        }

        /*
         * Draws all sprites including puzzle pieces, glow, and back arrow image
         */
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();

            background.Draw(spriteBatch, new Rectangle(0, 0,
                            ScreenManager.ScreenWidth, ScreenManager.ScreenHeight),
                            new Color(Color.White, TransitionAlpha));

            puzzle.Draw(spriteBatch,
                        new Color(Color.White, TransitionAlpha));

            if ( drawFinished )
                finishedSprite.Draw( spriteBatch, new Vector2( 340, 409 ), new Color( Color.White, TransitionAlpha ) );

            // The selection glow is replaced by the larger completion glow once solved; both
            // centre near the puzzle at about 339, 409.
            if ( !puzzleFinished ) {
                Vector2 position = puzzle.SelectedPosition( selectedPiece );
                glow.Draw( spriteBatch, position,
                       new Color( Color.White, TransitionAlpha ) );
            }
            else
                finishedGlow.Draw( spriteBatch, new Vector2( 339, 409 ), new Color( Color.White, TransitionAlpha ) );

            pressBack.Draw(spriteBatch,
                   new Vector2(ScreenManager.SafeArea.Right - pressBack.Origin.X,
                           ScreenManager.SafeArea.Bottom - pressBack.Origin.Y),
                           new Color(Color.White, TransitionAlpha));

            spriteBatch.End();
            base.Draw(spriteBatch);

        }
    }
}
