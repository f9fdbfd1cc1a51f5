// Stand-in for the Bismuth framework: holds the scenes by name and runs the current one or a transition.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Bismuth.Framework.SceneFramework
{
    public class SceneManager
    {
        private readonly Dictionary<string, GameScene> _scenes = new Dictionary<string, GameScene>();
        private ISceneTransition _transition;
        private GameScene _nextScene;

        public SceneManager(Game game)
        {
            Game = game;
        }

        public Game Game { get; private set; }

        public GameScene CurrentScene { get; private set; }

        public void AddScene(string name, GameScene scene)
        {
            _scenes.Add(name, scene);
            scene.Initialize();
        }

        /// <summary>
        /// Runs the transition until it is finished; then the named scene is current.
        /// </summary>
        public void ChangeScene(string name, ISceneTransition transition)
        {
            _nextScene = _scenes[name];
            _transition = transition;
            transition.Begin(CurrentScene, _nextScene);
        }

        public void Update(GameTime gameTime)
        {
            if (_transition == null)
            {
                CurrentScene.Update(gameTime);
                return;
            }

            _transition.Update(gameTime);
            if (_transition.IsFinished)
            {
                CurrentScene = _nextScene;
                _transition = null;
            }
        }

        public void Draw(GameTime gameTime)
        {
            if (_transition != null)
                _transition.Draw(gameTime);
            else
                CurrentScene.Draw(gameTime);
        }
    }
}
