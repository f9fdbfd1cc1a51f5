/*
 * Checks the menu scene through the shared game: the first scene, the player-count submenu and
 * going back, the credits scene, the exit item, Menu's wrap-around, and that SceneManager holds
 * the current scene still during a fade. Most tests first call ToMenu, which loads the menu
 * content and fades to it, so they begin on the menu whatever ran before. Keys are given as in
 * play: Press holds a key for one frame and releases it on the next.
 */
using System;
using System.Linq;
using Bismuth.Framework.Visuals;
using LazerValkyriez.Scenes;
using LazerValkyriez.Scenes.Menu;
using LazerValkyriez.SceneTransitions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace LazerValkyriez.Tests
{
    [Collection("Game")]
    public class MenuTests
    {
        private readonly GameFixture _fixture;
        private readonly MainGame _game;

        public MenuTests(GameFixture fixture)
        {
            _fixture = fixture;
            _game = fixture.Game;
        }

        [Fact]
        public void GameComesUpOnTheMenuWithItsContentLoaded()
        {
            // FirstScene is recorded in the fixture's constructor, after the first frame and a
            // Settle, so this holds in whatever order xUnit runs the tests.
            Assert.Same(_game.MenuScene, _fixture.FirstScene);
            Assert.Equal(Vector2.Zero, _game.MenuScene.CurrentMenu.Position);
            Assert.NotNull(_game.MenuScene.RootVisual.FindVisual("Exit"));
        }

        [Fact]
        public void StartOpensThePlayerCountMenuAndBackReturns()
        {
            _game.ToMenu();
            var root = _game.MenuScene.CurrentMenu;

            // Selecting with F sets the new menu's Zoom to 2 and moves the actor to (1400, 0) at
            // once. The camera's _zoom takes up to 60 frames (0.96 s) to reach 2.
            _game.Press(Keys.F);
            Assert.Equal(2, _game.MenuScene.CurrentMenu.Zoom);
            Assert.Equal(new Vector2(1400, 0), _game.MenuScene.Actor.Position);
            for (var frame = 0; frame < 60; frame++)
                _game.Step();
            Assert.Equal(2, _game.MenuScene.Camera._zoom, 2);

            for (var frame = 0; frame < 3; frame++)
                _game.Step(Keys.A); // held, it moves one item: from 1 round to Back
            Assert.Equal(-1.2566f, _game.MenuScene.Actor.Body.Rotation, 3);
            // F on the item reached above must bring back the very Menu object that was current
            // before the submenu opened.
            _game.Press(Keys.F);
            Assert.Same(root, _game.MenuScene.CurrentMenu);
        }

        [Fact]
        public void CreditsFadeToTheCreditScreenAndBack()
        {
            _game.ToMenu();
            // D moves off the starting item and F selects it. The fade then needs Settle before
            // the credit scene is current.
            _game.Press(Keys.D);
            _game.Press(Keys.F);
            _game.Settle();
            Assert.IsType<CreditScene>(_game.SceneManager.CurrentScene);
            // Drawing the credit scene is only checked for not throwing.
            _game.SceneManager.Draw(Frames.Frame);

            _game.Press(Keys.Escape);
            _game.Settle();
            Assert.Same(_game.MenuScene, _game.SceneManager.CurrentScene);
        }

        [Fact]
        public void ExitClosesTheGame()
        {
            _game.ToMenu();
            _game.Press(Keys.A);
            var exits = 0;
            // The handler counts Exiting events and cancels each one, so the shared game keeps
            // running.
            EventHandler<ExitingEventArgs> exiting = (sender, args) =>
            {
                exits++;
                args.Cancel = true; // the other tests go on with this game
            };

            _game.Exiting += exiting;
            _game.Press(Keys.F);
            // Step calls only SceneManager.Update. RunOneFrame runs a whole game frame, in which
            // the exit must raise Exiting exactly once.
            _game.RunOneFrame();
            // The handler is removed so later frames of the shared game neither count nor cancel
            // exits.
            _game.Exiting -= exiting;
            Assert.Equal(1, exits);
        }

        [Fact]
        public void MenuCyclesRoundAtBothEnds()
        {
            // Three items with bare visuals and no target are enough, since the test only looks at
            // which item is selected.
            var items = Enumerable.Range(0, 3).Select(index => new GoToMenuItem(new GameVisual(), null)).ToArray();
            var menu = new Menu(new GameVisual(), items);

            // From the first item, Previous wraps to the last, and Next from the last wraps back
            // to the first.
            menu.Previous();
            Assert.Same(items[2], menu.MenuItem);
            menu.Next();
            Assert.Same(items[0], menu.MenuItem);
        }

        [Fact]
        public void NoSceneIsUpdatedWhileTheFadeRunsAndTheNextTakesOverAfterIt()
        {
            _game.ToMenu();
            var selected = _game.MenuScene.CurrentMenu.MenuItem;
            // While a transition runs, SceneManager.Update passes frames only to the transition,
            // so the menu sees none of the D presses below.
            _game.SceneManager.ChangeScene(SceneNames.Credit, new FadeSceneTransition(_game));

            // 100 frames with D held on every other one leave both the current scene and the
            // selected item unchanged.
            for (var frame = 0; frame < 100; frame++)
                _game.Step(frame % 2 == 0 ? Keys.D : Keys.None);
            Assert.Same(_game.MenuScene, _game.SceneManager.CurrentScene);
            Assert.Same(selected, _game.MenuScene.CurrentMenu.MenuItem);

            // Two more frames, 102 in all, finish the fade and make the credit scene current;
            // Settle allows 105.
            _game.Step();
            _game.Step();
            Assert.IsType<CreditScene>(_game.SceneManager.CurrentScene);
        }
    }
}
