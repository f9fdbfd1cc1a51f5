// Stand-in for the Bismuth framework: the shapes of bodies.
namespace Bismuth.Framework.Physics.Shapes
{
    public abstract class Shape
    {
        public abstract float ComputeMomentOfInertia(float mass);
    }

    public class CircleShape : Shape
    {
        public CircleShape(float radius)
        {
            Radius = radius;
        }

        public float Radius { get; set; }

        public override float ComputeMomentOfInertia(float mass)
        {
            return 0.5f * mass * Radius * Radius;
        }
    }
}
