using System.Diagnostics.CodeAnalysis;
using Ixrivan.Engine.Services.Render2D;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Gui.Element
{
	/// <summary>
	/// Window that shows one atlas image through a FrameSprite anchored at its centre.
	/// </summary>
	public class Image : Window
	{
		public Image()
		{
		}

		public Image(string atlasImage, string name = "")
			: base(name)
		{
			Picture = ResourceManager.GetImage(atlasImage);
		}

		public Color DisabledColor { get; set; }

		/// <summary>
		/// Also switches the sprite to DisplaySize mode, so it is drawn at this size instead of its
		/// original size.
		/// </summary>
		public Vector2 FixedSize
		{
			set
			{
				DisplaySize = value;
				IsFixedSize = true;
				_sprite.DisplaySize = DisplaySize;
			}
		}

		public bool IsFixedSize
		{
			set
			{
				_isFixedSize = value;
				_sprite.DisplayType = _isFixedSize ? SpriteDisplayType.DisplaySize : SpriteDisplayType.OriginalSize;
			}
		}

		void CreateImage()
		{
			if (_picture != null)
			{
				_sprite = new FrameSprite(_picture.Texture, _picture.Rectangle, new Vector2(0.5f, 0.5f));
				_sprite.Color = Color;
				AddSprite(_sprite);
				// When the sprite is flipped on both axes, width and height swap. A 40x20 region
				// gives a DisplaySize of 20x40.
				DisplaySize = _sprite.IsFlippedXY ? new Vector2(_sprite.Height, _sprite.Width) : new Vector2(_sprite.Width, _sprite.Height);
			}
		}

		protected override void CloneParamsTo(Window clone)
		{
			Image cloneImage = (Image)clone;
			cloneImage.Picture = _picture;
			base.CloneParamsTo(clone);
		}
		public AtlasImage Picture
		{
			get
			{
				return _picture;
			}
			set
			{
				_picture = value;
				if (_picture == null)
				{
					_sprite = null;
				}
				else
				{
					_sprite = new FrameSprite(_picture.Texture, _picture.Rectangle, new Vector2(0.5f, 0.5f));
					_sprite.Color = Color;
					AddSprite(_sprite);
					// A fixed-size image keeps its current DisplaySize and applies it again to the
					// new sprite.
					if (_isFixedSize)
					{
						FixedSize = DisplaySize;
					}
					else
					{
						if (_sprite.IsFlippedXY)
						{
							DisplaySize = new Vector2(_sprite.Height, _sprite.Width);
						}
						else
						{
							DisplaySize = new Vector2(_sprite.Width, _sprite.Height);
						}
					}
				}
				OnPicturePositionChangedInternal();
			}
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

		protected override void OnIsEnabledChanged()
		{
			if (_sprite == null)
			{
				return;
			}

			// Disabled images are tinted with DisabledColor. Enabling them again restores the
			// window color.
			if (_isEnabled == false)
			{
				_sprite.Color = DisabledColor;
			}
			else
			{
				_sprite.Color = _color;
			}
		}

		FrameSprite _sprite;
		AtlasImage _picture;
		bool _isFixedSize;
	}
}
