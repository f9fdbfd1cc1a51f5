/*
 * Opens a 1280 by 720 window and binds four players to keyboard keys and gamepad buttons. When
 * content loads, it builds the shared content managers, particle pool, sound manager and scenes.
 * Each frame it reads input, then updates the scenes and sound. Scenes and actors reach these
 * shared services through the game's public properties, which stay null until LoadContent has run.
 */
using System.Collections.Generic;
using Bismuth.Framework;
using Bismuth.Framework.Audio;
using Bismuth.Framework.Input;
using Bismuth.Framework.Particles;
using Bismuth.Framework.SceneFramework;
using LazerValkyriez.Inputs;
using LazerValkyriez.Scenes;
using LazerValkyriez.SceneTransitions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace LazerValkyriez
{
    public class MainGame : Game
    {
        /// <summary>
        /// Each player's keys for FireA, FireB, Jump, Up, Down, Left, Right and Exit.
        /// </summary>
        private static readonly Keys[][] PlayerKeys =
        {
            new[] { Keys.F, Keys.G, Keys.Space, Keys.W, Keys.S, Keys.A, Keys.D, Keys.Escape },
            new[] { Keys.Enter, Keys.RightShift, Keys.RightControl, Keys.Up, Keys.Down, Keys.Left, Keys.Right, Keys.Escape },
            new[] { Keys.O, Keys.P, Keys.U, Keys.I, Keys.K, Keys.J, Keys.L, Keys.Escape },
            new[] { Keys.NumPad7, Keys.NumPad9, Keys.NumPad0, Keys.NumPad8, Keys.NumPad5, Keys.NumPad4, Keys.NumPad6, Keys.Escape },
        };

        public MainGame()
        {
            DisplaySettings = new DisplaySettings { Width = 1280, Height = 720, IsFullScreen = false };
            // The device manager is not stored; constructing it with this game attaches it to the
            // game, and the back buffer takes its size and full-screen flag from DisplaySettings.
            new GraphicsDeviceManager(this)
            {
                PreferredBackBufferWidth = DisplaySettings.Width,
                PreferredBackBufferHeight = DisplaySettings.Height,
                IsFullScreen = DisplaySettings.IsFullScreen,
            };

            // Creates one PlayerInput per row of PlayerKeys. Each row's keys are read by position
            // in the order FireA, FireB, Jump, Up, Down, Left, Right, Exit, so a row needs all
            // eight entries. Every player shares the same gamepad buttons.
            PlayerInputs = new PlayerInput[PlayerKeys.Length];
            for (var index = 0; index < PlayerInputs.Length; index++)
            {
                var keys = PlayerKeys[index];
                PlayerInputs[index] = new PlayerInput
                {
                    FireA = new ActionInput(keys[0], Buttons.X),
                    FireB = new ActionInput(keys[1], Buttons.B),
                    Jump = new ActionInput(keys[2], Buttons.A),
                    Up = new ActionInput(keys[3], Buttons.DPadUp),
                    Down = new ActionInput(keys[4], Buttons.DPadDown),
                    Left = new ActionInput(keys[5], Buttons.DPadLeft),
                    Right = new ActionInput(keys[6], Buttons.DPadRight),
                    Exit = new ActionInput(keys[7], Buttons.Back),
                };
            }
        }

        public DisplaySettings DisplaySettings { get; private set; }

        public ContentManager ContentManager { get; private set; }

        public ContentManager LegacyContentManager { get; private set; }

        public Stack<Particle> Pool { get; private set; }

        public SoundManager SoundManager { get; private set; }

        public PlayerInput[] PlayerInputs { get; private set; }

        public SceneManager SceneManager { get; private set; }

        public MenuScene MenuScene { get; private set; }

        public BattleScene BattleScene { get; private set; }

        public SpriteBatch SpriteBatch { get; private set; }

        public PrimitiveBatch PrimitiveBatch { get; private set; }

        public ResolutionManager ResolutionManager { get; private set; }

        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            PrimitiveBatch = new PrimitiveBatch(GraphicsDevice);
            ResolutionManager = new ResolutionManager(GraphicsDevice, 1280, 720);
            ContentManager = new ContentManager(GraphicsDevice, "Content");
            // LegacyContentManager reads the same Content root as ContentManager but is a separate
            // instance.
            LegacyContentManager = new ContentManager(GraphicsDevice, "Content");
            Pool = new Stack<Particle>();
            SoundManager = new SoundManager("Content/Audio/LazerValkyriez.xgs", "Content/Audio/LazerValkyriez.xsb");

            // All three scenes are registered by name before the ChangeScene call that names the
            // menu.
            SceneManager = new SceneManager(this);
            MenuScene = new MenuScene(SceneManager);
            BattleScene = new BattleScene(SceneManager);
            var creditScene = new CreditScene(SceneManager);
            SceneManager.AddScene(SceneNames.Menu, MenuScene);
            SceneManager.AddScene(SceneNames.Battle, BattleScene);
            SceneManager.AddScene(SceneNames.Credit, creditScene);

            // Only the menu and credit scenes load content here, and the menu music starts before
            // the first transition. BattleScene.LoadContent is not called from this method.
            MenuScene.LoadContent();
            creditScene.LoadContent();
            MenuScene.PlayMusic();
            SceneManager.ChangeScene(SceneNames.Menu, new FadeSceneTransition(this));
        }

        /// <summary>
        /// Reads every player's actions from the keyboard and that player's gamepad.
        /// </summary>
        public void UpdateInputs(KeyboardState keyboard)
        {
            for (var index = 0; index < PlayerInputs.Length; index++)
            {
                // The loop index is cast to PlayerIndex, so player 0 reads the first gamepad, and
                // so on. Each player's gamepad state is read once per frame and paired with the
                // one keyboard state.
                var gamePad = GamePad.GetState((PlayerIndex) index);
                var input = PlayerInputs[index];
                // An action left out of this array is never updated here and would keep its last
                // state, so the list must name all eight actions of PlayerInput.
                foreach (var action in new[] { input.FireA, input.FireB, input.Jump, input.Up, input.Down, input.Left, input.Right, input.Exit })
                    action.Update(keyboard, gamePad);
            }
        }

        protected override void Update(GameTime gameTime)
        {
            // Inputs are read before the scene update so that scenes see this frame's presses. The
            // keyboard is sampled once and shared by all four players.
            UpdateInputs(Keyboard.GetState());
            SceneManager.Update(gameTime);
            // The sound engine is updated once per frame, after the scenes.
            SoundManager.Update();
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            SceneManager.Draw(gameTime);
            base.Draw(gameTime);
        }
    }
}
