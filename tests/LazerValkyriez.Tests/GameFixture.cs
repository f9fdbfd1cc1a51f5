using System;
using System.Linq;
using LazerValkyriez.Actors;
using LazerValkyriez.Scenes;
using LazerValkyriez.SceneTransitions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace LazerValkyriez.Tests
{
    /// <summary>
    /// The one MainGame of the test run, started as Program starts it and then driven frame by frame.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public GameFixture()
        {
            // The first RunOneFrame starts the game as Run would. Settle then lets the opening
            // transition finish.
            Game = new MainGame();
            Game.RunOneFrame();
            Game.Settle();
            // Taken before any test changes scenes, whatever order the tests run in.
            FirstScene = Game.SceneManager.CurrentScene;
        }

        public MainGame Game { get; }

        public object FirstScene { get; }

        public void Dispose()
        {
            Game.Dispose();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }

    public static class Frames
    {
        /// <summary>
        /// Every step reports 16 ms elapsed with total time left at zero, so timers count 16 ms per
        /// step.
        /// </summary>
        public static readonly GameTime Frame = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16));

        /// <summary>
        /// One frame with these keys held.
        /// </summary>
        public static void Step(this MainGame game, params Keys[] keys)
        {
            // Input is set before the update so that this frame's update sees these keys.
            game.UpdateInputs(new KeyboardState(keys));
            game.SceneManager.Update(Frame);
        }

        public static void Press(this MainGame game, Keys key)
        {
            // A frame with the key held, then one with it released, makes a single press.
            game.Step(key);
            game.Step();
        }

        /// <summary>
        /// Runs a scene transition to its end.
        /// </summary>
        public static void Settle(this MainGame game)
        {
            // 105 × 16 = 1680 ms. The fade tests show a fade ends between 100 and 102 steps, so
            // this leaves a few spare.
            for (var frame = 0; frame < 105; frame++)
                game.Step();
        }

        public static void ToMenu(this MainGame game)
        {
            game.MenuScene.LoadContent();
            game.SceneManager.ChangeScene(SceneNames.Menu, new FadeSceneTransition(game));
            game.Settle();
        }

        /// <summary>
        /// Starts a battle from the player-count menu, as a player does; its players stand at their starts.
        /// </summary>
        public static void StartBattle(this MainGame game, int players)
        {
            game.ToMenu();
            game.Press(Keys.F);
            // Players − 1 presses of D: none for one player, three for four.
            for (var index = 1; index < players; index++)
                game.Press(Keys.D);
            game.Press(Keys.F);
        }

        public static Player[] Players(this MainGame game)
        {
            return game.BattleScene.World.Actors.OfType<Player>().ToArray();
        }

        /// <summary>
        /// Puts a laser of the owner's into the battle at that place.
        /// </summary>
        public static Lazer Shoot(this MainGame game, Player owner, Vector2 position)
        {
            var lazer = new Lazer { Scene = game.BattleScene, Owner = owner, Position = position };
            // Content is loaded before the world holds the laser, so its first update and draw
            // already have it.
            lazer.LoadContent();
            game.BattleScene.World.Add(lazer);
            return lazer;
        }
    }
}
