/*
 * Moves a first-person camera from the player one left stick and the arrow keys on every
 * HandleInput call. The stick adds to the inherited pitch and yaw angles in degrees, and the arrow
 * keys move Position along the inherited forward and right vectors after turning them by the
 * current angles. Both kinds of step are applied once per call, so speeds depend on how often the
 * caller runs it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XNALibrary
{
    public class FPSCamera3D : Camera3D
    {
        public FPSCamera3D(Viewport viewport, Vector3 position, Vector3 target)
            : base(viewport, position, target)
        {
        }

        public void HandleInput(InputManager input)
        {
            // Stick X turns (rotationY) and stick Y looks up and down (rotationX); the values are
            // degrees, converted with ToRadians below.
            rotationY += input.ThumbStickPositionX(PlayerIndex.One, false);
            rotationX += input.ThumbStickPositionY(PlayerIndex.One, false);
            // Prints the raw left stick X to the debug output on every call.
            System.Diagnostics.Debug.WriteLine("" + input.ThumbStickPositionX(PlayerIndex.One, false));
            Matrix fwd;
            Vector3 fwdTranslate;

            if (input.isKeyDown(Keys.Up))
            {
                // With XNA row vectors, Transform applies the X rotation first, then Y, then Z. So
                // forward is pitched before it is yawed. At full tilt the stick adds 1 degree per
                // call, which is 60 degrees a second at 60 calls a second.
                fwd = Matrix.CreateRotationX(MathHelper.ToRadians(rotationX))
                    * Matrix.CreateRotationY(MathHelper.ToRadians(rotationY))
                    * Matrix.CreateRotationZ(MathHelper.ToRadians(rotationZ));

                fwdTranslate = Vector3.Transform(forward, fwd);
                // Each call moves by one full length of the rotated forward vector. There is no
                // elapsed-time factor.
                Position += fwdTranslate;
            }
            if (input.isKeyDown(Keys.Down))
            {
                fwd = Matrix.CreateRotationX(MathHelper.ToRadians(rotationX))
                    * Matrix.CreateRotationY(MathHelper.ToRadians(rotationY))
                    * Matrix.CreateRotationZ(MathHelper.ToRadians(rotationZ));

                fwdTranslate = Vector3.Transform(forward, fwd);
                // Same rotated forward vector as Up, subtracted, so Down exactly undoes one Up
                // step.
                Position -= fwdTranslate;
            }
            if (input.isKeyDown(Keys.Right))
            {
                fwd = Matrix.CreateRotationX(MathHelper.ToRadians(rotationX))
                    * Matrix.CreateRotationY(MathHelper.ToRadians(rotationY))
                    * Matrix.CreateRotationZ(MathHelper.ToRadians(rotationZ));

                // Strafing uses the rotated right vector, which pitch tilts as well, so strafing
                // while looking up or down also changes height.
                fwdTranslate = Vector3.Transform(right, fwd);
                Position += fwdTranslate;
            }
            if (input.isKeyDown(Keys.Left))
            {
                fwd = Matrix.CreateRotationX(MathHelper.ToRadians(rotationX))
                    * Matrix.CreateRotationY(MathHelper.ToRadians(rotationY))
                    * Matrix.CreateRotationZ(MathHelper.ToRadians(rotationZ));

                fwdTranslate = Vector3.Transform(right, fwd);
                Position -= fwdTranslate;
            }
        }
    }
}
