using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    public static class Collision
    {
        /// <summary>
        /// True where an opaque pixel of a's current frame overlaps an opaque pixel of b's, each
        /// drawn at its position with its origin, scale and rotation.
        /// </summary>
        public static bool PerPixelCollision(Sprite a, Sprite b)
        {
            Color[] pixelsA = FramePixels(a);
            Color[] pixelsB = FramePixels(b);

            // Takes a pixel of a's frame into b's frame.
            Matrix aToB = Transform(a) * Matrix.Invert(Transform(b));

            for (int y = 0; y < a.FrameHeight; y++)
            {
                for (int x = 0; x < a.FrameWidth; x++)
                {
                    if (pixelsA[y * a.FrameWidth + x].A == 0)
                        continue;

                    Vector2 inB = Vector2.Transform(new Vector2(x, y), aToB);
                    int bx = (int)Math.Round(inB.X);
                    int by = (int)Math.Round(inB.Y);
                    if (bx < 0 || by < 0 || bx >= b.FrameWidth || by >= b.FrameHeight)
                        continue;

                    if (pixelsB[by * b.FrameWidth + bx].A != 0)
                        return true;
                }
            }
            return false;
        }

        static Matrix Transform(Sprite sprite)
        {
            return Matrix.CreateTranslation(-sprite.Origin.X, -sprite.Origin.Y, 0)
                * Matrix.CreateScale(sprite.Scale.X, sprite.Scale.Y, 1)
                * Matrix.CreateRotationZ(sprite.Rotation)
                * Matrix.CreateTranslation(sprite.Position.X, sprite.Position.Y, 0);
        }

        static Color[] FramePixels(Sprite sprite)
        {
            Color[] pixels = new Color[sprite.FrameWidth * sprite.FrameHeight];
            sprite.texture.GetData(0, sprite.FrameRect, pixels, 0, pixels.Length);
            return pixels;
        }
    }
}
