using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// A camera at a position, turned by three angles in degrees, looking along forward.
    /// </summary>
    public class Camera3D
    {
        protected Viewport viewport;
        protected float rotationX;
        protected float rotationY;
        protected float rotationZ;
        protected Vector3 forward;
        protected Vector3 right;
        protected Vector3 up = Vector3.Up;

        public Vector3 Position { get; set; }

        /// <summary>
        /// Starts at the position facing the target: forward points at it and the angles are 0.
        /// </summary>
        public Camera3D(Viewport viewport, Vector3 position, Vector3 target)
        {
            this.viewport = viewport;
            Position = position;
            forward = Vector3.Normalize(target - position);
            right = Vector3.Normalize(Vector3.Cross(forward, up));
        }

        /// <summary>
        /// The camera's turn: X looks up and down, Y turns left and right, Z rolls.
        /// </summary>
        protected Matrix Rotation
        {
            get
            {
                return Matrix.CreateRotationX(MathHelper.ToRadians(rotationX))
                    * Matrix.CreateRotationY(MathHelper.ToRadians(rotationY))
                    * Matrix.CreateRotationZ(MathHelper.ToRadians(rotationZ));
            }
        }

        public Matrix View
        {
            get
            {
                Matrix rotation = Rotation;
                return Matrix.CreateLookAt(Position, Position + Vector3.Transform(forward, rotation), Vector3.Transform(up, rotation));
            }
        }

        public Matrix Projection
        {
            get { return Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, viewport.AspectRatio, 0.1f, 1000f); }
        }
    }
}
