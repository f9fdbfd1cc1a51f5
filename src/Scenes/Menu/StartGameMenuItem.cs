/*
 * Menu entry that starts a match for a fixed player count.
 */
using Bismuth.Framework.Visuals;

namespace LazerValkyriez.Scenes.Menu
{
    public class StartGameMenuItem : MenuItem
    {
        private readonly MainGame _game;
        private readonly int _players;

        public StartGameMenuItem(IGameVisual visual, MainGame game, int players)
            : base(visual)
        {
            _game = game;
            _players = players;
        }

        /// <summary>
        /// SetPlayers must precede LoadContent, which sizes the match by PlayerCount; the battle is
        /// rebuilt before each scene change.
        /// </summary>
        public override void Press()
        {
            _game.MenuScene.StopMusic();
            _game.BattleScene.SetPlayers(_players);
            _game.BattleScene.LoadContent();
            _game.SceneManager.ChangeScene("Battle", new SceneTransitions.FadeSceneTransition(_game));

        }
    }
}
