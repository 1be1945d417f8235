/*
 * A modal special-offer window: a plate with a title, text, a buy button and a back button.
 * Clicking buy only raises BuyButtonClicked; the owner makes the payment and closes the window
 * when the purchase arrives. UpdatePrice lets the owner replace the buy label with the store's
 * price text once it is known.
 */
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ParkingMania.Gui;
using Ixrivan.Engine.Gui.Element;
using System;

namespace ParkingMania.Menu.MenuWindows
{
    class SpecialOfferWindow : ClosableModalWindow, IGuiMenu, IBackKeyHandler
    {
        /// <summary>
        /// An empty default delegate, so the buy button can raise the event with no subscriber.
        /// </summary>
        public event Action BuyButtonClicked = delegate { };

        private static readonly Vector2 PLATE_SIZE = new Vector2(1200, 760);
        private static readonly Vector2 BUTTON_SIZE = new Vector2(440, 150);
        private const float BKG_ALPHA = 0.6f;

        /// <summary>
        /// The offer on a plate: its title and text, the buy button, which shows the price once
        /// it is known, and the back button.
        /// </summary>
        public SpecialOfferWindow()
            : base("SpecialOfferWindow", BKG_ALPHA)
        {
            var plate = new SlicedImage(MenuPresets.SlicedButtonName, PLATE_SIZE, MenuPresets.SlicedButtonOffset, MenuPresets.InfoImageColor);
            plate.Size = PLATE_SIZE;
            AddChild(plate);
            plate.PlaceInCenterOfParent();

            var title = new Label(MenuPresets.Font28, "special_offer");
            title.NormalTextColor = MenuPresets.BankImageColor;
            plate.AddChild(title);
            title.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Top);

            var text = new Label(MenuPresets.Font25, "special_offer_text");
            text.Size = new Vector2(PLATE_SIZE.X - 2 * MenuPresets.ButtonsTitleOffset, 0);
            text.IsMultiline = true;
            text.NormalTextColor = Color.White;
            plate.AddChild(text);
            text.SetPosition(0, title.Bottom + MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Top);

            _buyBtn = new SlicedButton(MenuPresets.SlicedButtonName, MenuPresets.GreenButtonNormalColor, MenuPresets.GreenButtonPressedColor,
                                       BUTTON_SIZE, MenuPresets.SlicedButtonOffset, "buy", MenuPresets.Font28);
            _buyBtn.HorizontalAlignment = HorizontalAlignment.Center;
            _buyBtn.VerticalAlignment = VerticalAlignment.Center;
            _buyBtn.NormalTextColor = Color.White;
            _buyBtn.Clicked += _ => _BuyButtonClicked(_buyBtn);
            plate.AddChild(_buyBtn);
            _buyBtn.SetPosition(MenuPresets.ButtonsTitleOffset, MenuPresets.ButtonsTitleOffset, WindowHAlign.Right, WindowVAlign.Bottom);

            var backBtn = new SlicedButton(MenuPresets.SlicedButtonName, MenuPresets.BackButtonNormalColor, MenuPresets.BackButtonPressedColor,
                                           BUTTON_SIZE, MenuPresets.SlicedButtonOffset, "back", MenuPresets.Font28);
            backBtn.HorizontalAlignment = HorizontalAlignment.Center;
            backBtn.VerticalAlignment = VerticalAlignment.Center;
            backBtn.NormalTextColor = Color.White;
            backBtn.Clicked += _ => _OnBackButtonClicked(backBtn);
            plate.AddChild(backBtn);
            // Buy sits at the bottom right and back at the bottom left, with the same margins.
            backBtn.SetPosition(MenuPresets.ButtonsTitleOffset, MenuPresets.ButtonsTitleOffset, WindowHAlign.Left, WindowVAlign.Bottom);
        }

        public void UpdatePrice(string str)
        {
            // TextDontLocalize shows the string as given instead of looking it up as a key, so the
            // formatted price replaces "buy".
            _buyBtn.TextDontLocalize = str;
        }

        private void _OnBackButtonClicked(ButtonBase button)
        {
            Close();
        }

        private SlicedButton _buyBtn;

        private void _BuyButtonClicked(ButtonBase button)
        {
            // The window stays open after a buy click; closing it is left to the owner.
            BuyButtonClicked();
        }

        Window[][] IGuiMenu.GuiMenuItems
        {
            get { return null; }
        }

        Window IGuiMenuBase.GuiMenuItem { get { return null; } }
    }
}
