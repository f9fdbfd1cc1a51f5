/*
 * Drives one player-controlled actor that walks, jumps and jet-flies around planets and fires
 * rockets and lasers. LoadContent must run after Scene is set and before the first Update, because
 * Update drives the storyboards and the Gun and ArmHook visuals it looks up. Each Update frame
 * resolves planet contact, aligns the body to the nearest planet, applies run, jump and flight
 * input, aims the arm from gamepad sticks, and spawns projectiles into World. Fuel, Cooldown,
 * _rocketCharge and RunDirection carry state between frames. TakeDamage removes the player from
 * World and updates scores when Health runs out, and Spawn restores Health and adds the player
 * back.
 */
namespace LazerValkyriez.Actors
{
	using System;
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Audio;
	using Microsoft.Xna.Framework.Graphics;
	using Microsoft.Xna.Framework.Input;
	using Bismuth.Framework;
	using Bismuth.Framework.Environment;
	using Bismuth.Framework.Particles;
	using Bismuth.Framework.Physics;
	using Bismuth.Framework.Storyboarding;
	using Bismuth.Framework.Visuals;
	using LazerValkyriez.Inputs;
	using LazerValkyriez.Math;
	using LazerValkyriez.Scenes;

	/// <summary>
	/// The values are signs: code casts them to int to mirror arm angles, flip the sprite and
	/// counter-rotate the first child visual.
	/// </summary>
	public enum RunDirection
	{
		Left = -1, 
		Right = 1, 
	}

	public class Player : PlanetActor
	{
		private const int MAX_HEALTH = 100;
		private const float DEAD_COOLDOWN = 3000;
		/// <summary>
		/// Used both as the per-frame jump push away from the planet and as the fixed flight speed.
		/// </summary>
		private const float JUMP_STRENGTH = 400;

		public PlayerInput Input { get; set; }

		public Storyboard IdleStoryboard;
		public Storyboard RunStoryboard;
		public Storyboard ShootStoryboard;

		/// <summary>
		/// Earthquake physics
		/// </summary>
		public Earthquake Earthquake { get; private set; }

		public bool IsOnPlanet { get; set; }

		public Cue GrassCue { get; set; }

		public RunDirection RunDirection { get; set; }

		public GameVisual GunVisual { get; set; }

		public GameVisual ArmVisual { get; set; }

		public GameVisual HeadVisual { get; set; }

		public float MovementSpeed { get; set; }

		public float Health { get; set; }

		public int Score { get; set; }

		/// <summary>
		/// Milliseconds until the next shot is allowed, counted down by dt in Update; a rocket sets
		/// it to 300 and a laser to 100.
		/// </summary>
		public float Cooldown { get; set; }

		public float DeadCooldown { get; set; }

		/// <summary>
		/// Rest rotation of the arm visual captured in LoadContent; the stick aim angle is added on
		/// top of it.
		/// </summary>
		private float _armRotation;

		public ParticleEmitter Emitter { get; private set; }

		public Texture2D WinnerTexture;

		/// <summary>
		/// Charge of the rocket, from 0 to 1
		/// </summary>
		private float _rocketCharge;

		private bool _isAimMode;

		/// <summary>
		/// Last non-zero stick direction, normalized; it keeps its value when the sticks are
		/// released, and the (1, 0) default aims straight ahead.
		/// </summary>
		private Vector2 _thumbStickVelocity = new Vector2(1, 0);

		public PlayerIndex PlayerIndex { get; set; }

		/// <summary>
		/// Kept within 0 to 100: drained while flying and refilled while standing on a planet.
		/// </summary>
		public float Fuel { get; set; }

		private bool _isFlying = false;

		public Player()
		{
			Radius = 20;
			RunDirection = RunDirection.Right;
			MovementSpeed = 100;
			Health = MAX_HEALTH;
			Earthquake = new Earthquake();
			Emitter = new ParticleEmitter();
			Fuel = 100; // Fuel in initial state
		}

		/// <summary>
		/// The shared storyboards have their visual lists replaced with this player's visual so
		/// they animate this instance; the visual must contain children named Gun, ArmHook and
		/// Head.
		/// </summary>
		public void LoadContent()
		{
			Visual = Game.ContentManager.Load<GameVisual>("Visuals/Player");
			RunStoryboard = Game.ContentManager.Load<Storyboard>("Storyboards/Player", "Run");
			RunStoryboard.FPS = 30;
			RunStoryboard.Visuals.Clear();
			RunStoryboard.Visuals.Add(Visual);
			RunStoryboard.Initialize();
			RunStoryboard.Play();

			ShootStoryboard = Game.ContentManager.Load<Storyboard>("Storyboards/Player", "Shoot");
			ShootStoryboard.Visuals.Clear();
			ShootStoryboard.Visuals.Add(Visual);
			ShootStoryboard.Initialize();

			GunVisual = GameVisualHelper.FindVisual(Visual, "Gun");
			ArmVisual = GameVisualHelper.FindVisual(Visual, "ArmHook");
			HeadVisual = GameVisualHelper.FindVisual(Visual, "Head");

			_armRotation = ArmVisual.Rotation;

			if (Scene is BattleScene)
			{
				Emitter.ParticleEffect = ((BattleScene)Scene).ParticleEffects.Damage;
			}
		}

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);

