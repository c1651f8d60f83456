/*
 * Faint 30-pixel tile that links to a parent and child Block and to the Cell it occupies.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PandaPanic
{
	class Block : Unmoveable
	{
		public Vector2 Apos;
		public Block parent;
		public Block child;
		public Cell cell;
		public int loc;
		public Block(Texture2D text, Vector2 pos, Block p, int l) : base(text, pos)
		{
			Apos = pos;
			parent = p;
			loc = l;
		}
		public void SetChild(Block c)
		{
			child = c;
		}
		public void SetParent(Block p)
		{
			parent = p;
		}

		public override void draw(GameTime gameTime, SpriteBatch batch)
		{
			// Drawn at 10% opacity in a fixed 30x30 square, whatever the texture size.
			batch.Draw(texture, new Rectangle((int)position.X, (int)position.Y, 30, 30), Color.White * 0.1f);
		}
		/// <summary>
		/// Declared without override, so it hides Entity.update; both do nothing.
		/// </summary>
		public void update()
		{
			base.update();
		}
	}
}
