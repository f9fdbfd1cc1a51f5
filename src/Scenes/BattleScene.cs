/*
 * Runs a split-screen match of one to four players on planets loaded from a world visual.
 * LoadContent must follow SetPlayers: it sizes the player and camera arrays by PlayerCount, builds
 * a World on PlanetPhysicsSimulator, creates planets and start points from numbered visuals, and
 * pairs each player with a camera viewport. Update advances world, cameras, scoreboard, particles
 * and storyboard until a player reaches WinnerScore, then freezes play and assigns winner or loser
 * textures. Draw renders the whole world once per camera through that player's shake matrix.
 */
using System.Collections.Generic;
using System.Linq;
using Bismuth.Framework;
using Bismuth.Framework.Audio;
using Bismuth.Framework.Environment;
using Bismuth.Framework.Helpers;
using Bismuth.Framework.Particles;
using Bismuth.Framework.Physics;
using Bismuth.Framework.Physics.Shapes;
using Bismuth.Framework.SceneFramework;
using Bismuth.Framework.Sprites;
using Bismuth.Framework.Storyboarding;
using Bismuth.Framework.Visuals;
using LazerValkyriez.Actors;
using LazerValkyriez.Inputs;
using LazerValkyriez.ParticleEffects;
using LazerValkyriez.Physics;
using LazerValkyriez.SceneTransitions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace LazerValkyriez.Scenes
{
    public class BattleScene : GameScene
    {
        public Texture2D WinnerTexture;
        public Texture2D LoserTexture;

        public int WinnerScore = 2;
        /// <summary>
        /// -1 while play continues; otherwise the index of the player who reached WinnerScore.
        /// </summary>
        public int Winner = -1;

        private Player[] _players;
        private Camera[] _cameras;

        private Cue _music;

        /// <summary>
        /// Casts the scene manager's game to MainGame.
        /// </summary>
        public MainGame Game
        {
            get { return (MainGame) SceneManager.Game; }
        }

        public World World { get; private set; }

        public ScoreBoard ScoreBoard { get; set; }

        public int PlayerCount { get; private set; }

        public ParticleEffectDictionary ParticleEffects { get; private set; }

        public Storyboard WorldStoryboard { get; private set; }

        public GameVisual Background { get; set; }

        public List<GameVisual> PlayerStarts = new List<GameVisual>();

        public BattleScene(SceneManager sceneManager)
            : base(sceneManager)
        {
            ParticleEffects = new ParticleEffectDictionary();
        }

        public override void Initialize()
        {
 
        }

        public void SetPlayers(int players)
        {
            // Clamps to 1..4; for example 6 becomes 4 and 0 becomes 1.
            players = players > 4 ? 4 : players;
            players = players < 1 ? 1 : players;

            PlayerCount = players;
        }

        public override void LoadContent()
        {
            Winner = -1;

            _music = Game.SoundManager.GetCue("PlanetJumper");
            _music.Play();

            // Effects are loaded before actors, since Rocket and Lazer read the Dusty effect from
            // this scene when they load.
            ParticleEffects.LoadContent(Game);


            WinnerTexture = Game.ContentManager.Load<Texture2D>("Textures/Winner/Winner");
            LoserTexture = Game.ContentManager.Load<Texture2D>("Textures/Winner/Looser");

            _players = new Player[PlayerCount];
            _cameras = new Camera[PlayerCount];

            World = new World
                    {
                        PhysicsSimulator = new PlanetPhysicsSimulator(),
                    };

            var visuals = Game.ContentManager.Load<GameVisual>("Worlds/DeepSpace/Visuals");

            WorldStoryboard = Game.ContentManager.Load<Storyboard>("Worlds/DeepSpace/Storyboards", "Storyboards");
            WorldStoryboard.Initialize();
            WorldStoryboard.Play();


            Background = GameVisualHelper.FindVisual(visuals, "Background");

            // Planets come from visuals named Planet1, Planet2 and so on; the loop stops at the
            // first missing number.
            var i = 1;
            while (true)
            {
                var spriteVisual = GameVisualHelper.FindVisual(visuals, "Planet" + i) as SpriteVisual;

                if (spriteVisual == null)
                    break;

                var planet = new Planet()
                             {
                                 Scene = this,
                             };
                planet.Visual = spriteVisual;
                planet.Position = spriteVisual.WorldPosition;

                var sprite = (SpriteFrame) spriteVisual.Sprite;
                // Collision radius is half the scaled sprite width less 15; e.g. a 200-pixel
                // sprite at scale 1 gives 85.
                planet.Radius = (sprite.Rectangle.Width*0.5f*spriteVisual.WorldScale) - 15;

                
                
                World.Add(planet);

                i++;
            }

            PlayerStarts.Clear();

            i = 1;
            // Start points are collected the same way; at least one must exist for players to be
            // placed.
            while (true)
            {
                var spriteVisual = GameVisualHelper.FindVisual(visuals, "PlayerStart" + i) as SpriteVisual;

                if (spriteVisual == null)
                    break;

                
                PlayerStarts.Add(spriteVisual);
                i++;
            }

            

            Texture2D[] textures = new Texture2D[4];
            for (var index = 0; index < 4; index++)
                textures[index] = Game.ContentManager.Load<Texture2D>("Textures/Players/Valyrie0" + (index + 1));

            for (var index = 0; index < PlayerCount; index++)
            {
                var viewport = new Viewport(0, 0, 1280, 720);
                // One player gets 1280x720, two get 640x720 halves side by side, three or four get
                // 640x360 quadrants filled left to right then top to bottom; with three the
                // lower-right quadrant stays empty.
                viewport.Width = viewport.Width/(PlayerCount == 1? 1: 2);
                viewport.Height = viewport.Height/(PlayerCount <= 2? 1 : 2);
                viewport.X = viewport.Width*(index%2);
                viewport.Y = viewport.Height*(index/2);

                var player = new Player
                             {
                                 Scene = this,
                                 PlayerIndex = (PlayerIndex)index,
                                 Input = Game.PlayerInputs[index]
                             };
                
                var start = PlayerStarts[RandomHelper.GetInt(0, PlayerStarts.Count - 1)];
                player.Position = start.Position;

                player.LoadContent();
                
                // Each player's visual tree is retextured with the skin for its slot.
                ReplaceTexture(player.Visual, textures[index]);

                World.Add(player);

                _players[index] = player;

                _cameras[index] = new Camera(viewport)
                                  {
                                      Actor = player,
                                  };
            }

            ScoreBoard = new ScoreBoard(Game, _players);
            ScoreBoard.LoadContent();
        }

        /// <summary>
        /// Recursively swaps the texture on every sprite frame in the visual tree that already has
        /// one, writing the frame back to Sprite.
        /// </summary>
        private void ReplaceTexture(GameVisual visual, Texture2D texture)
        {
            var spriteVisual = visual as SpriteVisual;
            if (spriteVisual != null)
            {
                if (spriteVisual.Sprite != null)
                {
                    var frame = (SpriteFrame) spriteVisual.Sprite;
                    if (frame.Texture != null)
                    {
                        frame.Texture = texture;
                        spriteVisual.Sprite = frame;
                    }
                }
            }


            foreach (var child in visual.Children)
                ReplaceTexture(child, texture);
        }

        public override void Update(GameTime gameTime)
        {
            if (Winner == -1)
            {
                foreach (var player in this._players)
                {
                    // A player outside the world is dead: DeadCooldown counts down in
                    // milliseconds, then either fire button respawns them at a random start.
                    if (player.World == null)
                    {
                        if (player.DeadCooldown > 0)
                        {
                            player.DeadCooldown = player.DeadCooldown - (float) gameTime.ElapsedGameTime.TotalMilliseconds;
                        }
                        else
                        {
                            if (player.Input.FireA.IsPressedOnce || player.Input.FireB.IsPressedOnce)
                            {
                                // Spawn puts the player back into World before it is moved to a
                                // start.
                                player.Spawn(World);
                                var start = PlayerStarts[RandomHelper.GetInt(0, PlayerStarts.Count - 1)];
                                player.Position = start.Position;
                            }
                        }
                    }
                }

                World.Update(gameTime);

                for (var index = 0; index < _cameras.Length; index++)
                {
                    _cameras[index].Update(gameTime);
                }

                ScoreBoard.Update(gameTime);


                foreach (var effect in ParticleEffects)
                    effect.Update(gameTime);

                WorldStoryboard.Update(gameTime);

                // If several players reach WinnerScore in the same frame, the highest index wins
                // because later matches overwrite Winner.
                for (int index = 0; index < _players.Length; index++)
                {
                    if (_players[index].Score >= WinnerScore)
                    {
                        Winner = index;
                    }
                }
            }

            else
            {
                // After a win, play is frozen and each player gets the winner or loser texture,
                // reassigned every frame.
                for (int index = 0; index < _players.Length; index++)
                {
                    if (_players[index].Score >= WinnerScore)
                    {
                        _players[index].WinnerTexture = this.WinnerTexture;
                    }
                    else
                    {
                        _players[index].WinnerTexture = this.LoserTexture;
                    }
                }
            }
            // Exit is checked in both states, so any player can leave mid-match or on the result
            // screen.
            if (Game.PlayerInputs.Any(pi => pi.Exit.IsPressed))
            {
                SceneManager.ChangeScene("Menu", new FadeSceneTransition(Game));
                _music.Stop(AudioStopOptions.Immediate);
                Game.MenuScene.PlayMusic();
            }
            
        }

        public override void Draw(GameTime gameTime)
        {
            Game.GraphicsDevice.Clear(Color.Black);


            for (int index = 0; index < _cameras.Length; index++)
            {
                Game.ResolutionManager.SetViewport(_cameras[index].Viewport);
                
                // The same camera, resolution and shake product drives both the primitive batch
                // and the sprite batch, so shapes and sprites line up.
                Game.PrimitiveBatch.WorldTransform = _cameras[index].WorldTransform*Game.ResolutionManager.TransformationMatrix*_players[index].Earthquake.Matrix;
                Game.PrimitiveBatch.BorderAlignment = BorderAlignment.Inside;
                Game.PrimitiveBatch.BorderThickness = 4f;

                Game.SpriteBatch.Begin(SpriteSortMode.Immediate, null, null, null, null, null, _cameras[index].WorldTransform*Game.ResolutionManager.TransformationMatrix*_players[index].Earthquake.Matrix);
                Background.Draw(Game.SpriteBatch);
                foreach (PlanetActor actor in World.Actors)
                    actor.Draw(gameTime);

                // Particle effects are shared and drawn in every viewport.
                foreach (var effect in ParticleEffects)
                    effect.Draw(gameTime, Game.SpriteBatch, Vector2.Zero);

                Game.SpriteBatch.End();

                if (_players[index].WinnerTexture != null)
                {
                    // The result overlay uses only the resolution matrix, so it ignores camera and
                    // shake; it places the texture's centre at half the viewport size.
                    Game.SpriteBatch.Begin(SpriteSortMode.Immediate, null, null, null, null, null, Game.ResolutionManager.TransformationMatrix);
                    {
                        var tex = _players[index].WinnerTexture;
                        var view = _cameras[index].Viewport;

                        var origin1 = new Vector2(view.Width, view.Height) * 0.5f;
                        var origin2 = new Vector2(tex.Width, tex.Height) * 0.5f;
                        Game.SpriteBatch.Draw(tex, origin1, null, Color.White, 0, origin2, 1, SpriteEffects.None, 0);
                    }
                    Game.SpriteBatch.End();
                }

                Game.PrimitiveBatch.Apply();
            }

            // The scoreboard is drawn once after all viewports, not per camera.
            ScoreBoard.Draw(gameTime);
        }
    }
}
