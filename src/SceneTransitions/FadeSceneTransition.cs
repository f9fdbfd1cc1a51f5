/*
 * Draws a fade between two scenes, counted in calls to Update rather than in elapsed time. Begin
 * must come first: it stores both scenes and resets the counter. Update then lowers the counter by
 * one per call. Draw paints the old scene in the first half and the new one in the second. Over
 * either one it lays a full-screen colour whose opacity follows a sine curve, so it peaks at the
 * swap point.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Bismuth.Framework.SceneFramework;

namespace LazerValkyriez.SceneTransitions
{
    public class FadeSceneTransition : ISceneTransition
    {
        public MainGame Game { get; private set; }
        public Color Color { get; set; }

        Texture2D _pixelTexture;
        GameScene _currentScene, _nextScene;
        public float SceneChangeTime = 100;
        public float SceneChangeCounter;

        public bool IsFinished { get; private set; }

        public FadeSceneTransition(MainGame game)
        {
            Game = game;
            // A 1x1 white texture, stretched and tinted in Draw, gives a solid rectangle of any
            // colour.
            _pixelTexture = new Texture2D(Game.GraphicsDevice, 1, 1);
            _pixelTexture.SetData(new[] { Color.White });
            Color = Color.Black;
        }

        public FadeSceneTransition(MainGame game, Color color) : this(game)
        {
            Color = color;
        }

        public FadeSceneTransition(MainGame game, Color color, float sceneChangeTime) : this(game)
        {
            Color = color;
            SceneChangeTime = sceneChangeTime;
        }

        public void Begin(GameScene currentScene, GameScene nextScene)
        {
            SceneChangeCounter = SceneChangeTime;
            IsFinished = false;
            _currentScene = currentScene;
            _nextScene = nextScene;
        }

        public void Update(GameTime gameTime)
        {
            // One step per update, so with the default 100 it takes 101 updates for the counter to
            // reach -1 and finish the transition.
            SceneChangeCounter--;

            if (SceneChangeCounter < 0)
                IsFinished = true;
        }

        public void Draw(GameTime gameTime)
        {
            // Example with 100: counter above 50 shows the current scene, below 50 the next scene,
            // and exactly 50 shows plain black.
            float middle = SceneChangeTime/2;

            if (SceneChangeCounter > middle)
            {
                if (_currentScene != null)
                    _currentScene.Draw(gameTime);
                else
                    Game.GraphicsDevice.Clear(Color.Black);
            }
            else if (SceneChangeCounter < middle)
            {
                _nextScene.Draw(gameTime);
            }else
                Game.GraphicsDevice.Clear(Color.Black);

            Game.SpriteBatch.Begin(SpriteSortMode.Immediate, null, null, null, null, null, Game.ResolutionManager.TransformationMatrix);
            // Alpha is sin(pi * counter / time): 0 at counter 100, 1 at 50 and 0 again at 0. The
            // rectangle is sized in the 1280x720 space that the resolution transform scales to the
            // screen.
            Game.SpriteBatch.Draw(_pixelTexture, new Rectangle(0, 0, 1280, 720), null, Color * (float)System.Math.Sin(MathHelper.Pi * SceneChangeCounter / SceneChangeTime), 0f, Vector2.Zero, SpriteEffects.None, 1f);
            Game.SpriteBatch.End();
        }
    }
}
