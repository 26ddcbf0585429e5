using System;
using Microsoft.Xna.Framework;

namespace XNALibrary
{
    /// <summary>
    /// Steering helpers. An angle is in radians, measured from the +X axis toward +Y (screen
    /// down), so angle 0 travels right and Pi/2 travels down.
    /// </summary>
    public static class Movement
    {
        /// <summary>
        /// The angle from one point toward another.
        /// </summary>
        public static float FaceTarget(Vector2 position, Vector2 target)
        {
            return (float)Math.Atan2(target.Y - position.Y, target.X - position.X);
        }

        /// <summary>
        /// Turns the angle toward the target by at most maxTurn, the short way round.
        /// </summary>
        public static float TurnToTarget(Vector2 position, Vector2 target, float currentAngle, float maxTurn)
        {
            float wanted = FaceTarget(position, target);
            float difference = MathHelper.WrapAngle(wanted - currentAngle);
            difference = MathHelper.Clamp(difference, -maxTurn, maxTurn);
            return MathHelper.WrapAngle(currentAngle + difference);
        }

        /// <summary>
        /// One step of the given length along the angle.
        /// </summary>
        public static Vector2 MoveDirection(float angle, float speed)
        {
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * speed;
        }
    }
}
