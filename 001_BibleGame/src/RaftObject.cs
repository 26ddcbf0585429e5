/*
 * Pairs a board object type with its own sprite and keeps the sprite's position in step with the
 * object's position through the Position property. Loading and drawing pass through to that
 * sprite.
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
   public class RaftObject
    {
       public RaftObjectTypes type;
       public Sprite image;
       private Vector2 position;
       public int location; //Used for setting up the game board

       public Vector2 Position
       {
           get { return position; }
           set
           {
               // Setting the property moves the sprite too. Assigning the field directly would
               // leave the sprite drawn at its old spot.
               position = value;
               image.Position = position;

           }
       }

       public RaftObject(RaftObjectTypes type, Sprite image, Vector2 position, int locInArray)
       {
            this.type = type;
            this.position = position;
            this.location = locInArray;
            // A fresh sprite is built from the template's rows, columns, frame size, frame count
            // and frame rate, so each object animates on its own. Its texture is loaded later
            // through LoadContent.
            this.image = new Sprite(image.Rows, image.Columns, image.FrameWidth, image.FrameHeight, image.FrameNum, image.FPS);
            this.image.Position = this.position;

            // Every raft object is drawn at three-quarter size.
            this.image.Scale = new Vector2(.75f);
       }

       public void LoadContent(ContentManager content, string assetName)
       {
           image.LoadContent(content, assetName);
       }

       public void Draw(SpriteBatch spriteBatch, Color color)
       {
           image.Draw(spriteBatch, color);
       }
    }
}
