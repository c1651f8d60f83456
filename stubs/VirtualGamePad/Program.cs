// Stand-in for the gamepads that these machines lack: starts the real game as Program does, with
// four virtual gamepads attached through SDL, and takes lines from standard input:
//   0 A 1        pad 0 presses A (0 releases it); names as MonoGame's Buttons read
//   0 LeftX -1   pad 0 sets its left stick's X to -1 (LeftX, LeftY, RightX, RightY: -1..1, Y up)
//   wait 500     waits 500 ms before the next line
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework.Input;

namespace VirtualGamePad
{
	public static class VirtualPads
	{
		const string SDL = "libSDL2-2.0.so.0";
		[DllImport(SDL)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
		[DllImport(SDL)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
		[DllImport(SDL)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
		[DllImport(SDL)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
		/// <summary>
		/// Makes the values set show; the game's own loop calls it under Run(), not under RunOneFrame().
		/// </summary>
		[DllImport(SDL)] public static extern void SDL_JoystickUpdate();

		// SDL maps a virtual game controller's buttons and axes in these orders.
		static readonly Buttons[] buttons = { Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton,
			Buttons.Start, Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder,
			Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight };
		static readonly string[] axes = { "LeftX", "LeftY", "RightX", "RightY" };

		/// <summary>
		/// Attaches and opens count virtual game controllers; call it after the Game is made.
		/// </summary>
		public static IntPtr[] Attach(int count)
		{
			IntPtr[] pads = new IntPtr[count];
			for (int i = 0; i < count; i++)
				pads[i] = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, buttons.Length, 0));
			return pads;
		}

		public static void Set(IntPtr pad, string name, float value)
		{
			int axis = Array.IndexOf(axes, name);
			if (axis >= 0)
				// SDL's Y axes grow downward.
				SDL_JoystickSetVirtualAxis(pad, axis, (short)(value * (name.EndsWith("Y") ? -32767 : 32767)));
			else
				SDL_JoystickSetVirtualButton(pad, Array.IndexOf(buttons, Enum.Parse<Buttons>(name)), (byte)value);
		}
	}

	static class Program
	{
		static void Main()
		{
			PandaPanic.PandaPanic game = new PandaPanic.PandaPanic();
			IntPtr[] pads = VirtualPads.Attach(4);
			new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null)
				{
					string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					try
					{
						if (words.Length == 2 && words[0] == "wait")
							Thread.Sleep(int.Parse(words[1]));
						else if (words.Length == 3)
							VirtualPads.Set(pads[int.Parse(words[0])], words[1], float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture));
					}
					catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
					{
						Console.Error.WriteLine("skipped \"" + line + "\": " + e.Message);
					}
				}
			}) { IsBackground = true }.Start();
			game.Run();
		}
	}
}
