// Stand-in for the Bismuth framework: a tree of visuals, each placed relative to its parent.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bismuth.Framework.Visuals
{
    /// <summary>
    /// What a menu reads of a visual.
    /// </summary>
    public interface IGameVisual
    {
        Vector2 WorldPosition { get; }

        float Rotation { get; }
    }

    public class GameVisual : IGameVisual
    {
        public GameVisual()
        {
            Scale = 1;
            Color = Color.White;
            Children = new List<GameVisual>();
        }

        public string Name { get; set; }

        public Vector2 Position { get; set; }

        public float Rotation { get; set; }

        public float Scale { get; set; }

        public Color Color { get; set; }

        /// <summary>
        /// Mirrors the visual and its children horizontally.
        /// </summary>
        public bool FlipH { get; set; }

        public GameVisual Parent { get; internal set; }

        public List<GameVisual> Children { get; private set; }

        public Matrix WorldTransform
        {
            get
            {
                var local = Matrix.CreateScale(FlipH ? -Scale : Scale, Scale, 1)
                            * Matrix.CreateRotationZ(Rotation)
                            * Matrix.CreateTranslation(Position.X, Position.Y, 0);
                return Parent == null ? local : local * Parent.WorldTransform;
            }
        }

        public Vector2 WorldPosition
        {
            get { return Vector2.Transform(Vector2.Zero, WorldTransform); }
        }

        public float WorldScale
        {
            get
            {
                var transform = WorldTransform;
                return new Vector2(transform.M11, transform.M12).Length();
            }
        }

        public IGameVisual FindVisual(string name)
        {
            return GameVisualHelper.FindVisual(this, name);
        }

        /// <summary>
        /// Draws the visual, then its children.
        /// </summary>
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            foreach (var child in Children)
                child.Draw(spriteBatch);
        }
    }

    public static class GameVisualHelper
    {
        /// <summary>
        /// The visual of that name in the tree, or null.
        /// </summary>
        public static GameVisual FindVisual(GameVisual root, string name)
        {
            if (root.Name == name)
                return root;

            foreach (var child in root.Children)
            {
                var visual = FindVisual(child, name);
                if (visual != null)
                    return visual;
            }

            return null;
        }
    }
}
