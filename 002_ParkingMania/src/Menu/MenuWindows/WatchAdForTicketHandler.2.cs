using System;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Services.Ads;
using ParkingMania.Services.Store;

namespace ParkingMania.Menu.MenuWindows
{
    public partial class WatchAdForTicketHandler : IDisposable
    {
        /// <summary>
        /// Modal offering tickets by purchase or by a rewarded ad.
        /// </summary>
        private class WatchAdForTicketWindow : ClosableModalWindow, IDisposable
        {
            public event Action BuyTicketsButtonClicked;
            public event Action AdsButtonClicked;

            /// <summary>
            /// Handlers are attached each time the window is shown, so showing it twice attaches
            /// them twice.
            /// </summary>
            private void _OnShown(Window window)
            {
                // The ad button is shown only when a reward video is already cached.
                _CheckAdVisibility();
                ((ButtonBase)base.Steel.FindUiElement("claimButton")).EvClick += this._OnClaimButtonClicked;
                ((ButtonBase)base.Steel.FindUiElement("claimAdsButton")).EvClick += this._OnClaimAdsButtonClicked;
                ((ButtonBase)base.Steel.FindUiElement("buyButton")).EvClick += this._OnBuyButtonClicked;
            }

            private void _CheckAdVisibility()
            {
                IAd adService = App.Instance.AdService;
                ((BaseElement)base.Steel.FindUiElement("claimAdsButton")).IsVisible = adService.IsAdCached("zone_video_reward_ticket");
            }

            /// <summary>
            /// Rechecks ad visibility only while the window is fully shown.
            /// </summary>
            private void _OnProductInfoReceived(ProductInfo info)
            {
                if (base.TransState == WindowTransState.Shown)
                {
                    this._CheckAdVisibility();
                }
            }

            public void Dispose()
            {
            }

            private void _OnClaimButtonClicked(ButtonBase w)
            {
                this.Close();
            }

            /// <summary>
            /// The window closes before the listener runs, so the listener can open another modal.
            /// </summary>
            private void _OnClaimAdsButtonClicked(ButtonBase w)
            {
                this.Close();
                if (this.AdsButtonClicked != null)
                {
                    this.AdsButtonClicked();
                }
            }

            /// <summary>
            /// Same close-then-notify order as the ad button.
            /// </summary>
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
