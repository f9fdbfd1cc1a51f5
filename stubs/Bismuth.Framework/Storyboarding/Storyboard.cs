// Stand-in for the Bismuth framework: an animation's clock, its length and loop from its data.
using System.Collections.Generic;
using Bismuth.Framework.Visuals;
using Microsoft.Xna.Framework;

namespace Bismuth.Framework.Storyboarding
{
    public enum AnimationState
    {
        Stopped, Playing, Finished
    }

    public class Storyboard
    {
        private float _frame;

        public Storyboard()
        {
            FPS = 30;
            Visuals = new List<GameVisual>();
        }

        public float FPS { get; set; }

        /// <summary>
        /// The length in frames.
        /// </summary>
        public float Length { get; set; }

        public bool Loop { get; set; }

        public List<GameVisual> Visuals { get; private set; }

        public AnimationState State { get; private set; }

        public void Initialize()
        {
            Reset();
        }

        public void Play()
        {
            State = AnimationState.Playing;
        }

        public void Stop()
        {
            State = AnimationState.Stopped;
        }

        public void Reset()
        {
            _frame = 0;
            State = AnimationState.Stopped;
        }

        public void Update(GameTime gameTime)
        {
            if (State != AnimationState.Playing)
                return;

            _frame += (float) gameTime.ElapsedGameTime.TotalSeconds * FPS;
            if (_frame < Length)
                return;

            if (Loop)
            {
                _frame %= Length;
            }
            else
            {
                _frame = Length;
                State = AnimationState.Finished;
            }
        }
    }
}
