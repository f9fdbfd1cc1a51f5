// Stand-in for the Bismuth framework: random numbers.
using System;

namespace Bismuth.Framework.Helpers
{
    public static class RandomHelper
    {
        /// <summary>
        /// A random integer from min to max, both included.
        /// </summary>
        public static int GetInt(int min, int max)
        {
            return Random.Shared.Next(min, max + 1);
        }
    }
}
