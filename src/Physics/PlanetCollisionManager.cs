/*
 * Treats actors as circles of their Radius for overlap tests and bounces.
 */
using System;
using Bismuth.Framework.Physics;
using LazerValkyriez.Actors;
using Microsoft.Xna.Framework;

namespace LazerValkyriez.Physics
{
    public class PlanetCollisionManager : ICollisionManager
    {
        /// <summary>
        /// Strict overlap test on squared distance; radii 10 and 5 with centres 14 apart give 196
        /// &lt; 225, a hit.
        /// </summary>
        public bool CheckCollision(PlanetActor a, PlanetActor b)
        {
            var maxBoundaries = a.Radius + b.Radius;

            return (Vector2.DistanceSquared(a.Position, b.Position) < maxBoundaries*maxBoundaries);
        }

        /// <summary>
        /// Moves only a, out along the line from b to exactly touching distance, and reflects its
        /// velocity about that normal; mode is not used.
        /// </summary>
        public void ResolveCollision(PlanetActor a, PlanetActor b, CollisionResolveMode mode)
        {
            var maxBoundaries = a.Radius + b.Radius;

            var direction = a.Position - b.Position;
            a.Position = b.Position + Vector2.Normalize(direction)*maxBoundaries;
            a.Body.Velocity = Vector2.Reflect(a.Body.Velocity, Vector2.Normalize(direction));
        }

        public void Update(GameTime gameTime)
        {
        }
    }
}
