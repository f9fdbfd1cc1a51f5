/*
 * A menu entry that, when pressed, switches to the credits scene through the scene manager with a
 * default black fade.
 */
using LazerValkyriez.Inputs;
using Bismuth.Framework;
using Bismuth.Framework.Environment;
using Microsoft.Xna.Framework;
using Bismuth.Framework.Visuals;
using LazerValkyriez.SceneTransitions;

namespace LazerValkyriez.Scenes.Menu
{
    public class CreditMenuItem : MenuItem
    {
        private readonly MainGame _game;

        public CreditMenuItem(IGameVisual visual, MainGame game) : base(visual) 
        {
            _game = game;
        }

        public override void Press()
        {
            // The literal matches SceneNames.Credit.
            _game.SceneManager.ChangeScene("Credit", new FadeSceneTransition(_game));
        }
    }
}
