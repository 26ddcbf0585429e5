using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace XNALibrary
{
     /// <summary>
     /// Pool of 1000 particles reused round-robin; nothing is allocated after LoadContent.
     /// </summary>
     public class Emitter
    {
        List<Particle> particles = new List<Particle>();
        Sprite particleTexture;

        public Vector2 position;

        float emitRate;
        int nextParticle = 0;
        double timeSinceEmit;
        Random rand;

        float minLife;
        float maxLife;
        float minVelocity;
        float maxVelocity;
        float minAcceleration;
        float maxAcceleration;
        float minScale;
        float maxScale;
        
        public Emitter()
        {
            particleTexture = new Sprite(1, 4, 200, 200, 4, 10.0f);
            emitRate = 1000.0f;
            position = new Vector2(640, 360);
            rand = new Random();
        }

        /// <summary>
        /// Initialize runs here, not in the constructor, so the pool is built after the texture is
        /// loaded; calling Initialize again would add another 1000 particles.
        /// </summary>
        public virtual void LoadContent(ContentManager content)
        {
            particleTexture.LoadContent(content, "ball");

            Initialize();
        }

        public virtual void Initialize()
        {
            //set the amount of particles that are created
            for (int i = 0; i < 1000; i++)
            {
                float angle = rand.Next(360);
                // Particles start where the emitter is at load time; Update repositions each one
                // when it is reused.
                particles.Add(new Particle(position, 5.5f, 0, angle, 1));
            }  
        }

        /// <summary>
        /// One particle is activated for every emit interval that has passed, so emitRate 1000
        /// (interval 0.001 s) spawns about 1000 a second at any frame rate.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
            timeSinceEmit += gameTime.ElapsedGameTime.TotalSeconds;

            //create particles
            while (timeSinceEmit > TimeSpan.FromSeconds(1).TotalSeconds / emitRate)
            {
                //obtain the next free particle
                particles[nextParticle].isAlive = true;
                particles[nextParticle].position = position;

                timeSinceEmit -= TimeSpan.FromSeconds(1).TotalSeconds / emitRate;
                nextParticle++;
                // Wraps to the start of the pool, reviving the oldest slot even if it is still
                // alive.
                if (nextParticle >= particles.Count)
                    nextParticle = 0;
            }

            //update the particles
            for (int i = 0; i < particles.Count(); i++)
            {
                particles[i].Update(gameTime.ElapsedGameTime.TotalSeconds);

                //calculate the value that the particle should represent at its current age
                float lifePercentage = MathHelper.Lerp(particles[i].life, 0, particles[i].age);
                particles[i].color.A = (byte)(lifePercentage * 255);
                particles[i].scaling = MathHelper.Lerp(0.0f, 1.0f, lifePercentage);

                //kill particles when their age exceeds 1
                if (particles[i].age > 1)
                    particles[i].isAlive = false;
            }

            particleTexture.Update(gameTime);

        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < particles.Count(); i++)
            {
                //Don't bother rendering particles that are dead
                if (particles[i].isAlive)
                {
                    spriteBatch.Draw(particleTexture.texture, particles[i].position, particleTexture.FrameRect, particles[i].color, particles[i].rotation, particleTexture.Origin, particles[i].scaling, SpriteEffects.None, 0);
                }
            }
        }
    }
}
