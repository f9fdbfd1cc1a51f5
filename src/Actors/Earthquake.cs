/*
 * Keeps a fading shake strength for each axis and turns it into a translation matrix on every
 * Update. StartX and StartY raise a strength to the larger of its current and requested values, so
 * overlapping shakes never add up. Update lowers both strengths by 0.05 per elapsed millisecond,
 * never below zero, then rebuilds Matrix from the time accumulated so far.
 */
using Microsoft.Xna.Framework;

namespace LazerValkyriez.Actors
{
    /// <summary>
    /// The screen shake of one player.
    /// </summary>
    public class Earthquake
    {
        /// <summary>
        /// Strength lost each millisecond.
        /// </summary>
        private const float FADE = 0.05f;

        private float _strengthX;
        private float _strengthY;
        private float _time;

        public Earthquake()
        {
            // Until the first Update, Matrix is the identity, so a camera can use it straight away
            // without moving anything.
            Matrix = Matrix.Identity;
        }

        /// <summary>
        /// The translation by the current offset.
        /// </summary>
        public Matrix Matrix { get; private set; }

        public void StartX(float strength)
        {
            _strengthX = MathHelper.Max(_strengthX, strength);
        }

        public void StartY(float strength)
        {
            _strengthY = MathHelper.Max(_strengthY, strength);
        }

        public void Update(GameTime gameTime)
        {
            var elapsed = (float) gameTime.ElapsedGameTime.TotalMilliseconds;
            _time += elapsed;
            // Example: a strength of 10 with a 16 ms frame drops by 0.8 to 9.2; a shake of 10
            // reaches zero after 200 ms.
            _strengthX = MathHelper.Max(0, _strengthX - elapsed * FADE);
            _strengthY = MathHelper.Max(0, _strengthY - elapsed * FADE);

            // X follows a sine at 0.07 radians per millisecond and Y a cosine at 0.09, each scaled
            // by its faded strength. Once both strengths reach zero, the offset is zero.
            Matrix = Matrix.CreateTranslation(_strengthX * (float) System.Math.Sin(_time * 0.07f), _strengthY * (float) System.Math.Cos(_time * 0.09f), 0);
        }
    }
}
