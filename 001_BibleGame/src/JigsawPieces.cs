/*
 * Provides two helpers: a win banner whose scale grows along a Hermite curve, and a jigsaw puzzle
 * that makes one piece per frame of a shared sprite sheet. The puzzle's LoadContent must run after
 * construction, because it gives piece i frame i. CheckFinish reports completion only when every
 * piece sits exactly on its final position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;

namespace BibleGame
{
    public class YouWin
    {
        Sprite image;
        /// <summary>
        /// Starts at 1, where Hermite returns its second value, so the banner begins at scale 1.
        /// </summary>
        float timePassed = 1;

        public YouWin()
        {
            image = new Sprite();
        }
        public void LoadContent(ContentManager content)
        {
            image.LoadContent(content, "YouWin//YouWin");
            image.Position = ScreenManager.ScreenCenter;
        }

        public void Update(GameTime gameTime)
        {
            // The step is per call, not per second. Hermite(5,5,1,1,t) gives 8 at t 1.5 and 35 at
            // t 2, that is after 100 updates.
            timePassed += .01f;
            image.Scale = new Vector2(MathHelper.Hermite(5, 5, 1, 1, timePassed));
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            // For a uniform scale s, the length is s×√2, so the banner vanishes once s passes
            // about 21.2.
            if (image.Scale.Length() < 30)
                image.Draw(spriteBatch);
        }

    }
    public class JigsawPuzzle
    {
        public List<JigsawPiece> pieces;
        Sprite piecesSprite;
        static Random rand = new Random();

        public JigsawPuzzle(List<Vector2> startingPositions, List<Vector2> finalPositions, Sprite piecesSprite, int numOfPieces)
        {
            pieces = new List<JigsawPiece>();
            this.piecesSprite = piecesSprite;


            for (int i = 0; i < numOfPieces; i++)
            {
                Sprite temp = new Sprite(this.piecesSprite.Rows,
                                            this.piecesSprite.Columns,
                                            this.piecesSprite.FrameWidth,
                                            this.piecesSprite.FrameHeight,
                                            this.piecesSprite.FrameNum,
                                            this.piecesSprite.FPS);
                // Each piece gets a random depth in [0,1).
                float depth = (float)rand.NextDouble();
                // startingPositions and finalPositions need at least numOfPieces entries each.
                pieces.Add(new JigsawPiece(temp, startingPositions[i], finalPositions[i], depth, 0f));
            }
        }
        public void LoadContent(ContentManager content, string piecesSpriteName)
        {
            for (int i = 0; i < pieces.Count(); i++)
            {
                pieces[i].image.LoadContent(content, piecesSpriteName);
                pieces[i].image.CurrFrame = i;
            }
        }

        public bool CheckFinish()
        {
            for (int i = 0; i < pieces.Count(); i++)
            {
                // Exact Vector2 equality, so a piece only counts when its position matches the
                // final position precisely.
                if (pieces[i].position == pieces[i].finalPosition)
                {

                }
                else
                {
                    return false;

                }
            }

            return true;
        }
        public void Update(GameTime gameTime)
        {
            for (int i = 0; i < pieces.Count(); i++)
            {
                pieces[i].Update(gameTime);
            }
        }
        public void Draw(SpriteBatch spriteBatch, Color color)
        {
            for (int i = 0; i < pieces.Count(); i++)
            {
                pieces[i].Draw(spriteBatch, color);
            }
        }

    }
}
