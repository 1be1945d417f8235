using System;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Localization;
using Microsoft.Xna.Framework;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Services.GameContent;

namespace ParkingMania.FB.Stickers
{
    /// <summary>
    /// Opened by a click on a piece of the sticker book not stuck yet: it tells which boosters
    /// hold the piece and offers to buy one.
    /// </summary>
    public class StickerClickHandlerWnd : ClosableModalWindow
    {
        private const float BKG_ALPHA = 0.6f;
        private static readonly Vector2 PIECE_SIZE = new Vector2(150, 150);
        private static readonly Vector2 BUTTON_SIZE = new Vector2(400, 120);

        /// <summary>
        /// Raised with the booster type to buy; the window is closed first.
        /// </summary>
        public event Action<BoosterType> BuyBoosterClicked = delegate { };

        public StickerClickHandlerWnd()
            : base("StickerClickHandlerWnd", BKG_ALPHA)
        {
        }

        /// <summary>
        /// The piece and the boosters of its car type, above the OK button, which closes, and the
        /// buy button.
        /// </summary>
        public void SetupSticker(Sticker s)
        {
            var type = (BoosterType)Enum.Parse(typeof(BoosterType), s.Type.ToString());
            var info = new InfoImage();
            info.Closed += Close;
            AddChild(info);
            info.PlaceInCenterOfParent();
            var piece = new Image("boosters/" + s.ImageName);
            piece.FixedSize = PIECE_SIZE;
            info.AddChild(piece);
            piece.SetPosition(0, MenuPresets.ButtonsTitleOffset / 2, WindowHAlign.Center, WindowVAlign.Top);
            var text = new Label(MenuPresets.Font28, string.Format(LocalizationService.GetText("sticker_in_booster"), LocalizationService.GetText("booster_" + type)));
            text.NormalTextColor = Color.White;
            info.AddChild(text);
            text.SetPosition(0, piece.Bottom + MenuPresets.ButtonsTitleOffset / 4, WindowHAlign.Center, WindowVAlign.Top);
            var buyButton = new SlicedButton(MenuPresets.SlicedButtonName, MenuPresets.TicketButtonNormalColor, MenuPresets.TicketButtonPressedColor,
                                             BUTTON_SIZE, MenuPresets.SlicedButtonOffset, "buy_booster", MenuPresets.Font28);
            buyButton.HorizontalAlignment = HorizontalAlignment.Center;
            buyButton.VerticalAlignment = VerticalAlignment.Center;
            buyButton.NormalTextColor = Color.White;
            buyButton.Clicked += _ =>
            {
                Close();
                BuyBoosterClicked(type);
            };
            info.AddChild(buyButton);
            buyButton.SetPosition(0, text.Bottom + MenuPresets.ButtonsTitleOffset / 4, WindowHAlign.Center, WindowVAlign.Top);
        }

        public void ShowModal()
        {
            LayoutManager.Instance.AddWindow(this);
        }
    }
}
