// Stand-in for the Bismuth framework: a scene of the game, run by a SceneManager.
using Microsoft.Xna.Framework;

namespace Bismuth.Framework.SceneFramework
{
    public class GameScene
    {
        public GameScene(SceneManager sceneManager)
        {
            SceneManager = sceneManager;
        }

        public SceneManager SceneManager { get; private set; }

        public virtual void Initialize()
        {
        }

        public virtual void LoadContent()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }
    }

    /// <summary>
    /// Runs between two scenes until it is finished.
    /// </summary>
    public interface ISceneTransition
    {
        bool IsFinished { get; }

        void Begin(GameScene currentScene, GameScene nextScene);

        void Update(GameTime gameTime);

        void Draw(GameTime gameTime);
    }
}
