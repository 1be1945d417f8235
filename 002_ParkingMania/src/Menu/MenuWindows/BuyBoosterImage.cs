using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Schedule;
using ParkingMania.Globals;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Store.InternalPurchases;
using ParkingMania.Services.Timers.BackgroundTimer;

namespace ParkingMania.Menu.MenuWindows
{
    //================================================================================
    internal class BuyBoosterImage : SlicedImage, IDisposable
    {
        /// <summary>
        /// Starts with an empty delegate so raising it never needs a null check.
        /// </summary>
        public event Action<BoosterType> BuyButtonClicked = delegate { };

        public void Update()
        {
        }

        private void _OnBuyButtonClicked(Window window)
        {
        }

        #region IDisposable implementation

        //========================================================================
        public void Dispose()
        {
        }
        //========================================================================

        #endregion

        //========================================================================
        private void _StartAnim()
        {
        }
        //========================================================================
        private void _StopAnim()
        {
        }
        //========================================================================
        private bool _IsFreeBooster
        {
            // Always false here, so the free-booster path is never taken.
            get
            {
                return false;
            }
        }
        //========================================================================
        private string _PriceString
        {
            get
            {
                // Price is read at tier 2 and joined with the localized coin word, then
                // upper-cased for display.
                return (_type.GetPrice(2) + " " + Cfg.Instance["Coin"]).ToUpper();
            }
        }
        //========================================================================

        private SlicedButton _buyBoosterBtn;
        /// <summary>
        /// Kept alongside the buy button so the tile can switch between paying and opening a free
        /// booster.
        /// </summary>
        private SlicedButton _openFreeBoosterBtn;
        private BoosterType _type;
        /// <summary>
        /// The scale-down and scale-up pair drives the pulsing animation started and stopped by
        /// _StartAnim and _StopAnim.
        /// </summary>
        private ScaleTo _scaleDown;
        private ScaleTo _scaleUp;
        private Image _opennow;
        private LocalPriceLabel _price;
    }
    //================================================================================
}
