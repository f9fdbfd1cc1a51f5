/*
 * Interpolates between angles along the shorter arc and wraps the result.
 */
using System;
using Microsoft.Xna.Framework;

namespace LazerValkyriez.Math
{
    public static class RotationHelper
    {
        public static float Lerp(float value1, float value2, float amount)
        {
            var r = value2 - value1;

            // Example: from 3 to -3 the raw gap -6 becomes about 0.28, so halfway gives about 3.14
            // instead of 0.
            if (System.Math.Abs(r) > MathHelper.Pi)
            {
                if (r < 0)
                    r += MathHelper.TwoPi;
                else
                    r -= MathHelper.TwoPi;
            }

            return MathHelper.WrapAngle(value1 + r * amount);
        }
    }
}
