/*
 * Models one tile of a sliding puzzle that tracks its own grid cell and slides into an empty
 * neighbour. Move takes a grid indexed [row, column], tries up, down, left and right in that
 * order, and takes the first null cell it finds, updating both the array and its own location. It
 * then returns the same array. Draw turns the cell into screen pixels using the shared step.
 */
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
    public class SliderPiece
    {
        public enum movementState { Moving, Stopped }
        public int locationX, locationY;
        public int[][] gridTarget;
        public Sprite image;
        public bool selected;
        public movementState currState;
        /// <summary>
        /// Shared pixel step between cells, used by Draw for every piece.
        /// </summary>
        public static float movementDistance = 162;
        public static float movementTime;

        public SliderPiece(Sprite sprite, int x, int y)
        {
            image = sprite;
            locationX = x;
            locationY = y;
        }

        public SliderPiece[,] Move(SliderPiece[,] grid)
        {
            // Set to Moving even when no neighbour is empty and the piece stays put.
            currState = movementState.Moving;
            #region up
            // Rows are the first index, so this checks that a row exists above.
            if (locationY - 1 > -1)
            {
                if (grid[locationY - 1, locationX] == null)
                {
                    grid[locationY - 1, locationX] = this;
                    // The new cell is filled before the old one is cleared.
                    grid[locationY, locationX] = null;
                    locationY--;
                    return grid;
                }
            }
            #endregion
            #region down
            // GetLength(0) is the row count, which bounds moves downward.
            if (locationY + 1 < grid.GetLength(0))
            {
                if (grid[locationY + 1, locationX] == null)
                {
                    grid[locationY + 1, locationX] = this;
                    grid[locationY, locationX] = null;
                    locationY++;
                    return grid;
                }
            }
            #endregion
            #region left
            if (locationX - 1 > -1)
            {
                if (grid[locationY, locationX - 1] == null)
                {
                    grid[locationY, locationX - 1] = this;
                    grid[locationY, locationX] = null;
                    locationX--;
                    return grid;
                }
            }
            #endregion
            #region right
            // GetLength(1) is the column count, which bounds moves to the right.
            if (locationX + 1 < grid.GetLength(1))
            {
                if (grid[locationY, locationX + 1] == null)
                {
                    grid[locationY, locationX + 1] = this;
                    grid[locationY, locationX] = null;
                    locationX++;
                    return grid;
                }
            }
            #endregion
            // No empty neighbour: the grid comes back unchanged.
            return grid;
        }
        public void Draw(SpriteBatch spriteBatch, Color color)
        {
            // Cell (2, 1) draws at (2*162+100, 1*162+100) = (424, 262).
            image.Draw(spriteBatch, new Vector2(locationX * movementDistance + 100, locationY * movementDistance + 100), color);
        }
    }
}