			Earthquake.Update(gameTime);

			Emitter.Position = Position;

			// Milliseconds; every rate below (fuel, charge, aim speed, cooldown) is per
			// millisecond.
			float dt = (float)gameTime.ElapsedGameTime.TotalMilliseconds;

			if (Cooldown > 0)
			{
				Cooldown -= dt;
			}

			RunStoryboard.Update(gameTime);
			ShootStoryboard.Update(gameTime);

			// get nearest planet

			Planet planet = NearestPlanet();

			// Recomputed each frame; true only when touching a planet while roughly upright.
			IsOnPlanet = false;

			// check planet collision
			foreach (PlanetActor planetActor in World.Actors)
			{
				// Touching any planet damps velocity by 0.6, but the upright test uses the nearest
				// planet.
				if (planetActor is Planet && Collision.CheckCollision(this, planetActor))
				{
					Body.Velocity *= 0.6f;
					Collision.ResolveCollision(this, planetActor, LazerValkyriez.Physics.CollisionResolveMode.OnlyA);

					Vector2 toPlanet = Vector2.Normalize(planet.Body.Position - this.Body.Position);

					// (Y, -X) is perpendicular to the direction toward the planet center, so its
					// angle is the upright rotation; within ±0.5 rad of it the player counts as
					// standing.
					float diff = Polar2.CreateFromVector(new Vector2(toPlanet.Y, -toPlanet.X)).Theta;
					diff = MathHelper.WrapAngle(this.Body.Rotation - diff);

					if (diff > -0.5f && diff < 0.5f)
					{
						// Removes the velocity component toward the planet, so the player stops
						// sinking in but keeps sliding along the surface.
						this.Body.Velocity -= Vector2.Dot(Body.Velocity, toPlanet) / toPlanet.LengthSquared() * toPlanet;
						IsOnPlanet = true;
					}
					else
					{
						Game.SoundManager.GetCue("Step").Play();
					}
				}
			}

			bool isRunning = false;

			// Despite its name, this points from the player toward the planet center, so
			// subtracting it moves outward.
			Vector2 normal = Vector2.Normalize(planet.Body.Position - this.Body.Position);
			float rotation = Polar2.CreateFromVector(new Vector2(normal.Y, -normal.X)).Theta;

			// add rotation on fly

			if (_isFlying)
			{
				// In flight, left and right steer by 0.06 rad per frame instead of running.
				if (Input.Left.IsPressed)
				{
					this.Body.Rotation -= 0.06f;
				}

				if (Input.Right.IsPressed)
				{
					this.Body.Rotation += 0.06f;
				}
			}
			else
			{
				// Rotate player to planet
				Vector2 diffV = (planet.Position - this.Body.Position);
				// Within 100 units of the surface the body eases 7% of the way toward upright each
				// frame; on contact it snaps exactly.
				if (diffV.Length() - planet.Radius < 100)
				{
					this.Body.Rotation = RotationHelper.Lerp(this.Body.Rotation, rotation, 0.07f);
				}
			}

			if (IsOnPlanet)
			{
				this.Body.Rotation = Polar2.CreateFromVector(new Vector2(normal.Y, -normal.X)).Theta;
			}

			// end rotate

			// movement begin

			bool isDucked = (Input.Down.IsPressed && IsOnPlanet);

			// left run

			if (Input.Left.IsPressed && !_isFlying && !isDucked)
			{
				RunDirection = RunDirection.Left;
			}

			// Speed is added every frame along the tangent; with the 0.6 contact damping alone, v
			// = 0.6v + 100 settles near 250.
			if (Input.Left.IsPressed && IsOnPlanet && !isDucked)
			{
				Body.Velocity -= new Vector2(normal.Y, -normal.X) * MovementSpeed;
				isRunning = true;
				ArmVisual.Rotation = 0;
			}

			// right run

			if (Input.Right.IsPressed && !_isFlying && !isDucked)
			{
				RunDirection = RunDirection.Right;
			}

			if (Input.Right.IsPressed && IsOnPlanet && !isDucked)
			{
				Body.Velocity += new Vector2(normal.Y, -normal.X) * MovementSpeed;
				isRunning = true;
				ArmVisual.Rotation = 0;
			}

			// jump

