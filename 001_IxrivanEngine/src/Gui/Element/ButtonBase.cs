using System;
using Ixrivan.Engine.Services.Input;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Gui.Element
{
	/// <summary>
	/// Window that takes the touches pressed on it: Pressed on the press, Released on the release
	/// and Clicked when the release is over the button. It is touched while the touch is over it,
	/// and OnButtonStateChanged shows each change.
	/// </summary>
	public class ButtonBase : Window
	{
		public ButtonBase()
		{
			IsHandlingInput = true;
		}

		public ButtonBase(string name)
			: base(name)
		{
			IsHandlingInput = true;
		}

		public event WindowEventHandler Clicked = delegate { };

		public event Action<ButtonBase> Pressed = delegate { };

		public event Action<ButtonBase> Released = delegate { };

		/// <summary>
		/// Whether a touch pressed on the button is over it.
		/// </summary>
		protected bool isTouched { get { return _isTouched; } }

		/// <summary>
		/// Tint of a disabled button.
		/// </summary>
		protected Color _disabledColor = new Color(128, 128, 128);

		/// <summary>
		/// A sprite of the named image added to the button, or null for no image.
		/// </summary>
		protected FrameSprite _CreateSprite(string imageName)
		{
			var image = imageName == null ? null : GE.ImageManager[imageName];
			if (image == null)
			{
				return null;
			}
			var sprite = new FrameSprite(image);
			AddRenderNode(sprite);
			return sprite;
		}

		/// <summary>
		/// Shows the touched and enabled state; subclasses tint or swap their images.
		/// </summary>
		protected virtual void OnButtonStateChanged()
		{
		}

		protected internal override void OnTouchEvent(Touch touch)
		{
			base.OnTouchEvent(touch);
			var touched = touch.State == TouchState.Pressed || (touch.State == TouchState.Moved && ContainsPoint(touch.Position));
			if (touch.State == TouchState.Pressed)
			{
				Pressed(this);
			}
			if (touch.State != TouchState.Released && touched != _isTouched)
			{
				_isTouched = touched;
				OnButtonStateChanged();
			}
		}

		public override void ReleaseTouch(Touch touch, bool inside)
		{
			base.ReleaseTouch(touch, inside);
			_isTouched = false;
			OnButtonStateChanged();
			Released(this);
			if (inside)
			{
				Clicked(this);
			}
		}

		bool _isTouched;
	}
}
