/*
 * A modal window that offers tickets in three ways. The back button only closes it. The ad and buy
 * buttons close it and then raise AdsButtonClicked or BuyTicketsButtonClicked for the enclosing
 * handler. The ad button shows only while Fuse reports an ad for AD_ZONE. That check runs on each
 * show and again on each ProductInfoReceived while the window is visible. The store subscription
 * lasts from Shown to Hidden, and Dispose drops it too.
 */
using System;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using ParkingMania.Platform;
using ParkingMania.Services.Store;

namespace ParkingMania.Menu.MenuWindows
{
    public partial class WatchAdForTicketHandler : IDisposable
    {
        private class WatchAdForTicketWindow : ClosableModalWindow, IDisposable, IGuiMenu
        {
            private const float BKG_ALPHA = 0.6f;
            private static readonly Vector2 PLATE_SIZE = new Vector2(1450, 700);
            private static readonly Vector2 BUTTON_SIZE = new Vector2(420, 150);

            public event Action BuyTicketsButtonClicked;
            public event Action AdsButtonClicked;

            private readonly SlicedButton _claimAdsButton;
            private readonly SlicedButton _claimButton;
            private readonly SlicedButton _buyButton;

            /// <summary>
            /// The plate with its back (claim), ad and buy buttons.
            /// </summary>
            public WatchAdForTicketWindow()
                : base("WatchAdForTicketWindow")
            {
                var plate = MenuDialogs.CreatePlate(this, PLATE_SIZE, BKG_ALPHA, "get_tickets");
                _claimButton = MenuDialogs.CreateButton(plate, "back", BUTTON_SIZE, WindowHAlign.Left);
                // The click argument is ignored, and each handler is called with null, which none
                // of them reads.
                _claimButton.Clicked += _ => _OnClaimButtonClicked(null);
                _claimAdsButton = MenuDialogs.CreateButton(plate, "watch_ad_ticket", BUTTON_SIZE, WindowHAlign.Center);
                _claimAdsButton.Clicked += _ => _OnClaimAdsButtonClicked(null);
                _buyButton = MenuDialogs.CreateButton(plate, "buy_tickets", BUTTON_SIZE, WindowHAlign.Right);
                _buyButton.Clicked += _ => _OnBuyButtonClicked(null);
                Shown += _OnShown;
                Hidden += _OnHidden;
            }

            /// <summary>
            /// The ad button is checked each time the window shows, and again when prices come.
            /// </summary>
            private void _OnShown(Window window)
            {
                _CheckAdVisibility();
                Store.Instance.ProductInfoReceived += _OnProductInfoReceived;
            }

            private void _OnHidden(Window window)
            {
                Store.Instance.ProductInfoReceived -= _OnProductInfoReceived;
            }

            private void _CheckAdVisibility()
            {
                _claimAdsButton.IsVisible = PlatformServices.Fuse.IsAdAvailableForZone(AD_ZONE);
            }

            /// <summary>
            /// Rechecks ad visibility only while the window is shown.
            /// </summary>
            private void _OnProductInfoReceived(ProductInfo info)
            {
                if (IsVisible)
                {
                    this._CheckAdVisibility();
                }
            }

            public Window[][] GuiMenuItems
            {
                // One row of three items, in their left-to-right order on the plate; a new array
                // is built on each read.
                get { return new[] { new Window[] { _claimButton, _claimAdsButton, _buyButton } }; }
            }

            public Window GuiMenuItem
            {
                // Returns the buy button, the right-hand item of the row above.
                get { return _buyButton; }
            }

            public void Dispose()
            {
                Shown -= _OnShown;
                // Calling _OnHidden directly removes the store subscription even when the window
                // was never hidden, so a disposed window that was still shown stops hearing
                // ProductInfoReceived; removing an absent handler does nothing, and Hidden itself
                // stays subscribed.
                _OnHidden(this);
            }

            private void _OnClaimButtonClicked(ButtonBase w)
            {
                this.Close();
            }

            private void _OnClaimAdsButtonClicked(ButtonBase w)
            {
                // Closing comes before the event, so whatever the handler does runs with this
                // window already closed.
                this.Close();
                if (this.AdsButtonClicked != null)
                {
                    this.AdsButtonClicked();
                }
            }

            private void _OnBuyButtonClicked(ButtonBase w)
            {
                this.Close();
                if (this.BuyTicketsButtonClicked != null)
                {
                    this.BuyTicketsButtonClicked();
                }
            }
        }
    }
}
