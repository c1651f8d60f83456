/*
 * Grid cell holding its X and Y coordinates, search flags and an optional Block.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PandaPanic
{
	class Cell
	{
		public int X, Y;
		public Block block;
		public bool visited = false;
		public bool isBlock = false;
		public int id = 0;

		public Cell(int x, int y)
		{
			X = x;
			Y = y;
		}

		public Cell()
		{

		}

		public void setBlock(Block b)
		{
			block = b;
			// Keeps isBlock in step with block; nothing here clears them.
			isBlock = true;
		}
	}
}
