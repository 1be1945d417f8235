/*
 * Shows and hides offers through the native XmnOffersWrapper, which Init creates with a theme and
 * which must exist first. IsVisible changes at once, while the wrapper's show and hide run later
 * on the main thread.
 */
using System;
using Foundation;
using Microsoft.Xna.Framework;
using XmnOffersTerms;


namespace ParkingMania.Services
{
    public class PopTheOfferIOS : IPopTheOffer
    {
        private XmnOffersWrapper _offersWrapper;

        public PopTheOfferIOS() { }

        void InvokeOnMainThread(Action action)
        {
            Game.Instance.InvokeOnMainThread(action);
        }

        public override void Init(string theme)
        {
            _offersWrapper = new XmnOffersWrapper();
            _offersWrapper.InitWithTheme(theme);
        }

        public override void Show()
        {
            IsVisible = true;
            InvokeOnMainThread(() => _offersWrapper.ShowOffers());
        }

        public override void Hide()
        {
            IsVisible = false;
            InvokeOnMainThread(() => _offersWrapper.HideOffers());
        }

        public override void CloseSession()
        {
            // Called on the calling thread, unlike Show and Hide.
            _offersWrapper.CloseOffersSession();
        }
    }
}
