/*
 * A toggle button drawn as a tinted sliced sprite whose anchor follows the horizontal and vertical
 * alignment. The constructor stores the colours, looks up the image by name and builds the sprite
 * at the given size and slice offset. It then sets Size and applies the tint. OnButtonStateChanged
 * picks the tint from the enabled and touched state, and OnSizeChanged keeps the sprite at the
 * window's size. The alignment setters and both CreateImageRenderEntity overloads set the sprite's
 * anchor. Each assignment sets both coordinates, so the last alignment applied decides the whole
 * anchor.
 */
using Ixrivan.Engine.Services.Render2D.Nodes;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Gui.Element
{
	public class SlicedCheckButton : ToggleButton
	{
		public SlicedCheckButton()
		{
			// Only this constructor centres both alignments explicitly.
			_horizontalAlignment = HorizontalAlignment.Center;
			_verticalAlignment = VerticalAlignment.Center;
		}

		public SlicedCheckButton(string image, Color normalColor, Color pressedColor, Vector2 size, int offset, string name = "") : base(name)
		{
			_buttonSprite = null;
			_normalColor = normalColor;
			_pressedColor = pressedColor;
			// The sprite is null here, so the setter only stores the image.
			Image = GE.ImageManager[image];
			CreateImageRenderEntity(size, offset);
			Size = size;
			OnButtonStateChanged();
		}

		public AtlasImage Image
		{
			get
			{
				return _image;
			}
			set
			{
				_image = value;
				if (_buttonSprite != null)
				{
					_buttonSprite.Image = _image;
					AdjustSize();
				}
			}
		}

		public HorizontalAlignment HorizontalAlignment
		{
			get
			{
				return _horizontalAlignment;
			}
			set
			{
				_horizontalAlignment = value;
				switch (_horizontalAlignment)
				{
					case HorizontalAlignment.Left:
						// The sprite is used directly, so an image must have been found before
						// alignment is set. The Y coordinate is reset to 0.5 as well.
						_buttonSprite.AnchorPoint = new Vector2(0, 0.5f);
						break;
					case HorizontalAlignment.Center:
						_buttonSprite.AnchorPoint = new Vector2(0.5f, 0.5f);
						break;
					case HorizontalAlignment.Right:
						_buttonSprite.AnchorPoint = new Vector2(1, 0.5f);
						break;
				}
			}
		}

		public VerticalAlignment VerticalAlignment
		{
			get
			{
				return _verticalAlignment;
			}
			set
			{
				_verticalAlignment = value;
				switch (_verticalAlignment)
				{
					case VerticalAlignment.Bottom:
						// The X coordinate is reset to 0.5 here, overwriting any horizontal
						// choice.
						_buttonSprite.AnchorPoint = new Vector2(0.5f, 1);
						break;
					case VerticalAlignment.Center:
						_buttonSprite.AnchorPoint = new Vector2(0.5f, 0.5f);
						break;
					case VerticalAlignment.Top:
						_buttonSprite.AnchorPoint = new Vector2(0.5f, 0);
						break;
				}
			}
		}

		protected virtual void CreateImageRenderEntity()
		{
			if (_image != null)
			{
				_buttonSprite = new SlicedSprite(_image, Vector2.Zero, 0);
				switch (_horizontalAlignment)
				{
					case HorizontalAlignment.Left:
						_buttonSprite.AnchorPoint = new Vector2(0, 0.5f);
						break;
					case HorizontalAlignment.Center:
						_buttonSprite.AnchorPoint = new Vector2(0.5f, 0.5f);
						break;
					case HorizontalAlignment.Right:
						_buttonSprite.AnchorPoint = new Vector2(1, 0.5f);
						break;
				}
				// The vertical switch runs second, so its anchor is the one that stays. Left with
				// Center gives (0.5, 0.5).
				switch (_verticalAlignment)
				{
					case VerticalAlignment.Bottom:
						_buttonSprite.AnchorPoint = new Vector2(0.5f, 1);
						break;
					case VerticalAlignment.Center:
						_buttonSprite.AnchorPoint = new Vector2(0.5f, 0.5f);
						break;
					case VerticalAlignment.Top:
						_buttonSprite.AnchorPoint = new Vector2(0.5f, 0);
						break;
				}
				// This overload takes the window's current Size with offset 0.
				_buttonSprite.Size = Size;
				AddRenderNode(_buttonSprite);
			}
		}

		protected virtual void CreateImageRenderEntity(Vector2 size, int offset)
		{
			if (_image != null)
			{
				_buttonSprite = new SlicedSprite(_image, Vector2.Zero, offset);
				switch (_horizontalAlignment)
				{
					case HorizontalAlignment.Left:
						_buttonSprite.AnchorPoint = new Vector2(0, 0.5f);
						break;
					case HorizontalAlignment.Center:
						_buttonSprite.AnchorPoint = new Vector2(0.5f, 0.5f);
						break;
					case HorizontalAlignment.Right:
						_buttonSprite.AnchorPoint = new Vector2(1, 0.5f);
						break;
				}
				switch (_verticalAlignment)
				{
					case VerticalAlignment.Bottom:
						_buttonSprite.AnchorPoint = new Vector2(0.5f, 1);
						break;
					case VerticalAlignment.Center:
						_buttonSprite.AnchorPoint = new Vector2(0.5f, 0.5f);
						break;
					case VerticalAlignment.Top:
						_buttonSprite.AnchorPoint = new Vector2(0.5f, 0);
						break;
				}
				// Here the sprite takes the explicit size and offset. The window's Size is set by
				// the caller afterwards.
				_buttonSprite.Size = size;
				AddRenderNode(_buttonSprite);
			}
		}

		/// <summary>
		/// Each axis takes the larger of the sprite's and the button's size. A 100x40 image on an
		/// 80x30 button gives 100x40.
		/// </summary>
		private void AdjustSize()
		{
			if (_buttonSprite != null)
			{
				float x = (_buttonSprite.Width > Size.X) ? _buttonSprite.Width : Size.X;
				float y = (_buttonSprite.Height > Size.Y) ? _buttonSprite.Height : Size.Y;

				Size = new Vector2(x, y);
				_buttonSprite.Size = Size;
			}
		}

		protected override void OnButtonStateChanged()
		{
			if (_buttonSprite != null)
			{
				if (IsEnabled)
				{
					if (isTouched)
					{
						_buttonSprite.Color = _pressedColor;
					}
					else
					{
						_buttonSprite.Color = _normalColor;
					}
				}
				else
				{
					// _disabledColor comes from ButtonBase and is used whatever the touch state.
					_buttonSprite.Color = _disabledColor;
				}

				AddRenderNode(_buttonSprite);
			}
		}

		protected override void CloneParamsTo(Window clone)
		{
			SlicedCheckButton cloneButton = (SlicedCheckButton)clone;
			// Fields are copied directly, not through the setters, so the clone's sprite is not
			// touched before CreateImageRenderEntity builds it.
			cloneButton._normalColor = _normalColor;
			cloneButton._pressedColor = _pressedColor;
			cloneButton.Image = Image;
			// Alignment is copied before the sprite is built, so the new sprite gets the same
			// anchor.
			cloneButton._horizontalAlignment = _horizontalAlignment;
			cloneButton._verticalAlignment = _verticalAlignment;
			// The clone's sprite uses this button's Size with offset 0.
			cloneButton.CreateImageRenderEntity(Size, 0);
			base.CloneParamsTo(clone);
		}

		protected override void OnAlphaChanged()
		{
			base.OnAlphaChanged();
			if (_buttonSprite != null)
			{
				_buttonSprite.Alpha = _alpha;
			}
		}

		protected override void OnSizeChanged()
		{
			if (_buttonSprite != null)
			{
				// The sprite always matches the window's size, whatever AdjustSize computed
				// earlier.
				_buttonSprite.Size = Size;
			}
		}

		protected SlicedSprite _buttonSprite;

		private Color _normalColor;

		private Color _pressedColor;

		private HorizontalAlignment _horizontalAlignment;

		private AtlasImage _image;

		private VerticalAlignment _verticalAlignment;
	}
}
