using System.Diagnostics.CodeAnalysis;
using Ixrivan.Engine.Geometry;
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
			Picture = GE.ImageManager[atlasImage];
		}

		public Color DisabledColor { get; set; }

		/// <summary>
		/// Also fixes the sprite's bounds at this size, so it is drawn at this size instead of its
		/// original size.
		/// </summary>
		public Vector2 FixedSize
		{
			set
			{
				Size = value;
				IsFixedSize = true;
				if (_sprite != null)
					_sprite.LocalBounds = new BoundingBox2D(0, 0, Size.X, Size.Y);
			}
		}

		/// <summary>
		/// The picture fills the image's size as a repeating pattern of itself instead of being
		/// stretched to it.
		/// </summary>
		public bool Repeat
		{
			set
			{
				_repeat = value;
				if (_sprite != null)
					_sprite.Repeat = value;
			}
		}

		public bool IsFixedSize
		{
			set
			{
				_isFixedSize = value;
				if (_sprite != null)
					_sprite.LocalBounds = _isFixedSize ? new BoundingBox2D(0, 0, Size.X, Size.Y) : new BoundingBox2D(0, 0, _picture.Width, _picture.Height);
			}
		}

		void CreateImage()
		{
			if (_picture != null)
			{
				_sprite = new FrameSprite(_picture);
				_sprite.Color = Color;
				AddRenderNode(_sprite);
				// When the sprite is flipped on both axes, width and height swap. A 40x20 region
				// gives a Size of 20x40.
				Size = _sprite.IsFlippedXY ? new Vector2(_sprite.Height, _sprite.Width) : new Vector2(_sprite.Width, _sprite.Height);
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
				if (_sprite != null)
				{
					RemoveRenderNode(_sprite);
				}
				if (_picture == null)
				{
					_sprite = null;
				}
				else
				{
					_sprite = new FrameSprite(_picture);
					_sprite.Color = Color;
					_sprite.Repeat = _repeat;
					AddRenderNode(_sprite);
					// A fixed-size image keeps its current Size and applies it again to the
					// new sprite.
					if (_isFixedSize)
					{
						FixedSize = Size;
					}
					else
					{
						if (_sprite.IsFlippedXY)
						{
							Size = new Vector2(_sprite.Height, _sprite.Width);
						}
						else
						{
							Size = new Vector2(_sprite.Width, _sprite.Height);
						}
					}
				}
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
		bool _repeat;
	}
}
