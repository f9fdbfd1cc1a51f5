// Stand-in for the Bismuth framework: maps the scenes' fixed space onto the back buffer.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bismuth.Framework
{
    public class ResolutionManager
    {
        private readonly GraphicsDevice _device;
        private readonly int _width;
        private readonly int _height;

        public ResolutionManager(GraphicsDevice device, int width, int height)
        {
            _device = device;
            _width = width;
            _height = height;
        }

        public Matrix TransformationMatrix
        {
            get
            {
                var parameters = _device.PresentationParameters;
                return Matrix.CreateScale(parameters.BackBufferWidth / (float) _width, parameters.BackBufferHeight / (float) _height, 1);
            }
        }

        /// <summary>
        /// Sets the device's viewport to a viewport given in scene space.
        /// </summary>
        public void SetViewport(Viewport viewport)
        {
            var scale = TransformationMatrix;
            _device.Viewport = new Viewport((int) (viewport.X * scale.M11), (int) (viewport.Y * scale.M22),
                (int) (viewport.Width * scale.M11), (int) (viewport.Height * scale.M22));
        }
    }
}
