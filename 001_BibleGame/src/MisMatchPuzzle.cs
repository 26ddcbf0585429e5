/*
 * Runs a sliding-piece puzzle on an integer grid and converts grid cells to screen positions for
 * drawing. The constructor reads the grid to create one piece for each cell holding 2 or 3.
 * LoadContent gives each piece one of two textures. A selection is a single cell index equal to
 * row * width + column. MoveSelection moves that index between cells whose value is above zero.
 * MovePiece slides the piece under the selection into a neighbouring cell holding 1 and returns
 * the new index, so the cursor follows the piece.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace BibleGame
{
    public class MisMatchPuzzle
    {
        /// <summary>
        /// Indexed [row, column]. The constructor stores the caller's array itself, so moves change
        /// the caller's grid as well.
        /// </summary>
        private int[,] grid;
        public int[,] Grid { get { return grid; } }
        public enum Direction { Up, Down, Left, Right, }
        /// <summary>
        /// Pixel step between neighbouring cells: 119 across and 120.5 down.
        /// </summary>
        public Vector2 distance = new Vector2(119f, 120.5f);
        /// <summary>
        /// Screen position of the top-left cell (row 0, column 0).
        /// </summary>
        public Vector2 position = new Vector2(239f, 217f);

        /// <summary>
        /// One entry per cell that held 2 or 3 at construction, each tracking its own column (locX)
        /// and row (locY).
        /// </summary>
        List<MisMatchPiece> pieces = new List<MisMatchPiece>();

        /// <summary>
        /// A cell holding 2 creates a piece whose color is true, and a cell holding 3 creates one
        /// whose color is false. Note that the piece is given column j before row i.
        /// </summary>
        public MisMatchPuzzle(int[,] grid)
        {
            this.grid = grid;
            for (int i = 0; i < this.grid.GetLength(0); i++)
            {
                for (int j = 0; j < this.grid.GetLength(1); j++)
                {
                    if (grid[i, j] == 2)
                    {
                        pieces.Add(new MisMatchPiece(true, j, i));
                    }
                    if (grid[i, j] == 3)
                    {
                        pieces.Add(new MisMatchPiece(false, j, i));
                    }

                }
            }
        }
        /// <summary>
        /// Pieces whose color is true get the red asset and the rest get the blue asset. Run this
        /// before Draw so every piece has a texture.
        /// </summary>
        public void LoadContent(ContentManager content, string red, string blue)
        {
            foreach (MisMatchPiece p in pieces)
            {
                if (p.color == true)
                    p.image.LoadContent(content, red);
                else
                    p.image.LoadContent(content, blue);
            }
        }
        /// <summary>
        /// Turns the selection back into a column and row and finds the piece standing there. If
        /// the target cell holds 1, it copies the piece's value into that cell, sets the old cell
        /// to 1 and updates the piece's coordinates. A step off the grid throws an index exception,
        /// which the empty catch swallows, so the selection comes back unchanged.
        /// </summary>
        public int MovePiece(int selection, Direction dir)
        {
            int selectedPiece = 0;
            try
            {

                for (int i = 0; i < pieces.Count(); i++)
                {
                    // Example with a grid 4 wide: selection 6 gives x = 6 % 4 = 2 and y = 6 / 4 =
                    // 1.
                    int x = selection % grid.GetLength(1);
                    int y = selection / grid.GetLength(1);
                    if (pieces[i].locX == x && pieces[i].locY == y)
                        selectedPiece = i;
                }
                int pieceValue;
                if (dir == Direction.Right)
                {
                    if (grid[pieces[selectedPiece].locY, pieces[selectedPiece].locX + 1] == 1)
                    {
                        pieceValue = grid[pieces[selectedPiece].locY, pieces[selectedPiece].locX];
                        grid[pieces[selectedPiece].locY, pieces[selectedPiece].locX + 1] = pieceValue;
                        grid[pieces[selectedPiece].locY, pieces[selectedPiece].locX] = 1;
                        pieces[selectedPiece].locX++;
                        return selection + 1;
                    }

                }
                if (dir == Direction.Left)
                {
                    if (grid[pieces[selectedPiece].locY, pieces[selectedPiece].locX - 1] == 1)
                    {
                        pieceValue = grid[pieces[selectedPiece].locY, pieces[selectedPiece].locX];
                        grid[pieces[selectedPiece].locY, pieces[selectedPiece].locX - 1] = pieceValue;
                        grid[pieces[selectedPiece].locY, pieces[selectedPiece].locX] = 1;
                        pieces[selectedPiece].locX--;
                        return selection - 1;
                    }

                }
                if (dir == Direction.Up)
                {
                    if (grid[pieces[selectedPiece].locY-1, pieces[selectedPiece].locX] == 1)
                    {
                        pieceValue = grid[pieces[selectedPiece].locY, pieces[selectedPiece].locX];
                        grid[pieces[selectedPiece].locY-1, pieces[selectedPiece].locX] = pieceValue;
                        grid[pieces[selectedPiece].locY, pieces[selectedPiece].locX] = 1;
                       
                        pieces[selectedPiece].locY--;
                        // Moving up one row lowers the index by one row width. With width 4, index
                        // 6 becomes 2.
                        return selection - grid.GetLength(1);
                    }

                }
                if (dir == Direction.Down)
                {
                    if (grid[pieces[selectedPiece].locY+1, pieces[selectedPiece].locX] == 1)
                    {
                        pieceValue = grid[pieces[selectedPiece].locY, pieces[selectedPiece].locX];
                        grid[pieces[selectedPiece].locY + 1, pieces[selectedPiece].locX] = pieceValue;
                        grid[pieces[selectedPiece].locY, pieces[selectedPiece].locX] = 1;
                    
                        pieces[selectedPiece].locY++;
                        return selection + grid.GetLength(1);
                    }

                }
            }
            catch { }

            // Reached when the move is blocked, the direction matched no branch, or an exception
            // was caught.
            return selection;
        }
        /// <summary>
        /// Moves the cursor to a neighbouring cell with a value above zero, whether that cell is
        /// empty or holds a piece. Cells holding 0 and positions off the grid (caught as an
        /// exception) leave the selection where it is.
        /// </summary>
        public int MoveSelection(int selection, Direction dir)
        {
            try
            {
                int x = selection % grid.GetLength(1);
                int y = selection / grid.GetLength(1);

                if (dir == Direction.Right)
                {
                    if (grid[y, x + 1] > 0)

                        return selection + 1;
                }
                if (dir == Direction.Left)
                {
                    if (grid[y, x - 1] > 0)
                        return selection - 1;
                }
                if (dir == Direction.Up)
                {
                    if (grid[y - 1, x] > 0)
                        return selection - grid.GetLength(1);
                }
                if (dir == Direction.Down)
                {
                    if (grid[y + 1, x] > 0)
                        return selection + grid.GetLength(1);
                }


            }
            catch { }
            return selection;
        }
        /// <summary>
        /// Example with width 4: index 5 is column 1, row 1, giving (239 + 119, 217 + 120.5) =
        /// (358, 337.5).
        /// </summary>
        public Vector2 SelectedLocation(int selectedPiece)
        {
            int selX = selectedPiece % grid.GetLength(1);
            int selY = selectedPiece / grid.GetLength(1);

            return new Vector2(selX * distance.X, selY * distance.Y) + position;
        }
        /// <summary>
        /// Uses the same cell-to-pixel mapping as SelectedLocation. The given color tints every
        /// piece.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Color color)
        {
            foreach (MisMatchPiece p in pieces)
                p.Draw(spriteBatch, new Vector2(p.locX * distance.X, p.locY * distance.Y) + position, color);
        }

    }

}
