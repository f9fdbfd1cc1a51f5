/*
 * Runs the title menu scene. LoadContent builds two linked menus, plus intro and idle storyboards
 * that both animate one foreground visual. Each Update lets input from any player press, advance
 * or step back the current menu item. It then moves a camera actor to that item and scales the
 * background against the camera zoom. Draw paints the world visuals through the camera and the
 * foreground in fixed screen space. PlayMusic must run before StopMusic.
 */
using System.Linq;
using Bismuth.Framework;
using Bismuth.Framework.Environment;
using Bismuth.Framework.SceneFramework;
using Bismuth.Framework.Sprites;
using Bismuth.Framework.Storyboarding;
using Bismuth.Framework.Visuals;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using LazerValkyriez.Audio;
using LazerValkyriez.Inputs;

using LazerValkyriez.Scenes.Menu;

namespace LazerValkyriez.Scenes
{
    public class MenuScene : GameScene
    {
        public MainGame Game
        {
            get { return (MainGame) SceneManager.Game; }
        }

        public GameVisual RootVisual { get; set; }
        public Camera Camera { get; set; }
        public Actor Actor { get; set; }

        Cue _music;

        public GameVisual SelectedVisual;

        public GameVisual FG;

        public Storyboard Hover;
        public Storyboard Enter;

        GameVisual BG;

        public MenuScene(SceneManager sceneManager) : base(sceneManager){}

        public override void LoadContent()
        {
            Hover = Game.ContentManager.Load<Storyboard>("Worlds/Menu/S", "Hover");
            Enter = Game.ContentManager.Load<Storyboard>("Worlds/Menu/S", "Enter");
            // The loaded storyboards' visual lists are emptied and FG is attached, so both animate
            // that one foreground instance; Initialize follows only after the visual is added.
            Hover.Visuals.Clear();
            Enter.Visuals.Clear();

            FG = Game.ContentManager.Load<GameVisual>("Worlds/Menu/BG");
            Hover.Visuals.Add(FG);
            Enter.Visuals.Add(FG);
            Hover.Initialize();
            Enter.Initialize();
            Enter.Play();

            RootVisual = Game.ContentManager.Load<GameVisual>("Worlds/Menu/Menu");

            Actor = new Actor();
            // The camera is tied to Actor, so moving the actor in Update moves the view.
            Camera = new Camera(new Viewport(0, 0, 1280, 720)) { Actor = Actor };

            // These items are built before the menus they open. Their Menu targets are set at the
            // end, once both menus exist, because each menu holds the item that leads to the
            // other.
            GoToMenuItem start = new GoToMenuItem(RootVisual.FindVisual("Start"), this);
            GoToMenuItem back = new GoToMenuItem(RootVisual.FindVisual("Back"), this);


            var rootMenu = new Menu.Menu(RootVisual.FindVisual("CenterPlanet"),
                start,
                new CreditMenuItem(RootVisual.FindVisual("Credits"), Game),
                new ExitMenuItem(RootVisual.FindVisual("Exit"), Game)
            );

            var startMenu = new Menu.Menu(RootVisual.FindVisual("PlayerPlanet"),
                new StartGameMenuItem(RootVisual.FindVisual("1"), Game, 1),
                new StartGameMenuItem(RootVisual.FindVisual("2"), Game, 2),
                new StartGameMenuItem(RootVisual.FindVisual("3"), Game, 3),
                new StartGameMenuItem(RootVisual.FindVisual("4"), Game, 4),
                back)
                {
                  // The player-count menu is viewed at double zoom, which also shrinks the
                  // background in Update.
                  Zoom  = 2,  
                };

            back.Menu = rootMenu;
            start.Menu = startMenu;

            CurrentMenu = rootMenu;

            BG = (GameVisual)RootVisual.FindVisual("BG");
        }

        public Menu.Menu CurrentMenu { get; set; }

        public override void Update(GameTime gameTime)
        {
            // Go To Current Item
            if (Game.PlayerInputs.Any(pi => pi.FireA.IsPressedOnce || pi.FireB.IsPressedOnce))
            {
                CurrentMenu.MenuItem.Press();
                Game.SoundManager.GetCue(CueNames.Select).Play();
            }

            if (Game.PlayerInputs.Any(pi => pi.Right.IsPressedOnce))
            {
                CurrentMenu.Next();
                Game.SoundManager.GetCue(CueNames.Launch).Play();
            }
            if (Game.PlayerInputs.Any(pi => pi.Left.IsPressedOnce))
            {
                CurrentMenu.Previous();
                Game.SoundManager.GetCue(CueNames.Launch).Play();
            }

            // The actor takes the menu's position and the selected item's rotation, and the camera
            // then follows the actor.
            Actor.Body.Position = CurrentMenu.Position;
            Actor.Body.Rotation = CurrentMenu.MenuItem.Rotation;

            Camera.SetZoom(CurrentMenu.Zoom);

            Camera.Update(gameTime);

            // Keeps the background roughly screen-filling as zoom changes. At a zoom of 2, for
            // example, the scale is 1 / 2 * 1.2 = 0.6.
            BG.Scale = 1f / Camera._zoom * 1.2f;

            // Enter runs first; once it reports Finished, Hover is played and updated every frame
            // from then on.
            if (Enter.State == AnimationState.Finished)
            {
                Hover.Play();
                Hover.Update(gameTime);
            }else
            Enter.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            Game.GraphicsDevice.Clear(Color.Black);

            Game.ResolutionManager.SetViewport(Camera.Viewport);

            Game.PrimitiveBatch.BorderAlignment = BorderAlignment.Inside;
            Game.PrimitiveBatch.CornerRadius = 0;
            Game.PrimitiveBatch.WorldTransform = Game.ResolutionManager.TransformationMatrix;
            // The viewport rectangle is drawn in dark blue behind everything else, using only the
            // resolution transform.
            Game.PrimitiveBatch.DrawRectangle(Camera.Viewport.Bounds, Color.Transparent, new Color(10, 28, 96));
            Game.PrimitiveBatch.Apply();

            // Menu visuals use the camera transform, so they pan and zoom with the selection.
            Game.SpriteBatch.Begin(SpriteSortMode.Immediate, null, null, null, null, null, Camera.WorldTransform * Game.ResolutionManager.TransformationMatrix);
            RootVisual.Draw(Game.SpriteBatch);
            Game.SpriteBatch.End();

            // FG uses only the resolution transform, so it stays fixed on screen while the camera
            // moves.
            Game.SpriteBatch.Begin(SpriteSortMode.Immediate, null, null, null, null, null, Game.ResolutionManager.TransformationMatrix);
            FG.Draw(Game.SpriteBatch);
            Game.SpriteBatch.End();
        }

        public void StopMusic()
        {
            // _music is assigned only in PlayMusic, so this needs PlayMusic to have run first.
            _music.Stop(AudioStopOptions.Immediate);
        }

        public void PlayMusic()
        {
            _music = Game.SoundManager.GetCue(CueNames.Title);
            _music.Play();
        }
    }
}
