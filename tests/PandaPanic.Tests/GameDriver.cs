using System;
using System.Reflection;
using Microsoft.Xna.Framework.Audio;
using VirtualGamePad;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PandaPanic.Tests
{
	/// <summary>
	/// A real game, as Program makes it, run one frame at a time with a virtual gamepad as pad 0.
	/// </summary>
	sealed class GameDriver : IDisposable
	{
		public readonly PandaPanic Game = new PandaPanic();
		readonly IntPtr[] pads;

		public GameDriver(int padCount = 1)
		{
			pads = VirtualPads.Attach(padCount);
			Frames(1);
		}

		public void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				VirtualPads.SDL_JoystickUpdate();
				Game.RunOneFrame();
			}
		}

		public void Set(string name, float value, int padIndex = 0) => VirtualPads.Set(pads[padIndex], name, value);

		/// <summary>
		/// Presses a button for two frames and lets it go for two.
		/// </summary>
		public void Press(string name)
		{
			Hold(name, 2);
			Frames(1);
		}

		public T Get<T>(string field) =>
			(T)typeof(PandaPanic).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(Game);

		/// <summary>
		/// Holds a button or D-pad direction for count frames and lets it go for one.
		/// </summary>
		public void Hold(string name, int count)
		{
			Set(name, 1);
			Frames(count);
			Set(name, 0);
			Frames(1);
		}

		public void Dispose()
		{
			// The game leaves its song playing when it ends, as the process ends with it.
			Get<IDisposable>("songPlayer").Dispose();
			Game.Dispose();
			// MonoGame shuts its sound system down with a Game and starts it once a process: let
			// the next test's game start it again.
			typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		}
	}
}
