/*
 * Models a sliding picture puzzle on a grid of pieces, each drawing one frame of a shared sprite
 * sheet at half scale. LoadContent gives every cell its row-major index as both its shown frame
 * and its solved frame, StartPuzzle overwrites the shown frames with a scrambled layout, and
 * checkFinishedPuzzle compares the two again. Selection is a row-major index into the flattened
 * Pieces list: SelectPiece moves it with wrap-around, SelectedPosition turns it into screen
 * coordinates, and MovePiece lets the selected piece move and returns its new index.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using XNALibrary;


namespace BibleGame
{
    public class SliderPuzzle
    {
        /// <summary>
        /// Indexed [row, column]. Null cells are skipped wherever the array is walked.
        /// </summary>
        public SliderPiece[,] pieces;
        /// <summary>
        /// Solved frame number for each cell, filled by LoadContent.
        /// </summary>
        public int[,] finishedArray;
        public int[,] originalArray;
        private Sprite puzzleImage;
        private Vector2 position;
        private int gridHeight;
        private int gridWidth;

        /// <summary>
        /// Builds a new list on every read by walking pieces in row-major order, null cells
        /// included, so list index = row * gridWidth + column. For example, row 1, column 2 of a
        /// 3-wide grid is index 5.
        /// </summary>
        public List<SliderPiece> Pieces
        {
            get
            {
                List<SliderPiece> PuzzlePieces = new List<SliderPiece>();
            
                foreach(SliderPiece puzzlePiece in pieces)
                {
                    
                        PuzzlePieces.Add(puzzlePiece);
 
                }
                return PuzzlePieces;
            }
        }

        public Sprite PuzzleImage
        {
            get { return puzzleImage; }
        }

        public SliderPuzzle(Sprite puzzleImage, Vector2 position, int gridWidth, int gridHeight)
        {
            this.puzzleImage = puzzleImage;
            this.puzzleImage.Scale = new Vector2(0.5f, 0.5f);
            this.position = position;
            this.gridHeight = gridHeight;
            this.gridWidth = gridWidth;
            this.pieces = new SliderPiece[gridHeight, gridWidth];
            this.finishedArray = new int[gridHeight, gridWidth];
            this.originalArray = new int[gridHeight, gridWidth];
            for (int i = 0; i < gridHeight; i++)
            {
                for (int j = 0; j < gridWidth; j++)
                {
                    // Each piece gets its own sprite with the sheet's frame layout. It is passed
                    // column j then row i, which Draw reads back as locationX and locationY.
                    pieces[i, j] = new SliderPiece(new Sprite(puzzleImage.Rows, puzzleImage.Columns, puzzleImage.FrameWidth,
                            puzzleImage.FrameHeight, puzzleImage.FrameNum, puzzleImage.FPS), j, i);
                    pieces[i, j].image.Scale = puzzleImage.Scale;

                }
            }
        }

        public void LoadContent(ContentManager content, string puzzleImageAsset)
        {
            for (int i = 0; i < gridHeight; i++)
            {
                for (int j = 0; j < gridWidth; j++)
                {
                    if (pieces[i, j] != null)
                    {
                        pieces[i, j].image.LoadContent(content, puzzleImageAsset);
                        // The frame equals the cell's flat index, so the unscrambled picture shows
                        // each frame in its own cell, and finishedArray records that layout.
                        pieces[i, j].image.CurrFrame = Pieces.IndexOf(pieces[i, j]);
                        finishedArray[i, j] = Pieces.IndexOf(pieces[i, j]);
                    }
                }
            }
        }

        public void StartPuzzle(int[,] scrambledPuzzle)
        {
            for (int i = 0; i < gridHeight; i++)
            {
                for (int j = 0; j < gridWidth; j++)
                {
                    // scrambledPuzzle uses the same [row, column] indexing and must be at least
                    // gridHeight by gridWidth.
                    if (pieces[i, j] != null)
                        pieces[i, j].image.CurrFrame = scrambledPuzzle[i, j];
                }
            }

        }

        public bool checkFinishedPuzzle()
        {
            for (int y = 0; y < gridHeight; y++)
            {
                for (int x = 0; x < gridWidth; x++)
                {
                    if (pieces[y, x] == null)
                        continue;
                    // The puzzle counts as solved once every non-null cell shows its recorded
                    // frame.
                    if (pieces[y, x].image.CurrFrame != finishedArray[y, x])
                        return false;

                }
            }
            return true;
        }

        public enum Direction
        {
            Up,
            Down,
            Left,
            Right
        }

        /// <summary>
        /// Moves the index one cell, wrapping to the opposite edge. In a 4-wide, 3-high grid, Up
        /// from 1 gives 1 + 4*2 = 9, Down from 9 gives 1, Left from 4 gives 7, and Right from 7
        /// gives 4.
        /// </summary>
        public int SelectPiece(int currSelected, Direction direction)
        {
            if (direction == Direction.Up)
            {
                if (currSelected > gridWidth - 1)
                    currSelected -= gridWidth;
                else
                {
                    currSelected += gridWidth * (gridHeight - 1);
                }
            }

            if (direction == Direction.Down)
            {
                if (currSelected < gridWidth * (gridHeight - 1))
                    currSelected += gridWidth;
                else
                    currSelected -= gridWidth * (gridHeight - 1);


            }

            if (direction == Direction.Left)
            {

                if ((currSelected % gridWidth) != 0)
                    currSelected--;
                else
                    currSelected += (gridWidth - 1);
            }

            if (direction == Direction.Right)
            {
                if ((currSelected % gridWidth) != (gridWidth - 1))
                    currSelected++;
                else
                    currSelected -= (gridWidth - 1);
            }
            
            return currSelected;

        }

        public Vector2 SelectedPosition(int currSelected)
        {
            // A present piece is placed by its own location. An empty cell instead uses the column
            // and row derived from the index, scaled by the sheet's frame size.
            if (Pieces[currSelected] != null)
            {
                SliderPiece currPiece = Pieces[currSelected];
                return new Vector2(currPiece.locationX * currPiece.image.FrameWidth * currPiece.image.Scale.X + position.X, currPiece.locationY * currPiece.image.FrameHeight * currPiece.image.Scale.Y + position.Y);
            }
            else
            {
                return new Vector2((currSelected % gridWidth) * puzzleImage.FrameWidth * puzzleImage.Scale.X + position.X, (currSelected / gridWidth) * puzzleImage.FrameHeight * puzzleImage.Scale.Y + position.Y);
            }
        }

        /// <summary>
        /// Passes the array to the selected piece's Move and keeps the array it returns, then finds
        /// that piece in it and returns its new flat index so the selection follows the piece. The
        /// index comes back unchanged for an empty cell or if the piece is not found.
        /// </summary>
        public int MovePiece(int puzzlePiece)
        {
            if (Pieces[puzzlePiece] != null)
            {
                SliderPiece movingPiece = Pieces[puzzlePiece];
                pieces = Pieces[puzzlePiece].Move(pieces);
                foreach (SliderPiece newPiece in pieces)
                {
                    if (newPiece != null)
                    {
                        if(newPiece.Equals(movingPiece))
                        {
                            return Pieces.IndexOf(newPiece);
                        }
                    }

                }
            }
            return puzzlePiece;
        }

        public void Draw(SpriteBatch spriteBatch, Color color)
        {
            for (int i = 0; i < gridHeight; i++)
            {
                for (int j = 0; j < gridWidth; j++)
                {
                    if (pieces[i, j] != null)
                    {
                        // Each piece is drawn at the puzzle origin plus its column and row times
                        // the scaled frame size.
                        pieces[i, j].image.Draw(spriteBatch, position + new Vector2(pieces[i, j].locationX * pieces[i, j].image.FrameWidth * pieces[i, j].image.Scale.X, pieces[i, j].locationY * pieces[i, j].image.FrameHeight * pieces[i, j].image.Scale.Y), color);
                    }
                }
            }
        }
    }
}