			if (Input.Jump.IsPressed && IsOnPlanet)
			{
				// Runs every frame the button is held while standing, so the push repeats until
				// contact is lost.
				Body.Velocity -= normal * JUMP_STRENGTH;
			}

			// Flight starts only on a fresh press while airborne with fuel, and ends on release or
			// when fuel reaches exactly 0, which the clamp below guarantees.
			if (Input.Jump.IsPressedOnce && !IsOnPlanet && Fuel > 0)
			{
				_isFlying = true;
			}

			if (!Input.Jump.IsPressed || Fuel == 0)
			{
				_isFlying = false;
			}

			// ducking

			if (isDucked)
			{
				// Multiplying by the facing sign makes left and right turn the arm the same way on
				// screen whichever way the player faces.
				int direction = (int)RunDirection;

				if (Input.Left.IsPressed)
				{
					ArmVisual.Rotation += direction * 0.1f;
				}

				if (Input.Right.IsPressed)
				{
					ArmVisual.Rotation -= direction * 0.1f;
				}

				// limit

				if (ArmVisual.Rotation > MathHelper.PiOver2)
				{
					// Past straight up the angle is mirrored and the facing flips, e.g. 1.7
					// becomes π − 1.7 ≈ 1.44 while facing the other way.
					ArmVisual.Rotation = MathHelper.Pi - ArmVisual.Rotation;
					RunDirection = (RunDirection)((int)this.RunDirection * -1);
				}

				if (ArmVisual.Rotation < -MathHelper.PiOver2)
				{
					ArmVisual.Rotation = -MathHelper.Pi - ArmVisual.Rotation;
					RunDirection = (RunDirection)((int)this.RunDirection * -1);
				}
			}

			// fly
			if (_isFlying)
			{
				// Replaces velocity outright with 400 units per second along the body's up
				// direction.
				Body.Velocity = new Polar2(Body.Rotation - MathHelper.PiOver2, JUMP_STRENGTH).ToVector2();

				if (Scene is BattleScene)
				{
					Emitter.ParticleEffect = ((BattleScene)Scene).ParticleEffects.Dusty;
				}

				Emitter.Emit();

				// At 0.035 per ms a full tank lasts about 2.9 s, and refilling on a planet takes
				// just as long.
				Fuel -= dt * 0.035f;

				if (Fuel < 0) Fuel = 0;

				// Plays the cue on frames where the whole part of Fuel is even, so it sounds in
				// bursts as fuel drains.
				if ((int)Fuel % 2 == 0)
				{
					Game.SoundManager.GetCue("Launch").Play();
				}
			}
			else if (IsOnPlanet)
			{
				if (Fuel < 100)
				{
					Fuel += dt * 0.035f;
				}

				if (Fuel > 100)
				{
					Fuel = 100;
				}
			}

			// Sticks are read straight from the gamepad for this PlayerIndex, apart from Input.
			GamePadState gamePad = GamePad.GetState(PlayerIndex);

			// movement end

			// left thumb stick

			if (gamePad.ThumbSticks.Left.LengthSquared() > 0)
			{
				_thumbStickVelocity = Vector2.Normalize(gamePad.ThumbSticks.Left);
			}

			// right thumb stick

			if (gamePad.ThumbSticks.Right.LengthSquared() > 0)
			{
				// Read after the left stick, so the right stick wins when both are moved; it sets
				// facing only while not running.
				_thumbStickVelocity = Vector2.Normalize(gamePad.ThumbSticks.Right);

				if (!isRunning)
				{
					if (_thumbStickVelocity.X < 0) RunDirection = RunDirection.Left;
					if (_thumbStickVelocity.X > 0) RunDirection = RunDirection.Right;
				}
			}

			// thumb horizontal fix

			if (RunDirection == RunDirection.Left && _thumbStickVelocity.X > 0)
			{
				_thumbStickVelocity.X = -_thumbStickVelocity.X;
			}

			if (RunDirection == RunDirection.Right && _thumbStickVelocity.X < 0)
			{
				_thumbStickVelocity.X = -_thumbStickVelocity.X;
			}

			if (!isDucked) ArmVisual.Rotation = _armRotation + (float)Math.Atan2(_thumbStickVelocity.Y, _thumbStickVelocity.X * (int)RunDirection);

			if (_isAimMode)
			{
				// arm rotate up
				if (Input.Up.IsPressed)
				{
					ArmVisual.Rotation += dt * 0.01f;
				}

				// arm rotate down
				if (Input.Down.IsPressed)
				{
					ArmVisual.Rotation -= dt * 0.01f;
				}

				// limit
				if (ArmVisual.Rotation > MathHelper.PiOver2) ArmVisual.Rotation = MathHelper.PiOver2;
				if (ArmVisual.Rotation < -MathHelper.PiOver2) ArmVisual.Rotation = -MathHelper.PiOver2;
			}

