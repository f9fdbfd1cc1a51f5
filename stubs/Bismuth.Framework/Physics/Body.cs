// Stand-in for the Bismuth framework: a rigid body that a physics simulator moves.
using Bismuth.Framework.Physics.Shapes;
using Microsoft.Xna.Framework;

namespace Bismuth.Framework.Physics
{
    public class Body
    {
        public Body()
        {
            InverseMass = 1;
            InverseMomentOfInertia = 1;
            IsEnabled = true;
        }

        public Vector2 Position { get; set; }

        public Vector2 PreviousPosition { get; set; }

        public float Rotation { get; set; }

        public float PreviousRotation { get; set; }

        public Vector2 Velocity { get; set; }

        public Vector2 Force { get; set; }

        public float AngularVelocity { get; set; }

        public float AngularForce { get; set; }

        public float InverseMass { get; set; }

        public float InverseMomentOfInertia { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsFixed { get; set; }

        public bool IgnoreGravity { get; set; }

        public Shape Shape { get; set; }

        public void ComputeMomentOfInertia()
        {
            InverseMomentOfInertia = 1 / Shape.ComputeMomentOfInertia(1 / InverseMass);
        }
    }

    /// <summary>
    /// Moves the bodies of a world; World hands it the bodies of the actors it holds.
    /// </summary>
    public interface IPhysicsSimulator
    {
        void Add(Body body);

        void Remove(Body body);

        void Update(GameTime gameTime);
    }

    /// <summary>
    /// What a collision manager is; the framework calls nothing of it.
    /// </summary>
    public interface ICollisionManager
    {
    }
}
