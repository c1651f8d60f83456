/*
 * Holds a SpriteFont and exposes the most recently constructed Font through a static accessor.
 */
using Microsoft.Xna.Framework.Graphics;

namespace PandaPanic
{
	class Font
	{
		private static Font instance;
		public SpriteFont font { get; set; }
		public Font(SpriteFont sFont)
		{
			font = sFont;
			instance = this;
		}

		/// <summary>
		/// Returns null until a Font has been constructed.
		/// </summary>
		public static Font getFont()
		{
			return instance;
		}
	}
}
