/*
 * Shows one locale as a radio button: its flag on the left and the language's name next to it. The
 * chosen locale is kept in Locale for whoever reads the checked button.
 */
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Localization;
using Microsoft.Xna.Framework;

namespace ParkingMania.Menu.MenuWindows
{
    public class LanguageButton : SlicedRadioButton
    {
        private Image _flagImg;

        /// <summary>
        /// The button of a locale: its flag and the name of its language. Checking it unchecks
        /// the other language buttons beside it.
        /// </summary>
        public LanguageButton(string flagImageName, Locale locale, Vector2 size)
            : base(MenuPresets.SlicedButtonName, MenuPresets.RadioButtonNormalColor, MenuPresets.RadioButtonPressedColor, MenuPresets.RadioButtonCheckedColor, size, MenuPresets.SlicedButtonOffset)
        {
            // Init adds the flag before the text, because the text's position uses the flag's
            // width.
            Init(flagImageName, locale);
        }

        public Image FlagImage
        {
            get { return _flagImg; }
        }

        /// <summary>
        /// The locale the button selects.
        /// </summary>
        public Locale Locale { get; private set; }

        private void Init(string flagImageName, Locale locale)
        {
            Locale = locale;
            InitWithImage(flagImageName);
            // The label text is "lang_" followed by the locale's string form.
            InitWithText("lang_" + locale);
        }
        //================================================================================
        private void InitWithText(string text)
        {
            var label = new Label(MenuPresets.Font25, text);
            label.NormalTextColor = MenuPresets.DarkFontColor;
            AddChild(label);
            // The centred text is offset by half the flag's width, 50 for a 100-wide flag; with no
            // flag the offset is 0.
            label.SetPosition(_flagImg == null ? 0 : _flagImg.Width / 2, 0, WindowHAlign.Center, WindowVAlign.Center);
        }
        //================================================================================
        private void InitWithImage(string imageName)
        {
            _flagImg = new Image(imageName);
            AddChild(_flagImg);
            // The flag sits one sliced-button offset from the left edge, centred vertically.
            _flagImg.SetPosition(MenuPresets.SlicedButtonOffset, 0, WindowHAlign.Left, WindowVAlign.Center);
        }
        //================================================================================
    }
}
