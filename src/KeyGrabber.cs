/*
 * Declares an empty public class with only a parameterless constructor.
 */
using Microsoft.Xna.Framework.Input;

namespace PandaPanic
{
	public class KeyGrabber
	{

		public KeyGrabber()
		{
		}
	}
}
