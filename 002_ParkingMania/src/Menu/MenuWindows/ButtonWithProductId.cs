/*
 * Gives a plain button a store ProductId, so a click handler can read which product the pressed
 * button stands for; the id stays unset until assigned.
 */
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Services.Store;

namespace ParkingMania.Menu.MenuWindows
{
    public class ButtonWithProductId : Button
    {
        public ButtonWithProductId()
            : base()
        {
        }

        public ButtonWithProductId(string normalImage, string pressedImage, string name = "")
            : base(normalImage, pressedImage, name)
        {
        }

        public ProductId ProductId { get; set; }
    }
}
