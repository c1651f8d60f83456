using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PandaPanic
{
	/// <summary>
	/// The playing field: a grid of 30-pixel Cells over the frame, numbered by id, and a random
	/// field of Blocks grown over it. The blocks are only drawn, faintly; nothing collides with
	/// them.
	/// </summary>
	class Board : Unmoveable
	{
		private const int CELL_SIZE = 30;
		private Texture2D blockTexture;
		private Random rand;
		private int columns, rows;
		private List<Cell> cells = new List<Cell>();
		private List<Block> blocks = new List<Block>();

		public Board(Texture2D text, Vector2 pos, Rectangle frame, Texture2D blockTexture, Random rand) : base(text, pos)
		{
			this.blockTexture = blockTexture;
			this.rand = rand;
			columns = frame.Width / CELL_SIZE;
			rows = frame.Height / CELL_SIZE;
			for (int y = 0; y < rows; y++)
				for (int x = 0; x < columns; x++)
					cells.Add(new Cell(frame.X + x * CELL_SIZE, frame.Y + y * CELL_SIZE) { id = cells.Count });
		}

		/// <summary>
		/// Grows the field from a random cell. Each new Block stands on a free cell beside the block
		/// it grows from, in the direction of its loc (0 left, 1 up, 2 right, 3 down); where no cell
		/// beside is free, growth goes back to the parent. It stops at a quarter of the cells.
		/// </summary>
		public void generateField()
		{
			if (cells.Count == 0)
				return;
			Block current = Place(cells[rand.Next(cells.Count)], null, -1);
			while (current != null && blocks.Count < cells.Count / 4)
			{
				List<int> free = new List<int>();
				for (int loc = 0; loc < 4; loc++)
				{
					Cell next = Neighbour(current.cell, loc);
					if (next != null && !next.visited)
						free.Add(loc);
				}
				if (free.Count == 0)
				{
					current = current.parent;
					continue;
				}
				int l = free[rand.Next(free.Count)];
				Block child = Place(Neighbour(current.cell, l), current, l);
				current.SetChild(child);
				current = child;
			}
		}

		private Block Place(Cell cell, Block parent, int loc)
		{
			Block block = new Block(blockTexture, new Vector2(cell.X, cell.Y), parent, loc);
			block.cell = cell;
			cell.visited = true;
			cell.setBlock(block);
			blocks.Add(block);
			return block;
		}

		private Cell Neighbour(Cell cell, int loc)
		{
			int x = cell.id % columns + (loc == 0 ? -1 : loc == 2 ? 1 : 0);
			int y = cell.id / columns + (loc == 1 ? -1 : loc == 3 ? 1 : 0);
			if (x < 0 || y < 0 || x >= columns || y >= rows)
				return null;
			return cells[y * columns + x];
		}

		public void AddtoEntities(List<Entity> entities)
		{
			entities.AddRange(blocks);
		}
	}
}
