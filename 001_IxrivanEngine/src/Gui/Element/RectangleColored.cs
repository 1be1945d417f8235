using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Gui.Element
{
	/// <summary>
	/// A coloured rectangle of the given size, whose Children also takes new ones: Children.Add
	/// makes the window a child of the rectangle.
	/// </summary>
	public class RectangleColored : UiRectangle
	{
		public RectangleColored(float width, float height)
			: base("RectangleColored")
		{
			Size = new Vector2(width, height);
			Children = new ChildList(this);
		}

		public new ChildList Children { get; private set; }

		public class ChildList
		{
			readonly Window _owner;

			public ChildList(Window owner)
			{
				_owner = owner;
			}

			public void Add(Window child)
			{
				_owner.AddChild(child);
			}
		}
	}
}
