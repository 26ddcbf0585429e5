/*
 * Holds one puzzle piece: a sprite, a bool colour flag and integer grid coordinates. LoadContent
 * and Draw pass straight through to the sprite.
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
    public class MisMatchPiece
    {
        public Sprite image;
        public bool color;

        public int locX;
        public int locY;

        public MisMatchPiece(bool color, int locX, int locY)
        {
            this.image = new Sprite();
            this.color = color;

            this.locX = locX;
            this.locY = locY;
        }

        public void LoadContent(ContentManager content, string assetName)
        {
            image.LoadContent(content, assetName);
        }

        /// <summary>
        /// The screen position comes from the caller on every draw; locX and locY play no part
        /// here.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Vector2 position, Color color)
        {
            image.Draw(spriteBatch, position, color);
        }
    }
}
