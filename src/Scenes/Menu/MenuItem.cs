using Bismuth.Framework.Visuals;

namespace LazerValkyriez.Scenes.Menu
{
    public abstract class MenuItem
    {
        private readonly IGameVisual _visual;

        /// <summary>
        /// Rotation is read from the visual on each call, so it follows any later change to that
        /// visual.
        /// </summary>
        protected MenuItem(IGameVisual visual)
        {
            _visual = visual;
        }

        /// <summary>
        /// The angle the camera turns to while the item is selected.
        /// </summary>
        public float Rotation
        {
            get { return _visual.Rotation; }
        }

        public abstract void Press();
    }
}
