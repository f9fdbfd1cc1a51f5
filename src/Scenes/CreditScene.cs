/*
 * Shows one credit image centred on a black screen. It returns to the menu with a fade and the
 * Select sound when any player presses Exit or FireA.
 */
using System.Linq;
using Bismuth.Framework.Audio;
using Bismuth.Framework.SceneFramework;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LazerValkyriez.Inputs;
using LazerValkyriez.SceneTransitions;

namespace LazerValkyriez.Scenes
{
	public class CreditScene : GameScene
	{
		public CreditScene(SceneManager sceneManager)		: 
			base(sceneManager)
		{

		}

		public MainGame Game
		{
			get { return (MainGame) SceneManager.Game; }
		}

        public override void LoadContent()
		{
            Logo = Game.ContentManager.Load<Texture2D>("Textures/CreditScreen");
		}

		protected Texture2D Logo { get; set; }

        public override void Update(GameTime gameTime)
        {
            if (Game.PlayerInputs.Any(pi => pi.Exit.IsPressedOnce || pi.FireA.IsPressedOnce))
            {
                Game.SoundManager.GetCue("Select").Play();
                SceneManager.ChangeScene("Menu", new FadeSceneTransition(Game));
            }
        }

		public override void Draw(GameTime gameTime)
		{
			Game.GraphicsDevice.Clear(Color.Black);

		    // Positions use the fixed 1280x720 layout, scaled to the real screen by the resolution
		    // matrix; the logo's centre is placed at the layout centre.
		    var viewport = new Viewport(0, 0, 1280, 720);
		    var origin = new Vector2(viewport.Width, viewport.Height) * 0.5f;
		    var originLogo = new Vector2(Logo.Width, Logo.Height) * 0.5f;
            Game.SpriteBatch.Begin(SpriteSortMode.Immediate, null, null, null, null, null, Game.ResolutionManager.TransformationMatrix);
            Game.SpriteBatch.Draw(Logo, origin, null, Color.White, 0, originLogo, 1, SpriteEffects.None, 0);
			Game.SpriteBatch.End();
		}
	}
}
