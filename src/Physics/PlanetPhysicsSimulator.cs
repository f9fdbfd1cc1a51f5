/*
 * Steps a simple planet-gravity simulation. Add sorts PlanetBody instances into a planet list and
 * all other bodies into a moving list. Update moves only the moving bodies, pulling each toward
 * its nearest planet by that planet's Gravity, then integrating accumulated force into velocity
 * and velocity into position with the frame time. Planets are not moved here; they serve only as
 * attractors found by FindNearestPlanet.
 */
using System;
using System.Collections.Generic;
using Bismuth.Framework.Physics;
using Bismuth.Framework.Physics.Shapes;
using LazerValkyriez.Actors;
using Microsoft.Xna.Framework;

namespace LazerValkyriez.Physics
{
    public class PlanetPhysicsSimulator : IPhysicsSimulator
    {
        private List<PlanetBody> _planets = new List<PlanetBody>();
        private List<Body> _bodies = new List<Body>();

        public IEnumerable<PlanetBody> Planets
        {
            get { return _planets; }
        }

        public IEnumerable<Body> Bodies
        {
            get { return _bodies; }
        }

        public void Add(Body body)
        {
            if (body is PlanetBody)
                _planets.Add((PlanetBody) body);
            else
                _bodies.Add(body);
        }

        public void AddRange(IEnumerable<Body> bodies)
        {
            foreach (var body in bodies)
                Add(body);
        }

        public void Remove(Body body)
        {
            if (body is PlanetBody)
                _planets.Remove((PlanetBody) body);
            else
                _bodies.Remove(body);
        }

        public void Update(GameTime gameTime)
        {
            // Elapsed time in milliseconds; velocity changes scale with it directly, while
            // positions use it converted to seconds.
            var elapsed = (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            foreach (var body in _bodies)
            {
                if (!body.IsEnabled)
                    continue;

                if (body.IsFixed)
                    continue;
                
                // Returns null when no planets are registered.
                var planetBody = FindNearestPlanet(body);

                body.PreviousPosition = body.Position;
                body.PreviousRotation = body.Rotation;
                if (!body.IgnoreGravity)
                {
                    // The pull has constant magnitude Gravity regardless of distance, e.g. 0.6 for
                    // a Planet.
                    var v = planetBody.Position - body.Position;
                    body.Force += Vector2.Normalize(v) *planetBody.Gravity;
                }

                // Forces accumulate between steps and are cleared here, so anything added to Force
                // before Update is applied once.
                body.Velocity += body.Force*body.InverseMass*elapsed;
                body.Force = Vector2.Zero;

                body.AngularVelocity += body.AngularForce*body.InverseMomentOfInertia*elapsed;
                body.AngularForce = 0;

                body.Position += body.Velocity*elapsed*0.001f;
                body.Rotation += body.AngularVelocity*elapsed*0.001f;
            }
        }

        /// <summary>
        /// Ranks planets by squared centre distance minus squared sum of radii; both shapes must be
        /// CircleShape. Example: planet radius 10, body radius 5, centres 20 apart gives 400 - 225
        /// = 175.
        /// </summary>
        public PlanetBody FindNearestPlanet(Body body)
        {
            PlanetBody closestPlanet = null;
            var closestDistance = float.PositiveInfinity;

            foreach (var planet in _planets)
            {
                var maxDist = ((CircleShape) planet.Shape).Radius + ((CircleShape) body.Shape).Radius;

                var distance = (planet.Position - body.Position).LengthSquared() - maxDist*maxDist;

                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    closestPlanet = planet;
                }
            }

            return closestPlanet;
        }

        /// <summary>
        /// Linear falloff to zero at eight planet radii. Example: radius 10, Gravity 0.6, point 20
        /// away gives 0.6 - 20*0.6/80 = 0.45 toward the planet.
        /// </summary>
        public Vector2 ComputeGravity(PlanetBody planet, Vector2 point)
        {
            var direction = planet.Position - point;

            var centerDist = direction.Length();
            var maxDist = planet.Radius*8;
            var force = -centerDist*planet.Gravity/maxDist + planet.Gravity;

            return Vector2.Normalize(direction)*(force > 0? force: 0);
        }
    }
}
