/*
 * Runs a twenty-piece jigsaw played with a gamepad. The thumbstick moves a cursor, A picks up the
 * topmost piece near it, and a second A drops that piece, snapping it to its target when it is
 * close enough. Update first drags the held piece to the cursor, then updates the puzzle and
 * checks for a win. On a win it starts the glow animation once and shows the finished picture when
 * the glow reaches a set frame, and only after that does it call HandleInput. selectedPiece (-1
 * for none) and cursorOffset are the state shared by input handling and Update.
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
    public class JigsawPuzzleScreen : Screen
    {
        public JigsawPuzzle puzzle;
        public List<Vector2> finalPositions;
        public List<Vector2> startingPositions;
        /// <summary>
        /// Index into puzzle.pieces of the piece being dragged, or -1 when nothing is held;
        /// HandleInput chooses between picking and dropping on this value, and Update moves the
        /// indexed piece.
        /// </summary>
        int selectedPiece = -1;
        Sprite puzzlePieces, background, cursor, collision, finishedGlow, finishedSprite, PressA, PressBack;
        /// <summary>
        /// Piece position minus cursor position at the moment of pick-up, so the piece keeps its
        /// grip point instead of jumping onto the cursor.
        /// </summary>
        Vector2 cursorOffset;
        /// <summary>
        /// gameWon latches once CheckFinish reports true and is never cleared here; it stops cursor
        /// movement, picking and dropping, while Back and the cursor clamp still run.
        /// </summary>
        bool gameWon, drawFinished;
        /// <summary>
        /// Guards the switch to glow animation 1 so it is started only once, not restarted every
        /// frame after the win.
        /// </summary>
        bool hasFlashed;

        public JigsawPuzzleScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;

            #region init lists
            // Target spot for each piece, listed row by row with five per row, twenty in all; this
            // list and the starting list are handed to JigsawPuzzle in the same index order.
            finalPositions = new List<Vector2>();
            #region row 1
            finalPositions.Add(new Vector2(231, 265));
            finalPositions.Add(new Vector2(299, 287));
            finalPositions.Add(new Vector2(379, 269));
            finalPositions.Add(new Vector2(463, 284));
            finalPositions.Add(new Vector2(529, 275));
            #endregion
            #region row 2
            finalPositions.Add(new Vector2(221, 368));
            finalPositions.Add(new Vector2(296, 370));
            finalPositions.Add(new Vector2(379, 366));
            finalPositions.Add(new Vector2(457, 364));
            finalPositions.Add(new Vector2(537, 371));
            #endregion
            
            #region row 3
            finalPositions.Add(new Vector2(233, 470));
            finalPositions.Add(new Vector2(295, 466));
            finalPositions.Add(new Vector2(377, 472));
            finalPositions.Add(new Vector2(459, 469));
            finalPositions.Add(new Vector2(529, 471));
            #endregion
            
            #region row 4
            finalPositions.Add(new Vector2(219, 548));
            finalPositions.Add(new Vector2(297, 559));
            finalPositions.Add(new Vector2(372, 555));
            finalPositions.Add(new Vector2(459, 559));
            finalPositions.Add(new Vector2(533, 555)); 
            #endregion
            
            // A new Random per screen instance, so the pieces scatter differently each time the
            // screen is built.
            Random rand = new Random();
            
            startingPositions = new List<Vector2>();
            // Random.Next excludes its upper bound, so X falls in 751–1077 and Y in 307–551, which
            // is wholly to the right of the targets, whose X values stop at 537.
            for (int i = 0; i < 20; i++ )
            {
                startingPositions.Add(new Vector2(rand.Next(751, 1078),rand.Next(307, 552)));
            }
            #endregion
            #region init sprites
            background = new Sprite();
            puzzlePieces = new Sprite(1, 20, 140, 170, 20, 0.0f);
            cursor = new Sprite();
            collision = new Sprite();
            // The count 20 must agree with both position lists and the loop above; change them
            // together.
            puzzle = new JigsawPuzzle(startingPositions, finalPositions, puzzlePieces, 20);
            finishedGlow = new Sprite(4, 2, 492, 492, 8, 11.0f);
            finishedGlow.Position = new Vector2(382, 420);
            // The glow idles on animation 0 until Update switches it to animation 1 after the win.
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
            // Assets come from the "Jigsaw Puzzle" folder; the second puzzle screen loads the same
            // names from its own folder.
            cursor.LoadContent(screenManager.Content, "Jigsaw Puzzle\\Jigsaw Cursor");
            collision.LoadContent(screenManager.Content, "Jigsaw Puzzle\\Collision Check");
            background.LoadContent(screenManager.Content, "Jigsaw Puzzle\\Background");
            puzzle.LoadContent(screenManager.Content, "Jigsaw Puzzle\\JigsawPuzzle");
            finishedGlow.LoadContent(screenManager.Content, "Jigsaw Puzzle\\FinishedPuzzleGlow");
            finishedSprite.LoadContent(screenManager.Content, "Jigsaw Puzzle\\Finished Puzzle");
            PressA.LoadContent(screenManager.Content, "Jigsaw Puzzle\\PressA");
            PressBack.LoadContent(screenManager.Content, "Jigsaw Puzzle\\PressBack");
            base.LoadContent();
        }
        public override void HandleInput()
        {
            // Input is ignored unless this screen is Active, so nothing moves during transitions.
            if(currentScreenState == ScreenState.Active)
            {
                if (ScreenManager.Input.ButtonPressed(ScreenManager.Player.Index, Buttons.Back))
                {
                    // The swap does not return early, so the rest of this handler still runs in
                    // the same call.
                    screenManager.SwapScreen("JigsawPuzzle", "MainMenu");
                }
                if (!gameWon)
                {
                    // Stick deflection times 7 gives pixels per call; Y is negated because
                    // stick-up is positive while screen Y grows downward. Full right and up, (1,
                    // 1), moves the cursor by (7, -7).
                    cursor.Position += new Vector2(screenManager.Input.ThumbStickPosition(screenManager.Player.Index, false).X * 7.0f, -(screenManager.Input.ThumbStickPosition(screenManager.Player.Index, false).Y * 7.0f));
                    // The collision sprite mirrors the cursor, and its position is the point used
                    // for hit tests.
                    collision.Position = cursor.Position;

                    // The first hit must have a depth below this, so a piece at depth 100 or more
                    // can never be picked.
                    float currDepth = 100.0f;

                    if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A) && selectedPiece == -1)
                    {
                        for (int i = 0; i < puzzle.pieces.Count(); i++)
                        {
                            // The hit test compares against the piece's position point, not its
                            // bounds: the cursor must be within 40 pixels of that point.
                            if (Vector2.Distance(collision.Position, puzzle.pieces[i].position) < 40)
                            {
                                // A later piece wins only with a strictly lower depth, so among
                                // equal depths the earliest in the list is kept.
                                if (puzzle.pieces[i].depth < currDepth)
                                {
                                    currDepth = puzzle.pieces[i].depth;
                                    selectedPiece = i;
                                    cursorOffset = puzzle.pieces[i].position - cursor.Position;
                                    // The click plays only when it is not already playing, so it
                                    // does not stack.
                                    if(!screenManager.AudioManager.IsSoundPlaying("Click"))
                                        screenManager.AudioManager.PlaySound("Click");
                                }
                            }
                        }
                        // Returning here skips the safe-area clamp and base.HandleInput for this
                        // call.
                        return;
                    }
                    else if(screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A) && selectedPiece != -1)
                    {
                        // Drop path: the held piece is always released, and it snaps only if it
                        // lies within 10 pixels of its target.
                        if (selectedPiece != -1)
                        {
                            // Example: a piece at (305, 290) with target (299, 287) is about 6.7
                            // away, so it snaps to (299, 287).
                            if (Vector2.Distance(puzzle.pieces[selectedPiece].position, puzzle.pieces[selectedPiece].finalPosition) < 10)
                            {
                                // Snapped pieces get depth 1.0, so any lower-depth piece wins a
                                // pick over them and BackToFront draws them underneath.
                                puzzle.pieces[selectedPiece].depth = 1.0f;
                                puzzle.pieces[selectedPiece].position = puzzle.pieces[selectedPiece].finalPosition;
                            }
                            // Cleared whether or not the piece snapped, so an unsnapped piece
                            // stays where it was dropped.
                            selectedPiece = -1;
                            if(!screenManager.AudioManager.IsSoundPlaying("Click"))
                                screenManager.AudioManager.PlaySound("Click");
                        }
                    }
                }
                #region Screen Offset
                // Clamps the cursor to the safe area on every active call, even after the win.
                cursor.Position = new Vector2(MathHelper.Clamp(cursor.Position.X, ScreenManager.SafeArea.Left, ScreenManager.SafeArea.Right),
               MathHelper.Clamp(cursor.Position.Y, ScreenManager.SafeArea.Top, ScreenManager.SafeArea.Bottom)); 
                #endregion

                base.HandleInput();
            }
        }
        public override void Update(GameTime gameTime)
        {
            // Runs before HandleInput, so the held piece follows the cursor position from the
            // previous input call.
            if(selectedPiece != -1)
                puzzle.pieces[selectedPiece].position = cursor.Position + cursorOffset;

            puzzle.Update(gameTime);
            // Only sets the flag, never clears it, so the win state lasts for the life of the
            // screen.
            if (puzzle.CheckFinish()) gameWon = true;
            if(gameWon && !hasFlashed) { finishedGlow.Play(1); hasFlashed = true; }
            // The finished picture turns on when the glow reaches frame 4 and stays on, because
            // drawFinished is never reset.
            if (gameWon && finishedGlow.CurrFrame == 4) drawFinished = true;
            finishedGlow.Update(gameTime);
            // Input is handled from inside Update, after the puzzle and glow have been updated.
            HandleInput();
            base.Update(gameTime);
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            // Three batches, in order: the background, then the pieces sorted by depth, then the
            // cursor, glow, finished picture and PressBack drawn on top of everything.
            spriteBatch.Begin();
            // The background is stretched to the full screen and faded with TransitionAlpha like
            // every other element.
            background.Draw(spriteBatch,new Rectangle(0,0,ScreenManager.ScreenWidth,ScreenManager.ScreenHeight),new Color(Color.White,TransitionAlpha));
            spriteBatch.End();
            // BackToFront draws the lowest depth last, on top: the piece that A picks.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend,SpriteSortMode.BackToFront,SaveStateMode.None);
            puzzle.Draw(spriteBatch,new Color(Color.White,TransitionAlpha));
            spriteBatch.End();
            spriteBatch.Begin();
            cursor.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
            finishedGlow.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
            if(drawFinished) finishedSprite.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
            // Placed by subtracting the sprite's origin from the safe area's bottom-right corner.
            PressBack.Draw(spriteBatch, new Vector2(ScreenManager.SafeArea.Right - PressBack.Origin.X, ScreenManager.SafeArea.Bottom - PressBack.Origin.Y),
               new Color(Color.White, TransitionAlpha));
            spriteBatch.End();
            base.Draw(spriteBatch);
        }
    }
}
