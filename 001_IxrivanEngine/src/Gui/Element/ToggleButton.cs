/*
 * An abstract button whose click flips IsChecked. The IsChecked setter ignores assignments that
 * change nothing. It then calls the virtual OnCheckedChanged, which raises CheckedChanged, before
 * raising Checked or Unchecked. Overrides therefore run before those two events, and an override
 * that skips the base call also skips CheckedChanged.
 */
using System;
using Ixrivan.Engine.Services.Input;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Gui.Element
{
	public abstract class ToggleButton : ButtonBase
	{
		protected ToggleButton()
		{
			Init();
		}

		protected ToggleButton(string name) : base(name)
		{
			Init();
		}

		void Init()
		{
			Log.Info("Toggle init");
			this.IsHandlingInput = true;
			// Both constructors go through Init, so each instance subscribes to Clicked once.
			Clicked += OnClick;
		}

		protected virtual void OnCheckedChanged()
		{
			if (CheckedChanged != null) CheckedChanged(this);
		}

		public bool IsChecked
		{
			get
			{
				return _isChecked;
			}
			set
			{
				// Repeating the current value raises no events, which also stops radio siblings
				// from reacting again.
				if (_isChecked == value)
				{
					return;
				}

				_isChecked = value;
				OnCheckedChanged();
				if (_isChecked)
				{
					if (Checked != null) Checked(this);
				}
				else
				{
					if (Unchecked != null) Unchecked(this);
				}
			}
		}

		public event Action<ToggleButton> CheckedChanged = delegate { };

		public event Action<ToggleButton> Checked = delegate { };

		public event Action<ToggleButton> Unchecked = delegate { };

		private void OnClick(Window button)
		{
			Log.Info("ToggleButton");
			this.IsChecked = !this.IsChecked;
		}

		bool _isChecked;
	}
}
