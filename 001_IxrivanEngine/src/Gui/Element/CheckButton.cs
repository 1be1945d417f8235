using Ixrivan.Engine.Services.Render2D.Nodes;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Gui.Element
{
	/// <summary>
	/// Toggle button showing its checked image while checked, else its pressed image while
	/// touched, else its normal image.
	/// </summary>
	public class CheckButton : ToggleButton
	{
		public CheckButton()
		{
		}

		/// <summary>
		/// The button takes the normal image's size.
		/// </summary>
		public CheckButton(string normalImage, string pressedImage, string checkedImage)
		{
			_normalSprite = _CreateSprite(normalImage);
			_pressedSprite = _CreateSprite(pressedImage);
			_checkedSprite = _CreateSprite(checkedImage);
			if (_normalSprite != null)
			{
				Size = new Vector2(_normalSprite.Width, _normalSprite.Height);
			}
			OnButtonStateChanged();
		}

		protected override void OnCheckedChanged()
		{
			base.OnCheckedChanged();
			OnButtonStateChanged();
		}

		protected override void OnButtonStateChanged()
		{
			var shown = IsChecked && _checkedSprite != null ? _checkedSprite
				: isTouched && _pressedSprite != null ? _pressedSprite
				: _normalSprite;
			foreach (var sprite in new[] { _normalSprite, _pressedSprite, _checkedSprite })
			{
				if (sprite != null)
				{
					sprite.IsVisible = sprite == shown;
				}
			}
		}

		FrameSprite _normalSprite;
		FrameSprite _pressedSprite;
		FrameSprite _checkedSprite;
	}
}
