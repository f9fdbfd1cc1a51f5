// Stand-in for the Bismuth framework: a thing in a world, with a body and a visual.
using Bismuth.Framework.Physics;
using Bismuth.Framework.SceneFramework;
using Bismuth.Framework.Visuals;
using Microsoft.Xna.Framework;

namespace Bismuth.Framework.Environment
{
    public class Actor
    {
        public Actor()
        {
            Body = new Body();
        }

        public Body Body { get; set; }

        public Vector2 Position
        {
            get { return Body.Position; }
            set { Body.Position = value; }
        }

        public GameVisual Visual { get; set; }

        public GameScene Scene { get; set; }

        /// <summary>
        /// The world the actor is in; null once it is removed.
        /// </summary>
        public World World { get; internal set; }

        public virtual void Update(GameTime gameTime)
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }
    }
}