			// Arm angles are relative to facing; when facing left they are mirrored to π − angle
			// for the shot direction.
			float aimRotation = ArmVisual.Rotation;
			if (RunDirection == RunDirection.Left)
			{
				aimRotation = MathHelper.Pi - ArmVisual.Rotation;
			}

			// rocket charge

			if (Input.FireA.IsPressed && Cooldown <= 0)
			{
				// 0.002 per ms fills the charge in 500 ms; charging waits for the cooldown.
				_rocketCharge += dt * 0.002f;

				if (_rocketCharge > 1)
				{
					_rocketCharge = 1;
				}
			}

			// gun fire

			if (!Input.FireA.IsPressed && _rocketCharge > 0)
			{
				// Releasing FireA fires the stored charge: speed is 200 + 600 × charge, so half
				// charge gives 500 and full gives 800.
				Cooldown = 300;

				ShootStoryboard.Reset();
				ShootStoryboard.Play();

				// ROCKET

				var rocket = new Rocket();
				rocket.Owner = this;
				rocket.Scene = Scene;
				rocket.Position = GunVisual.WorldPosition;
				rocket.Body.Velocity = new Polar2(Body.Rotation - aimRotation, _rocketCharge * 600 + 200).ToVector2();

				rocket.LoadContent();

				Game.SoundManager.GetCue("Launch").Play();

				World.Add(rocket);

				rocket.Body.Rotation = Polar2.CreateFromVector(rocket.Body.Velocity).Theta;
				rocket.Visual.Position = rocket.Position;
				// The projectile sprite is drawn facing opposite its velocity, hence the added π.
				rocket.Visual.Rotation = rocket.Body.Rotation + MathHelper.Pi;

				_rocketCharge = 0;
			}

			// lazer fire

			if (Input.FireB.IsPressedOnce && Cooldown <= 0)
			{
				// FireB fires once per fresh press; the laser starts 0.05 s of travel (40 units)
				// ahead of the gun.
				Cooldown = 100;

				ShootStoryboard.Reset();
				ShootStoryboard.Play();

				Lazer lazer = new Lazer();
				lazer.Owner = this;
				lazer.Scene = Scene;
				lazer.Body.Velocity = new Polar2(Body.Rotation - aimRotation, 800).ToVector2();
				lazer.Position = GunVisual.WorldPosition + lazer.Body.Velocity * 0.05f;

				lazer.LoadContent();

				Game.SoundManager.GetCue("Launch").Play();

				lazer.Body.Rotation = Polar2.CreateFromVector(lazer.Body.Velocity).Theta;
				lazer.Visual.Position = lazer.Position;
				lazer.Visual.Rotation = lazer.Body.Rotation + MathHelper.Pi;

				World.Add(lazer);
			}

			Visual.Position = Position;
			Visual.FlipH = (RunDirection == RunDirection.Right);
			// Counter-rotates the first child by the facing sign so it stays aligned with the
			// mirrored sprite.
			Visual.Children[0].Rotation = -1 * (int)RunDirection * Body.Rotation;
			Visual.Scale = 1;

			if (isRunning)
			{
				RunStoryboard.Play();
			}
			else
			{
				RunStoryboard.Stop();
			}

			// change gun color (Charge effect)
			float gunColor = 1 - _rocketCharge;
			// Tints the gun from white toward pure red as charge rises; full charge gives Color(1,
			// 0, 0).
			GunVisual.Color = new Color(1, gunColor, gunColor);
		}

		/// <summary>
		/// Emits one particle per whole point of damage, twice as many on death; owner is always
		/// dereferenced on death, gaining a point for a kill or losing one for self-damage.
		/// </summary>
		public void TakeDamage(float damage, Player owner)
		{
			if (Scene is BattleScene)
			{
				Emitter.ParticleEffect = ((BattleScene)Scene).ParticleEffects.Damage;
			}

			int emit = (int)damage;
			Health -= damage;

			if (Health <= 0)
			{
				World.Remove(this);

				DeadCooldown = DEAD_COOLDOWN;

				if (owner != this)
				{
					owner.Score = owner.Score + 1;
				}
				else
				{
					owner.Score = owner.Score - 1;
				}

				Game.SoundManager.GetCue("Death").Play();

				// Emit lots of particles
				for (int i = 0; i < emit * 2; i++)
				{
					Emitter.Emit();
				}
				
				return;
			}

			Game.SoundManager.GetCue("Hit").Play();

			for (int i = 0; i < emit; i++)
			{
				Emitter.Emit();
			}
		}

		/// <summary>
		/// Restores only Health; fuel, position and velocity keep their values from before death.
		/// </summary>
		public void Spawn(World world)
		{
			Health = MAX_HEALTH;

			world.Add(this);

			Game.SoundManager.GetCue("Spawn").Play();
		}
	}
}
