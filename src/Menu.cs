using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PandaPanic
{
	/// <summary>
	/// A titled list of MenuItems with one selected. Up and Down (arrow keys, the pad's D-pad or
	/// left stick) move the selection; Enter or the pad's A calls the selected item's action with
	/// Buttons.A, once a press.
	/// </summary>
	public class Menu
	{
		/// <summary>
		/// Milliseconds between steps while a direction is held.
		/// </summary>
		private const int REPEAT_MS = 250;
		private string title;
		private List<MenuItem> items = new List<MenuItem>();
		private int selected;
		private KeyboardState lastKeys;
		private GamePadState lastPad;
		private TimeSpan lastNavigate = TimeSpan.MinValue;
		private double heldMs;

		public Menu(string title)
		{
			this.title = title;
		}

		public void AddMenuItem(string title, Action<Buttons> action)
		{
			items.Add(new MenuItem { Title = title, Action = action });
		}

		public void Navigate(KeyboardState keys, GamePadState pad, GameTime gameTime)
		{
			// A menu not navigated in the frame before has just been opened: whatever is held now
			// was pressed on the screen before, and acts only once it has been let go.
			if (lastNavigate != gameTime.TotalGameTime - gameTime.ElapsedGameTime)
			{
				lastKeys = keys;
				lastPad = pad;
				heldMs = 0;
			}
			lastNavigate = gameTime.TotalGameTime;

			int step = Direction(keys, pad);
			if (step != 0 && step != Direction(lastKeys, lastPad))
			{
				Select(step);
				heldMs = 0;
			}
			else if (step != 0)
			{
				heldMs += gameTime.ElapsedGameTime.TotalMilliseconds;
				if (heldMs >= REPEAT_MS)
				{
					Select(step);
					heldMs -= REPEAT_MS;
				}
			}

			bool wasPressed = lastKeys.IsKeyDown(Keys.Enter) || lastPad.IsButtonDown(Buttons.A);
			lastKeys = keys;
			lastPad = pad;
			if ((keys.IsKeyDown(Keys.Enter) || pad.IsButtonDown(Buttons.A)) && !wasPressed && items.Count > 0)
				items[selected].Action(Buttons.A);
		}

		/// <summary>
		/// 1 for down, -1 for up, 0 for neither.
		/// </summary>
		private static int Direction(KeyboardState keys, GamePadState pad)
		{
			if (keys.IsKeyDown(Keys.Down) || pad.DPad.Down == ButtonState.Pressed || pad.ThumbSticks.Left.Y < -0.5f)
				return 1;
			if (keys.IsKeyDown(Keys.Up) || pad.DPad.Up == ButtonState.Pressed || pad.ThumbSticks.Left.Y > 0.5f)
				return -1;
			return 0;
		}

		private void Select(int step)
		{
			selected = MathHelper.Clamp(selected + step, 0, items.Count - 1);
		}

		public void DrawMenu(SpriteBatch batch, int screenWidth, SpriteFont font)
		{
			DrawCentred(batch, font, title, screenWidth, 100, Color.White);
			for (int i = 0; i < items.Count; i++)
				DrawCentred(batch, font, items[i].Title, screenWidth, 180 + i * 50, i == selected ? Color.Yellow : Color.White);
		}

		private static void DrawCentred(SpriteBatch batch, SpriteFont font, string text, int screenWidth, int y, Color color)
		{
			batch.DrawString(font, text, new Vector2((screenWidth - font.MeasureString(text).X) / 2, y), color);
		}

		public void DrawBG(SpriteBatch batch, Texture2D texture, Rectangle rect)
		{
			batch.Draw(texture, rect, Color.White);
		}

		public void AddString(SpriteBatch batch, SpriteFont font, string text, Vector2 position)
		{
			batch.DrawString(font, text, position, Color.White);
		}
	}
}
