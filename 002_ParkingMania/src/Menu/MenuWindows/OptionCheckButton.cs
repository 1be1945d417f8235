using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;

namespace ParkingMania.Menu.MenuWindows
{
    class OptionCheckButton : SlicedCheckButton
    {
        private Image _image;
        private Image _notCheckedImage;
        /// <summary>
        /// Zero, so no extra shift.
        /// </summary>
        private static readonly float _offset = 0.0f;

        /// <summary>
        /// Runs when the box is toggled to swap between the checked and unchecked images.
        /// </summary>
        protected override void OnCheckedChanged()
        {
        }
    }
}
