/*
 * A button drawn as a sliced sprite that is tinted normal, pressed or disabled, with optional
 * bitmap-font text. The constructor stores the colours, looks up the atlas image by name, builds
 * the sprite at the given size and slice offset, sets Size and applies the tint. Any text setter
 * creates the text sprite if it is missing, with the default font and a wrap width of 800.
 * AdjustSize then grows the button to fit the text. OnButtonStateChanged and _UpdateTextColor keep
 * the tints in step with IsEnabled and isTouched.
 */
using Ixrivan.Engine.Services.Render2D.Nodes;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Gui.Element
{
	public class SlicedButton : ButtonBase
	{

		public SlicedButton()
		{
		}

		public SlicedButton(string image, Color normalColor, Color pressedColor, Vector2 size, int offset, string name = "")
			: base(name)
		{
			_normalColor = normalColor;
			_pressedColor = pressedColor;
			// No sprite exists yet, so this only stores the image for CreateImageRenderEntity.
			Image = GE.ImageManager[image];
			CreateImageRenderEntity(size, offset);
			Size = size;
			OnButtonStateChanged();
		}

		public SlicedButton(string image, Color normalColor, Color pressedColor, Vector2 size, int offset, string text, string font, string name = "") : this(image, normalColor, pressedColor, size, offset, name)
		{
			// Text creates the text sprite with the default font, then Font replaces the font and
			// resizes again.
			Text = text;
			Font = font;
		}

		#region properties

		public Color NormalColor
		{
			set
			{
				_normalColor = value;
				OnButtonStateChanged();
			}
		}

		public Color PressedColor
		{
			set
			{
				_pressedColor = value;
				OnButtonStateChanged();
			}
		}

		public HorizontalAlignment HorizontalAlignment
		{
			set
			{
				_horizontalAlignment = value;
				// This uses the text sprite directly, so text has to be set first.
				_textSprite.SetTextAlignment(_horizontalAlignment, _verticalAlignment);
			}
		}

		public VerticalAlignment VerticalAlignment
		{
			set
			{
				_verticalAlignment = value;
				_textSprite.SetTextAlignment(_horizontalAlignment, _verticalAlignment);
			}
		}

		public string Font
		{
			set
			{
				// Without text the font is dropped. It is not kept for later.
				if (_textSprite != null)
				{
					_textSprite.Font = value;
					AdjustSize();
				}
			}
		}

		public string Text
		{
			set
			{
				if (_textSprite == null)
				{
					CreateTextSprite();
				}
				// Text goes through the sprite's LocaleText, while TextDontLocalize writes the
				// sprite's Text directly.
				_textSprite.LocaleText = value;
				AdjustSize();
			}
		}

		public string TextDontLocalize
		{
			set
			{
				if (_textSprite == null)
				{
					CreateTextSprite();
				}
				_textSprite.Text = value;
				AdjustSize();
			}
		}

		public void SetTextAndFont(string text, string font)
		{
			if (_textSprite == null)
			{
				CreateTextSprite();
			}
			_textSprite.Text = text;
			// The Font setter already calls AdjustSize when a sprite exists, so this is a second
			// pass with the same result.
			Font = font;
			AdjustSize();
		}

		public Vector2 TextPosition
		{
			set
			{
				if (_textSprite == null)
				{
					CreateTextSprite();
				}
				_textSprite.Position = value;
			}
		}

		public Vector2 TextSize
		{
			set
			{
				if (_textSprite == null)
				{
					CreateTextSprite();
				}
				// X becomes the wrap width, and Y is truncated into ExtraLineOffset, so 30.7
				// becomes 30.
				_textSprite.MaxSymbolWidth = value.X;
				_textSprite.ExtraLineOffset = (int)value.Y;
			}
		}

		public Color NormalTextColor
		{
			set
			{
				if (_textSprite == null)
				{
					CreateTextSprite();
				}
				_normalTextColor = value;
				_UpdateTextColor();
			}
		}

		public Color DisabledTextColor
		{
			set
			{
				if (_textSprite == null)
				{
					CreateTextSprite();
				}
				_disabledTextColor = value;
				_UpdateTextColor();
			}
		}

		public AtlasImage Image
		{
			set
			{
				_image = value;
				// With an existing sprite, the image is swapped in place and the button grows to
				// fit.
				if (_buttonSprite != null)
				{
					_buttonSprite.Image = _image;
					AdjustSize();
				}
			}
		}

		#endregion

		void _UpdateTextColor()
		{
			if (_textSprite != null)
			{
				_textSprite.Color = IsEnabled ? _normalTextColor : _disabledTextColor;
			}
		}

		/// <summary>
		/// Each axis takes the larger of text size and the button's size. Text 150x30 on a 100x40
		/// button gives 150x40.
		/// </summary>
		protected void AdjustSize()
		{
			if (_buttonSprite != null && _textSprite != null)
			{
				float x = (_textSprite.Width > Size.X) ? _textSprite.Width : Size.X;
				float y = (_textSprite.Height > Size.Y) ? _textSprite.Height : Size.Y;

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
						// isTouched and _disabledColor come from ButtonBase. Pressed takes
						// priority over normal only while enabled.
						_buttonSprite.Color = _pressedColor;
					}
					else
					{
						_buttonSprite.Color = _normalColor;
					}
				}
				else
				{
					_buttonSprite.Color = _disabledColor;
				}
			}
			if (_buttonSprite != null)
			{
				AddRenderNode(_buttonSprite);
			}
		}

		protected void CreateImageRenderEntity()
		{
			if (_image != null)
			{
				// This overload uses the current Size and slice offset 0.
				_buttonSprite = new SlicedSprite(_image, Vector2.Zero, 0);
				_buttonSprite.Size = Size;
				AddRenderNode(_buttonSprite);
			}
		}

		protected void CreateImageRenderEntity(Vector2 size, int offset)
		{
			if (_image != null)
			{
				_buttonSprite = new SlicedSprite(_image, Vector2.Zero, offset);
				_buttonSprite.Size = size;
				AddRenderNode(_buttonSprite);
			}
		}

		void CreateTextSprite()
		{
			_textSprite = new BitmapFontTextSprite();
			_textSprite.Font = GuiManager.DEFAULT_FONT;
			_textSprite.SetTextAlignment(_horizontalAlignment, _verticalAlignment);
			_textSprite.Color = IsEnabled ? _normalTextColor : _disabledTextColor;
			// An initial wrap width of 800 holds until Size or TextSize replaces it.
			_textSprite.MaxSymbolWidth = 800;
			AddRenderNode(_textSprite);
		}

		protected override void CloneParamsTo(Window clone)
		{
			SlicedButton cloneButton = (SlicedButton)clone;
			cloneButton.NormalColor = _normalColor;
			cloneButton.PressedColor = _pressedColor;
			cloneButton.Image = _image;
			if (_textSprite != null)
			{
				// The clone receives the shown text through its Text setter, which creates its
				// text sprite and stores the text as LocaleText.
				cloneButton.Text = _textSprite.Text;
				cloneButton.Font = _textSprite.Font;
				// Wrap width and line offset are copied as one pair through TextSize.
				cloneButton.TextSize = new Vector2(_textSprite.MaxSymbolWidth, _textSprite.ExtraLineOffset);
				cloneButton.HorizontalAlignment = _horizontalAlignment;
				cloneButton.VerticalAlignment = _verticalAlignment;
				cloneButton.NormalTextColor = _normalTextColor;
				cloneButton.DisabledTextColor = _disabledTextColor;
				cloneButton.TextPosition = new Vector2(_textSprite.Position.X, _textSprite.Position.Y);
			}

			// The clone's background is built at this button's Size with slice offset 0.
			cloneButton.CreateImageRenderEntity(Size, 0);
			base.CloneParamsTo(clone);
		}

		protected override void OnAlphaChanged()
		{
			base.OnAlphaChanged();
			if (_textSprite != null)
			{
				_textSprite.Alpha = _alpha;
			}
		}

		protected override void OnSizeChanged()
		{
			if (_textSprite != null)
			{
				// The wrap width tracks the width, and the height is truncated into the line
				// offset: 120.9x40.5 gives 120.9 and 40.
				_textSprite.MaxSymbolWidth = Size.X;
				_textSprite.ExtraLineOffset = (int)Size.Y;
			}
		}

		protected override void OnIsEnabledChanged()
		{
			// Enabling or disabling changes the tint of both the background and the text.
			OnButtonStateChanged();
			_UpdateTextColor();
		}

		protected SlicedSprite _buttonSprite;
		protected BitmapFontTextSprite _textSprite;
		protected AtlasImage _image;
		Color _normalTextColor;
		Color _disabledTextColor;
		Color _normalColor;
		Color _pressedColor;
		protected HorizontalAlignment _horizontalAlignment;
		protected VerticalAlignment _verticalAlignment;
	}
}
