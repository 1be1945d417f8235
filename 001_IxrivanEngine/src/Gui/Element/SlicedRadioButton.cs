/*
 * A sliced check button that acts as a radio button among SlicedRadioButton siblings. It adds a
 * second sliced sprite of the same image, tinted CheckedColor and visible only while checked. Both
 * CreateImageRenderEntity overrides build the button sprite and the checked sprite with the same
 * anchor rules. _UpdateCheckedSprite sets the checked sprite's tint, size and visibility on every
 * check change, state change and colour change.
 */
using System.Linq;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Gui.Element
{
	public class SlicedRadioButton : SlicedCheckButton
	{
		public SlicedRadioButton()
		{
		}

		/// <summary>
		/// The base constructor calls the virtual CreateImageRenderEntity and OnButtonStateChanged,
		/// which resolve to the overrides here. The checked sprite therefore exists and is updated
		/// with the initialised white tint before CheckedColor is set.
		/// </summary>
		public SlicedRadioButton(string image, Color normalColor, Color pressedColor, Color checkedColor, Vector2 size, int offset, string name = "") 
			: base(image, normalColor, pressedColor, size, offset, name)
		{
			CheckedColor = checkedColor;
		}

		protected override void OnCheckedChanged()
		{
			// The checked sprite is updated for both check and uncheck. Only a check goes on to
			// siblings and the event.
			_UpdateCheckedSprite();
			if (IsChecked)
			{
				// Each unchecked sibling runs this override too, which hides its checked sprite.
				UncheckSiblings();
				base.OnCheckedChanged();
			}
		}

		void UncheckSiblings()
		{
			if (Parent != null)
			{
				// Only SlicedRadioButton siblings are affected. Plain RadioButtons under the same
				// parent keep their state.
				var radioButtons = Parent.Children.Where(n => n is SlicedRadioButton && n != this).Select(n => n as SlicedRadioButton);

				foreach (var rb in radioButtons)
				{
					rb.IsChecked = false;
				}
			}
		}

		SlicedSprite _checkedSprite;
		/// <summary>
		/// White until CheckedColor is assigned.
		/// </summary>
		Color _checkedColor = Color.White;

		/// <summary>
		/// Tint of the sprite drawn over the button while it is checked.
		/// </summary>
		public Color CheckedColor
		{
			set
			{
				_checkedColor = value;
				_UpdateCheckedSprite();
			}
		}

		/// <summary>
		/// The checked sprite shows only while the button is checked, at the button's size.
		/// </summary>
		void _UpdateCheckedSprite()
		{
			if (_checkedSprite != null)
			{
				_checkedSprite.Color = _checkedColor;
				// The checked sprite gets its size only here, never at creation, so it follows the
				// window's Size at each update.
				_checkedSprite.Size = Size;
				_checkedSprite.IsVisible = IsChecked;
			}
		}

		protected override void OnButtonStateChanged()
		{
			base.OnButtonStateChanged();
			_UpdateCheckedSprite();
		}

		protected override void CreateImageRenderEntity()
		{
			if (Image != null)
			{
				// The base's image and alignment fields are private, so their getters are used.
				_buttonSprite = new SlicedSprite(Image, Vector2.Zero, 0);
				switch (HorizontalAlignment)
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
				switch (VerticalAlignment)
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
				_buttonSprite.Size = Size;
				AddRenderNode(_buttonSprite);

				// The checked sprite uses the same image and slice offset as the button sprite,
				// and the vertical switch again decides the final anchor.
				_checkedSprite = new SlicedSprite(Image, Vector2.Zero, 0);
				switch (HorizontalAlignment)
				{
					case HorizontalAlignment.Left:
						_checkedSprite.AnchorPoint = new Vector2(0, 0.5f);
						break;
					case HorizontalAlignment.Center:
						_checkedSprite.AnchorPoint = new Vector2(0.5f, 0.5f);
						break;
					case HorizontalAlignment.Right:
						_checkedSprite.AnchorPoint = new Vector2(1, 0.5f);
						break;
				}
				switch (VerticalAlignment)
				{
					case VerticalAlignment.Bottom:
						_checkedSprite.AnchorPoint = new Vector2(0.5f, 1);
						break;
					case VerticalAlignment.Center:
						_checkedSprite.AnchorPoint = new Vector2(0.5f, 0.5f);
						break;
					case VerticalAlignment.Top:
						_checkedSprite.AnchorPoint = new Vector2(0.5f, 0);
						break;
				}
				AddRenderNode(_checkedSprite);
			}
		}

		protected override void CreateImageRenderEntity(Vector2 size, int offset)
		{
			if (Image != null)
			{
				// The button sprite takes the explicit size. The checked sprite is sized later by
				// _UpdateCheckedSprite.
				_buttonSprite = new SlicedSprite(Image, Vector2.Zero, offset);
				switch (HorizontalAlignment)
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
				switch (VerticalAlignment)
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
				_buttonSprite.Size = size;
				AddRenderNode(_buttonSprite);

				// The slice offset is shared, so both sprites cut the image the same way.
				_checkedSprite = new SlicedSprite(Image, Vector2.Zero, offset);
				switch (HorizontalAlignment)
				{
					case HorizontalAlignment.Left:
						_checkedSprite.AnchorPoint = new Vector2(0, 0.5f);
						break;
					case HorizontalAlignment.Center:
						_checkedSprite.AnchorPoint = new Vector2(0.5f, 0.5f);
						break;
					case HorizontalAlignment.Right:
						_checkedSprite.AnchorPoint = new Vector2(1, 0.5f);
						break;
				}
				switch (VerticalAlignment)
				{
					case VerticalAlignment.Bottom:
						_checkedSprite.AnchorPoint = new Vector2(0.5f, 1);
						break;
					case VerticalAlignment.Center:
						_checkedSprite.AnchorPoint = new Vector2(0.5f, 0.5f);
						break;
					case VerticalAlignment.Top:
						_checkedSprite.AnchorPoint = new Vector2(0.5f, 0);
						break;
				}
				AddRenderNode(_checkedSprite);
			}
		}
	}
}
