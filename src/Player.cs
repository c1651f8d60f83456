/*
 * Builds one controllable panda on top of Moveable. Each frame, update() calls move(), which reads
 * input and changes position, the current sprite and the attacking flag. In network mode input
 * comes from the keyboard. Otherwise it comes from one gamepad handler chosen by playerNum, and
 * each slot has its own pad index, stick, scale factors and colour sprite set. draw() and
 * drawScore() render the sprite, an optional trail, a death label and a HUD marker in targetRect.
 * Call setPlayerNum, the init*Sprites methods and setTarget before the first update or draw,
 * because these paths read those fields without checks.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Sce.PlayStation.Core;

namespace PandaPanic
{
    class Player : Moveable
	{

		//SPRITES
		private Texture2D targetText;
		/// <summary>
		/// Screen rectangle for this player's HUD marker and score. It is fixed per slot by
		/// setPlayerNum and drawn in both draw() and drawScore().
		/// </summary>
		Rectangle targetRect;

		//SPEEDS
		private float walk;
		/// <summary>
		/// Per-frame pixel steps used in keyboard mode: walk 1.0, run 1.5, stealth 0.4. The gamepad
		/// handlers also copy walk or run into speed, which scales their D-pad movement.
		/// </summary>
		private float run;
		private float speed; //set by buttons pressed
		private float stealth; 

		//CONTROL METHODS
		private PlayerIndex playerNum;
		/// <summary>
		/// Flipped by the M key. The mPressed latch makes one press toggle it once, and setDarkOff
		/// forces it back to false.
		/// </summary>
		public bool eMask; //SETS MASK ON TRUE / FALSE
		/// <summary>
		/// When true, update() advances the trail and draw() renders it while the player is alive.
		/// </summary>
		public bool pause;
		/// <summary>
		/// Set on the frame M is first seen down and cleared once M is up, so holding M does not
		/// toggle eMask every frame.
		/// </summary>
		private bool mPressed;

		//PLAYERCOLOR
		public bool attacking; //TELLS THAT PLAYER IS ATTACKING
		private Color	colorValue;
		/// <summary>
		/// Tints this player's own marker in drawScore, and tints the marker of any player whose
		/// target is this one in their draw().
		/// </summary>
		public Color playerColor { //GETS PLAYER COLOR
			get { return colorValue; }
			set { colorValue = value; }
		}

		//WHO ARE YOU ATTACKING
		private Player	targetPlayer;
		/// <summary>
		/// draw() reads target.playerColor with no null check, so a target must be assigned before
		/// the first draw.
		/// </summary>
		public Player	target {
			get { return targetPlayer; }
			set { targetPlayer = value; }
		}

		private Score scoreValue;
		/// <summary>
		/// The five-argument constructor stores the passed Score object itself, so whatever else
		/// holds that reference sees the same score changes.
		/// </summary>
		public Score score{
			get{ return scoreValue; }
			set{ scoreValue = value; }
		}

		/// <summary>
		/// Created with 15 and checked in update(); trail.update runs only when isReady() returns
		/// true.
		/// </summary>
		private Moveable.Counter trail_time; //cooldown for trail


		//DEAD PANDA SCREEN
		private SpriteFont deadLabelFont;
		/// <summary>
		/// Rebuilt on every draw while the player is dead.
		/// </summary>
		private String deadLabelString;
		private Vector2 deadLabelPos;
		private Color deadLabelColor;

		//NORMAL WALKING
		private Texture2D upsprite;
		/// <summary>
		/// Generic directional and stab sprites read by keyboard mode and by setPos, and filled by
		/// initSprites.
		/// </summary>
		private Texture2D downsprite;
		private Texture2D leftsprite;
		private Texture2D rightsprite;
		private Texture2D deadsprite;
		private Texture2D backStab;
		private Texture2D frontStab;
		private Texture2D leftStab;
		private Texture2D rightStab;

		//WHITE PANDA FILES
		private Texture2D whitePandaUp;
		/// <summary>
		/// Per-colour sprite sets read only by the gamepad handler for that colour's slot and
		/// filled by the matching init*Sprites method.
		/// </summary>
		private Texture2D whitePandaDown;
		private Texture2D whitePandaLeft;
		private Texture2D whitePandaRight;
		private Texture2D whitePandaDead;
		private Texture2D whitePandaFrontStab;
		private Texture2D whitePandaBackStab;
		private Texture2D whitePandaLeftStab;
		private Texture2D whitePandaRightStab;

		//BLUE PANDA FILES
		private Texture2D bluePandaUp;
		private Texture2D bluePandaDown;
		private Texture2D bluePandaLeft;
		private Texture2D bluePandaRight;
		private Texture2D bluePandaDead;
		private Texture2D bluePandaFrontStab;
		private Texture2D bluePandaBackStab;
		private Texture2D bluePandaLeftStab;
		private Texture2D bluePandaRightStab;

		//PINK PANDA FILES
		private Texture2D pinkPandaUp;
		private Texture2D pinkPandaDown;
		private Texture2D pinkPandaLeft;
		private Texture2D pinkPandaRight;
		private Texture2D pinkPandaDead;
		private Texture2D pinkPandaFrontStab;
		private Texture2D pinkPandaBackStab;
		private Texture2D pinkPandaLeftStab;
		private Texture2D pinkPandaRightStab;

		//GREEN PANDA FILES
		private Texture2D greenPandaUp;
		private Texture2D greenPandaDown;
		private Texture2D greenPandaLeft;
		private Texture2D greenPandaRight;
		private Texture2D greenPandaDead;
		private Texture2D greenPandaFrontStab;
		private Texture2D greenPandaBackStab;
		private Texture2D greenPandaLeftStab;
		private Texture2D greenPandaRightStab;


		//SOUNDS
		private SoundEffect death;
		/// <summary>
		/// Filled by initSounds.
		/// </summary>
		private SoundEffect victory;
		private SoundEffect stab;
		private SoundEffect hit;
		private SoundEffect thrust;

		/// <summary>
		/// Starts the player with a new Score instead of a shared one.
		/// </summary>
		public Player (Texture2D text, Vector2 pos, Vector2 boundary, Texture2D targetTexture) : this(text, pos, boundary, targetTexture, new Score())
		{

		}
		/// <summary>
		/// Sets default speeds, flags and font. The slot starts as PlayerIndex.One, so colour and
		/// HUD rectangle are pink and top-left until setPlayerNum changes them. The font is fetched
		/// from Font.getFont() here, so it must be loadable before any Player is built.
		/// </summary>
		public Player(Texture2D text, Vector2 pos, Vector2 boundary, Texture2D targetTexture, Score passScore)
	    : base(text, pos, boundary)
		{
			//SPRITES
			targetText = targetTexture;

			//CONTROL METHODS
			eMask = false;
			mPressed = false;

			//SPEEDS
			stealth = 0.4f;
			run = 1.5f;
			walk = 1.0f;
			speed = 1.0f;

			//PLAYER NUMBER AND COLOR NAME
			playerNum = PlayerIndex.One;
			// playerNum was just set to One, so this branch always runs during construction.
			if (playerNum == PlayerIndex.One) {
				playerColor = Color.Pink;
				targetRect = new Rectangle (10, 5, 60, 20);
			}

			score = passScore; //initializes score

			attacking = false;
			deadLabelFont = Font.getFont().font;
			deadLabelColor = Color.Yellow;
			this.pause = false;
			// Builds the trail cooldown with 15, the only value used in this class.
			this.trail_time = new Counter(15);


		}
		/// <summary>
		/// U and D stab arguments map to back and front: PUS becomes backStab and PDS becomes
		/// frontStab. The same order is used by every init*Sprites method.
		/// </summary>
		public void initSprites(Texture2D PU, Texture2D PD, Texture2D PL, Texture2D PR, Texture2D PDead, Texture2D PUS, Texture2D PDS, Texture2D PLS, Texture2D PRS)
		{
			upsprite = PU;
			rightsprite = PR;
			leftsprite = PL;
			downsprite = PD;
			deadsprite = PDead;

			frontStab = PDS;
			backStab = PUS;
			leftStab = PLS;
			rightStab = PRS;

		}
		public void setTarget(Player p) { target = p; }
		/// <summary>
		/// All input handlers change the sprite through here, so once the player is dead the last
		/// sprite stays on screen.
		/// </summary>
		public void setTexture(Texture2D t) { if (playerIsAlive)  texture = t; }

		/// <summary>
		/// move() runs before the trail update, so the trail receives this frame's new position.
		/// base.update() runs last.
		/// </summary>
		public override void update()
		{
			move();

			if(this.pause ){

				// The trail only advances when the cooldown reports ready, not on every paused
				// frame.
				if(this.trail_time.isReady())
					this.trail.update(this.position);
			}
			base.update();

		}
		/// <summary>
		/// Chooses the colour and HUD spot for the slot: One and Two are 60x20 markers along the
		/// top at x 10 and 80, Three is 20x20 at (5,455), and Four is 20x20 at (765,455). All four
		/// PlayerIndex values are covered.
		/// </summary>
		public void setPlayerNum(PlayerIndex index) {

			playerNum = index;
			if (playerNum == PlayerIndex.One) {
				playerColor = Color.Pink;
				targetRect = new Rectangle (10, 5, 60, 20);
			} else if (playerNum == PlayerIndex.Two) {
				playerColor = Color.Green;
				targetRect = new Rectangle (80, 5, 60, 20);
			} else if (playerNum == PlayerIndex.Three) {
				playerColor = Color.LightBlue;
				targetRect = new Rectangle (5, 455, 20, 20);
			} else if (playerNum == PlayerIndex.Four) {
				playerColor = Color.White;
				targetRect = new Rectangle (765, 455, 20, 20);
			}
		}
		public PlayerIndex getPlayerNum() { return playerNum; }




		/// <summary>
		/// Draw order sets layering: the HUD marker in the target's colour, then the trail, then
		/// the sprite as a MOVEABLE_SIZE square at the truncated position, and the dead label on
		/// top.
		/// </summary>
		public override void draw(GameTime gameTime, SpriteBatch batch)
		{

			batch.Draw(targetText, targetRect, target.playerColor);
			if (playerIsAlive && pause) this.trail.draw(Color.White, batch, texture);
			batch.Draw(texture, new Rectangle((int)position.X, (int)position.Y, MOVEABLE_SIZE, MOVEABLE_SIZE), Color.White);
			if (!playerIsAlive) {

				// The enum name gives the label's first line, for example "Three" then "DEAD". It
				// is drawn at the sprite's top-left corner.
				deadLabelString = playerNum + "\n" + "DEAD";
				deadLabelPos = new Vector2 (position.X, position.Y);

				batch.DrawString (deadLabelFont, deadLabelString, deadLabelPos, deadLabelColor);

			}

		}

		/// <summary>
		/// Draws this player's own marker in its own colour, then lets Score draw inside the same
		/// rectangle.
		/// </summary>
		public void drawScore(GameTime gameTime, SpriteBatch batch)
		{
			batch.Draw(targetText, targetRect, playerColor);
			score.draw(gameTime, batch, targetRect);
		}

		public Vector2 getPos() { return position; }
		/// <summary>
		/// Picks a facing from the axis with the larger move, then writes the new position into
		/// both position and bounds. Example: from (100,50) to (90,52) gives dX 10 and dY -2; |10|
		/// &gt; |-2| and dX &gt; 0, so the left sprite is shown. Equal magnitudes take the vertical
		/// branch, and no movement keeps the current sprite.
		/// </summary>
		public void setPos(float X, float Y)
		{

			float dX = position.X - X;
			float dY = position.Y - Y;

			if (Math.Abs (dX) > Math.Abs (dY)) {
		
				if (dX > 0.0f)
					setLeftSprite ();
				else if (dX < 0.0f)
					setRightSprite ();

			} else {

				// dY > 0 means the new Y is smaller, a move up the screen, and shows the down
				// sprite. This matches how W is drawn in move().
				if (dY > 0.0f)
					setDownSprite ();
				else if (dY < 0.0f)
					setUpSprite ();

			}

			position.X = X;
			position.Y = Y;
			// bounds is truncated to whole pixels, for example 90.7 becomes 90.
			bounds.X = (int)position.X;
			bounds.Y = (int)position.Y;

		}
		public void setSpeed(float s) { speed = s; }

		public Texture2D getTexture() { return texture; }

		/// <summary>
		/// In network mode the keyboard drives this player while it is alive. Otherwise all four pad
		/// handlers run, and each returns unless playerNum matches.
		/// </summary>
		public void move() {
			// Keyboard path. Each check calls Keyboard.GetState() again rather than reusing one
			// snapshot.
			if (PandaPanic.networkMode) {
				if (!playerIsAlive)
					return;
				// Resets to the up sprite each frame so an idle player shows it. Each held key
				// below overwrites the sprite, so the last matching key in the order A, W, D, S
				// wins.
				setTexture(upsprite);
				// Shift is checked first, so holding Shift and Control together runs at 1.5.
				if (Keyboard.GetState ().IsKeyDown (Keys.LeftShift))
					speed = run;
				else if (Keyboard.GetState ().IsKeyDown (Keys.LeftControl))
					speed = stealth;
				else
					speed = walk;


				// Each axis moves by the full speed, so a diagonal such as A+W while running moves
				// 1.5 on both X and Y.
				if (Keyboard.GetState ().IsKeyDown (Keys.A)) {
					position.X -= speed;
					setTexture (leftsprite);
				}
				// W decreases Y, moving up the screen, and shows downsprite. S shows upsprite,
				// which is the same pairing setPos uses.
				if (Keyboard.GetState ().IsKeyDown (Keys.W)) {
					position.Y -= speed;
					setTexture (downsprite);
				}
				if (Keyboard.GetState ().IsKeyDown (Keys.D)) {
					position.X += speed;
					setTexture (rightsprite);
				}
				if (Keyboard.GetState ().IsKeyDown (Keys.S)) {
					position.Y += speed;
					setTexture (upsprite);
				}
				if (Keyboard.GetState ().IsKeyDown (Keys.M) && !mPressed) {
					eMask = !eMask;
					mPressed = true;
				}
				// The stab sprite comes from the first held key in the order A, W, D, S. With no
				// direction held, the sprite stays as set above and attack still fires.
				if (Keyboard.GetState ().IsKeyDown (Keys.Space)) {
					if (Keyboard.GetState().IsKeyDown(Keys.A))
						setTexture(leftStab); 
					else if (Keyboard.GetState().IsKeyDown(Keys.W))
						setTexture(backStab);
					else if (Keyboard.GetState().IsKeyDown(Keys.D))
						setTexture(rightStab);
					else if (Keyboard.GetState().IsKeyDown(Keys.S))
						setTexture(frontStab);
					attack ();
				}
				if (Keyboard.GetState ().IsKeyUp (Keys.M)) {

					mPressed = false;

				}
			}
			else{
				// Every handler is called, but each acts only when playerNum equals its slot, so
				// at most one handler's body runs per frame.
				playerOne();
				playerTwo();
				playerThree();
				playerFour();

			}
	}
		/// <summary>
		/// Pink slot, read from pad 0's left stick at scale 1. Stick Y is subtracted because the
		/// stick reports up as positive while screen Y grows downward.
		/// </summary>
		public void playerOne(){

			if (playerNum == PlayerIndex.One) //TESTING FOR PINK
			{
				GamePadState input = GamePad.GetState (0);
				if (input.IsConnected) {
					if(playerIsAlive){
						// Resets to the up sprite first. The checks run in the order X<0, Y>0,
						// X>0, Y<0, so a vertical tilt overrides a horizontal one: a stick at
						// (-0.5, 0.5) ends on pinkPandaDown.
						setTexture(pinkPandaUp);
						speed = walk;
						position.X += input.ThumbSticks.Left.X;
						position.Y -= input.ThumbSticks.Left.Y;
						if(input.ThumbSticks.Left.X <0){
							setTexture(pinkPandaLeft);
						}
						if(input.ThumbSticks.Left.Y >0){
							setTexture(pinkPandaDown);
						}
						if(input.ThumbSticks.Left.X >0){
							setTexture(pinkPandaRight);
						}
						if(input.ThumbSticks.Left.Y <0){
							setTexture(pinkPandaUp);
						}
						// The M toggle is still read from the keyboard here, even though movement
						// comes from the pad.
						if (Keyboard.GetState ().IsKeyDown (Keys.M) && !mPressed) {
							eMask = !eMask;
							mPressed = true;
						}
						// Any D-pad direction stabs. X uses no dead zone, while Y needs more than
						// 0.2 either way. A stick at (0, 0.1) matches no branch and leaves the
						// movement sprite in place.
						if(GamePad.GetState(0).DPad.Down == ButtonState.Pressed || GamePad.GetState(0).DPad.Left == ButtonState.Pressed || GamePad.GetState(0).DPad.Right == ButtonState.Pressed || GamePad.GetState(0).DPad.Up == ButtonState.Pressed) {
							
							if (input.ThumbSticks.Left.X < 0) {
                            	setTexture(pinkPandaLeftStab);
								
                        	} else if(input.ThumbSticks.Left.Y > 0.2) {
                            	
                            	setTexture(pinkPandaBackStab);
                            	
                        	}else if (input.ThumbSticks.Left.X > 0) {
                            	setTexture(pinkPandaRightStab);
                            	
                        	} else if(input.ThumbSticks.Left.Y < -0.2) {
								setTexture(pinkPandaFrontStab);
                        	}
							attack();
						}

						if (Keyboard.GetState ().IsKeyDown (Keys.M) && !mPressed) {
							eMask = !eMask;
							mPressed = true;
						}
						if(GamePad.GetState(0).DPad.Down == ButtonState.Pressed || GamePad.GetState(0).DPad.Left == ButtonState.Pressed || GamePad.GetState(0).DPad.Right == ButtonState.Pressed || GamePad.GetState(0).DPad.Up == ButtonState.Pressed) {
							
							// attack() only sets a flag, so the repeated calls in this method
							// leave the same state as a single call.
							attack();
						}


						// The M latch is cleared only inside the connected-and-alive branch here.
						if (Keyboard.GetState ().IsKeyUp (Keys.M)) {

							mPressed = false;

						}
						// Runs last, so its choice is the sprite that stays for this frame. Unlike
						// the block above, a near-centred stick falls back to the front stab
						// sprite.
						if(GamePad.GetState(0).DPad.Down == ButtonState.Pressed || GamePad.GetState(0).DPad.Left == ButtonState.Pressed || GamePad.GetState(0).DPad.Right == ButtonState.Pressed || GamePad.GetState(0).DPad.Up == ButtonState.Pressed) {
							
							if (input.ThumbSticks.Left.X < 0) {
                            	setTexture(pinkPandaLeftStab);
								
                        	} else if(input.ThumbSticks.Left.Y > 0.2) {
                            	
                            	setTexture(pinkPandaBackStab);
                            	
                        	}else if (input.ThumbSticks.Left.X > 0) {
                            	setTexture(pinkPandaRightStab);
                            	
                        	} else if(input.ThumbSticks.Left.Y < -0.2) {
								setTexture(pinkPandaFrontStab);
                        	} else {
								setTexture(pinkPandaFrontStab);
							}
							attack();
						}
					}
				}
			}
		}

		/// <summary>
		/// Green slot, read from pad 0, the same index as the pink slot, but from the right stick.
		/// Full deflection moves 4 pixels per axis.
		/// </summary>
		public void playerTwo(){
			if (playerNum == PlayerIndex.Two) {//GREEN PANDA TEST
				GamePadState input = GamePad.GetState (0);
				if (input.IsConnected) {
					if (playerIsAlive) {
						speed = walk;
						position.X += input.ThumbSticks.Right.X * 4;
						position.Y -= input.ThumbSticks.Right.Y * 4;

						if (input.ThumbSticks.Right.X > 0) {
							setTexture (greenPandaRight);

						}
						if (input.ThumbSticks.Right.X < 0) {
							setTexture (greenPandaLeft);
						}
						// The checks run right, left, down, up, so a vertical tilt wins over a
						// horizontal one. A centred stick selects greenPandaUp.
						if (input.ThumbSticks.Right.Y > 0) {
							setTexture(greenPandaDown);
						}
						if (input.ThumbSticks.Right.Y < 0) {
							setTexture (greenPandaUp);
						}
						if (input.ThumbSticks.Right.Y == 0 && input.ThumbSticks.Right.X == 0) {
							setTexture(greenPandaUp);
						}
						// Any face button stabs. Direction priority is X<0, Y<0, X>0, Y>0, with
						// front as the default. Note that Y<0 here selects the front sprite.
						if(GamePad.GetState(0).Buttons.A == ButtonState.Pressed || GamePad.GetState(0).Buttons.B == ButtonState.Pressed || GamePad.GetState(0).Buttons.X == ButtonState.Pressed || GamePad.GetState(0).Buttons.Y == ButtonState.Pressed) {
							if (input.ThumbSticks.Right.X < 0) {
                            setTexture(greenPandaLeftStab);
                          	
                     	   } else if(input.ThumbSticks.Right.Y < 0) {
                            	setTexture(greenPandaFrontStab);
                        	} else if (input.ThumbSticks.Right.X > 0) {
                            setTexture(greenPandaRightStab);
                            	
                        	} else if(input.ThumbSticks.Right.Y > 0) {
                            	setTexture(greenPandaBackStab);
                        	} else {
								setTexture(greenPandaFrontStab);
							}
							attack();
						}

						// Sets pad 0's vibration to zero every frame while alive.
						GamePad.SetVibration(0, 0f, 0f);
					}
					// Runs base.update whenever the pad is connected; update() calls base.update
					// again after move returns.
					base.update();
				}


			}


		}
		/// <summary>
		/// Blue slot, read from pad PlayerIndex.Two. Holding B runs: speed becomes 1.5 and the
		/// stick scales by 8, so a stick X of 0.5 moves 4 pixels. Otherwise it walks with speed 1.0
		/// and a scale of 4.
		/// </summary>
		public void playerThree(){
			if (playerNum == PlayerIndex.Three) //BLUE PANDA
			{
				GamePadState input = GamePad.GetState (PlayerIndex.Two);
				if (input.IsConnected) {

					if (playerIsAlive) {
						if (GamePad.GetState (PlayerIndex.Two).Buttons.B == ButtonState.Pressed) {
							speed = run;
							position.X += input.ThumbSticks.Left.X * 8;
							position.Y -= input.ThumbSticks.Left.Y * 8;


							if (input.ThumbSticks.Left.X > 0) {
								setTexture (bluePandaRight);

							}
							if (input.ThumbSticks.Left.X < 0) {
								setTexture (bluePandaLeft);

							}
							if (input.ThumbSticks.Left.Y > 0) {
								setTexture (bluePandaDown);

							}
							if (input.ThumbSticks.Left.Y < 0) {
								setTexture (bluePandaUp);

							}
							if (input.ThumbSticks.Left.Y == 0 && input.ThumbSticks.Left.X == 0) {
								setTexture (bluePandaUp);
							}
							// A stabs. The direction comes from the stick or the D-pad, in the
							// order left, down (front), right, up (back), falling back to front.
							if (GamePad.GetState (PlayerIndex.Two).Buttons.A == ButtonState.Pressed) {
								if (input.ThumbSticks.Left.X < 0 || GamePad.GetState(PlayerIndex.Two).DPad.Left == ButtonState.Pressed) {
									setTexture(bluePandaLeftStab);
								} else if(input.ThumbSticks.Left.Y < 0 || GamePad.GetState(PlayerIndex.Two).DPad.Down == ButtonState.Pressed) {
									setTexture(bluePandaFrontStab);
								} else if (input.ThumbSticks.Left.X > 0 || GamePad.GetState(PlayerIndex.Two).DPad.Right == ButtonState.Pressed) {
									setTexture(bluePandaRightStab);
								} else if(input.ThumbSticks.Left.Y > 0 || GamePad.GetState(PlayerIndex.Two).DPad.Up == ButtonState.Pressed) {
									setTexture(bluePandaBackStab);
								} else {
									setTexture(bluePandaFrontStab);
								}
								attack();
							}
							
							// Vibration is 0.25 on both motors while running and is set to zero in
							// the walking branch.
							GamePad.SetVibration(PlayerIndex.Two, 0.25f, 0.25f);
							// Re-picks the walking sprite, which replaces the stab sprite chosen
							// above except when Y is 0 and X is above 0. The second A check below
							// sets the stab sprite again.
							if (input.ThumbSticks.Left.X < 0) {
								setTexture (bluePandaLeft);

							}
							if (input.ThumbSticks.Left.Y > 0) {
								setTexture (bluePandaDown);

							}
							if (input.ThumbSticks.Left.Y < 0) {
								setTexture (bluePandaUp);

							}
							if (input.ThumbSticks.Left.Y == 0 && input.ThumbSticks.Left.X == 0) {
								setTexture (bluePandaUp);
							}
						
							// D-pad movement adds to the stick movement: down moves speed×5 and
							// the other directions speed×4. That is 7.5 and 6 pixels running, or 5
							// and 4 walking.
							if (GamePad.GetState (PlayerIndex.Two).DPad.Down == ButtonState.Pressed) {

								position.Y += speed * 5;
								setTexture (bluePandaUp);
							}
							if (GamePad.GetState (PlayerIndex.Two).DPad.Up == ButtonState.Pressed) {

								position.Y -= speed * 4;
								setTexture (bluePandaDown);
							}
							if (GamePad.GetState (PlayerIndex.Two).DPad.Left == ButtonState.Pressed) {
								position.X -= speed * 4;
								setTexture (bluePandaLeft);
							}
							if (GamePad.GetState (PlayerIndex.Two).DPad.Right == ButtonState.Pressed) {
								position.X += speed * 4;
								setTexture (bluePandaRight);
							}
							// This running-branch repeat has no fallback, so with the stick
							// centred and no D-pad pressed the sprite from the reset above stays.
							if (GamePad.GetState (PlayerIndex.Two).Buttons.A == ButtonState.Pressed) {
								if (input.ThumbSticks.Left.X < 0 || GamePad.GetState(PlayerIndex.Two).DPad.Left == ButtonState.Pressed) {
									setTexture(bluePandaLeftStab);
								} else if(input.ThumbSticks.Left.Y < 0 || GamePad.GetState(PlayerIndex.Two).DPad.Down == ButtonState.Pressed) {
									setTexture(bluePandaFrontStab);
								} else if (input.ThumbSticks.Left.X > 0 || GamePad.GetState(PlayerIndex.Two).DPad.Right == ButtonState.Pressed) {
									setTexture(bluePandaRightStab);
								} else if(input.ThumbSticks.Left.Y > 0 || GamePad.GetState(PlayerIndex.Two).DPad.Up == ButtonState.Pressed) {
									setTexture(bluePandaBackStab);
								}
								attack();
							}
							GamePad.SetVibration(PlayerIndex.Two, 0.25f, 0.25f);
						} else {
							// The walking branch repeats the same sequence with scale 4, a
							// fallback front stab in both A checks, and vibration turned off.
							speed = walk;
							position.X += input.ThumbSticks.Left.X * 4;
							position.Y -= input.ThumbSticks.Left.Y * 4;

							if (input.ThumbSticks.Left.X > 0) {
								setTexture (bluePandaRight);

							}
							if (input.ThumbSticks.Left.X < 0) {
								setTexture (bluePandaLeft);

							}
							if (input.ThumbSticks.Left.Y > 0) {
								setTexture (bluePandaDown);

							}
							if (input.ThumbSticks.Left.Y < 0) {
								setTexture (bluePandaUp);

							}
							if (input.ThumbSticks.Left.Y == 0 && input.ThumbSticks.Left.X == 0) {
								setTexture (bluePandaUp);
							}
							
							if (GamePad.GetState (PlayerIndex.Two).Buttons.A == ButtonState.Pressed) {
								if (input.ThumbSticks.Left.X < 0 || GamePad.GetState(PlayerIndex.Two).DPad.Left == ButtonState.Pressed) {
									setTexture(bluePandaLeftStab);
								} else if(input.ThumbSticks.Left.Y < 0 || GamePad.GetState(PlayerIndex.Two).DPad.Down == ButtonState.Pressed) {
									setTexture(bluePandaFrontStab);
								} else if (input.ThumbSticks.Left.X > 0 || GamePad.GetState(PlayerIndex.Two).DPad.Right == ButtonState.Pressed) {
									setTexture(bluePandaRightStab);
								} else if(input.ThumbSticks.Left.Y > 0 || GamePad.GetState(PlayerIndex.Two).DPad.Up == ButtonState.Pressed) {
									setTexture(bluePandaBackStab);
								} else {
									setTexture(bluePandaFrontStab);
								}
								attack();
							}
							GamePad.SetVibration(PlayerIndex.Two, 0f, 0f);
							if (input.ThumbSticks.Left.X < 0) {
								setTexture (bluePandaLeft);

							}
							if (input.ThumbSticks.Left.Y > 0) {
								setTexture (bluePandaDown);

							}
							if (input.ThumbSticks.Left.Y < 0) {
								setTexture (bluePandaUp);

							}
							if (input.ThumbSticks.Left.Y == 0 && input.ThumbSticks.Left.X == 0) {
								setTexture (bluePandaUp);
							}

							if (GamePad.GetState (PlayerIndex.Two).DPad.Down == ButtonState.Pressed) {

								position.Y += speed * 5;
								setTexture (bluePandaUp);
							}
							if (GamePad.GetState (PlayerIndex.Two).DPad.Up == ButtonState.Pressed) {

								position.Y -= speed * 4;
								setTexture (bluePandaDown);
							}
							if (GamePad.GetState (PlayerIndex.Two).DPad.Left == ButtonState.Pressed) {
								position.X -= speed * 4;
								setTexture (bluePandaLeft);
							}
							if (GamePad.GetState (PlayerIndex.Two).DPad.Right == ButtonState.Pressed) {
								position.X += speed * 4;
								setTexture (bluePandaRight);
							}
							if (GamePad.GetState (PlayerIndex.Two).Buttons.A == ButtonState.Pressed) {
								if (input.ThumbSticks.Left.X < 0 || GamePad.GetState(PlayerIndex.Two).DPad.Left == ButtonState.Pressed) {
									setTexture(bluePandaLeftStab);
								} else if(input.ThumbSticks.Left.Y < 0 || GamePad.GetState(PlayerIndex.Two).DPad.Down == ButtonState.Pressed) {
									setTexture(bluePandaFrontStab);
								} else if (input.ThumbSticks.Left.X > 0 || GamePad.GetState(PlayerIndex.Two).DPad.Right == ButtonState.Pressed) {
									setTexture(bluePandaRightStab);
								} else if(input.ThumbSticks.Left.Y > 0 || GamePad.GetState(PlayerIndex.Two).DPad.Up == ButtonState.Pressed) {
									setTexture(bluePandaBackStab);
								} else {
									setTexture(bluePandaFrontStab);
								}
								attack();
							}
							GamePad.SetVibration(PlayerIndex.Two, 0f, 0f);
						}
					}
					// Runs base.update when the pad is connected, whether the player is alive or
					// dead.
					base.update();
				}
			}

		}

		/// <summary>
		/// White slot, read from pad PlayerIndex.Three and built the same way as the blue slot. The
		/// white up sprite is applied before the connection check, so it is set even with no pad.
		/// </summary>
		public void playerFour(){
			if (playerNum == PlayerIndex.Four) {//WHITE PANDA TEST
				setTexture (whitePandaUp);
				GamePadState input = GamePad.GetState (PlayerIndex.Three);
				if (input.IsConnected) {

					if (playerIsAlive) {
						// Running doubles the stick scale from 4 to 8 and sets vibration to 0.25,
						// matching the blue slot.
						if (GamePad.GetState (PlayerIndex.Three).Buttons.B == ButtonState.Pressed) {
							speed = run;
							position.X += input.ThumbSticks.Left.X * 8;
							position.Y -= input.ThumbSticks.Left.Y * 8;

							if (input.ThumbSticks.Left.X > 0) {
								setTexture (whitePandaRight);

							}
							if (input.ThumbSticks.Left.X < 0) {
								setTexture (whitePandaLeft);

							}
							if (input.ThumbSticks.Left.Y > 0) {
								setTexture (whitePandaDown);

							}
							if (input.ThumbSticks.Left.Y < 0) {
								setTexture (whitePandaUp);

							}
							if (input.ThumbSticks.Left.Y == 0 && input.ThumbSticks.Left.X == 0) {
								setTexture (whitePandaUp);
							}

							if (GamePad.GetState (PlayerIndex.Three).Buttons.A == ButtonState.Pressed) {
								if (input.ThumbSticks.Left.X < 0 || GamePad.GetState(PlayerIndex.Three).DPad.Left == ButtonState.Pressed) {
									setTexture(whitePandaLeftStab);
								} else if(input.ThumbSticks.Left.Y < 0 || GamePad.GetState(PlayerIndex.Three).DPad.Down == ButtonState.Pressed) {
									setTexture(whitePandaFrontStab);
								} else if (input.ThumbSticks.Left.X > 0 || GamePad.GetState(PlayerIndex.Three).DPad.Right == ButtonState.Pressed) {
									setTexture(whitePandaRightStab);
								} else if(input.ThumbSticks.Left.Y > 0 || GamePad.GetState(PlayerIndex.Three).DPad.Up == ButtonState.Pressed) {
									setTexture(whitePandaBackStab);
								} else {
									setTexture(whitePandaFrontStab);
								}
								attack();
							}
							GamePad.SetVibration(PlayerIndex.Three, 0.25f, 0.25f);

							if (input.ThumbSticks.Left.X < 0) {
								setTexture (whitePandaLeft);

							}
							if (input.ThumbSticks.Left.Y > 0) {
								setTexture (whitePandaDown);

							}
							if (input.ThumbSticks.Left.Y < 0) {
								setTexture (whitePandaUp);

							}
							if (input.ThumbSticks.Left.Y == 0 && input.ThumbSticks.Left.X == 0) {
								setTexture (whitePandaUp);
							}

							// The D-pad adds speed×5 downward and speed×4 in the other directions,
							// on top of the stick movement.
							if (GamePad.GetState (PlayerIndex.Three).DPad.Down == ButtonState.Pressed) {

								position.Y += speed * 5;
								setTexture (whitePandaUp);
							}
							if (GamePad.GetState (PlayerIndex.Three).DPad.Up == ButtonState.Pressed) {

								position.Y -= speed * 4;
								setTexture (whitePandaDown);
							}
							if (GamePad.GetState (PlayerIndex.Three).DPad.Left == ButtonState.Pressed) {
								position.X -= speed * 4;
								setTexture (whitePandaLeft);
							}
							if (GamePad.GetState (PlayerIndex.Three).DPad.Right == ButtonState.Pressed) {
								position.X += speed * 4;
								setTexture (whitePandaRight);
							}
							if (GamePad.GetState (PlayerIndex.Three).Buttons.A == ButtonState.Pressed) {
								if (input.ThumbSticks.Left.X < 0 || GamePad.GetState(PlayerIndex.Three).DPad.Left == ButtonState.Pressed) {
									setTexture(whitePandaLeftStab);
								} else if(input.ThumbSticks.Left.Y < 0 || GamePad.GetState(PlayerIndex.Three).DPad.Down == ButtonState.Pressed) {
									setTexture(whitePandaFrontStab);
								} else if (input.ThumbSticks.Left.X > 0 || GamePad.GetState(PlayerIndex.Three).DPad.Right == ButtonState.Pressed) {
									setTexture(whitePandaRightStab);
								} else if(input.ThumbSticks.Left.Y > 0 || GamePad.GetState(PlayerIndex.Three).DPad.Up == ButtonState.Pressed) {
									setTexture(whitePandaBackStab);
								} else {
									setTexture(whitePandaFrontStab);
								}
								attack();
							}
							GamePad.SetVibration(PlayerIndex.Three, 0.25f, 0.25f);
						} else {
							speed = walk;
							position.X += input.ThumbSticks.Left.X * 4;
							position.Y -= input.ThumbSticks.Left.Y * 4;

							if (input.ThumbSticks.Left.X > 0) {
								setTexture (whitePandaRight);

							}
							if (input.ThumbSticks.Left.X < 0) {
								setTexture (whitePandaLeft);

							}
							if (input.ThumbSticks.Left.Y > 0) {
								setTexture (whitePandaDown);

							}
							if (input.ThumbSticks.Left.Y < 0) {
								setTexture (whitePandaUp);

							}
							if (input.ThumbSticks.Left.Y == 0 && input.ThumbSticks.Left.X == 0) {
								setTexture (whitePandaUp);
							}

							if (GamePad.GetState (PlayerIndex.Three).Buttons.A == ButtonState.Pressed) {
								if (input.ThumbSticks.Left.X < 0 || GamePad.GetState(PlayerIndex.Three).DPad.Left == ButtonState.Pressed) {
									setTexture(whitePandaLeftStab);
								} else if(input.ThumbSticks.Left.Y < 0 || GamePad.GetState(PlayerIndex.Three).DPad.Down == ButtonState.Pressed) {
									setTexture(whitePandaFrontStab);
								} else if (input.ThumbSticks.Left.X > 0 || GamePad.GetState(PlayerIndex.Three).DPad.Right == ButtonState.Pressed) {
									setTexture(whitePandaRightStab);
								} else if(input.ThumbSticks.Left.Y > 0 || GamePad.GetState(PlayerIndex.Three).DPad.Up == ButtonState.Pressed) {
									setTexture(whitePandaBackStab);
								} else {
									setTexture(whitePandaFrontStab);
								}
								attack();
							}
							GamePad.SetVibration(PlayerIndex.Three, 0f, 0f);
							if (input.ThumbSticks.Left.X < 0) {
								setTexture (whitePandaLeft);

							}
							if (input.ThumbSticks.Left.Y > 0) {
								setTexture (whitePandaDown);

							}
							if (input.ThumbSticks.Left.Y < 0) {
								setTexture (whitePandaUp);

							}
							if (input.ThumbSticks.Left.Y == 0 && input.ThumbSticks.Left.X == 0) {
								setTexture (whitePandaUp);
							}

							if (GamePad.GetState (PlayerIndex.Three).DPad.Down == ButtonState.Pressed) {

								position.Y += speed * 5;
								setTexture (whitePandaUp);
							}
							if (GamePad.GetState (PlayerIndex.Three).DPad.Up == ButtonState.Pressed) {

								position.Y -= speed * 4;
								setTexture (whitePandaDown);
							}
							if (GamePad.GetState (PlayerIndex.Three).DPad.Left == ButtonState.Pressed) {
								position.X -= speed * 4;
								setTexture (whitePandaLeft);
							}
							if (GamePad.GetState (PlayerIndex.Three).DPad.Right == ButtonState.Pressed) {
								position.X += speed * 4;
								setTexture (whitePandaRight);
							}
							if (GamePad.GetState (PlayerIndex.Three).Buttons.A == ButtonState.Pressed) {
								if (input.ThumbSticks.Left.X < 0 || GamePad.GetState(PlayerIndex.Three).DPad.Left == ButtonState.Pressed) {
									setTexture(whitePandaLeftStab);
								} else if(input.ThumbSticks.Left.Y < 0 || GamePad.GetState(PlayerIndex.Three).DPad.Down == ButtonState.Pressed) {
									setTexture(whitePandaFrontStab);
								} else if (input.ThumbSticks.Left.X > 0 || GamePad.GetState(PlayerIndex.Three).DPad.Right == ButtonState.Pressed) {
									setTexture(whitePandaRightStab);
								} else if(input.ThumbSticks.Left.Y > 0 || GamePad.GetState(PlayerIndex.Three).DPad.Up == ButtonState.Pressed) {
									setTexture(whitePandaBackStab);
								} else {
									setTexture(whitePandaFrontStab);
								}
								attack();
							}
							GamePad.SetVibration(PlayerIndex.Three, 0f, 0f);
						}
						// Unlike the blue slot, base.update is called here only while the player
						// is alive.
						base.update();
					}
				}
			}

		}

		/// <summary>
		/// Uses the same argument order as initSprites: PUS goes to back stab and PDS to front
		/// stab.
		/// </summary>
		public void initPinkSprites(Texture2D PU, Texture2D PD, Texture2D PL, Texture2D PR, Texture2D PDead, Texture2D PUS, Texture2D PDS, Texture2D PLS, Texture2D PRS)
		{
			pinkPandaUp = PU;
			pinkPandaRight = PR;
			pinkPandaLeft = PL;
			pinkPandaDown = PD;
			pinkPandaDead = PDead;
			pinkPandaBackStab = PUS;
			pinkPandaFrontStab = PDS;
			pinkPandaLeftStab = PLS;
			pinkPandaRightStab = PRS;
		}
		public void initGreenSprites(Texture2D GU, Texture2D GD, Texture2D GL, Texture2D GR, Texture2D GDead, Texture2D PUS, Texture2D PDS, Texture2D PLS, Texture2D PRS)
		{
			greenPandaUp = GU;
			greenPandaRight = GR;
			greenPandaLeft = GL;
			greenPandaDown = GD;
			greenPandaDead = GDead;
			greenPandaBackStab = PUS;
			greenPandaFrontStab = PDS;
			greenPandaLeftStab = PLS;
			greenPandaRightStab = PRS;
		}
		public void initBlueSprites(Texture2D BU, Texture2D BD, Texture2D BL, Texture2D BR, Texture2D BDead, Texture2D PUS, Texture2D PDS, Texture2D PLS, Texture2D PRS)
		{
			bluePandaUp = BU;
			bluePandaRight = BR;
			bluePandaLeft = BL;
			bluePandaDown = BD;
			bluePandaDead = BDead;
			bluePandaBackStab = PUS;
			bluePandaFrontStab = PDS;
			bluePandaLeftStab = PLS;
			bluePandaRightStab = PRS;
		}
		public void initWhiteSprites(Texture2D WU, Texture2D WD, Texture2D WL, Texture2D WR, Texture2D WDead, Texture2D PUS, Texture2D PDS, Texture2D PLS, Texture2D PRS)
		{
			whitePandaUp = WU;
			whitePandaRight = WR;
			whitePandaLeft = WL;
			whitePandaDown = WD;
			whitePandaDead = WDead;
			whitePandaBackStab = PUS;
			whitePandaFrontStab = PDS;
			whitePandaLeftStab = PLS;
			whitePandaRightStab = PRS;
		}

		/// <summary>
		/// Subtracts directly from Score.score with no lower bound, so the score can go negative.
		/// </summary>
		public void reduceScore() { score.score -= 1; }

		public void reduceScore(int reduceScore) { score.score -= reduceScore; }

		/// <summary>
		/// The cast truncates toward zero: 2.9 adds 2, and -1.5 adds -1.
		/// </summary>
		public void increaseScore(float increaseScore) { score.score += (int)increaseScore; }
		public void setDarkOff() { eMask = false; }

		/// <summary>
		/// Only sets the flag. Whatever handles hits must read attacking and call stopAttacking.
		/// </summary>
		public void attack() { attacking = true; }
		public void stopAttacking() { attacking = false; }

		/// <summary>
		/// These four setters write texture directly, without setTexture's alive check, so setPos
		/// changes the sprite even for a dead player.
		/// </summary>
		public void setLeftSprite() { texture = leftsprite; }

		public void setDownSprite() { texture = downsprite; }

		public void setUpSprite() { texture = upsprite; }
		
		public void setRightSprite() { texture = rightsprite; }

		/// <summary>
		/// Stores the five effects. Nothing in this class plays them.
		/// </summary>
		public void initSounds(SoundEffect death, SoundEffect victory, SoundEffect stab, SoundEffect hit, SoundEffect thrust) {
			this.death = death;
			this.victory = victory;
			this.stab = stab;
			this.hit = hit;
			this.thrust = thrust;
		}

	}
}
