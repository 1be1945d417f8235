/*
 * Shows a 160-square button with a half-size "inApp" picture and the player's magnifier count as
 * "x" and a number. Refresh writes the count again from the store data; nothing in the button
 * calls it when the count changes.
 */
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Localization;
using Microsoft.Xna.Framework;
using ParkingMania.Services;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Menu.MenuWindows
{
    public class MagGlassButton : Button
    {
        /// <summary>
        /// The magnifier with the number of magnifiers the player has at its top right corner.
        /// </summary>
        public MagGlassButton()
            : base(SIZE, Vector2.Zero, "MagGlass")
        {
            _square = new Image("inApp");
            // The picture is shown at half its own size.
            _square.FixedSize = _square.Size * 0.5f;
            AddElement(_square);
            _square.PlaceInCenterOfParent();

            // The char 'x' joined with the count's string gives text such as "x3".
            _text = new Label(GuiManager.DEFAULT_FONT, 'x' + PMApplication.StoreData.MagGlasses.ToString());
            _text.NormalTextColor = Color.White;
            _text.Scale = 1.3f;
            AddElement(_text);
            // The count's top left is at the picture's horizontal middle and half a picture height
            // above the picture's top.
            _text.Position = new Vector2(_square.X + _square.Width / 2, _square.Y - _square.Height / 2);
        }

        public void Refresh()
        {
            // The count is read again from the store data, the same way the constructor reads it.
            _text.Text = "x" + PMApplication.StoreData.MagGlasses.ToString();
        }

        private Label _text;
        private Image _square;
        private static readonly Vector2 SIZE = new Vector2(160, 160);
    }
}
