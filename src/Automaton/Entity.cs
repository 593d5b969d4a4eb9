/*
 * Drawable base for automaton elements; each member forwards to the attached EntityDrawer.
 */
using System;
using System.Drawing;

namespace HybridAutomaton.Automaton
{
	[Serializable]
	public abstract class Entity
	{
		/// <summary>
		/// Starts null and must be set before any member is used, since each one dereferences it.
		/// </summary>
		internal EntityDrawer drawer = null;

		public Entity()
		{
		}

		public void invalidate()
		{
			drawer.invalidate();
		}

		public void update(Graphics g)
		{
			drawer.update(g);
		}

		public void draw(Graphics g)
		{
			drawer.draw(g);
		}

		public virtual Rectangle Rect
		{
			set { drawer.Rect = value; }
			get { return drawer.Rect; }
		}

		public virtual Int32 X
		{
			get { return drawer.X; }
			set { drawer.X = value; }
		}

		public virtual Int32 Y
		{
			get { return drawer.Y; }
			set { drawer.Y = value; }
		}

		public virtual Int32 Height
		{
			get { return drawer.Height; }
			set { drawer.Height = value; }
		}
		public virtual Int32 Width
		{
			get { return drawer.Width; }
			set { drawer.Width = value; }
		}
	}
}
