/*
 * Base for moving sprites that wraps them around the screen edges, tracks a 33x33 collision
 * rectangle, and draws them only while playerIsAlive is set. Its nested Counter signals on every
 * Nth call, and Trail keeps the last five positions for a fading after-image.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PandaPanic
{
	abstract class Moveable : Entity
	{
		public const int MOVEABLE_SIZE = 33;
		private Vector2 boundary;
		private int boundsSize = MOVEABLE_SIZE;
		Counter counter;
		Color color;
		public int type;
		public Rectangle bounds;
		public bool playerIsAlive;
		protected Trail trail;

		public Moveable(Texture2D text, Vector2 pos, Vector2 boundary)
			: base(text, pos)
		{
			this.boundary = boundary;
			type = 0;
			bounds = new Rectangle((int)position.X, (int)position.Y, boundsSize, boundsSize);
			playerIsAlive = true;
			counter = new Counter(5);
			trail = new Trail();
		}

		public override void update()
		{
			if (playerIsAlive)
			{

				// Positions wrap with a 30-pixel margin: with boundary.X 800, X 801 jumps to -30
				// and X -31 jumps to 800.
				if (position.X > boundary.X)
					position.X = -30;
				else if (position.X < -30)
					position.X = boundary.X;
				if (position.Y > boundary.Y)
					position.Y = -30;
				else if (position.Y < -30)
					position.Y = boundary.Y;

				// bounds keeps its 33x33 size and follows the truncated position, and stops
				// updating while playerIsAlive is false.
				bounds.X = (int)position.X;
				bounds.Y = (int)position.Y;
			}
		}

		public override void draw(GameTime gameTime, SpriteBatch batch)
		{
			color = Color.White;
			if (texture != null)
				if (playerIsAlive)
				{
					batch.Draw(texture, new Rectangle((int)position.X, (int)position.Y, MOVEABLE_SIZE, MOVEABLE_SIZE), color);
				}
		}
		protected class Counter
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
		protected class Trail
		{
			List<Vector2> trail;

			public Trail()
			{
				trail = new List<Vector2>();
				for (int i = 0; i < 5; i++)
					trail.Add(new Vector2(0, 0));

			}
			/// <summary>
			/// Shifts every entry one slot older, dropping the last, and puts the newest position
			/// at index 0.
			/// </summary>
			public void update(Vector2 position)
			{
				for (int i = trail.Count - 1; i >= 1; i--)
				{
					trail[i] = trail[i - 1];
				}
				trail[0] = position;
			}
			public void draw(Color color, SpriteBatch batch, Texture2D texture)
			{
				Color tempColor = color;
				for (int i = trail.Count - 1; i >= 0; i--)
				{
					// Alpha rises with recency: with five entries 255/5 = 51, so index 4 gets 51
					// and index 0 gets 255; drawing oldest first leaves the newest on top.
					tempColor.A = (byte)((trail.Count - i) * (255 / trail.Count));
					batch.Draw(texture, new Rectangle((int)trail[i].X, (int)trail[i].Y, MOVEABLE_SIZE, MOVEABLE_SIZE), tempColor);
				}
			}
		}
	}
}
