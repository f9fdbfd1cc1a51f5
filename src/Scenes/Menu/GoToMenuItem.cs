/*
 * A menu item that, when pressed, makes its Menu the scene's current menu. Menu is set after
 * construction, so a press before then assigns null.
 */
using Bismuth.Framework.Visuals;

namespace LazerValkyriez.Scenes.Menu
{
    public class GoToMenuItem : MenuItem
    {
        private readonly MenuScene _scene;

        public GoToMenuItem(IGameVisual visual, MenuScene scene) : base(visual)
        {
            _scene = scene;
        }

        public Menu Menu { get; set; }

        public override void Press()
        {
            _scene.CurrentMenu = Menu;
        }
    }
}
