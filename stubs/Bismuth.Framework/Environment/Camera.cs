// Stand-in for the Bismuth framework: a view of the world that follows an actor.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bismuth.Framework.Environment
{
    public class Camera
    {
        /// <summary>
        /// The zoom now; Update moves it towards the one SetZoom asks for.
        /// </summary>
        public float _zoom = 1;

        private float _targetZoom = 1;

        public Camera(Viewport viewport)
        {
            Viewport = viewport;
        }

        public Actor Actor { get; set; }

        public Viewport Viewport { get; private set; }

        /// <summary>
        /// Centres the viewport on the actor, turned by its rotation and scaled by the zoom.
        /// </summary>
        public Matrix WorldTransform
        {
            get
            {
                return Matrix.CreateTranslation(-Actor.Position.X, -Actor.Position.Y, 0)
                       * Matrix.CreateRotationZ(-Actor.Body.Rotation)
                       * Matrix.CreateScale(_zoom)
                       * Matrix.CreateTranslation(Viewport.Width * 0.5f, Viewport.Height * 0.5f, 0);
            }
        }

        public void SetZoom(float zoom)
        {
            _targetZoom = zoom;
        }

        public void Update(GameTime gameTime)
        {
            _zoom = MathHelper.Lerp(_zoom, _targetZoom, MathHelper.Min(1, (float) gameTime.ElapsedGameTime.TotalMilliseconds * 0.01f));
        }
    }
}
