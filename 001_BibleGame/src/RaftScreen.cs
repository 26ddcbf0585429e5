/*
 * Hosts a river-crossing puzzle through the keyboard: A moves the selected item, Left and Right
 * change the selection, and X moves the raft, all ignored once the puzzle is won. Each update
 * ticks the puzzle, reads its win state and its loss side, latches a loss image per side, then
 * handles input. Drawing uses three batches: background, then the depth-sorted puzzle, then the
 * loss and win overlays.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using XNALibrary;
using System.Diagnostics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace BibleGame
{
    public class RaftScreen : Screen
    {
        Sprite background;
        RaftPuzzle puzzle;
        /// <summary>
        /// Updated and drawn only once the game is won, so its scale animation starts at the win.
        /// </summary>
        YouWin win = new YouWin();

        Sprite lossLeft, lossRight;

        int whichSideLost;
        bool gameWon;

        /// <summary>
        /// Starts at 9; the value is handed to the puzzle and replaced by what Move and SelectNext
        /// return.
        /// </summary>
        int selected = 9;
        /// <summary>
        /// Once set, neither flag is cleared, so a loss image stays up even if GameLoss later
        /// reports something else.
        /// </summary>
        bool lostLeftBool, lostRightBool;
        public RaftScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            background = new Sprite();
            puzzle = new RaftPuzzle();
            lossLeft = new Sprite();
            lossLeft.Position = new Vector2(415, 450);
            lossLeft.Scale = new Vector2(.7f);
            lossRight = new Sprite();
            lossRight.Position = new Vector2(1015, 450);
            lossRight.Scale = new Vector2(.7f);
        }

        public override void LoadContent()
        {
            background.LoadContent(screenManager.Content, ("Raft Screen//thecrossing"));

            lossLeft.LoadContent(screenManager.Content, ("Raft Screen//loss"));
            lossRight.LoadContent(screenManager.Content, ("Raft Screen//loss"));
            
            puzzle.LoadContent(screenManager.Content);
            win.LoadContent(screenManager.Content);
            base.LoadContent();
        }

        public override void HandleInput()
        {
            if (!gameWon)
            {
                if (screenManager.Input.keyPressed(Keys.A))
                    selected = puzzle.Move(selected);
                if (screenManager.Input.keyPressed(Keys.Left))
                    selected = puzzle.SelectNext(selected,false);
                if (screenManager.Input.keyPressed(Keys.Right))
                    selected = puzzle.SelectNext(selected, true);
                // Runs on every input pass with the current index, even when it did not change.
                puzzle.Selected(selected);
                if(screenManager.Input.keyPressed(Keys.X))
                    puzzle.MoveRaft();
            }
            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            puzzle.Update();

            // Read again each frame from the puzzle, unlike the latched loss flags.
            gameWon = puzzle.GameWon();

            // 1 marks the left side lost and 2 the right; any other value changes nothing.
            whichSideLost = puzzle.GameLoss();
            Debug.WriteLine(whichSideLost);
            if (whichSideLost == 1)
            {
                lostLeftBool = true;
            }
            if (whichSideLost == 2)
            {
                lostRightBool = true;
            }

            if (gameWon)
                win.Update(gameTime);
            // Input runs after the win check, so no move is taken in the frame the win appears.
            HandleInput();
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
			spriteBatch.Begin();
            background.Draw(spriteBatch, new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight), new Color(Color.White, TransitionAlpha));
            spriteBatch.End();
			// BackToFront sorting lets the puzzle's sprites layer by depth; the separate batches
			// keep the background underneath and the overlays on top.
			spriteBatch.Begin(SpriteBlendMode.AlphaBlend,SpriteSortMode.BackToFront, SaveStateMode.None);
            puzzle.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
            spriteBatch.End();

            spriteBatch.Begin();
            if(lostLeftBool)
                lossLeft.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
            if (lostRightBool)
                lossRight.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
            if (gameWon)
                win.Draw(spriteBatch);
            spriteBatch.End();

            base.Draw(spriteBatch);
        }
    }
}
