/*
 * A modal dialog on a darkened background that tells how many tickets, or other things of the
 * given type, are missing. Setup must be called once before showing it. Closing the inner info
 * plate closes the whole dialog.
 */
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ixrivan.Engine.Services.Localization;
using ParkingMania.Gui;
using ParkingMania.Utils;
namespace ParkingMania.Menu.MenuWindows
{
    public class NotEnoughTicketsWindow : ClosableModalWindow
    {
        private const float BKG_ALPHA = 0.6f;

        public NotEnoughTicketsWindow()
            : base("NotEnoughTicketsWindow", BKG_ALPHA)
        {
        }

        private NotEnoughInfo _infoImage;
        public void Setup(int requiredTicketsNum, NotEnoughThingToBuyType type)
        {
            _infoImage = new NotEnoughInfo();
            _infoImage.Setup(requiredTicketsNum, type);
            _infoImage.Closed += _OnInfoImageClosed;
            AddChild(_infoImage);
            _infoImage.PlaceInCenterOfParent();
        }
        private void _OnInfoImageClosed()
        {
            // Unsubscribes before Close, so the plate keeps no handler pointing at this window.
            _infoImage.Closed -= _OnInfoImageClosed;
            Close();
        }
        private class NotEnoughInfo : InfoImage
        {
            private Ixrivan.Engine.Gui.Element.Label _label;
            public void Setup(int requiredTicketsNum, NotEnoughThingToBuyType type)
        	{
                _label = new Ixrivan.Engine.Gui.Element.Label(MenuPresets.Font28, string.Empty);
                _label.IsMultiline = true;
                // As wide as the plate minus ButtonsTitleOffset on each side; the height starts at
                // 0 and the label is multiline.
                _label.Size = new Vector2(Width - 2 * MenuPresets.ButtonsTitleOffset, 0);
                // The text key is "not_enough_tickets_" followed by the enum name of type. Its {0}
                // takes requiredTicketsNum.
                _label.Text = string.Format(LocalizationService.GetText("not_enough_tickets_" + type), requiredTicketsNum);
                _label.NormalTextColor = Color.White;
                AddChild(_label);
                _label.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Top);
            }
        }
    }
}
