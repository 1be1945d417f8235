/*
 * Shows an option that is on or off: its text on the left and one of two images on the right, the
 * on image while checked, the off image otherwise. OnCheckedChanged swaps the images before it
 * hands on to the base.
 */
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;

namespace ParkingMania.Menu.MenuWindows
{
    class OptionCheckButton : SlicedCheckButton
    {
        private Image _checkedImage;
        private Image _notCheckedImage;
        private static readonly float _offset = 0.0f;

        private const string CHECKED_IMAGE_NAME = "ui/option_on.png";
        private const string NOT_CHECKED_IMAGE_NAME = "ui/option_off.png";

        /// <summary>
        /// An option that is on or off: its text on the left, the image of its state on the
        /// right. A click switches it and raises CheckedChanged.
        /// </summary>
        public OptionCheckButton(string text, Vector2 size, bool isChecked)
            : base(MenuPresets.SlicedButtonName, MenuPresets.OptionsButtonNormalColor, MenuPresets.OptionsButtonPressedColor, size, MenuPresets.SlicedButtonOffset)
        {
            var label = new Label(MenuPresets.Font25, text);
            label.NormalTextColor = MenuPresets.DarkFontColor;
            AddChild(label);
            label.SetPosition(MenuPresets.ButtonsTitleOffset, 0, WindowHAlign.Left, WindowVAlign.Center);

            _checkedImage = new Image(CHECKED_IMAGE_NAME);
            _notCheckedImage = new Image(NOT_CHECKED_IMAGE_NAME);
            // Both images are placed at the same spot on the right; visibility decides which one
            // shows.
            foreach (var image in new[] { _checkedImage, _notCheckedImage })
            {
                AddChild(image);
                image.SetPosition(MenuPresets.ButtonsTitleOffset + _offset, 0, WindowHAlign.Right, WindowVAlign.Center);
            }
            IsChecked = isChecked;
            // Called directly after IsChecked is set so the images match the starting state.
            OnCheckedChanged();
        }

        protected override void OnCheckedChanged()
        {
            _checkedImage.IsVisible = IsChecked;
            _notCheckedImage.IsVisible = !IsChecked;
            // The base runs after the images are set, so its listeners see the images already
            // swapped.
            base.OnCheckedChanged();
        }
    }
}
