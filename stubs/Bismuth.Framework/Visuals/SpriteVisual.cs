// Stand-in for the Bismuth framework: a visual that draws a sprite frame centred on its place.
using System;
using Bismuth.Framework.Sprites;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bismuth.Framework.Visuals
{
    public class SpriteVisual : GameVisual
    {
        /// <summary>
        /// A SpriteFrame, or null.
        /// </summary>
        public object Sprite { get; set; }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (Sprite is SpriteFrame frame && frame.Texture != null)
            {
                var transform = WorldTransform;
                var isFlipped = transform.M11 * transform.M22 - transform.M12 * transform.M21 < 0;
                var rotation = isFlipped ? Math.Atan2(-transform.M12, -transform.M11) : Math.Atan2(transform.M12, transform.M11);
                var origin = new Vector2(frame.Rectangle.Width, frame.Rectangle.Height) * 0.5f;

                spriteBatch.Draw(frame.Texture, WorldPosition, frame.Rectangle, Color, (float) rotation, origin, WorldScale,
                    isFlipped ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0);
            }

            base.Draw(spriteBatch);
        }
    }
}

namespace Bismuth.Framework.Sprites
{
    public struct SpriteFrame
    {
        public Texture2D Texture { get; set; }

        public Rectangle Rectangle { get; set; }
    }
}
