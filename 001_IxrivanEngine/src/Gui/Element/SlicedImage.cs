using Ixrivan.Engine.Services.Render2D.Nodes;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Gui.Element
{
	/// <summary>
	/// A window that draws a named atlas image as a tinted sliced sprite at a given size. The
	/// constructor looks up the image and builds the sprite. The private Image setter rebuilds it
	/// for clones, and the size, colour and alpha handlers forward to the sprite.
	/// </summary>
	public class SlicedImage : Window
	{
		public SlicedImage()
		{
		}

		public SlicedImage(string atlasImage, Vector2 size, int offset, Color color, string name = "") : base(name)
		{
			// If the lookup gives null, no sprite is built and every handler does nothing.
			_picture = GE.ImageManager[atlasImage];
			// CreateImage reads Color when it builds the sprite, so this tint reaches it.
			Color = color;
			CreateImage(size, offset);
		}

		void CreateImage()
		{
			if (_picture != null)
			{
				_sprite = new SlicedSprite(_picture, Vector2.Zero, 0);
				_sprite.Size = Size;
				_sprite.Color = Color;
				AddRenderNode(_sprite);
			}
		}

		void CreateImage(Vector2 size, int offset)
		{
			if (_picture != null)
			{
				_sprite = new SlicedSprite(_picture, Vector2.Zero, offset);
				_sprite.Size = size;
				_sprite.Color = Color;
				AddRenderNode(_sprite);
			}
		}

		protected override void CloneParamsTo(Window clone)
		{
			SlicedImage cloneImage = (SlicedImage)clone;
			// The clone's sprite is built at the clone's current Size with offset 0.
			cloneImage.Image = _picture;
			base.CloneParamsTo(clone);
		}

		/// <summary>
		/// Builds the new sprite at the current Size with zero offset.
		/// </summary>
		AtlasImage Image
		{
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
					_sprite = new SlicedSprite(_picture, Vector2.Zero, 0);
					_sprite.Size = Size;
					AddRenderNode(_sprite);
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

		/// <summary>
		/// Disabling leaves the image's tint unchanged.
		/// </summary>
		protected override void OnIsEnabledChanged()
		{
		}

		protected override void OnSizeChanged()
		{
			if (_sprite != null)
			{
				// The sliced sprite is stretched to each new size.
				_sprite.Size = Size;
			}
		}

		SlicedSprite _sprite;
		AtlasImage _picture;
	}
}
