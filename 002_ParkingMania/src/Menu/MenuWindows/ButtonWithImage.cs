/*
 * Builds a button from a normal and a pressed image and adds one more image to it as an element.
 */
using Ixrivan.Engine;
using Ixrivan.Engine.Gui.Element;

namespace ParkingMania.Menu.MenuWindows
{
    public class ButtonWithImage : Button
    {
        public ButtonWithImage(string image, string normalImage, string pressedImage, string name = "")
 : base(normalImage, pressedImage, name)
        {
            AddElement(new Image(image));
        }
    }
}
