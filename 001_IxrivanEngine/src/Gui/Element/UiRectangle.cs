using Ixrivan.Engine.Services.Render2D.Nodes;

namespace Ixrivan.Engine.Gui.Element
{
	/// <summary>
	/// Window drawing one ColorSprite that follows its size, color, alpha and visibility.
	/// </summary>
	public class UiRectangle : Window
	{
		/// <summary>
		/// Creates no sprite. Only the named constructor builds one.
		/// </summary>
		public UiRectangle()
		{
		}

		public UiRectangle(string name) : base(name)
		{
			CreateImage();
		}

		public ColorSprite Sprite
		{
			set
			{
				// The previous sprite is removed before the new one is added. The value must not
				// be null, because its size is read.
				if (_sprite != null)
				{
					RemoveSprite(_sprite);
				}
				_sprite = value;
				DisplaySize = _sprite.DisplaySize;
				AddSprite(_sprite);
			}
		}

		void CreateImage()
		{
			_sprite = new ColorSprite();
			if (_sprite != null)
			{
				DisplaySize = _sprite.DisplaySize;
				AddSprite(_sprite);
			}
		}

		protected override void CloneParamsTo(Window clone)
		{
			UiRectangle cloneImage = (UiRectangle)clone;
			if (_sprite != null)
			{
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
			_sprite.DisplaySize = DisplaySize;
		}

		protected override void OnIsVisibleChanged()
		{
			if (_sprite == null)
			{
				return;
			}
			// Hiding removes the sprite from the window. Showing adds it back.
			if (_isVisible == false)
			{
				Log.Info("RemoveSprite");
				RemoveSprite(_sprite);
			}
			else
			{
				AddSprite(_sprite);
			}
		}

		ColorSprite _sprite;
	}
}
