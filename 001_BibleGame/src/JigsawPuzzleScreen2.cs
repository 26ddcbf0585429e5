/*
 * Runs a second twenty-piece jigsaw with the same gamepad controls as the first, using its own
 * target spots, piece sheet and assets. The thumbstick drives a cursor, A picks up the
 * lowest-depth piece near it, and a second A drops it, snapping it to its target when it is close.
 * Update drags the held piece, updates the puzzle, then latches the win, fires the glow once and
 * shows the finished image at a set glow frame, and finally calls HandleInput. selectedPiece (-1
 * for none) and cursorOffset carry the drag between input handling and Update.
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
using Microsoft.Xna.Framework.Media;
using XNALibrary;

namespace BibleGame
{
    public class JigsawPuzzleScreen2 : Screen
    {
        public JigsawPuzzle puzzle;
        public List<Vector2> finalPositions;
        public List<Vector2> startingPositions;
        /// <summary>
        /// Index of the dragged piece in puzzle.pieces, or -1 when none is held; it decides whether
        /// A picks or drops.
        /// </summary>
        int selectedPiece = -1;
        Sprite puzzlePieces, background, cursor, collision, finishedGlow, finishedSprite, PressA, PressBack;
        /// <summary>
        /// Offset from cursor to piece captured at pick-up, so dragging keeps the same relative
        /// grip.
        /// </summary>
        Vector2 cursorOffset;
        /// <summary>
        /// gameWon stays true once CheckFinish succeeds and blocks cursor movement, picking and
        /// dropping; drawFinished controls whether the finished image is drawn.
        /// </summary>
        bool gameWon, drawFinished;
        /// <summary>
        /// Ensures glow animation 1 is started a single time after the win.
        /// </summary>
        bool hasFlashed;

        public JigsawPuzzleScreen2(ScreenManager screenManager)
        {
            this.screenManager = screenManager;

            #region init lists
            // Twenty target positions in four rows of five, given in the same index order as the
            // starting list passed to JigsawPuzzle.
            finalPositions = new List<Vector2>();
            #region row 1
            finalPositions.Add(new Vector2(240, 282));
            finalPositions.Add(new Vector2(296, 283));
            finalPositions.Add(new Vector2(378, 272));
            finalPositions.Add(new Vector2(459, 285));
            finalPositions.Add(new Vector2(527, 271));
            #endregion
            #region row 2
            finalPositions.Add(new Vector2(221, 367));
            finalPositions.Add(new Vector2(296, 368));
            finalPositions.Add(new Vector2(376, 366));
            finalPositions.Add(new Vector2(454, 371));
            finalPositions.Add(new Vector2(532, 369));
            #endregion

            #region row 3
            finalPositions.Add(new Vector2(227, 461));
            finalPositions.Add(new Vector2(291, 467));
            finalPositions.Add(new Vector2(375, 465));
            finalPositions.Add(new Vector2(456, 468));
            finalPositions.Add(new Vector2(529, 468));
            #endregion

            #region row 4
            finalPositions.Add(new Vector2(211, 558));
            finalPositions.Add(new Vector2(297, 568));
            finalPositions.Add(new Vector2(381, 558));
            finalPositions.Add(new Vector2(456, 565));
            finalPositions.Add(new Vector2(530, 554));
            #endregion

            // A fresh Random per screen instance, so every visit scatters the pieces anew.
            Random rand = new Random();

            startingPositions = new List<Vector2>();
            // The upper bounds are exclusive, so X is 751–1077 and Y is 307–551, all to the right
            // of the targets, whose X tops out at 532.
            for (int i = 0; i < 20; i++)
            {
                startingPositions.Add(new Vector2(rand.Next(751, 1078), rand.Next(307, 552)));
            }
            #endregion
            #region init sprites
            background = new Sprite();
            puzzlePieces = new Sprite(1,20,140,175,20,0.0f);
            cursor = new Sprite();
            collision = new Sprite();
            // The piece count 20 has to match both lists and the loop count.
            puzzle = new JigsawPuzzle(startingPositions, finalPositions, puzzlePieces, 20);
            finishedGlow = new Sprite(4, 2, 492, 492, 8, 11.0f);
            finishedGlow.Position = new Vector2(382, 420);
            // The glow waits on animation 0; Update moves it to animation 1 when the puzzle is
            // won.
            finishedGlow.Play(0);
            finishedSprite = new Sprite();
            finishedSprite.Position = new Vector2(378, 416);
            finishedSprite.Scale = new Vector2(1.03f, 1.03f);

            PressA = new Sprite();
            PressBack = new Sprite();
            #endregion

            screenManager.Game.IsMouseVisible = false;
        }
        public override void LoadContent()
        {
            // These assets load from the "Jigsaw Puzzle 2" folder; PressA is loaded from the first
            // puzzle's folder.
            cursor.LoadContent(screenManager.Content, "Jigsaw Puzzle 2\\Jigsaw Cursor");
            collision.LoadContent(screenManager.Content, "Jigsaw Puzzle 2\\Collision Check");
            background.LoadContent(screenManager.Content, "Jigsaw Puzzle 2\\Background");
            puzzle.LoadContent(screenManager.Content, "Jigsaw Puzzle 2\\JigsawPuzzle");
            finishedGlow.LoadContent(screenManager.Content, "Jigsaw Puzzle 2\\FinishedPuzzleGlow");
            finishedSprite.LoadContent(screenManager.Content, "Jigsaw Puzzle 2\\Finished Puzzle");
            PressA.LoadContent(screenManager.Content, "Jigsaw Puzzle\\PressA");
            PressBack.LoadContent(screenManager.Content, "Jigsaw Puzzle 2\\PressBack");
            base.LoadContent();
        }
        public override void HandleInput()
        {
            // No input is processed unless the screen is Active.
            if(currentScreenState == ScreenState.Active)
            {
                if (ScreenManager.Input.ButtonPressed(ScreenManager.Player.Index, Buttons.Back))
                {
                    // The handler keeps running after the swap request in this same call.
                    screenManager.SwapScreen("JigsawPuzzle2", "MainMenu");
                }
                if (!gameWon)
                {
                    // Deflection times 7 is the pixel step per call, with Y negated because the
                    // stick reports up as positive; a half push left, (-0.5, 0), moves the cursor
                    // by (-3.5, 0).
                    cursor.Position += new Vector2(screenManager.Input.ThumbStickPosition(screenManager.Player.Index, false).X * 7.0f, -(screenManager.Input.ThumbStickPosition(screenManager.Player.Index, false).Y * 7.0f));
                    // Hit tests read the collision sprite, which is kept at the cursor position.
                    collision.Position = cursor.Position;

                    // Picking needs a depth below 100, so pieces at 100 or above cannot be
                    // grabbed.
                    float currDepth = 100.0f;

                    if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A) && selectedPiece == -1)
                    {
                        for (int i = 0; i < puzzle.pieces.Count(); i++)
                        {
                            // A piece counts as under the cursor when its position point is within
                            // 40 pixels, whatever the shape of its image.
                            if (Vector2.Distance(collision.Position, puzzle.pieces[i].position) < 40)
                            {
                                // Only a strictly lower depth replaces the current choice, so ties
                                // go to the lower index.
                                if (puzzle.pieces[i].depth < currDepth)
                                {
                                    currDepth = puzzle.pieces[i].depth;
                                    selectedPiece = i;
                                    cursorOffset = puzzle.pieces[i].position - cursor.Position;
                                    // The click plays only when it is not already sounding.
                                    if (!screenManager.AudioManager.IsSoundPlaying("Click"))
                                        screenManager.AudioManager.PlaySound("Click");
                                }
                            }
                        }
                        // The early return skips the cursor clamp and base.HandleInput on the
                        // frame a pick is tried.
                        return;
                    }
                    else if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A) && selectedPiece != -1)
                    {
                        // The drop always releases the piece; the snap happens only when the piece
                        // is under 10 pixels from its target.
                        if (selectedPiece != -1)
                        {
                            // Example: target (296, 283) with the piece at (302, 291) gives a
                            // distance of exactly 10, which is not under 10, so the piece is
                            // dropped without snapping.
                            if (Vector2.Distance(puzzle.pieces[selectedPiece].position, puzzle.pieces[selectedPiece].finalPosition) < 10)
                            {
                                // A snapped piece gets depth 1.0, which loses to any lower-depth
                                // piece when picking, and is drawn behind it under BackToFront
                                // sorting.
                                puzzle.pieces[selectedPiece].depth = 1.0f;
                                puzzle.pieces[selectedPiece].position = puzzle.pieces[selectedPiece].finalPosition;
                            }
                            // Reset whether or not the piece snapped, leaving an unsnapped piece
                            // at its dropped spot.
                            selectedPiece = -1;
                            if (!screenManager.AudioManager.IsSoundPlaying("Click"))
                                screenManager.AudioManager.PlaySound("Click");
                        }
                    }
                }
                #region Screen Offset
                // Keeps the cursor inside the safe area on every active call, won or not.
                cursor.Position = new Vector2(MathHelper.Clamp(cursor.Position.X, ScreenManager.SafeArea.Left, ScreenManager.SafeArea.Right),
               MathHelper.Clamp(cursor.Position.Y, ScreenManager.SafeArea.Top, ScreenManager.SafeArea.Bottom));
                #endregion

                base.HandleInput();
            }
        }
        public override void Update(GameTime gameTime)
        {
            // Uses the cursor position from the previous HandleInput, because input is handled
            // later in this method.
            if (selectedPiece != -1)
                puzzle.pieces[selectedPiece].position = cursor.Position + cursorOffset;

            puzzle.Update(gameTime);
            // A one-way latch; nothing here sets gameWon back to false.
            if (puzzle.CheckFinish()) gameWon = true;
            if(gameWon && !hasFlashed) { finishedGlow.Play(1); hasFlashed = true; }
            // Once the glow shows frame 4, the finished image is turned on for good.
            if (gameWon && finishedGlow.CurrFrame == 4) drawFinished = true;
            finishedGlow.Update(gameTime);
            // Input is processed last, after the puzzle and glow updates.
            HandleInput();
            base.Update(gameTime);
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            // The background batch comes first, the depth-sorted pieces second, and the cursor,
            // glow, finished image and PressBack last, so those overlay the pieces.
            spriteBatch.Begin();
            background.Draw(spriteBatch,new Rectangle(0,0,ScreenManager.ScreenWidth,ScreenManager.ScreenHeight),new Color(Color.White,TransitionAlpha));
            spriteBatch.End();
            // BackToFront sorting draws the lowest depth on top, the piece that A picks.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend,SpriteSortMode.BackToFront,SaveStateMode.None);
            puzzle.Draw(spriteBatch,new Color(Color.White,TransitionAlpha));
            spriteBatch.End();
            spriteBatch.Begin();
            cursor.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
            finishedGlow.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
            if(drawFinished) finishedSprite.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
            // Positioned at the safe area's bottom-right corner minus the sprite's origin.
            PressBack.Draw(spriteBatch, new Vector2(ScreenManager.SafeArea.Right - PressBack.Origin.X, ScreenManager.SafeArea.Bottom - PressBack.Origin.Y),
               new Color(Color.White, TransitionAlpha));
            spriteBatch.End();
            base.Draw(spriteBatch);
        }
    }
}
