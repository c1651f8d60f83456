/*
 * Plays a real game through GameDriver's virtual pad 0, a frame at a time, and reads the game's
 * private fields by name to check the menus, the option editors, starting a local game, scoring,
 * rounds, leaving with Back and quitting with Escape. StartLocalGame takes the game from the main
 * menu into play, and StabWithGreen steers green each frame with the right stick and A until a
 * condition holds. StabAnAI builds on StabWithGreen by picking a live AI panda. Each test makes
 * its own driver and disposes it; the Escape test instead starts the built game as a separate
 * process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using Microsoft.Xna.Framework;
using Xunit;

namespace PandaPanic.Tests
{
	/// <summary>
	/// The game's jobs, each driven through a real game with the pad as a player would.
	/// </summary>
	public class GameTests
	{
		static void StartLocalGame(GameDriver game)
		{
			// This press opens the options menu (state 1), whose fourth item starts the game.
			game.Press("A");
			for (int i = 0; i < 3; i++)
				game.Press("DPadDown");
			// Let go at once: green stabs with A, and a spawn on top of pink would end the round.
			game.Hold("A", 1);
		}

		/// <summary>
		/// Tests count these before and after a stab, since one stab may kill several pandas.
		/// </summary>
		static List<AI> DeadAI(GameDriver game) =>
			game.Get<List<Moveable>>("moveables").OfType<AI>().Where(a => a.dead).ToList();

		/// <summary>
		/// Steers green (pad 0's right stick) onto what target picks and holds A while on it, until
		/// landed. Returns the clock as it stood before the frame that landed.
		/// </summary>
		static float StabWithGreen(GameDriver game, Func<Moveable> target, Func<bool> landed)
		{
			// Each pass reads the clock before running its frame, so after the frame that lands,
			// clock still holds the time from before that frame.
			float clock = 0;
			// At most 1000 frames; the assertion below then fails if the target was never reached.
			for (int i = 0; i < 1000 && !landed(); i++)
			{
				var green = game.Get<Player>("player2").getPos();
				var pink = game.Get<Player>("player1");
				var at = target().getPos();
				float dx = at.X - green.X, dy = at.Y - green.Y;
				// A stays up while green is within 60 px of pink, unless pink is the target, since
				// stabbing pink ends the round.
				bool clearOfPink = target() == pink || Vector2.Distance(pink.getPos(), green) > 60;
				// A 4 px dead zone keeps the stick from flicking back and forth across the target;
				// otherwise the stick is pushed fully one way.
				game.Set("RightX", Math.Abs(dx) > 4 ? Math.Sign(dx) : 0);
				// The stick's Y is up and the screen's is down: a target 20 px below gives dy 20
				// and RightY -1.
				game.Set("RightY", Math.Abs(dy) > 4 ? -Math.Sign(dy) : 0);
				game.Set("A", Math.Abs(dx) < 16 && Math.Abs(dy) < 16 && clearOfPink ? 1 : 0);
				clock = game.Get<Timer>("time").getTime();
				game.Frames(1);
			}
			// Release everything so the later frames carry no input.
			game.Set("RightX", 0);
			game.Set("RightY", 0);
			game.Set("A", 0);
			Assert.True(landed());
			return clock;
		}

		/// <summary>
		/// Green stabs the live AI panda nearest to it, away from pink.
		/// </summary>
		static void StabAnAI(GameDriver game)
		{
			// Counts the dead pandas before the stab; it lands once the count grows.
			int dead = DeadAI(game).Count;
			StabWithGreen(game, () =>
			{
				var green = game.Get<Player>("player2").getPos();
				var pink = game.Get<Player>("player1").getPos();
				// The target is picked again every frame: the nearest live panda more than 80 px
				// from pink. First throws if no panda is left.
				return game.Get<List<Moveable>>("moveables").OfType<AI>()
					.Where(a => !a.dead && Vector2.Distance(a.getPos(), pink) > 80)
					.OrderBy(a => Vector2.Distance(a.getPos(), green)).First();
			}, () => DeadAI(game).Count > dead);
		}

		[Fact]
		public void StartsAtTheMainMenuWithBoardAIAndTimer()
		{
			using var game = new GameDriver();
			// The main menu is state 0, and it already has a board, 20 AI pandas and a 90-second
			// timer.
			Assert.Equal(0, game.Get<int>("stateNum"));
			Assert.NotNull(game.Get<Board>("board"));
			Assert.Equal(20, game.Get<List<Moveable>>("moveables").OfType<AI>().Count());
			Assert.Equal(90, game.Get<Timer>("time").getTime());
		}

		[Fact]
		public void CreditsAndHowToPlayOpenAndBReturns()
		{
			using var game = new GameDriver();
			// The second main-menu item opens state 6. After B, the selection is still on that
			// item, so one more Down reaches the third item, state 7.
			game.Press("DPadDown");
			game.Press("A");
			Assert.Equal(6, game.Get<int>("stateNum"));
			game.Press("B");
			Assert.Equal(0, game.Get<int>("stateNum"));
			game.Press("DPadDown");
			game.Press("A");
			Assert.Equal(7, game.Get<int>("stateNum"));
			game.Press("B");
			Assert.Equal(0, game.Get<int>("stateNum"));
		}

		[Fact]
		public void OptionEditorsStepWithinTheirBoundsAndBLeaves()
		{
			using var game = new GameDriver();
			game.Press("A");
			Assert.Equal(1, game.Get<int>("stateNum"));
			game.Press("A");
			// The first options item edits editVar 1. Eighty frames of Down drive timePerPoint to
			// its floor of 15, and Right then steps it up by one.
			Assert.Equal(1, game.Get<int>("editVar"));
			game.Hold("DPadDown", 80);
			Assert.Equal(15, game.Get<int>("timePerPoint"));
			game.Hold("DPadRight", 1);
			Assert.Equal(16, game.Get<int>("timePerPoint"));
			game.Press("B");
			Assert.Equal(0, game.Get<int>("editVar"));

			// The options menu keeps its selection after an editor closes, so one Down reaches the
			// second item.
			game.Press("DPadDown");
			game.Press("A");
			Assert.Equal(2, game.Get<int>("editVar"));
			// maxRound tops out at 25 and bottoms out at 1; aiScore floors at -25.
			game.Hold("DPadUp", 25);
			Assert.Equal(25, game.Get<int>("maxRound"));
			game.Hold("DPadLeft", 27);
			Assert.Equal(1, game.Get<int>("maxRound"));
			game.Press("B");

			game.Press("DPadDown");
			game.Press("A");
			Assert.Equal(4, game.Get<int>("editVar"));
			game.Hold("DPadDown", 22);
			Assert.Equal(-25, game.Get<int>("aiScore"));
			game.Hold("DPadUp", 1);
			Assert.Equal(-24, game.Get<int>("aiScore"));
			game.Press("B");
			Assert.Equal(0, game.Get<int>("editVar"));
			Assert.Equal(1, game.Get<int>("stateNum"));
		}

		[Fact]
		public void StartGameSetsUpALocalGame()
		{
			using var game = new GameDriver();
			// Kept so the test can check that starting a game builds a new board.
			var menuBoard = game.Get<Board>("board");
			StartLocalGame(game);
			Assert.Equal(4, game.Get<int>("stateNum"));
			Assert.False(PandaPanic.networkMode);
			var moveables = game.Get<List<Moveable>>("moveables");
			Assert.Same(game.Get<Player>("player1"), moveables[0]);
			Assert.Same(game.Get<Player>("player2"), moveables[1]);
			Assert.Equal(50, moveables.OfType<AI>().Count());
			Assert.NotSame(menuBoard, game.Get<Board>("board"));
			Assert.Equal(1, game.Get<int>("roundNum"));
			// Frames pass after the start, so the clock may already have dropped below 90.
			Assert.InRange(game.Get<Timer>("time").getTime(), 89, 90);
		}

		[Fact]
		public void StabsScoreTheAIPointsAndTheTimeLeft()
		{
			using var game = new GameDriver();
			StartLocalGame(game);
			var green = game.Get<Player>("player2");
			var pink = game.Get<Player>("player1");

			int before = green.score.score;
			int dead = DeadAI(game).Count;
			StabAnAI(game);
			var killed = DeadAI(game);
			// Killed pandas turn to type 5 and stop moving.
			Assert.All(killed, a => Assert.Equal(5, a.type));
			Assert.All(killed, a => Assert.Equal(Vector2.Zero, a.speed));
			// Each panda killed costs green 5 points.
			Assert.Equal(before - 5 * (killed.Count - dead), green.score.score);
			Assert.False(game.Get<bool>("pause"));

			before = green.score.score;
			dead = killed.Count;
			float clock = StabWithGreen(game, () => pink, () => !pink.playerIsAlive);
			// Adds back the 5 points for any panda killed on the way, leaving only the points for
			// stabbing pink. The test expects these to be the whole seconds left: a clock of 63.7
			// accepts 62 or 63.
			int timeScore = green.score.score - before + 5 * (DeadAI(game).Count - dead);
			Assert.InRange(timeScore, (int)clock - 1, (int)clock);
			// The round pauses once pink is dead.
			Assert.True(game.Get<bool>("pause"));
			Assert.True(green.pause);
		}

		[Fact]
		public void PlayersThreeAndFourStepTheirDPadDistancesOnceAFrame()
		{
			// Three pads, so that pads 1 and 2 exist.
			using var game = new GameDriver(3);
			// networkMode is static and so is shared between tests.
			PandaPanic.networkMode = false;
			Player three = new Player(null, new Vector2(100, 100), new Vector2(960, 544), null);
			three.setPlayerNum(PlayerIndex.Three);
			Player four = new Player(null, new Vector2(100, 100), new Vector2(960, 544), null);
			four.setPlayerNum(PlayerIndex.Four);
			game.Set("DPadRight", 1, 1);
			game.Set("B", 1, 2);
			game.Set("DPadDown", 1, 2);
			game.Frames(1);
			// update is called after a game frame, so the pads read hold the values just set.
			three.update();
			four.update();
			// Three moves 4 px right. Four, who also holds B, moves 7.5 px down.
			Assert.Equal(new Vector2(104, 100), three.getPos());
			Assert.Equal(new Vector2(100, 107.5f), four.getPos());
		}

		[Fact]
		public void RoundsCarryScoresOverAndResultsReturnToTheMenu()
		{
			using var game = new GameDriver();
			game.Press("A");
			game.Press("A");
			// Sets timePerPoint to 15, and one step down brings maxRound to 2, so both rounds are
			// short.
			game.Hold("DPadDown", 80);
			game.Press("B");
			game.Press("DPadDown");
			game.Press("A");
			game.Hold("DPadDown", 1);
			game.Press("B");
			Assert.Equal(2, game.Get<int>("maxRound"));
			game.Press("DPadDown");
			game.Press("DPadDown");
			game.Hold("A", 1);
			Assert.Equal(4, game.Get<int>("stateNum"));

			StabAnAI(game);
			var green = game.Get<Player>("player2");
			int score = green.score.score;
			Assert.NotEqual(0, score);
			// Plays until round 1 ends, within 1500 frames.
			for (int i = 0; i < 1500 && game.Get<int>("roundNum") == 1; i++)
				game.Frames(1);
			Assert.Equal(2, game.Get<int>("roundNum"));
			Assert.False(game.Get<bool>("pause"));
			// Each round makes new players, but the score object is carried over, so the points
			// stay.
			Assert.NotSame(green, game.Get<Player>("player2"));
			Assert.Same(green.score, game.Get<Player>("player2").score);
			Assert.Equal(score, game.Get<Player>("player2").score.score);
			Assert.InRange(game.Get<Timer>("time").getTime(), 14, 15);

			for (int i = 0; i < 1500 && game.Get<int>("stateNum") == 4; i++)
				game.Frames(1);
			// After the last round the game shows results in state 5, and B returns to the menu
			// with the scores cleared.
			Assert.Equal(5, game.Get<int>("stateNum"));
			game.Press("B");
			Assert.Equal(0, game.Get<int>("stateNum"));
			Assert.Equal(0, game.Get<Player>("player2").score.score);
		}

		[Fact]
		public void BackLeavesAGameWithTheScoresReset()
		{
			using var game = new GameDriver();
			StartLocalGame(game);
			StabAnAI(game);
			game.Press("Back");
			Assert.Equal(0, game.Get<int>("stateNum"));
			// Back sets roundNum to 0 and clears both scores.
			Assert.Equal(0, game.Get<int>("roundNum"));
			Assert.Equal(0, game.Get<Player>("player1").score.score);
			Assert.Equal(0, game.Get<Player>("player2").score.score);
		}

		[Fact]
		public void EscapeEndsTheGame()
		{
			// Run as its own process, since Escape ends the whole program.
			using var game = Process.Start(new ProcessStartInfo("dotnet", "PandaPanic.dll")
			{ WorkingDirectory = AppContext.BaseDirectory, RedirectStandardOutput = true });
			try
			{
				// Waits for the game's first output line, then gives the window two seconds to
				// appear.
				Assert.Equal("Started!", game.StandardOutput.ReadLine());
				Thread.Sleep(2000);
				// A key held for a few frames, as a hand presses it, in the focused game window.
				Process.Start("xdotool", "search --sync --name ^PandaPanic$ windowfocus --sync %1 mousemove --window %1 50 50 " +
					"keydown Escape sleep 0.3 keyup Escape").WaitForExit();
				// The game must exit with code 0 within 15 seconds.
				Assert.True(game.WaitForExit(15000));
				Assert.Equal(0, game.ExitCode);
			}
			finally
			{
				// Kills a game that did not exit, so that no process is left running.
				if (!game.HasExited)
					game.Kill();
			}
		}
	}
}
