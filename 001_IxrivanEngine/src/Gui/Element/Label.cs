/*
 * Shows bitmap-font text as a window. Text, font, alignment and colours are kept in fields. They
 * are applied to a BitmapFontTextSprite that UpdateSprite creates on the first non-empty text and
 * removes when the text becomes empty. Most setters end in UpdateSprite or SetTextColor. The
 * window's Size follows the sprite's measured size, and the text colour follows IsEnabled.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Ixrivan.Engine.Services.Input;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Gui.Element
{
	public class Label : Window
	{
		public Label()
		{
			// No text is set, so no sprite exists until Text is assigned.
			_fontName = GuiManager.DEFAULT_FONT;
		}

		public Label(string fontName, string text)
		{
			_fontName = fontName;
			_text = text;
			UpdateSprite();
		}

		public void Clear()
		{
			_text = string.Empty;
			UpdateSprite();
		}

		public string Text
		{
			get
			{
				return _text;
			}

			set
			{
				_text = value;
				UpdateSprite();
			}
		}

		public string Font
		{
			set
			{
				_fontName = value;

				// With no sprite, the font is only stored, and the next UpdateSprite applies it.
				if (_textSprite == null)
				{
					return;
				}

				_textSprite.Font = _fontName;
				_textSprite.LocaleText = _text;
				SetTextColor();
				// UpdateSprite runs again so the text is measured with the new font and Size
				// follows it.
				UpdateSprite();
			}
		}

		public HorizontalAlignment TextAlignmentH
		{
			set
			{
				_textAlignH = value;
				// With no sprite yet, the alignment is only stored and is used once text is set.
				_textSprite?.SetTextAlignment(_textAlignH, _textAlignV);
			}
		}

		public VerticalAlignment TextAlignmentV
		{
			set
			{
				_textAlignV = value;
				_textSprite?.SetTextAlignment(_textAlignH, _textAlignV);
			}
		}

		public void SetTextAlignment(HorizontalAlignment textAlignH, VerticalAlignment textAlignV)
		{
			_textAlignH = textAlignH;
			_textAlignV = textAlignV;
			_textSprite?.SetTextAlignment(_textAlignH, _textAlignV);
		}

		public bool IsMultiline
		{
			set
			{
				// Changing this rebuilds the line-break settings through UpdateSprite.
				_isMultiline = value;
				UpdateSprite();
			}
		}

		public void EnableVerticalScrolling()
		{
			// This uses the sprite directly, so non-empty text has to be set before calling it.
			_textSprite.IsScrollingEnabled = true;
		}

		public int LineSpacing
		{
			set
			{
				// This turns scrolling on as well. The value goes to ExtraLineOffset, and the next
				// UpdateSprite resets it to 0.
				_textSprite.IsScrollingEnabled = true;
				_textSprite.ExtraLineOffset = value;
			}
		}

		public Color NormalTextColor
		{
			set
			{
				_normalTextColor = value;
				SetTextColor();
			}
		}

		public Color DisabledTextColor
		{
			set
			{
				_disabledTextColor = value;
				SetTextColor();
			}
		}

		public override float Scale
		{
			set
			{
				base.Scale = value;
				if (_textSprite != null)
				{
					// The glyphs are drawn at the window's scale.
					_textSprite.ApplyScale(value);
				}
			}
		}

		void UpdateSprite()
		{
			// Null or empty text removes the sprite and leaves a 20x20 placeholder size.
			if (string.IsNullOrEmpty(_text))
			{
				if (_textSprite != null)
				{
					RemoveRenderNode(_textSprite);
					_textSprite = null;
				}
				Size = new Vector2(20, 20);
			}
			else
			{
				if (_textSprite == null)
				{
					_textSprite = new BitmapFontTextSprite();
					AddRenderNode(_textSprite);
				}
				// Spacing is reset on every update, so LineSpacing has to be applied again after
				// any text change.
				_textSprite.LineSpacing = 0;
				_textSprite.ExtraLineOffset = 0;
				_textSprite.SetTextAlignment(_textAlignH, _textAlignV);
				_textSprite.Font = _fontName;
				// Wrap width comes from the size before this update. Size is then replaced
				// by the text size at the end.
				_textSprite.MaxSymbolWidth = Size.X;
				_textSprite.LocaleText = _text;
				SetTextColor();
				if (_isMultiline)
				{
					// The token is the two characters backslash and n in the text, not a newline
					// character.
					_textSprite.LineBreakTokens = new[]
					{
						"\\n"
					};
				}
				else
				{
					// Single-line text also switches scrolling off, even if it was enabled
					// earlier.
					_textSprite.IsScrollingEnabled = false;
					_textSprite.LineBreakTokens = null;
				}
				// The window takes the measured text size, which becomes the wrap width on the
				// next update.
				Size = new Vector2(_textSprite.Width, _textSprite.Height);
			}
		}

		protected override void CloneParamsTo(Window clone)
		{
			Label cloneLabel = (Label)clone;
			cloneLabel.Text = _text;
			cloneLabel.Font = _fontName;
			cloneLabel.TextAlignmentH = _textAlignH;
			cloneLabel.TextAlignmentV = _textAlignV;
			cloneLabel.NormalTextColor = _normalTextColor;
			cloneLabel.DisabledTextColor = _disabledTextColor;
			// IsMultiline runs UpdateSprite, which resets spacing, so scrolling and LineSpacing
			// are copied after it.
			cloneLabel.IsMultiline = _isMultiline;
			// Text is copied first so the clone's sprite exists before the font and alignment
			// setters that apply to it.
			if (_textSprite != null && _textSprite.IsScrollingEnabled)
			{
				cloneLabel.EnableVerticalScrolling();
			}
			if (_textSprite != null)
			{
				cloneLabel.LineSpacing = _textSprite.ExtraLineOffset;
			}
			base.CloneParamsTo(clone);
		}

		protected override void OnAlphaChanged()
		{
			if (_textSprite != null)
			{
				_textSprite.Alpha = _alpha;
			}
		}

		protected override void OnColorChanged()
		{
			SetTextColor();
		}

		protected override void OnIsEnabledChanged()
		{
			SetTextColor();
		}

		protected override void OnSizeChanged()
		{
			if (_textSprite != null)
			{
				// The wrap width is the part of the width right of the anchor. A width of 200 with
				// anchor X 0.5 gives 100. min is that value minus the current wrap width, so with
				// a positive wrap width the result is 100.
				float max = Size.X - AnchorPoint.X * Size.X;
				float min = Size.X - AnchorPoint.X * Size.X - _textSprite.MaxSymbolWidth;
				_textSprite.MaxSymbolWidth = Math.Max(max, min);
			}
		}

		void SetTextColor()
		{
			if (_textSprite == null)
			{
				return;
			}

			// Enabled labels use the normal colour and disabled labels use the disabled colour.
			if (IsEnabled)
			{
				_textSprite.Color = _normalTextColor;
			}
			else
			{
				_textSprite.Color = _disabledTextColor;
			}
		}

		BitmapFontTextSprite _textSprite;
		Microsoft.Xna.Framework.Color _normalTextColor;
		Microsoft.Xna.Framework.Color _disabledTextColor;
		string _fontName;
		string _text;
		HorizontalAlignment _textAlignH;
		VerticalAlignment _textAlignV;
		bool _isMultiline;
	}
}
