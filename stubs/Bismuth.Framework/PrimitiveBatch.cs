// Stand-in for the Bismuth framework: queues plain rectangles and draws them on Apply.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bismuth.Framework
{
    public enum BorderAlignment
    {
        Inside
    }

    /// <summary>
    /// Borders are drawn inside the rectangle, the one alignment the game asks for.
    /// </summary>
    public class PrimitiveBatch
    {
        private readonly SpriteBatch _spriteBatch;
        private readonly Texture2D _pixel;
        private readonly List<KeyValuePair<Rectangle, Color>> _rectangles = new List<KeyValuePair<Rectangle, Color>>();

        public PrimitiveBatch(GraphicsDevice device)
        {
            _spriteBatch = new SpriteBatch(device);
            _pixel = new Texture2D(device, 1, 1);
            _pixel.SetData(new[] { Color.White });
            WorldTransform = Matrix.Identity;
            BorderThickness = 1;
        }

        public Matrix WorldTransform { get; set; }

        public BorderAlignment BorderAlignment { get; set; }

        public float BorderThickness { get; set; }

        /// <summary>
        /// Kept for the callers; the stand-in draws square corners only.
        /// </summary>
        public float CornerRadius { get; set; }

        public void DrawRectangle(Rectangle rectangle, Color fill, Color border)
        {
            var thickness = (int) BorderThickness;
            Add(rectangle, fill);
            Add(new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, thickness), border);
            Add(new Rectangle(rectangle.X, rectangle.Bottom - thickness, rectangle.Width, thickness), border);
            Add(new Rectangle(rectangle.X, rectangle.Y, thickness, rectangle.Height), border);
            Add(new Rectangle(rectangle.Right - thickness, rectangle.Y, thickness, rectangle.Height), border);
        }

        private void Add(Rectangle rectangle, Color color)
        {
            _rectangles.Add(new KeyValuePair<Rectangle, Color>(rectangle, color));
        }

        /// <summary>
        /// Draws what was queued, through WorldTransform.
        /// </summary>
        public void Apply()
        {
            _spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, WorldTransform);
            foreach (var rectangle in _rectangles)
                _spriteBatch.Draw(_pixel, rectangle.Key, rectangle.Value);
            _spriteBatch.End();
            _rectangles.Clear();
        }
    }
}
