/*
 * Runs a grid puzzle where the player moves a glow cursor over a 4-by-5 board of cell codes,
 * presses A on a cell whose code is above 1 to pick it up, and then pushes it with the directional
 * inputs through the MisMatchPuzzle object. HandleInput sends each move to the puzzle and copies
 * the puzzle's Grid back into the screen's own grid. Update then tests that copy for the winning
 * layout. Draw renders the board and, after a win, a stencil-masked glow that grows until the
 * screen switches to a dimmed view. Update calls HandleInput itself, so input is read once per
 * update.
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
    //Used for the Mismatch Puzzle
    public class MisMatchGameScreen : Screen
    {
        /// <summary>
        /// Board state as cell codes indexed by row and column. It is replaced by puzzle.Grid at
        /// the end of HandleInput, so the win test in Update reads the puzzle's latest layout
        /// rather than anything the screen edits.
        /// </summary>
        int[,] grid;
        MisMatchPuzzle puzzle;
        /// <summary>
        /// Starting at 10 gives row 10 / 5 = 2 and column 10 % 5 = 0, a left-column cell holding
        /// code 3, so the cursor begins on a piece that can be picked up.
        /// </summary>
        int selection = 10; //divmod on this number by 5 to get the coordinates

        /// <summary>
        /// selected is true while a piece is held, so directions move that piece instead of the
        /// cursor. gameWon stops all puzzle input once set. drawGrayed switches Draw to the dimmed
        /// board after the win glow has grown to scale 1.5.
        /// </summary>
        bool selected, gameWon, drawGrayed;

        /// <summary>
        /// finishedGlowOverlay only writes the stencil mask after a win, and finishedGlow is drawn
        /// through that mask.
        /// </summary>
        Sprite background, PressA, PressBack, finishedGlow, finishedGlowOverlay;
        //glow is the golden highlight that shows which sprite is selected
        Sprite glow;
        

        public MisMatchGameScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            // Codes 3 fill the left column and codes 2 the right column, with 1s and 0s between
            // them. The win test in Update needs these two outer columns swapped: 2s down column 0
            // and 3s down column 4.
            grid = new int[4, 5] { {3,0,0,0,2},
                                   {3,0,0,0,2},
                                   {3,1,1,1,2},
                                   {3,0,1,0,2} };
            // From here on the puzzle owns the layout, and the screen only reads it back through
            // puzzle.Grid.
            puzzle = new MisMatchPuzzle(grid);
            background = new Sprite();
            // A two-frame sprite at zero frame rate, so it shows whichever frame HandleInput sets:
            // 0 while moving the cursor, 1 while a piece is held.
            glow = new Sprite(1, 2, 100, 100, 2, 0f);
            PressA = new Sprite();
            PressA.Position = new Vector2(487, 300);
            PressA.Scale = new Vector2(.7f);
            PressBack = new Sprite();
            PressBack.Position = new Vector2(477, 350);
            finishedGlow = new Sprite();
            finishedGlow.Position = new Vector2(476, 458);
            // Scale zero keeps the win glow invisible until Draw starts growing it after a win.
            finishedGlow.Scale = new Vector2(0);
            finishedGlowOverlay = new Sprite();
            finishedGlowOverlay.Position = new Vector2(477, 397);

        }

        public override void LoadContent()
        {
            // The puzzle loads its own piece textures from the two asset names given here.
            puzzle.LoadContent(screenManager.Content, "MisMatch Game Screen\\RedButton", "MisMatch Game Screen\\BlueButton");
            background.LoadContent(screenManager.Content, "MisMatch Game Screen\\Background");
            glow.LoadContent(screenManager.Content, "MisMatch Game Screen\\ButtonGlow");
            PressA.LoadContent(screenManager.Content, "MisMatch Game Screen\\PressA");
            PressBack.LoadContent(screenManager.Content, "MisMatch Game Screen\\PressBack");
            finishedGlow.LoadContent(screenManager.Content, "MisMatch Game Screen\\FinishedGlow");
            finishedGlowOverlay.LoadContent(screenManager.Content, "MisMatch Game Screen\\FinishedGlowOverlay");

            base.LoadContent();
        }

        public override void HandleInput()
        {
            // Back leaves for the main menu at any time, even after a win. The rest of the method
            // still runs for this frame.
            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Back))
            {
                screenManager.SwapScreen("MisMatch", "MainMenu");
            }

            if (!gameWon)
            {

                // A picks up only when the cell under the cursor holds a code above 1. Cells with
                // 0 or 1 ignore it. The return ends input for this frame, so the same press cannot
                // also reach the drop branch below. It also skips the grid copy and
                // base.HandleInput, but picking up does not change the puzzle.
                if ((screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A) || screenManager.Input.keyPressed(Keys.A)) && !selected)
                {
                    if (grid[selection / grid.GetLength(1), selection % grid.GetLength(1)] > 1)
                    {
                        selected = true;
                        glow.CurrFrame = 1;
                        return;
                    }
                }
                // A second A press drops the held piece and puts the glow back on its normal
                // frame.
                if ((screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A) || screenManager.Input.keyPressed(Keys.A)) && selected)
                {
                    selected = false;
                    glow.CurrFrame = 0;
                    return;
                }

                // Each direction asks MovePiece to shift the held piece and stores the index it
                // returns, so the cursor follows the piece. The click plays whether or not the
                // index changed. If several directions arrive in one frame, they apply in turn:
                // right, left, up, down.
                if (selected)
                {
                    if (screenManager.Input.keyPressed(Keys.Right) || screenManager.Input.ThumbStickTimedRight(screenManager.Player.Index, false) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.DPadRight))
                    {
                        selection = puzzle.MovePiece(selection, MisMatchPuzzle.Direction.Right);
                        screenManager.AudioManager.PlaySound("Click");
                    }
                    if (screenManager.Input.keyPressed(Keys.Left) || screenManager.Input.ThumbStickTimedLeft(screenManager.Player.Index, false) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.DPadLeft))
                    {
                        selection = puzzle.MovePiece(selection, MisMatchPuzzle.Direction.Left);
                        screenManager.AudioManager.PlaySound("Click");
                    }
                    if (screenManager.Input.keyPressed(Keys.Up) || screenManager.Input.ThumbStickTimedUp(screenManager.Player.Index, false) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.DPadUp))
                    {
                        selection = puzzle.MovePiece(selection, MisMatchPuzzle.Direction.Up);
                        screenManager.AudioManager.PlaySound("Click");
                    }
                    if (screenManager.Input.keyPressed(Keys.Down) || screenManager.Input.ThumbStickTimedDown(screenManager.Player.Index, false) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.DPadDown))
                    {
                        selection = puzzle.MovePiece(selection, MisMatchPuzzle.Direction.Down);
                        screenManager.AudioManager.PlaySound("Click");
                    }
                }
                else
                {
                    // With nothing held, the same inputs only move the cursor through
                    // MoveSelection, which returns the new flat index.
                    if (screenManager.Input.keyPressed(Keys.Right) || screenManager.Input.ThumbStickTimedRight(screenManager.Player.Index, false) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.DPadRight))
                    {
                        selection = puzzle.MoveSelection(selection, MisMatchPuzzle.Direction.Right);
                        screenManager.AudioManager.PlaySound("Click");
                    }
                    if (screenManager.Input.keyPressed(Keys.Left) || screenManager.Input.ThumbStickTimedLeft(screenManager.Player.Index, false) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.DPadLeft))
                    {
                        selection = puzzle.MoveSelection(selection, MisMatchPuzzle.Direction.Left);
                        screenManager.AudioManager.PlaySound("Click");
                    }
                    if (screenManager.Input.keyPressed(Keys.Up) || screenManager.Input.ThumbStickTimedUp(screenManager.Player.Index, false) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.DPadUp))
                    {
                        selection = puzzle.MoveSelection(selection, MisMatchPuzzle.Direction.Up);
                        screenManager.AudioManager.PlaySound("Click");
                    }
                    if (screenManager.Input.keyPressed(Keys.Down) || screenManager.Input.ThumbStickTimedDown(screenManager.Player.Index, false) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.DPadDown))
                    {
                        selection = puzzle.MoveSelection(selection, MisMatchPuzzle.Direction.Down);
                        screenManager.AudioManager.PlaySound("Click");
                    }
                }
            }
            // Runs on every call that does not return early, including after a win, so grid always
            // mirrors the puzzle for the win test.
            grid = puzzle.Grid;
            base.HandleInput();
        }


        public override void Update(GameTime gameTime)
        {
            // Input is handled before the win test, so a winning move is detected in the same
            // update.
            HandleInput();

            base.Update(gameTime);

            // Only the two outer columns are checked: every row needs 2 in column 0 and 3 in
            // column 4, and the middle columns may hold anything. Nothing resets gameWon
            // afterwards.
            if(grid[0,0] == 2 && grid[1,0] ==2 && grid[2,0] == 2 && grid[3,0] == 2 &&
                grid[0,4] ==3 && grid[1,4] == 3 && grid[2,4] ==3 && grid[3,4] ==3)
            {
                gameWon = true;
            }

            glow.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();

            // Until drawGrayed is set, the board, pieces and cursor glow are drawn in full colour.
            // Afterwards the board and pieces are tinted slate gray and the cursor is no longer
            // drawn.
            if (!drawGrayed)
            {
                background.Draw(spriteBatch, new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight), new Color(Color.White, TransitionAlpha));
                puzzle.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
                
                // The cursor's screen position is recomputed from the flat index every frame by
                // the puzzle.
                glow.Position = puzzle.SelectedLocation(selection);
                glow.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
            }
            else
            {
                background.Draw(spriteBatch, new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight), new Color(Color.SlateGray, TransitionAlpha));
                puzzle.Draw(spriteBatch, new Color(Color.SlateGray, TransitionAlpha));
            }

            PressBack.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));

            spriteBatch.End();

            // Two passes follow. The first draws the overlay with colour writes off, writing 1
            // into the stencil buffer wherever it is drawn. The second draws finishedGlow only
            // where the stencil equals 1, so the glow is clipped to the overlay's shape.
            if (gameWon)
            {
                //Use stencils to draw the glow without the shine overlay
                spriteBatch.Begin();
                // Turning off colour writes keeps the overlay itself from ever appearing on
                // screen; it only marks the stencil.
                screenManager.GraphicsDevice.RenderState.AlphaTestEnable = true;
                screenManager.GraphicsDevice.RenderState.ReferenceAlpha = 0;
                screenManager.GraphicsDevice.RenderState.ColorWriteChannels = ColorWriteChannels.None;
                screenManager.GraphicsDevice.RenderState.StencilEnable = true;
                screenManager.GraphicsDevice.RenderState.StencilFunction = CompareFunction.Always;
                screenManager.GraphicsDevice.RenderState.StencilPass = StencilOperation.Replace;
                screenManager.GraphicsDevice.RenderState.ReferenceStencil = 1;
                finishedGlowOverlay.Draw(spriteBatch);
                spriteBatch.End();

                spriteBatch.Begin();
                // Colour writes come back on. Equal against reference 1 limits finishedGlow to the
                // marked pixels, and Keep leaves the mask unchanged.
                screenManager.GraphicsDevice.RenderState.ColorWriteChannels = ColorWriteChannels.All;
                screenManager.GraphicsDevice.RenderState.StencilEnable = true;
                screenManager.GraphicsDevice.RenderState.StencilFunction = CompareFunction.Equal;
                screenManager.GraphicsDevice.RenderState.StencilPass = StencilOperation.Keep;
                screenManager.GraphicsDevice.RenderState.ReferenceStencil = 1;
                finishedGlow.Draw(spriteBatch);

                //Grow the glow when the puzzle is solved
                if (finishedGlow.Scale.Length() < new Vector2(100).Length())
                    finishedGlow.Scale += new Vector2(.1f);

                // The glow grows by 0.1 per axis on each Draw call, so from scale 0 it reaches 1.5
                // after about 15 frames, and from then on the board is drawn dimmed. Growth
                // continues until the scale's length reaches that of (100, 100).
                if (finishedGlow.Scale.X >= 1.5f)
                    drawGrayed = true;
                spriteBatch.End();
                // Disabling the stencil keeps later drawing by the base class and other screens
                // from being masked.
                screenManager.GraphicsDevice.RenderState.StencilEnable = false;
            }

            base.Draw(spriteBatch);
        }
    }
}
