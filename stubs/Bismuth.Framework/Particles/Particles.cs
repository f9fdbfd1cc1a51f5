// Stand-in for the Bismuth framework: particle effects and the emitters that feed them.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bismuth.Framework.Particles
{
    public interface IParticleEffect
    {
        void Emit(Vector2 position);

        void Update(GameTime gameTime);

        void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 offset);
    }

    public class Particle
    {
        public Vector2 Position;
        public Vector2 Velocity;
        public float Age;
    }

    /// <summary>
    /// Particles that fly off in random directions and fade out over their life.
    /// </summary>
    public class BasicParticleEffect : IParticleEffect
    {
        private readonly List<Particle> _particles = new List<Particle>();

        /// <summary>
        /// Spent particles, shared by the effects that draw from it.
        /// </summary>
        public Stack<Particle> Pool { get; set; }

        public Texture2D Texture { get; set; }

        /// <summary>
        /// Milliseconds a particle lives.
        /// </summary>
        public float Life { get; set; }

        /// <summary>
        /// The greatest speed a particle starts with, in units a second.
        /// </summary>
        public float Speed { get; set; }

        public Color Color { get; set; }

        public void Emit(Vector2 position)
        {
            var particle = Pool.Count > 0 ? Pool.Pop() : new Particle();
            particle.Position = position;
            particle.Velocity = new Polar2(Random.Shared.NextSingle() * MathHelper.TwoPi, Random.Shared.NextSingle() * Speed).ToVector2();
            particle.Age = 0;
            _particles.Add(particle);
        }

        public void Update(GameTime gameTime)
        {
            var elapsed = (float) gameTime.ElapsedGameTime.TotalMilliseconds;
            for (var index = _particles.Count - 1; index >= 0; index--)
            {
                var particle = _particles[index];
                particle.Age += elapsed;
                particle.Position += particle.Velocity * elapsed * 0.001f;
                if (particle.Age < Life)
                    continue;

                _particles.RemoveAt(index);
                Pool.Push(particle);
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 offset)
        {
            var origin = new Vector2(Texture.Width, Texture.Height) * 0.5f;
            foreach (var particle in _particles)
                spriteBatch.Draw(Texture, particle.Position + offset, null, Color * (1 - particle.Age / Life), 0, origin, 1, SpriteEffects.None, 0);
        }
    }

    public class ParticleEmitter
    {
        private float _spawnCount;

        public Vector2 Position { get; set; }

        public IParticleEffect ParticleEffect { get; set; }

        /// <summary>
        /// Particles a second while active.
        /// </summary>
        public float SpawnRate { get; set; }

        public bool IsActive { get; set; }

        /// <summary>
        /// Puts one particle into the effect at Position.
        /// </summary>
        public void Emit()
        {
            if (ParticleEffect != null)
                ParticleEffect.Emit(Position);
        }

        public void Update(GameTime gameTime)
        {
            if (!IsActive)
                return;

            for (_spawnCount += (float) gameTime.ElapsedGameTime.TotalSeconds * SpawnRate; _spawnCount >= 1; _spawnCount--)
                Emit();
        }
    }
}
