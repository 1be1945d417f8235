/*
 * A check button that, once checked, unchecks every other RadioButton under the same parent, so
 * each parent holds at most one checked RadioButton. Unchecking calls nothing further, so
 * CheckedChanged is raised only for checks.
 */
using System.Linq;
using Ixrivan.Engine.Gui.Element.Interfaces;

namespace Ixrivan.Engine.Gui.Element
{
	public class RadioButton : CheckButton
	{
		public RadioButton()
		{
		}

		public RadioButton(string normalImage, string pressedImage, string checkedImage, string name = null) : base(normalImage, pressedImage, checkedImage)
		{
		}

		protected override void OnCheckedChanged()
		{
			if (IsChecked)
			{
				UncheckSiblings();
				base.OnCheckedChanged();
			}
		}

		void UncheckSiblings()
		{
			if (Parent != null)
			{
				var radioButtons = Parent.Children.Where(n => n is RadioButton && n != this).Select(n => n as RadioButton);
				foreach (var rb in radioButtons)
				{
					// A sibling's setter runs its own override, which does nothing for an uncheck.
					rb.IsChecked = false;
				}
			}
		}

	}
}
