/*
 * Defines the planet actor. Its body is a PlanetBody, so PlanetPhysicsSimulator.Add files it among
 * the attractors and never moves it.
 */
using Bismuth.Framework.Physics;
using Bismuth.Framework.Physics.Shapes;
using LazerValkyriez.Physics;
using Microsoft.Xna.Framework;

namespace LazerValkyriez.Actors
{
    public class Planet : PlanetActor
    {
        public new PlanetBody Body
        {
            get { return (PlanetBody) base.Body; }
            set { base.Body = value; }
        }

        public Planet()
        {
            Body = new PlanetBody(this);
            Body.Shape = new CircleShape(10);
            Body.ComputeMomentOfInertia();
            // FindNearestPlanet callers use this 0.6 as the pull added to a body's force every
            // step.
            Body.Gravity = 0.6f;
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
    }
}
