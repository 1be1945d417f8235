using Ixrivan.Engine;
using Ixrivan.Engine.Atlases;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Localization;
using Microsoft.Xna.Framework;
using ParkingMania.Services;

namespace ParkingMania.Menu.MenuWindows
{
    public class MagGlassButton : Button
    {
        public MagGlassButton()
        {
            // Shown at half scale, centred on the button.
            _square = new Image("inApp");
            _square.LocalScaleX = 0.5f;
            _square.LocalScaleY = 0.5f;
            _square.LocalPositionX = 0;
            _square.LocalPositionY = 0;
            AddElement(_square);

            // The literal starts with a Latin 'x' here; Refresh uses a different character that
            // looks the same.
            _text = new Label('x' + Engine.Instance.SaveService.SaveData.MultiplierX.ToString(), "default", "", Color.White);
            // Puts the label at the image's top-right corner, half a width right and half a height
            // up.
            _text.LocalPositionX = _square.Width / 2;
            _text.LocalPositionY = -_square.Height / 2;
            _text.LocalScaleX = 1.3f;
            _text.LocalScaleY = 1.3f;
            AddElement(_text);
        }

        public void Refresh()
        {
            // This character is not the Latin one used in the constructor, so text comparison or
            // font glyphs may differ.
            _text.Text = "х" + Engine.Instance.SaveService.SaveData.MultiplierX.ToString();
        }

        private Label _text;
        private Image _square;
    }
}
