/*
 * Holds one jigsaw piece's current position, target position, draw depth and rotation, and passes
 * content loading, animation updates and drawing on to its sprite. Draw copies the depth and
 * position fields into the sprite on every call, so code that moves or re-layers a piece only has
 * to change these fields.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;

namespace BibleGame
{
    public class JigsawPiece
    {
        public Sprite image;
        public Vector2 position, finalPosition;
        public float depth, rotation;

        public JigsawPiece(Sprite pieceSprite, Vector2 position, Vector2 finalPosition, float depth, float rotation)
        {
            image = pieceSprite;
            this.position = position;
            this.finalPosition = finalPosition;
            this.depth = depth;
            this.rotation = rotation;
        }
        public void LoadContent(ContentManager content, string pieceSpriteName)
        {
            image.LoadContent(content, pieceSpriteName);
        }
        public void Update(GameTime gameTime)
        {
            image.Update(gameTime);
        }
        public void Draw(SpriteBatch spriteBatch, Color color)
        {
            image.Depth = depth;
            image.Position = position;
            image.Draw(spriteBatch, color);
        }
    }
}
