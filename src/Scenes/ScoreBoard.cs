/*
 * Draws a health bar, a fuel bar and a row of score pips for each player, each in that player's
 * part of the 1280 by 720 screen. LoadContent must run before Draw, because Draw reads the areas
 * LoadContent computes. Every shape is queued on the game's PrimitiveBatch and drawn by the single
 * Apply at the end of Draw. Update does nothing.
 */
using Bismuth.Framework;
using LazerValkyriez.Actors;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LazerValkyriez.Scenes
{
    /// <summary>
    /// Each player's health, fuel and score, in that player's part of the screen.
    /// </summary>
    public class ScoreBoard
    {
        private const int BAR_WIDTH = 200;

        private readonly MainGame _game;
        private readonly Player[] _players;
        private Rectangle[] _areas;

        public ScoreBoard(MainGame game, Player[] players)
        {
            _game = game;
            _players = players;
        }

        /// <summary>
        /// Splits the screen as BattleScene splits its cameras.
        /// </summary>
        public void LoadContent()
        {
            // One player gets the full width, more than one get half; up to two players get the
            // full height, three or four get half. With three players, the areas are 640 by 360 at
            // (0,0), (640,0) and (0,360), since index % 2 picks the column and index / 2 the row.
            var width = 1280 / (_players.Length == 1 ? 1 : 2);
            var height = 720 / (_players.Length <= 2 ? 1 : 2);

            _areas = new Rectangle[_players.Length];
            for (var index = 0; index < _players.Length; index++)
                _areas[index] = new Rectangle(width * (index % 2), height * (index / 2), width, height);
        }

        public void Update(GameTime gameTime)
        {
        }

        public void Draw(GameTime gameTime)
        {
            var batch = _game.PrimitiveBatch;
            // Resets the viewport to the full screen so the areas, which are in 1280 by 720
            // coordinates, map to the real screen through the resolution manager's matrix.
            _game.ResolutionManager.SetViewport(new Viewport(0, 0, 1280, 720));
            batch.WorldTransform = _game.ResolutionManager.TransformationMatrix;
            batch.BorderThickness = 2;

            for (var index = 0; index < _players.Length; index++)
            {
                var player = _players[index];
                // Each player's bars and pips start 16 pixels in from the top-left corner of that
                // player's area.
                var x = _areas[index].X + 16;
                var y = _areas[index].Y + 16;

                // Health and fuel are divided by 100 and the result is passed on as a fraction.
                // DrawBar clamps it, so a quotient of 1 or more fills the bar and 0 or less leaves
                // it empty.
                DrawBar(x, y, player.Health / 100, Color.Red);
                DrawBar(x, y + 20, player.Fuel / 100, Color.Orange);

                // a pip for each point, grey while the score is below zero
                for (var point = 0; point < System.Math.Abs(player.Score); point++)
                    batch.DrawRectangle(new Rectangle(x + point * 20, y + 40, 14, 14), player.Score > 0 ? Color.Gold : Color.Gray, Color.White);
            }

            // Apply draws everything queued above in one pass.
            batch.Apply();
        }

        private void DrawBar(int x, int y, float amount, Color color)
        {
            // Example: an amount of 0.5 gives a 100-pixel fill.
            var width = (int) (BAR_WIDTH * MathHelper.Clamp(amount, 0, 1));
            _game.PrimitiveBatch.DrawRectangle(new Rectangle(x, y, width, 12), color, color);
            // The white outline always spans the full 200 pixels and has a transparent fill, so
            // the empty part of the bar still shows its frame.
            _game.PrimitiveBatch.DrawRectangle(new Rectangle(x, y, BAR_WIDTH, 12), Color.Transparent, Color.White);
        }
    }
}
