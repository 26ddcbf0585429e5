using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// Writes text with the game's sprite font into the screen manager's SpriteBatch, so it is
    /// called between a screen's own Begin and End.
    /// </summary>
    public class Text
    {
        public enum Justification
        {
            Left,
            Center,
            Right
        }

        SpriteBatch spriteBatch;
        SpriteFont font;

        public Text(SpriteBatch spriteBatch, SpriteFont font)
        {
            this.spriteBatch = spriteBatch;
            this.font = font;
        }

        /// <summary>
        /// Draws the text centred on the position.
        /// </summary>
        public void Draw(string text, Vector2 position, Color color)
        {
            Draw(text, position, Vector2.One, color, 0, Justification.Center);
        }

        public void Draw(string text, Vector2 position, Color color, float rotation, Justification justification)
        {
            Draw(text, position, Vector2.One, color, rotation, justification);
        }

        /// <summary>
        /// Left puts the text's left edge on the position, Center its middle, Right its right
        /// edge; it is centred vertically on the position in each case.
        /// </summary>
        public void Draw(string text, Vector2 position, Vector2 scale, Color color, float rotation, Justification justification)
        {
            Vector2 size = font.MeasureString(text);
            Vector2 origin = new Vector2(0, size.Y / 2);
            if (justification == Justification.Center)
                origin.X = size.X / 2;
            if (justification == Justification.Right)
                origin.X = size.X;

            spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, SpriteEffects.None, 0);
        }

        public Vector2 Measure(string text)
        {
            return font.MeasureString(text);
        }
    }
}
