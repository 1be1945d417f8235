using Ixrivan.Engine.Services.Render2D.Nodes;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Gui.Element
{
	/// <summary>
	/// Button showing its normal image, or its pressed image while it is touched. A moving button
	/// also sinks by PRESSED_SHIFT pixels while touched.
	/// </summary>
	public class Button : ButtonBase
	{
		public const float PRESSED_SHIFT = 4f;

		public Button()
		{
			IsMoving = true;
		}

		/// <summary>
		/// The button takes the normal image's size; pressedImage may be null.
		/// </summary>
		public Button(string normalImage, string pressedImage, string name = "")
			: base(name)
		{
			IsMoving = true;
			_normalSprite = _CreateSprite(normalImage);
			_pressedSprite = _CreateSprite(pressedImage);
			if (_normalSprite != null)
			{
				Size = new Vector2(_normalSprite.Width, _normalSprite.Height);
			}
			OnButtonStateChanged();
		}

		/// <summary>
		/// An invisible button: a touch area of that size and position.
		/// </summary>
		public Button(Vector2 size, Vector2 position, string name)
			: base(name)
		{
			IsMoving = true;
			Size = size;
			Position = position;
		}

		public bool IsMoving { get; set; }

		protected override void OnButtonStateChanged()
		{
			var pressed = isTouched && IsEnabled;
			if (_pressedSprite != null)
			{
				_pressedSprite.IsVisible = pressed;
				_normalSprite.IsVisible = !pressed;
			}
			var shift = pressed && IsMoving ? PRESSED_SHIFT : 0f;
			foreach (var sprite in new[] { _normalSprite, _pressedSprite })
			{
				if (sprite != null)
				{
					sprite.Position = new Vector2(0, shift);
				}
			}
		}

		protected override void OnSizeChanged()
		{
			foreach (var sprite in new[] { _normalSprite, _pressedSprite })
			{
				if (sprite != null)
				{
					sprite.LocalBounds = new Geometry.BoundingBox2D(0, 0, Size.X, Size.Y);
				}
			}
		}

		FrameSprite _normalSprite;
		FrameSprite _pressedSprite;
	}
}
