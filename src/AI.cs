/*
 * Drives a computer-controlled panda that picks a random motion pattern, moves each frame and
 * shows a sprite matching its colour type and direction. The three-argument constructor places it
 * at a random spot with a random speed and creates the three counters. Each update then picks a
 * texture, sometimes switches pattern, moves, and lets Moveable.update wrap the position and
 * refresh bounds. The init*Sprites methods must fill the sprite slots before update, since an
 * empty slot sets texture to null and Moveable.draw then skips the panda.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PandaPanic
{
	class AI : Moveable
	{
		/// <summary>
		/// Speeds come from random.Next(-MAX_SPEED, MAX_SPEED), whose upper bound is exclusive, so
		/// each component lies in -4..3 and can be zero.
		/// </summary>
		private const int MAX_SPEED = 4;
		public Vector2 speed;
		public Vector2 boundary;
		Random random;
		Counter counter;
		public bool dead;
		public Vector2 position_copy;
		int moveType;
		Counter moveSwitch;
		Counter pause;
		bool stop;
		Texture2D pinkPandaUp;
		Texture2D pinkPandaDown;
		Texture2D pinkPandaLeft;
		Texture2D pinkPandaRight;
		Texture2D pinkPandaDead;
		Texture2D greenPandaUp;
		Texture2D greenPandaDown;
		Texture2D greenPandaLeft;
		Texture2D greenPandaRight;
		Texture2D greenPandaDead;
		Texture2D bluePandaUp;
		Texture2D bluePandaDown;
		Texture2D bluePandaLeft;
		Texture2D bluePandaRight;
		Texture2D bluePandaDead;
		Texture2D whitePandaUp;
		Texture2D whitePandaDown;
		Texture2D whitePandaLeft;
		Texture2D whitePandaRight;
		Texture2D whitePandaDead;




		public AI(Texture2D texture, Vector2 position, Vector2 speed, Vector2 boundary, Random random)
			: base(texture, position, boundary)
		{
			this.speed = speed;
			this.random = random;
		}
		/// <summary>
		/// Only this constructor creates moveSwitch, counter and pause, which update calls each
		/// frame; the start position lies in [0, boundary) on each axis.
		/// </summary>
		public AI(Texture2D texture, Random random, Vector2 boundary)
			: this(texture, new Vector2(random.Next(0, (int)boundary.X), random.Next(0, (int)boundary.Y)), new Vector2(0, 0), boundary, random)
		{
			// AI keeps its own copy here; wrapping uses the copy Moveable received through the
			// base constructor.
			this.boundary = boundary;
			speed.X = random.Next(-MAX_SPEED, MAX_SPEED);
			speed.Y = random.Next(-MAX_SPEED, MAX_SPEED);
			dead = false;
			moveType = 0;
			moveSwitch = new Counter(random.Next(500, 1000));
			counter = new Counter(random.Next(10, 20));
			pause = new Counter(random.Next(100, 200));
		}

		public Vector2 getPos()
		{
			return position;
		}
		public void setPos(float X, float Y)
		{
			position.X = X;
			position.Y = Y;
		}
		public Texture2D getTexture()
		{
			return texture;
		}

		public override void update()
		{

			// The Y checks run after the X ones, so any vertical speed decides the sprite; with
			// zero speed, or a type outside 0..3, the previous texture stays.
			if (type == 0)
			{
				if (speed.X > 0)
				{
					texture = pinkPandaRight;
				}
				if (speed.X < 0)
				{
					texture = pinkPandaLeft;
				}
				if (speed.Y > 0)
				{
					texture = pinkPandaUp;
				}
				if (speed.Y < 0)
				{
					texture = pinkPandaDown;
				}
			}
			else if (type == 1)
			{

				if (speed.X > 0)
				{
					texture = bluePandaRight;
				}
				if (speed.X < 0)
				{
					texture = bluePandaLeft;
				}
				if (speed.Y > 0)
				{
					texture = bluePandaUp;
				}
				if (speed.Y < 0)
				{
					texture = bluePandaDown;
				}
			}
			else if (type == 2)
			{
				if (speed.X > 0)
				{
					texture = greenPandaRight;
				}
				if (speed.X < 0)
				{
					texture = greenPandaLeft;
				}
				if (speed.Y > 0)
				{
					texture = greenPandaUp;
				}
				if (speed.Y < 0)
				{
					texture = greenPandaDown;
				}
			}
			else if (type == 3)
			{
				if (speed.X > 0)
				{
					texture = whitePandaRight;
				}
				if (speed.X < 0)
				{
					texture = whitePandaLeft;
				}
				if (speed.Y > 0)
				{
					texture = whitePandaUp;
				}
				if (speed.Y < 0)
				{
					texture = whitePandaDown;
				}
			}
			if (!dead)
			{
				// moveSwitch fires once every 500..999 calls, and Next(6) then picks pattern 0..5.
				if (moveSwitch.isReady())
				{
					moveType = random.Next(6);
					// Patterns 3 and 4 get a fresh speed on both axes because each wave method
					// reads one component.
					if (moveType == 3 || moveType == 4)
					{
						position_copy = position;
						speed.X = random.Next(-MAX_SPEED, MAX_SPEED);
						speed.Y = random.Next(-MAX_SPEED, MAX_SPEED);
					}
					if (moveType == 5)
					{
						AIaxisAligned();
					}

				}
				// Patterns 0-2 share one counter, so speed is reshaped every 10..19 frames;
				// pattern 5 keeps its axis-aligned speed and toggles between moving and standing
				// still every 100..199 frames.
				switch (moveType)
				{
					case 0:
						if (counter.isReady())
							AIaxisAligned();
						position += speed; break;
					case 1:
						if (counter.isReady())
							AIanyDirection();
						position += speed; break;
					case 2:
						if (counter.isReady())
							AIstaircase();
						position += speed; break;
					case 3:
						AIwaveX(); break;
					case 4:
						AIwaveY(); break;
					case 5:
						if (pause.isReady())
							stop = !stop;
						if (!stop)
							position += speed; break;
				}
			}
			// Runs even when dead, so wrapping and bounds still follow the position.
			base.update();
		}

		/// <summary>
		/// Picks one axis at random, gives it a speed in -4..3 and sets the other to zero, e.g.
		/// (0,-2); zero on both axes is possible.
		/// </summary>
		void AIaxisAligned()
		{
			if (random.Next(2) == 0)
			{
				speed.X = random.Next(-MAX_SPEED, MAX_SPEED);
				speed.Y = 0;
			}
			else
			{
				speed.X = 0;
				speed.Y = random.Next(-MAX_SPEED, MAX_SPEED);
			}
		}
		void AIanyDirection()
		{
			speed.X = random.Next(-MAX_SPEED, MAX_SPEED);
			speed.Y = random.Next(-MAX_SPEED, MAX_SPEED);
		}
		/// <summary>
		/// Moves the speed to the other axis, so (3,0) becomes (0,3) and then (3,0), giving a
		/// staircase path; a diagonal speed such as (2,-1) becomes (0,2), and (0,0) stays still.
		/// </summary>
		void AIstaircase()
		{
			if (speed.X != 0)
			{
				speed.Y = speed.X;
				speed.X = 0;
			}
			else
			{
				speed.X = speed.Y;
				speed.Y = 0;
			}
		}
		/// <summary>
		/// Steps X by speed.X and Y by 2*cos(X/20), a wave with a period of about 126 pixels along
		/// X; at X = 0 the Y step is +2. With speed.X zero, Y keeps drifting by the same step.
		/// </summary>
		void AIwaveY()
		{
			position.X += speed.X;
			position.Y += 2 * (float)Math.Cos((position.X) / 20);
		}
		/// <summary>
		/// Same as AIwaveY with the axes swapped: Y advances by speed.Y and X sways by 2*cos(Y/20).
		/// </summary>
		void AIwaveX()
		{
			position.X += 2 * (float)Math.Cos((position.Y) / 20);
			position.Y += speed.Y;
		}


		/// <summary>
		/// Stores the five type-0 sprites that update chooses from; the other init methods do the
		/// same for types 2, 1 and 3.
		/// </summary>
		public void initPinkSprites(Texture2D PU, Texture2D PD, Texture2D PL, Texture2D PR, Texture2D PDead)
		{
			pinkPandaUp = PU;
			pinkPandaRight = PR;
			pinkPandaLeft = PL;
			pinkPandaDown = PD;
			pinkPandaDead = PDead;
		}

		public void initGreenSprites(Texture2D GU, Texture2D GD, Texture2D GL, Texture2D GR, Texture2D GDead)
		{
			greenPandaUp = GU;
			greenPandaRight = GR;
			greenPandaLeft = GL;
			greenPandaDown = GD;
			greenPandaDead = GDead;
		}

		public void initBlueSprites(Texture2D BU, Texture2D BD, Texture2D BL, Texture2D BR, Texture2D BDead)
		{
			bluePandaUp = BU;
			bluePandaRight = BR;
			bluePandaLeft = BL;
			bluePandaDown = BD;
			bluePandaDead = BDead;
		}

		public void initWhiteSprites(Texture2D WU, Texture2D WD, Texture2D WL, Texture2D WR, Texture2D WDead)
		{
			whitePandaUp = WU;
			whitePandaRight = WR;
			whitePandaLeft = WL;
			whitePandaDown = WD;
			whitePandaDead = WDead;
		}

		/// <summary>
		/// Returns true on every limit-th call to isReady, e.g. with limit 12 on calls 12, 24 and
		/// 36; each call advances it, so it is called once per frame.
		/// </summary>
		private class Counter
		{
			int counter;
			int limit;
			public Counter(int limit)
			{
				this.limit = limit;
				this.counter = 0;
			}
			public bool isReady()
			{
				counter++;
				if (counter % limit == 0)
					return true;
				return false;
			}
		}
	}
}
