/*
 * Runs a 4-by-4 sliding puzzle: the player moves a glow cursor between pieces and presses A to
 * slide the selected one, while SliderPuzzle handles the board logic. The constructor builds the
 * puzzle and removes one piece to leave the gap, and LoadContent loads the textures and lays the
 * pieces out from a fixed shuffle. Each update reads input, advances the glows and asks the puzzle
 * whether it is solved. Once solved, input stops, the cursor gives way to an animated finishing
 * glow, and the completed image appears when that glow reaches frame 4.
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
using System.Diagnostics;



namespace BibleGame
{
    //Used for the second Slider Puzzle
    public class SliderPuzzleScreen2 : Screen
    {
        SliderPuzzle puzzle;
        Sprite finishedSprite;
        Sprite glow, finishedGlow, background;
        Sprite pressBack;
        /// <summary>
        /// Cursor value kept between calls. It is passed to the puzzle on every selection or move
        /// and replaced by whatever the puzzle returns, starting from 0.
        /// </summary>
        int  selectedPiece;
        /// <summary>
        /// Once true, movement input stops and Draw shows the finishing glow instead of the cursor.
        /// </summary>
        public bool puzzleFinished = false;
        /// <summary>
        /// Becomes true when the finishing glow reaches frame 4, after which the completed image is
        /// drawn over the pieces.
        /// </summary>
        public bool drawFinished = false;

        public SliderPuzzleScreen2(ScreenManager screenManager)
        {
            this.screenManager = screenManager;

            //Sets the sprite for the cursor used on the puzzle
            glow = new Sprite(4, 3, 276, 276, 12, 10.0f);
            glow.Scale = new Vector2(.5f);

            //Sets up an animated sprite for the glow used on the completed puzzle
            finishedGlow = new Sprite(4, 2, 492, 492, 8, 11.0f);
            finishedGlow.Play(1);

            //Sets up sprites for the puzzle pieces
            Sprite pieceSprites = new Sprite(2, 8, 216, 216, 16, 0);

            //Sets up the sprite and scale for the completed image over the puzzle
            finishedSprite = new Sprite();
            finishedSprite.Scale = new Vector2(.5f, .5f);

            background = new Sprite();

            //Sets up the puzzle
            puzzle = new SliderPuzzle(pieceSprites, new Vector2(178, 248), 4, 4);
            // Clearing one slot leaves the empty space that pieces slide into.
            puzzle.pieces[0, 3] = null;

            pressBack = new Sprite();
        }

        //loads the puzzle's resources
        public override void LoadContent()
        {
            background.LoadContent(screenManager.Content, "Slider Puzzle 2\\Background");
            puzzle.LoadContent(screenManager.Content, "Slider Puzzle 2\\SliderPuzzle");
            finishedSprite.LoadContent(screenManager.Content, "Slider Puzzle 2\\FinishedPuzzle");
            glow.LoadContent(screenManager.Content, "Slider Puzzle 2\\SliderPuzzleGlow");
            pressBack.LoadContent(screenManager.Content, "Slider Puzzle 2\\PressBack");
            finishedGlow.LoadContent(screenManager.Content, "Slider Puzzle 2\\FinishedPuzzleGlow");

            // A fixed starting arrangement, so the puzzle opens the same way every time;
            // StartPuzzle decides how these values place the pieces.
            int[,] shufflePuzzle = new int[4, 4] {
                { 4, 7, 13, 0 },
                { 1, 8, 2, 6 },
                { 9, 0, 10, 14 },
                { 12, 15, 5, 11 } };

            puzzle.StartPuzzle(shufflePuzzle);

            base.LoadContent();
        }

        //Handles the player pressing the buttons to move the pieces
        public override void HandleInput()
        {
            // Input is ignored during screen transitions.
            if (currentScreenState != ScreenState.Active)
                return;

            if (!puzzleFinished)
            {
                // Each direction asks the puzzle for the next selection. If several directions
                // arrive in one frame, they apply in turn: up, down, left, right.
                if (screenManager.Input.keyPressed(Keys.Up) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.DPadUp) || screenManager.Input.ThumbStickTimedUp(screenManager.Player.Index,false))
                    selectedPiece = puzzle.SelectPiece(selectedPiece, SliderPuzzle.Direction.Up);
                if (screenManager.Input.keyPressed(Keys.Down) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.DPadDown) || screenManager.Input.ThumbStickTimedDown(screenManager.Player.Index,false))
                    selectedPiece = puzzle.SelectPiece(selectedPiece, SliderPuzzle.Direction.Down);
                if (screenManager.Input.keyPressed(Keys.Left) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.DPadLeft) || screenManager.Input.ThumbStickTimedLeft(screenManager.Player.Index,false))
                    selectedPiece = puzzle.SelectPiece(selectedPiece, SliderPuzzle.Direction.Left);
                if (screenManager.Input.keyPressed(Keys.Right) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.DPadRight) || screenManager.Input.ThumbStickTimedRight(screenManager.Player.Index,false))
                    selectedPiece = puzzle.SelectPiece(selectedPiece, SliderPuzzle.Direction.Right);

                if (screenManager.Input.keyPressed(Keys.A) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A))
                {
                    // The click is not restarted while it is still playing, so rapid presses do
                    // not stack the sound. It plays whether or not the piece actually moves.
                    if(!screenManager.AudioManager.IsSoundPlaying("Click"))
                        screenManager.AudioManager.PlaySound("Click");
                    selectedPiece = puzzle.MovePiece(selectedPiece);
                }
            }

            // Back on the keyboard or pad returns to the main menu, even after the puzzle is
            // finished.
            if (screenManager.Input.keyPressed(Keys.Back) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Back))
            {
                    screenManager.SwapScreen("SliderPuzzle2", "MainMenu");
              
            }

            // Writes the current selection to the debug output every time input is handled.
            Debug.WriteLine(selectedPiece);
            base.HandleInput();
        }
        //Updates the puzzle's animations and checks to see if the puzzle has been solved
        public override void Update(GameTime gameTime)
        {
            HandleInput();
            glow.Update(gameTime);
            // The finishing glow only advances after the puzzle is solved, and the completed image
            // is switched on partway through its animation, at frame 4.
            if (puzzleFinished)
                finishedGlow.Update(gameTime);
            if (puzzleFinished && finishedGlow.CurrFrame == 4)
                drawFinished = true;

            // Checked after input, so a finishing move is caught in the same update. The glow
            // starts advancing on the next one. Nothing sets puzzleFinished back to false.
            if (puzzle.checkFinishedPuzzle())
                puzzleFinished = true;

            base.Update(gameTime);
        }

        //Draws the puzzle and the overlay
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();

            background.Draw(spriteBatch, new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight), new Color(Color.White, TransitionAlpha));
            puzzle.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
           

            if(drawFinished)
                finishedSprite.Draw(spriteBatch, new Vector2(340, 409), new Color(Color.White, TransitionAlpha));

            // The cursor glow is placed on the selected piece every frame until the puzzle is
            // solved. After that, the finishing glow is drawn over the board instead.
            if (!puzzleFinished)
            {
                Vector2 pieceLocation = puzzle.SelectedPosition(selectedPiece);

                glow.Draw(spriteBatch, pieceLocation, new Color(Color.White, TransitionAlpha));
            }
            else
                finishedGlow.Draw(spriteBatch, new Vector2(339, 409), new Color(Color.White, TransitionAlpha));

            // Positioned at the safe area's bottom-right corner minus the sprite's origin, so the
            // prompt sits against that corner at any screen size.
            pressBack.Draw(spriteBatch, new Vector2(ScreenManager.SafeArea.Right - pressBack.Origin.X, ScreenManager.SafeArea.Bottom - pressBack.Origin.Y), new Color(Color.White, TransitionAlpha));

            spriteBatch.End();

            base.Draw(spriteBatch);
        }
    }
}
