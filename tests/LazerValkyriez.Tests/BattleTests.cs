/*
 * Checks battle setup, a player's movement on a planet, and the physics and rotation helpers, on
 * the shared MainGame from GameFixture. Each scene-level test calls StartBattle, and mostly
 * Settle, so the fade has ended and SceneManager.Update reaches the battle. Step then feeds one 16
 * ms frame with the given keys held. The gravity, collision and lerp tests build their objects by
 * hand and need no game. All tests in the "Game" collection share one game, so each scene-level
 * test starts a new battle rather than relying on what another test left.
 */
using System.Linq;
using System.Reflection;
using Bismuth.Framework.Environment;
using Bismuth.Framework.Sprites;
using Bismuth.Framework.Storyboarding;
using Bismuth.Framework.Visuals;
using LazerValkyriez.Actors;
using LazerValkyriez.Math;
using LazerValkyriez.Physics;
using LazerValkyriez.Scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace LazerValkyriez.Tests
{
    /// <summary>
    /// The "Game" collection hands every such class the one GameFixture, and xUnit runs tests of
    /// one collection one after another, never in parallel.
    /// </summary>
    [Collection("Game")]
    public class BattleTests
    {
        private readonly MainGame _game;

        public BattleTests(GameFixture fixture)
        {
            _game = fixture.Game;
        }

        [Theory]
        [InlineData(2)]
        [InlineData(4)]
        public void BattleStartsForTheChosenNumberOfPlayers(int count)
        {
            // StartBattle presses D once per player beyond the first, so 2 players press it once
            // and 4 press it three times.
            _game.StartBattle(count);
            var battle = _game.BattleScene;
            var players = _game.Players();

            Assert.Equal(count, players.Length);
            // Read before Settle, so this only holds if the players stand on their starts when the
            // battle is first shown.
            Assert.All(players, player => Assert.Contains(battle.PlayerStarts, start => start.Position == player.Position));
            // The casts throw if "Head" is not a SpriteVisual holding a SpriteFrame. The distinct
            // count equals the player count only when no two players share a head texture.
            Assert.Equal(count, players.Select(player => ((SpriteFrame) ((SpriteVisual) GameVisualHelper.FindVisual(player.Visual, "Head")).Sprite).Texture).Distinct().Count());
            // Assert.Equal on sequences compares element by element, so both the radii and the
            // order of the planets in Actors must match.
            Assert.Equal(new[] { 113, 61.8, 87.4, 49 }, battle.World.Actors.OfType<Planet>().Select(planet => System.Math.Round(planet.Radius, 1)));

            // _cameras is private and is read by name. If the field is renamed, GetField gives
            // null and GetValue throws.
            var cameras = (Camera[]) typeof(BattleScene).GetField("_cameras", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(battle);
            Assert.Equal(players, cameras.Select(camera => camera.Actor));
            // With 2 players, cameras[1] is (640, 0, 640, 720), the right half of the 1280×720
            // buffer, and cameras[0] is the left half. With 4, height is 360, so cameras[1] is the
            // top-right quarter and cameras[2] is (0, 360, 640, 360), the bottom-left one.
            var height = count == 2 ? 720 : 360;
            Assert.Equal(new Rectangle(640, 0, 640, height), cameras[1].Viewport.Bounds);
            Assert.Equal(new Rectangle(0, 720 - height, 640, height), cameras[count - 2].Viewport.Bounds);

            _game.Settle();
            Assert.Same(battle, _game.SceneManager.CurrentScene);
            // Once the fade is over, Draw runs only the battle scene, so the pixels read back are
            // the battle's.
            _game.SceneManager.Draw(Frames.Frame);
            var pixels = new Color[1280 * 720];
            _game.GraphicsDevice.GetBackBufferData(pixels);
            // The index is row × 1280 + column. With 2 players that is 20 × 1280 + 660 = 26260;
            // with 4 it is 380 × 1280 + 660 = 487060.
            Assert.Equal(Color.Red, pixels[(720 - height + 20) * 1280 + 660]); // the last player's health bar
        }

        [Fact]
        public void PlayerFallsOntoAPlanetStandsRunsJumpsAndFliesWhileFuelLasts()
        {
            _game.StartBattle(1);
            _game.Settle();
            var player = _game.Players().Single();
            var planet = _game.BattleScene.World.Actors.OfType<Planet>().First();
            // Velocity and rotation are cleared so the fall starts from rest, 300 above the
            // planet's centre.
            player.Position = planet.Position - new Vector2(0, 300);
            player.Body.Velocity = Vector2.Zero;
            player.Body.Rotation = 0;

            // The first loop stops at landing, or after 200 frames (3.2 s). The 30 frames after it
            // let the player come to rest before the checks.
            for (var frame = 0; frame < 200 && !player.IsOnPlanet; frame++)
                _game.Step();
            for (var frame = 0; frame < 30; frame++)
                _game.Step();
            Assert.True(player.IsOnPlanet);
            Assert.InRange(Vector2.Distance(player.Position, planet.Position), 130, 136);
            Assert.Equal(0, player.Body.Rotation, 2);

            for (var frame = 0; frame < 20; frame++)
                _game.Step(Keys.D);
            Assert.True(player.Position.X > 20);
            Assert.Equal(AnimationState.Playing, player.RunStoryboard.State);
            Assert.InRange(Vector2.Distance(player.Position, planet.Position), 130, 136);

            // S and A are held together for 3 frames, and the arm's rotation is checked to three
            // decimals.
            for (var frame = 0; frame < 3; frame++)
                _game.Step(Keys.S, Keys.A);
            Assert.Equal(0.3f, player.ArmVisual.Rotation, 3); // ducked, the arm aims

            // One frame with Space is a jump. The two empty frames that follow give the player
            // time to leave the surface.
            _game.Step(Keys.Space);
            _game.Step();
            _game.Step();
            Assert.False(player.IsOnPlanet);

            // Flight is measured from the height after the jump, so only the 20 frames of held
            // Space count towards the gain of over 100.
            var height = Vector2.Distance(player.Position, planet.Position);
            for (var frame = 0; frame < 20; frame++)
                _game.Step(Keys.Space);
            Assert.True(Vector2.Distance(player.Position, planet.Position) > height + 100);
            Assert.InRange(player.Fuel, 85, 95);

            for (var frame = 0; frame < 200 && !player.IsOnPlanet; frame++)
                _game.Step();
            // The first frame after landing must raise Fuel above what flying left.
            var fuel = player.Fuel;
            _game.Step();
            Assert.True(player.Fuel > fuel);
        }

        [Fact]
        public void GravityPullsEachBodyTowardsItsNearestSurface()
        {
            var simulator = new PlanetPhysicsSimulator();
            // The falling body is 150 from the small planet's centre and 250 from the large one's.
            // By centre distance the small planet would be nearest. The large planet is expected
            // instead, since its 300 radius reaches past x = 150.
            var small = new Planet { Radius = 50 };
            var large = new Planet { Position = new Vector2(400, 0), Radius = 300 };
            var falling = new PlanetActor { Position = new Vector2(150, 0) };
            var lazer = new Lazer { Position = new Vector2(150, 0) };
            foreach (var actor in new PlanetActor[] { small, large, falling, lazer })
                simulator.Add(actor.Body);

            Assert.Same(large.Body, simulator.FindNearestPlanet(falling.Body));
            simulator.Update(Frames.Frame);
            // After one 16 ms frame the velocity is (0.6 × 16, 0) = (9.6, 0), pointing along +x
            // towards the large planet.
            Assert.Equal(new Vector2(0.6f * 16, 0), falling.Body.Velocity);
            Assert.True(falling.Position.X > 150);
            // The Lazer sits at the same place as the falling body yet gains no velocity, so
            // gravity leaves it alone.
            Assert.Equal(Vector2.Zero, lazer.Body.Velocity);
        }

        [Fact]
        public void CollisionIsFoundWithinBothRadiiAndResolvedOntoTheSurface()
        {
            var collision = new PlanetCollisionManager();
            var planet = new Planet { Radius = 100 };
            var player = new PlanetActor { Position = new Vector2(0, -121), Radius = 20 };
            // The gap of 121 exceeds the sum of the radii, 100 + 20 = 120, so there is no
            // collision. At 110 (set below) there is one.
            Assert.False(collision.CheckCollision(player, planet));

            player.Position = new Vector2(0, -110);
            player.Body.Velocity = new Vector2(10, 50);
            Assert.True(collision.CheckCollision(player, planet));
            collision.ResolveCollision(player, planet, CollisionResolveMode.OnlyA);
            // OnlyA moves only the player, to a distance of exactly 120 from the centre, and the
            // inward Y velocity of 50 becomes -50.
            Assert.Equal(-120, player.Position.Y, 3);
            Assert.Equal(-50, player.Body.Velocity.Y, 3);
        }

        [Fact]
        public void RotationLerpTurnsTheShortWayAcrossPi()
        {
            // A plain average of 3 and -3 is 0. Going the short way, 3 and -3 are 2π − 6 ≈ 0.28
            // apart across ±π, so halfway is π or -π, hence the Abs.
            Assert.Equal(MathHelper.Pi, System.Math.Abs(RotationHelper.Lerp(3, -3, 0.5f)), 3);
            Assert.Equal(MathHelper.Pi, System.Math.Abs(RotationHelper.Lerp(-3, 3, 0.5f)), 3);
        }

        [Fact]
        public void WorldTakesAddsAndRemovalsMadeDuringItsUpdateAfterIt()
        {
            _game.StartBattle(1);
            _game.Settle();
            var world = _game.BattleScene.World;
            var player = _game.Players().Single();
            var lazer = _game.Shoot(player, world.Actors.OfType<Planet>().First().Position);
            Assert.Same(world, lazer.World);

            // After the one G frame, the shot laser must be out of the world and out of Actors,
            // and exactly one other Lazer must be in it with its World set.
            _game.Step(Keys.G);
            Assert.Null(lazer.World);
            Assert.DoesNotContain(lazer, world.Actors);
            Assert.Same(world, world.Actors.OfType<Lazer>().Single().World);
        }
    }
}
