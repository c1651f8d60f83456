/*
 * Describes a menu entry with a title, a description and a callback that receives a gamepad
 * button.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PandaPanic
{
	public class MenuItem
	{
		public string Title { get; set; }
		public string Description { get; set; }
		public Action<Buttons> Action { get; set; }
	}
}
