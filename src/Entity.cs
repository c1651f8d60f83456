/*
 * Base for drawable game objects, holding a position and texture, with an empty update and a
 * default draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PandaPanic
{
	abstract class Entity
	{
		protected Vector2 position;
		public Texture2D texture;
		public Entity(Texture2D text, Vector2 pos)
		{
			position = pos;
			texture = text;
		}

		public virtual void update()
		{

		}
		public virtual void draw(GameTime gameTime, SpriteBatch batch)
		{
			// Default rendering is a 10x10 DarkSlateGray-tinted square at the truncated position;
			// Moveable and Block replace it.
			batch.Draw(texture, new Rectangle((int)position.X, (int)position.Y, 10, 10), Color.DarkSlateGray);
		}
		public Vector2 getPos()
		{
			return position;
		}
		public void setPos(float X, float Y)
		{
			position.X = X;
			position.Y = Y;
		}
		public Texture2D getTexture()
		{
			return texture;
		}
	}
}
