/*
 * A window that shows one ColorSprite. The named constructor creates a default sprite and sizes
 * the window to it. The Sprite setter swaps the sprite and resizes the window. Alpha, colour and
 * size are forwarded to the sprite, and hiding removes it from the render nodes while showing adds
 * it back.
 */
using Ixrivan.Engine.Services.Render2D.Nodes;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Gui.Element
{
	public class UiRectangle : Window
	{
		public UiRectangle()
		{
		}

		public UiRectangle(string name) : base(name)
		{
			// Only this constructor creates a sprite. After the parameterless one, every handler
			// does nothing until Sprite is assigned.
			CreateImage();
		}

		public ColorSprite Sprite
		{
			set
			{
				if (_sprite != null)
				{
					RemoveRenderNode(_sprite);
				}
				_sprite = value;
				// The window takes the new sprite's size, which OnSizeChanged then applies back to
				// the sprite.
				Size = new Vector2(_sprite.Width, _sprite.Height);
				AddRenderNode(_sprite);
			}
		}

		void CreateImage()
		{
			_sprite = new ColorSprite();
			if (_sprite != null)
			{
				Size = new Vector2(_sprite.Width, _sprite.Height);
				AddRenderNode(_sprite);
			}
		}

		protected override void CloneParamsTo(Window clone)
		{
			UiRectangle cloneImage = (UiRectangle)clone;
			if (_sprite != null)
			{
				// The clone gets its own copy of the sprite through Clone, sized by the Sprite
				// setter.
				cloneImage.Sprite = _sprite.Clone();
			}
			base.CloneParamsTo(clone);
		}

		protected override void OnAlphaChanged()
		{
			if (_sprite != null)
			{
				_sprite.Alpha = _alpha;
			}
		}

		protected override void OnColorChanged()
		{
			if (_sprite != null)
			{
				_sprite.Color = _color;
			}
		}

		protected override void OnSizeChanged()
		{
			if (_sprite == null)
			{
				return;
			}
			// The sprite's box is centred on its position, so it is moved to the window's corner.
			_sprite.Size = Size;
			_sprite.Position = Vector2.Zero;
		}

		protected override void OnIsVisibleChanged()
		{
			if (_sprite == null)
			{
				return;
			}
			if (_isVisible == false)
			{
				Log.Info("RemoveSprite");
				// Hiding detaches the sprite itself rather than only marking the window invisible.
				RemoveRenderNode(_sprite);
			}
			else
			{
				AddRenderNode(_sprite);
			}
		}

		ColorSprite _sprite;
	}
}
