using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using XNALibrary;
using Xunit;

namespace BibleGame.Tests
{
    public class EmitterTests
    {
        static void Run(Emitter emitter, int frames)
        {
            for (int i = 0; i < frames; i++)
                emitter.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0)));
        }

        [Fact]
        public void ParticlesSpawnAtTheEmitterRateMoveFadeAndAreReusedYoung()
        {
            var emitter = new Emitter();
            emitter.Initialize();
            List<Particle> particles = GameHost.Field<List<Particle>>(emitter, "particles");

            // 1000 a second: half a second brings about 500, whatever the frame rate.
            Run(emitter, 30);
            Assert.InRange(particles.Count(p => p.isAlive), 495, 505);
            Particle first = particles[0];
            Assert.True(Vector2.Distance(emitter.position, first.position) > 100);
            Assert.True(first.color.A < 150);
            Assert.True(first.scaling < 0.6f);

            // After a second the pool wraps and the first is reused from the emitter, young.
            Run(emitter, 42);
            Assert.True(first.isAlive);
            Assert.InRange(first.age, 0, 0.5f);
            Assert.True(Vector2.Distance(emitter.position, first.position) < 100);
        }
    }
}
