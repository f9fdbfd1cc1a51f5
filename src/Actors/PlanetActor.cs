/*
 * Gives an actor a circular body whose radius starts at zero, and reaches the game and its sprite
 * batch through the actor's scene. NearestPlanet goes through the world's physics simulator, so it
 * needs the actor to be in a world whose simulator is a PlanetPhysicsSimulator; any other
 * simulator makes the cast throw.
 */
using Bismuth.Framework.Environment;
using Bismuth.Framework.Physics.Shapes;
using LazerValkyriez.Physics;
using Microsoft.Xna.Framework;

namespace LazerValkyriez.Actors
{
    /// <summary>
    /// An actor with a round body, pulled by the nearest planet.
    /// </summary>
    public class PlanetActor : Actor
    {
        public PlanetActor()
        {
            Body.Shape = new CircleShape(0);
            Collision = new PlanetCollisionManager();
        }

        public PlanetCollisionManager Collision { get; private set; }

        public MainGame Game
        {
            get { return (MainGame) Scene.SceneManager.Game; }
        }

        public float Radius
        {
            // Radius reads and writes the CircleShape set in the constructor; if Body.Shape is
            // replaced by another shape type, the cast throws.
            get { return ((CircleShape) Body.Shape).Radius; }
            set { ((CircleShape) Body.Shape).Radius = value; }
        }

        public Planet NearestPlanet()
        {
            return ((PlanetPhysicsSimulator) World.PhysicsSimulator).FindNearestPlanet(Body).Planet;
        }

        public override void Draw(GameTime gameTime)
        {
            // Drawing goes through the game's shared SpriteBatch, which is assigned in
            // MainGame.LoadContent.
            Visual.Draw(Game.SpriteBatch);
        }
    }
}
