/*
 * Implements shots in a planet world: a base projectile that expires after a timed duration,
 * explodes on contact with a planet or player, damages and pushes players, and shakes every
 * player's view by distance, plus two variants. Rocket adds an owner-immunity timer and a trailing
 * particle emitter; Lazer ignores gravity. Each Update runs the base actor update first, then
 * counts down, scans World.Actors for hits, and finally aligns body and visual with the direction
 * of travel.
 */
using System;
using Bismuth.Framework;
using Bismuth.Framework.Environment;
using Bismuth.Framework.Physics;
using Bismuth.Framework.Physics.Shapes;
using Bismuth.Framework.Visuals;
using LazerValkyriez.Physics;
using LazerValkyriez.Scenes;
using Microsoft.Xna.Framework;

namespace LazerValkyriez.Actors
{
    public class Projectile : PlanetActor
    {
        public Player Owner { get; set; }

        public Bismuth.Framework.Particles.ParticleEmitter Emitter { get; private set; }
        
        public float Damage { get; set; }

        /// <summary>
        /// Remaining lifetime in milliseconds; zero or less at the next Update removes the
        /// projectile.
        /// </summary>
        public float Duration { get; set; }

        public float Shake { get; set; }

        public float Push { get; set; }

        public bool CanDamageOwner { get; set; }

        public Projectile()
        {
            Emitter = new Bismuth.Framework.Particles.ParticleEmitter();
            Emitter.SpawnRate =  20;
            Emitter.IsActive = true;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            var elapsed = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            

            // Example: Duration 2000 with 16 ms frames reaches zero after 125 updates; a Duration
            // already at zero is removed on the first Update.
            if (Duration > 0)
            {
                Duration -= elapsed;
            }

            if (Duration <= 0)
            {
                World.Remove(this);
            }

            foreach (PlanetActor actor in World.Actors)
            {
                if (actor is Planet)
                {
                    
                    if (Collision.CheckCollision(this, actor))
                    {
                        World.Remove(this);
                        Game.SoundManager.GetCue("Explosion").Play();


                        GenerateEarthquake();
                    }
                }
                else if (actor is Player)
                {
                    // The owner is skipped unless CanDamageOwner is set, so a shot does not hit
                    // its shooter at launch.
                    if (CanDamageOwner || Owner != actor)
                    {
                        if (Collision.CheckCollision(this, actor))
                        {
                            World.Remove(this);
                            var player = (Player) actor;
                            player.TakeDamage(Damage, Owner);

                            Game.SoundManager.GetCue("Explosion").Play();


                            // Knockback points from the projectile toward the player with length
                            // Push, e.g. 300 for a rocket, added straight to velocity.
                            player.Body.Velocity += Vector2.Normalize(player.Position - Position)*Push;

                            GenerateEarthquake();
                        }
                    }
                }
                
            }

            // Rotation follows the velocity direction; the visual is turned a further half turn.
            Body.Rotation = Bismuth.Framework.Polar2.CreateFromVector(Body.Velocity).Theta;
            Visual.Position = Body.Position;

            Visual.Rotation = Body.Rotation + MathHelper.Pi;
        }

        public void GenerateEarthquake()
        {
            foreach (var actor in World.Actors)
            {
                if (actor is Player)
                {
                    var player = (Player) actor;
                    var force = ComputeForce(player.Body, Body, Shake, 50);
                    // Horizontal shake is 80% of the vertical, e.g. 18 against 22.5.
                    player.Earthquake.StartX(force*0.8f);
                    player.Earthquake.StartY(force);
                }
            }
        }

        /// <summary>
        /// Falls off linearly from maxForce at zero distance to zero at radius*8, clamped at zero
        /// beyond. Example: maxForce 30, radius 50, distance 100 gives 30 - 100*30/400 = 22.5.
        /// </summary>
        public float ComputeForce(Body b1, Body b2, float maxForce, float radius)
        {
            var direction = b1.Position - b2.Position;
            

            var centerDist = direction.Length();
            var maxDist = radius*8;
            var force = -centerDist * maxForce / maxDist + maxForce;

            return (force > 0? force: 0);
        }
    }

    public class Rocket:Projectile
    {

        /// <summary>
        /// Milliseconds before the rocket may hit its own owner.
        /// </summary>
        private float _canDamageOwnerTimer = 1000f;

        public Rocket()
        {
            Damage = 10;
            Duration = 10000f;
            Shake = 30;
            Push = 300;
        }

        public void LoadContent()
        {
            Visual = Game.ContentManager.Load<GameVisual>("Visuals/Rocket", true);
            var battle = Scene as BattleScene;
            if (battle != null) Emitter.ParticleEffect = battle.ParticleEffects.Dusty;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            var elapsed = (float) gameTime.ElapsedGameTime.TotalMilliseconds;

            if(_canDamageOwnerTimer > 0)
            {
                _canDamageOwnerTimer -= elapsed;
            }



            CanDamageOwner = (_canDamageOwnerTimer <= 0);

            // The emitter sits 15 units behind the rocket along its velocity.
            Emitter.Position = Position - Vector2.Normalize(Body.Velocity) * 15;
            Emitter.Update(gameTime);
        }
    }

    public class Lazer : Projectile
    {
        public Lazer()
        {
            Damage = 4;
            // The lazer travels straight because the simulator skips the planet pull for bodies
            // that ignore gravity.
            Body.IgnoreGravity = true;
            Duration = 2000f;
            Shake = 5;
            Push = 50;
        }

        public void LoadContent()
        {
            Visual = Game.ContentManager.Load<GameVisual>("Visuals/Lazer", true);
            var battle = Scene as BattleScene;
            if (battle != null) Emitter.ParticleEffect = battle.ParticleEffects.Dusty;
        }

    }
}
