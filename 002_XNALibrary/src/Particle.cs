using System;
using Microsoft.Xna.Framework;

namespace XNALibrary
{
    /// <summary>
    /// One particle of an Emitter: while alive it moves its speed in pixels each update along its
    /// angle (degrees), and ages from 0 to 1 over its life in seconds.
    /// </summary>
    public class Particle
    {
        bool alive;
        Vector2 velocity;
        float acceleration;

        public Vector2 position;
        public Color color = Color.White;
        public float rotation;
        public float scaling = 1;
        public float life;
        public float age;

        /// <summary>
        /// Setting it true revives the particle, which starts its age over.
        /// </summary>
        public bool isAlive
        {
            get { return alive; }
            set
            {
                if (value)
                    age = 0;
                alive = value;
            }
        }

        public Particle(Vector2 position, float speed, float acceleration, float angle, float life)
        {
            this.position = position;
            this.acceleration = acceleration;
            this.life = life;
            float radians = MathHelper.ToRadians(angle);
            velocity = new Vector2((float)Math.Cos(radians), (float)Math.Sin(radians)) * speed;
        }

        public void Update(double seconds)
        {
            if (!alive)
                return;

            if (acceleration != 0)
                velocity += Vector2.Normalize(velocity) * acceleration * (float)seconds;
            position += velocity;
            age += (float)seconds / life;
        }
    }
}
