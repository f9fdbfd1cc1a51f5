/*
 * Plays two-player battles on the shared game to check laser hits, kills and scoring, respawn,
 * winning, leaving to the menu, and rocket and laser lifetimes; it also checks Earthquake on its
 * own. StartTwoPlayerBattle goes through the menu and settles the fade, so each test begins with
 * new players in a running battle. Shots are placed 5 to the right of a target, so the next Step
 * decides the hit. Times are counted in 16 ms frames, so 60 frames are 0.96 s and 125 are 2 s.
 */
using System.Linq;
using LazerValkyriez.Actors;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace LazerValkyriez.Tests
{
    [Collection("Game")]
    public class CombatTests
    {
        private readonly MainGame _game;

        public CombatTests(GameFixture fixture)
        {
            _game = fixture.Game;
        }

        private Player[] StartTwoPlayerBattle()
        {
            _game.StartBattle(2);
            _game.Settle();
            return _game.Players();
        }

        [Fact]
        public void LazerHitDamagesPushesAndShakesTheOtherPlayer()
        {
            var players = StartTwoPlayerBattle();
            var lazer = _game.Shoot(players[0], players[1].Position + new Vector2(5, 0));

            _game.Step();
            // 96 is a loss of 4 from the 100 that a new player has (see the respawn test).
            Assert.Equal(96, players[1].Health);
            // The laser sat at +5 in x, and the hit pushes the target towards -x faster than 40.
            Assert.True(players[1].Body.Velocity.X < -40);
            Assert.Null(lazer.World);
            // A second frame has to pass before the target's Earthquake matrix has moved off
            // Identity.
            _game.Step();
            Assert.NotEqual(Matrix.Identity, players[1].Earthquake.Matrix);
        }

        [Fact]
        public void KillScoresForTheShooterAndTheDeadRespawnAfterThreeSeconds()
        {
            var players = StartTwoPlayerBattle();
            var world = _game.BattleScene.World;
            // 4 is what one hit takes in the test above, so this shot kills.
            players[1].Health = 4;
            _game.Shoot(players[0], players[1].Position + new Vector2(5, 0));

            _game.Step();
            Assert.Null(players[1].World);
            Assert.Equal(1, players[0].Score);
            // Enter, pressed one frame after the death, does not bring the player back early.
            _game.Press(Keys.Enter);
            Assert.Null(players[1].World);

            // The death frame, then 2 frames of the Enter press, then 190 frames, then 2 more of
            // Enter add up to 195 frames, about 3.12 s, just past three seconds.
            for (var frame = 0; frame < 190; frame++)
                _game.Step();
            _game.Press(Keys.Enter);
            Assert.Same(world, players[1].World);
            Assert.Equal(100, players[1].Health);
            Assert.Contains(_game.BattleScene.PlayerStarts, start => Vector2.Distance(start.Position, players[1].Position) < 20);
        }

        [Fact]
        public void SelfKillCostsAPoint()
        {
            var players = StartTwoPlayerBattle();

            players[0].TakeDamage(100, players[0]);
            Assert.Equal(-1, players[0].Score);
            Assert.Null(players[0].World);
        }

        [Fact]
        public void FirstToTwoPointsWinsAndTheWorldStops()
        {
            var players = StartTwoPlayerBattle();
            var battle = _game.BattleScene;
            // Score is set directly, and one Step is enough for the battle to name the winner.
            players[1].Score = 2;

            _game.Step();
            Assert.Equal(1, battle.Winner);
            var position = players[0].Position;
            // A second Step leaves the other player where it was, which shows the world is no
            // longer moving.
            _game.Step();
            Assert.Equal(position, players[0].Position);
            Assert.Same(battle.WinnerTexture, players[1].WinnerTexture);
            Assert.Same(battle.LoserTexture, players[0].WinnerTexture);
            // Drawing the finished battle is only checked for not throwing.
            _game.SceneManager.Draw(Frames.Frame);
        }

        [Fact]
        public void ExitLeavesTheBattleForTheMenuAndANewBattleStarts()
        {
            var players = StartTwoPlayerBattle();

            _game.Press(Keys.Escape);
            _game.Settle();
            Assert.Same(_game.MenuScene, _game.SceneManager.CurrentScene);

            _game.Press(Keys.F);
            _game.Settle();
            Assert.Same(_game.BattleScene, _game.SceneManager.CurrentScene);
            // The players after the new start are other objects than the ones from the first
            // battle.
            Assert.Empty(_game.Players().Intersect(players));
        }

        [Fact]
        public void RocketSparesItsOwnerForItsFirstSecond()
        {
            var player = StartTwoPlayerBattle()[0];
            // The player is placed at (0, -3000) and held still, and the rocket starts 5 beside
            // it.
            player.Position = new Vector2(0, -3000);
            player.Body.Velocity = Vector2.Zero;
            var rocket = new Rocket { Scene = _game.BattleScene, Owner = player, Position = player.Position + new Vector2(5, 0) };
            rocket.LoadContent();
            _game.BattleScene.World.Add(rocket);

            // Over 60 frames (0.96 s) the owner takes no damage. After 65 frames (1.04 s) it has
            // lost 10 and the rocket has left the world.
            for (var frame = 0; frame < 60; frame++)
                _game.Step();
            Assert.Equal(100, player.Health);

            for (var frame = 0; frame < 5; frame++)
                _game.Step();
            Assert.Equal(90, player.Health);
            Assert.Null(rocket.World);
        }

        [Fact]
        public void LazerIsGoneAfterTwoSeconds()
        {
            var lazer = _game.Shoot(StartTwoPlayerBattle()[0], new Vector2(0, -3000));

            // After 120 frames (1.92 s) the laser is still in the world. By 126 frames (2.016 s)
            // it is gone.
            for (var frame = 0; frame < 120; frame++)
                _game.Step();
            Assert.NotNull(lazer.World);

            for (var frame = 0; frame < 6; frame++)
                _game.Step();
            Assert.Null(lazer.World);
        }

        [Fact]
        public void EarthquakeShakesThenDiesDown()
        {
            var earthquake = new Earthquake();
            earthquake.StartX(24);
            earthquake.StartY(30);

            // One frame after both starts the matrix has moved. After 41 frames (656 ms) it must
            // be exactly Identity again.
            earthquake.Update(Frames.Frame);
            Assert.NotEqual(Matrix.Identity, earthquake.Matrix);
            for (var frame = 0; frame < 40; frame++)
                earthquake.Update(Frames.Frame);
            Assert.Equal(Matrix.Identity, earthquake.Matrix);
        }
    }
}
