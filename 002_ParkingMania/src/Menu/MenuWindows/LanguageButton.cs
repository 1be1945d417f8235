using Ixrivan.Engine;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Localization;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// A radio button for picking a locale, shown with a flag, with text, or with an image.
    /// </summary>
    public class LanguageButton : SlicedRadioButton
    {
        private Image _flagImg;

        /// <summary>
        /// Read-only access so containers can lay out or tint the flag.
        /// </summary>
        public Image FlagImage
        {
            get { return _flagImg; }
        }

        /// <summary>
        /// Pairs the flag image name with the locale it selects.
        /// </summary>
        private void Init(string flagImageName, Locale locale)
        {
        }
        //================================================================================
        private void InitWithText(string text)
        {
        }
        //================================================================================
        private void InitWithImage(string imageName)
        {
        }
        //================================================================================
    }
}
