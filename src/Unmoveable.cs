/*
 * Marks entities that stay in place; it adds nothing to Entity and passes texture and position
 * through.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PandaPanic
{
	abstract class Unmoveable : Entity
	{
		public Unmoveable(Texture2D text, Vector2 pos) : base(text, pos)
		{
		}
	}
}
