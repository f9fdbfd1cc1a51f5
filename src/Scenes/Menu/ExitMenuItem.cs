/*
 * A menu item that ends the game, through the MainGame it was given, when pressed.
 */
using Bismuth.Framework.Visuals;

namespace LazerValkyriez.Scenes.Menu
{
    public class ExitMenuItem : MenuItem
    {
        private readonly MainGame _game;

        public ExitMenuItem(IGameVisual visual, MainGame game) : base(visual)
        {
            _game = game;
        }

        public override void Press()
        {
            _game.Exit();
        }
    }
}
