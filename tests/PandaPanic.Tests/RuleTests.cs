/*
 * Tests the game's parts directly, without a running game. Menu timing is driven with made-up
 * GameTimes. The tests check Board's field shape, AI and Player movement and sprite choice, score
 * arithmetic, the Timer, and Moveable's private nested Counter, reached by reflection. Textures
 * are bare uninitialized objects, used only so the tests can compare which instance was picked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PandaPanic.Tests
{
	public class MenuTests
	{
		/// <summary>
		/// 166667 ticks is about 16.667 ms, one frame at 60 frames a second.
		/// </summary>
		static readonly TimeSpan frame = TimeSpan.FromTicks(166667);
		/// <summary>
		/// xUnit makes a new instance for every test, so each test starts with a fresh menu at item
		/// 0.
		/// </summary>
		readonly Menu menu = new Menu("Title");
		readonly List<int> acted = new List<int>();
		TimeSpan now;

		public MenuTests()
		{
			for (int i = 0; i < 3; i++)
			{
				// Copied so that each action records its own index; only Buttons.A is recorded.
				int item = i;
				menu.AddMenuItem("Item " + i, b => { if (b == Buttons.A) acted.Add(item); });
			}
		}

		void Frames(int count, KeyboardState keys, GamePadState pad)
		{
			for (int i = 0; i < count; i++)
			{
				// Advancing by exactly one frame makes TotalGameTime minus ElapsedGameTime equal
				// the previous call's time, which Navigate reads as the menu having stayed open.
				now += frame;
				menu.Navigate(keys, pad, new GameTime(now, frame));
			}
		}

		static GamePadState Pad(params Buttons[] buttons) => new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons);
		static readonly KeyboardState noKeys = new KeyboardState();

		[Fact]
		public void APressActsOnceAndAPressHeldFromTheScreenBeforeDoesNot()
		{
			// On its first call the menu has never been navigated, so A counts as held from the
			// screen before and does nothing until it is let go.
			Frames(5, noKeys, Pad(Buttons.A));
			Assert.Empty(acted);
			Frames(1, noKeys, Pad());
			Frames(5, noKeys, Pad(Buttons.A));
			Assert.Equal(new[] { 0 }, acted);
			Frames(1, noKeys, Pad());
			Frames(1, new KeyboardState(Keys.Enter), Pad());
			Assert.Equal(new[] { 0, 0 }, acted);

			// Frames in which the menu is not shown, then a press that was held over them.
			now += TimeSpan.FromSeconds(1);
			Frames(3, new KeyboardState(Keys.Enter), Pad());
			Assert.Equal(new[] { 0, 0 }, acted);
		}

		[Fact]
		public void HeldDirectionsStepAtAPaceWithinTheItems()
		{
			// A stick Y of -1 is below -0.5, which Direction reads as down.
			GamePadState stickDown = new GamePadState(new Vector2(0, -1), Vector2.Zero, 0, 0, new Buttons[0]);
			Frames(1, noKeys, Pad());
			// The first frame steps to item 1. The next 11 frames add about 183 ms, short of the
			// 250 ms repeat.
			Frames(12, noKeys, stickDown);
			Frames(1, noKeys, Pad(Buttons.A));
			Assert.Equal(new[] { 1 }, acted);

			Frames(1, noKeys, Pad());
			// The first frame steps to item 2. Fifteen more frames reach 250 ms, and that repeat
			// is clamped at the last item, 2.
			Frames(16, new KeyboardState(Keys.Down), Pad());
			Frames(1, noKeys, Pad(Buttons.A));
			Assert.Equal(new[] { 1, 2 }, acted);

			Frames(1, noKeys, Pad());
			// Sixty frames step from item 2 to 1, then repeat at frames 16, 31 and 46; the clamp
			// holds the selection at item 0.
			Frames(60, noKeys, Pad(Buttons.DPadUp));
			Frames(1, noKeys, Pad(Buttons.A));
			Assert.Equal(new[] { 1, 2, 0 }, acted);
		}
	}

	public class BoardTests
	{
		/// <summary>
		/// Offsets to a neighbouring cell, indexed by loc: 0 is left, 1 up, 2 right and 3 down.
		/// </summary>
		static readonly Point[] besides = { new Point(-30, 0), new Point(0, -30), new Point(30, 0), new Point(0, 30) };

		[Fact]
		public void FieldLiesOnTheGridOneBlockACellEachBesideItsParent()
		{
			// 960/30 gives 32 columns and 544/30 gives 18 rows: 576 cells, of which a quarter is
			// 144 blocks.
			Rectangle frame = new Rectangle(15, 10, 960, 544);
			Board board = new Board(null, Vector2.Zero, frame, null, new Random(7));
			board.generateField();
			List<Entity> entities = new List<Entity>();
			board.AddtoEntities(entities);
			List<Block> blocks = entities.Cast<Block>().ToList();

			Assert.Equal(32 * 18 / 4, blocks.Count);
			// Only the first block placed has no parent.
			Assert.Single(blocks, b => b.parent == null);
			// Distinct positions mean one block per cell.
			Assert.Equal(blocks.Count, blocks.Select(b => b.getPos()).Distinct().Count());
			foreach (Block b in blocks)
			{
				Vector2 pos = b.getPos();
				Assert.Equal(0, (pos.X - frame.X) % 30);
				Assert.Equal(0, (pos.Y - frame.Y) % 30);
				// The 4 px left below the last row get no cells.
				Assert.True(frame.Contains(new Rectangle((int)pos.X, (int)pos.Y, 30, 30)));
				Assert.Same(b, b.cell.block);
				Assert.True(b.cell.isBlock && b.cell.visited);
				Assert.Equal(pos, new Vector2(b.cell.X, b.cell.Y));
				if (b.parent != null)
				{
					Assert.Contains(b.parent, blocks);
					Assert.Equal(b.parent.getPos() + besides[b.loc].ToVector2(), pos);
				}
			}
		}

		[Fact]
		public void FramesOfOneCellOrLessGiveOneBlockOrNone()
		{
			// A 30 px frame has one cell, and a quarter of one is zero, but the first block is
			// placed before the loop runs. A 29 px frame has no cells, so nothing is placed.
			foreach ((int size, int count) in new[] { (30, 1), (29, 0) })
			{
				Board board = new Board(null, Vector2.Zero, new Rectangle(0, 0, size, size), null, new Random(1));
				board.generateField();
				List<Entity> entities = new List<Entity>();
				board.AddtoEntities(entities);
				Assert.Equal(count, entities.Count);
			}
		}
	}

	public class MovementTests
	{
		/// <summary>
		/// Distinct instances, made without a graphics device.
		/// </summary>
		internal static Texture2D Texture() => (Texture2D)RuntimeHelpers.GetUninitializedObject(typeof(Texture2D));

		static void Invoke(AI ai, string pattern) =>
			typeof(AI).GetMethod(pattern, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ai, null);

		[Fact]
		public void AIFacesTheWayItMovesAndVerticalWins()
		{
			// Any nonzero Y picks a vertical sprite, even when X is larger, as (2,1) shows. Zero
			// speed gives the sprite passed as down.
			AI ai = new AI(null, new Random(3), new Vector2(960, 544));
			Texture2D up = Texture(), down = Texture(), left = Texture(), right = Texture();
			ai.type = 0;
			ai.initPinkSprites(up, down, left, right, Texture());
			foreach ((Vector2 speed, Texture2D sprite) in new[] { (new Vector2(2, 0), right), (new Vector2(-2, 0), left),
				(new Vector2(2, 1), up), (new Vector2(0, -1), down), (Vector2.Zero, down) })
			{
				ai.setPos(100, 100);
				ai.speed = speed;
				ai.update();
				Assert.Same(sprite, ai.texture);
				Assert.Equal(new Vector2(100, 100) + speed, ai.getPos());
			}
		}

		[Fact]
		public void AIMovementPatterns()
		{
			AI ai = new AI(null, new Random(3), new Vector2(960, 544));
			// Movement along X turns into the same value along Y, and movement along Y turns into
			// X. With both set, only X carries over, onto Y.
			foreach ((Vector2 from, Vector2 to) in new[] { (new Vector2(3, 0), new Vector2(0, 3)), (new Vector2(0, -2), new Vector2(-2, 0)),
				(new Vector2(2, -1), new Vector2(0, 2)), (Vector2.Zero, Vector2.Zero) })
			{
				ai.speed = from;
				Invoke(ai, "AIstaircase");
				Assert.Equal(to, ai.speed);
			}

			// AIwaveY moves X by 2 first and then uses the new X, 42, in the cosine. AIwaveX below
			// uses the old Y, 40.
			ai.speed = new Vector2(2, 3);
			ai.setPos(40, 100);
			Invoke(ai, "AIwaveY");
			Assert.Equal(new Vector2(42, 100 + 2 * (float)Math.Cos(42 / 20f)), ai.getPos());
			ai.setPos(100, 40);
			Invoke(ai, "AIwaveX");
			Assert.Equal(new Vector2(100 + 2 * (float)Math.Cos(40 / 20f), 43), ai.getPos());
		}

		[Fact]
		public void MoveablesWrapToTheFarSideWhileAlive()
		{
			// Dead, so that its speed does not move it. One pixel past an edge moves it to -30 or
			// to the far edge, and bounds follows.
			AI ai = new AI(null, new Random(3), new Vector2(800, 480)) { dead = true };
			foreach ((Vector2 from, Vector2 to) in new[] { (new Vector2(801, 480), new Vector2(-30, 480)),
				(new Vector2(-31, 481), new Vector2(800, -30)), (new Vector2(-30, -31), new Vector2(-30, 480)) })
			{
				ai.setPos(from.X, from.Y);
				ai.update();
				Assert.Equal(to, ai.getPos());
				Assert.Equal(new Point((int)to.X, (int)to.Y), ai.bounds.Location);
			}

			// Without playerIsAlive nothing wraps, and bounds stays where it last was.
			ai.playerIsAlive = false;
			ai.setPos(900, 10);
			ai.update();
			Assert.Equal(new Vector2(900, 10), ai.getPos());
			Assert.Equal(new Point(-30, 480), ai.bounds.Location);
		}
	}

	public class PlayerTests
	{
		[Fact]
		public void SetPosPicksTheSpriteOfTheLongerMove()
		{
			new Font(null);
			Player player = new Player(null, new Vector2(100, 50), new Vector2(960, 544), null);
			Texture2D up = MovementTests.Texture(), down = MovementTests.Texture(), left = MovementTests.Texture(), right = MovementTests.Texture();
			Texture2D other = MovementTests.Texture();
			player.initSprites(up, down, left, right, other, other, other, other, other);
			// Starting from (100,50), the longer of dx and dy picks the sprite, and a tie goes to
			// the vertical one: +4,+4 gives up. A move that does not change position keeps the
			// last sprite.
			foreach ((Vector2 to, Texture2D sprite) in new[] { (new Vector2(90, 52), left), (new Vector2(95, 48), right),
				(new Vector2(95, 44), down), (new Vector2(99, 48), up), (new Vector2(99, 48), up), (new Vector2(99.7f, 42.2f), down) })
			{
				player.setPos(to.X, to.Y);
				Assert.Same(sprite, player.texture);
				Assert.Equal(new Point((int)to.X, (int)to.Y), player.bounds.Location);
			}
		}

		[Fact]
		public void ScoresDropFractionsAndGoBelowZero()
		{
			new Font(null);
			Player player = new Player(null, Vector2.Zero, new Vector2(960, 544), null);
			// 2.9 adds 2 and -1.5 takes away 1, which leaves 1.
			player.increaseScore(2.9f);
			player.increaseScore(-1.5f);
			Assert.Equal(1, player.score.score);
			player.reduceScore();
			// From 1 down to -25, so reduceScore with no argument takes 1.
			player.reduceScore(25);
			Assert.Equal(-25, player.score.score);
		}
	}

	public class TimerAndCounterTests
	{
		[Fact]
		public void TimerTicksTheFrameAwayAndResets()
		{
			// Starts at 1 second; 70 ticks of 16 ms take away 1.12, which leaves -0.12.
			Timer timer = new Timer(null, Vector2.Zero, 1);
			for (int i = 0; i < 70; i++)
				timer.update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16)));
			Assert.Equal(1 - 70 * 0.016f, timer.getTime(), 3);
			timer.reset();
			Assert.Equal(1, timer.getTime());
		}

		[Fact]
		public void CounterIsReadyOnEveryLimitthCall()
		{
			Type counter = typeof(Moveable).GetNestedType("Counter", BindingFlags.NonPublic);
			// A Counter with a limit of 5: calls 5, 10 and 15 are ready.
			object five = Activator.CreateInstance(counter, 5);
			MethodInfo isReady = counter.GetMethod("isReady");
			IEnumerable<int> ready = Enumerable.Range(1, 15).Where(_ => (bool)isReady.Invoke(five, null));
			Assert.Equal(new[] { 5, 10, 15 }, ready.ToList());
		}
	}
}
