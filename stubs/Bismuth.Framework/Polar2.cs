// Stand-in for the Bismuth framework: a vector in polar form.
using System;
using Microsoft.Xna.Framework;

namespace Bismuth.Framework
{
    public struct Polar2
    {
        public Polar2(float theta, float radius)
        {
            Theta = theta;
            Radius = radius;
        }

        public float Theta { get; }

        public float Radius { get; }

        public static Polar2 CreateFromVector(Vector2 vector)
        {
            return new Polar2((float) Math.Atan2(vector.Y, vector.X), vector.Length());
        }

        public Vector2 ToVector2()
        {
            return new Vector2((float) Math.Cos(Theta), (float) Math.Sin(Theta)) * Radius;
        }
    }
}
