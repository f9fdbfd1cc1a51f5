using Bismuth.Framework.Physics;
using Bismuth.Framework.Physics.Shapes;
using LazerValkyriez.Actors;

namespace LazerValkyriez.Physics
{
    /// <summary>
    /// The body of a planet: it pulls the bodies nearest to it.
    /// </summary>
    public class PlanetBody : Body
    {
        /// <summary>
        /// Gravity starts at 0, so a planet pulls nothing until it is set. Radius requires Shape to
        /// be a CircleShape.
        /// </summary>
        public PlanetBody(Planet planet)
        {
            Planet = planet;
        }

        public Planet Planet { get; private set; }

        /// <summary>
        /// The simulator adds a pull of this size towards the planet each update, scaled by the
        /// other body's inverse mass.
        /// </summary>
        public float Gravity { get; set; }

        public float Radius
        {
            get { return ((CircleShape) Shape).Radius; }
        }
    }
}
