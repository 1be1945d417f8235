using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using UIKit;
using XmnFuse;
using StoreKit;
using Ixrivan.Engine.Services;

namespace ParkingMania.Services
{
    partial class FuseIOS : IFuse
    {        
        public delegate void IOSPurchaseVerificationCallback(bool isVerified, string transactionID, string originalTransactionID);
        IOSPurchaseVerificationCallback _iosPurchaseVerificationCallback = delegate { };

        XmnFuseWrapper _fuseWrapper;
        XmnFuseWrapperDelegate _fuseWrapperDelegate;


        public event IOSPurchaseVerificationCallback IOSPurchaseVerified
        {
            add { _iosPurchaseVerificationCallback += value; }
            remove { _iosPurchaseVerificationCallback -= value; }
        }
        
        ILogger _logger;
	   
        public FuseIOS()
        {            
            _logger = LoggerFactory.CreateLogger(typeof(FuseIOS));
            Instance = this;
        }

        /// <summary>
        /// The Fuse service; the iOS store registers its products and purchases with it.
        /// </summary>
        public static FuseIOS Instance { get; private set; }

        /// <summary>
        /// Fuse works once its session has started.
        /// </summary>
        public bool IsSupported
        {
            get { return ServicesAvailability.IsFuseAvailable && IsSessionStarted; }
        }

        string _adZone;

        void InvokeOnMainThread(Action action)
        {
            Microsoft.Xna.Framework.Game.Instance.InvokeOnMainThread(action);
        }

        void _OnGameConfigurationReceived()
        {
            _logger.LogInfo("[FuseIOS] Game configuration received: " + string.Join(", ", GameConfiguration.Keys));
        }

        void _OnRewardedVideoCompleted()
        {
            RaiseRewardedVideoWatched(_adZone);
        }

        void _OnIOSPurchaseVerified(bool isVerified, string transactionID, string originalTransactionID)
        {
            _iosPurchaseVerificationCallback(isVerified, transactionID, originalTransactionID);
        }

        public override void Init()
        {
            _fuseWrapper = new XmnFuseWrapper();
            _fuseWrapperDelegate = new FuseWrapperDelegate(this);
            
            _fuseWrapper.Init(_fuseWrapperDelegate);
        }

        public override void StartSession(string apiKey)
        {
            _fuseWrapper.StartSession(apiKey, true);
        }

        public override bool IsSessionStarted
        {
            get { return _fuseWrapper.IsSessionStarted(); }
        }

        public override void DisplayNotifications()
        {
            InvokeOnMainThread(() => _fuseWrapper.DisplayNotifications());
        }

        public override bool IsAdAvailableForZone(string zone)
        {
            return _fuseWrapper.IsAdAvailableForZone(zone);
        }

        public override void DisplayAdForZone(string zone)
        {
            _adZone = zone;
            InvokeOnMainThread(() => _fuseWrapper.DisplayAdForZone(zone));
        }

        public override IDictionary<string, string> GameConfiguration
        {
            get { return _fuseWrapper.GameConfiguration; }
        }

        static Func<KeyValuePair<NSObject, NSObject>, string> _fGetDictKeyAsString = kvp => (NSString)kvp.Key;
        static Func<KeyValuePair<NSObject, NSObject>, string> _fGetDictValueAsString = kvp => (NSString)kvp.Value;

        public override void RegisterIOSInAppPurchaseList(SKProductsResponse response)
        {            
            string productIDs = null;
            string titles = null;
            string descriptions = null;
            string localPrices = null;
            string currencyCodes = null;
            string currencySymbols = null;
            string countryCodes = null;

            if (response != null)
            {
                var products = response.Products;
                productIDs = string.Join(",", (from p in products select p.ProductIdentifier));
                titles = string.Join(",", (from p in products select p.LocalizedTitle));
                descriptions = string.Join(",", (from p in products select p.LocalizedDescription));
                localPrices = string.Join(",", (from p in products select p.Price.FloatValue.ToString()));
                currencyCodes = string.Join(",", (from p in products select p.PriceLocale.CurrencyCode));
                currencySymbols = string.Join(",", (from p in products select p.PriceLocale.CurrencySymbol));
                countryCodes = string.Join(",", (from p in products select p.PriceLocale.CountryCode));

#if DEBUG
                var invalid = string.Join(",", (from p in response.InvalidProducts select p));
                _logger.LogInfo("  Invalid products: " + invalid);
#endif
            }
            else
            {
#if DEBUG
                //response is null, but we still need to send the product list to Fuse anyway to activate it
                //so use static data here
                productIDs = "com.example.parking.no_ads,com.example.parking.gold10,com.example.parking.gold60";
                titles = "No Ads|Gold x 10|Gold x 60";
                descriptions = "No Ads during the whole gameplay|10 Gold coins for you|60 Gold coins for your game!";
                localPrices = "0.99|0.99|2.99";
                currencyCodes = "USD|USD|USD";
                currencySymbols = "$|$|$";
                countryCodes = "US|US|US";
#endif
            }

            _fuseWrapper.RegisterIOSInAppPurchaseList(productIDs, titles, descriptions, localPrices,
            currencyCodes, currencySymbols, countryCodes);
        }

        public override void RegisterIOSInAppPurchase(SKPaymentTransaction transaction)
        {
            _fuseWrapper.RegisterIOSInAppPurchase(transaction);
        }

        public override void RegisterEvent(string name, string paramName, string paramValue, Dictionary<string, int> variables)
        {
            _fuseWrapper.RegisterEvent(name, paramName, paramValue, variables);
        }

        public override void RegisterLevel(int level)
        {
            _fuseWrapper.RegisterLevel(level);
        }

        public override void RegisterCurrency(int type, int balance)
        {
            _fuseWrapper.RegisterCurrency(type, balance);
        }

        static Func<int, NSNumber> _fTransformDictKeyToNSNumber = k => new NSNumber(k);

        /// <summary>
        /// Wrapper around native iOS Fuse.
        /// </summary>
        private class FuseWrapperDelegate : XmnFuseWrapperDelegate
        {
            FuseIOS _fuse;
            ILogger _logger;

            public FuseWrapperDelegate(FuseIOS fuse)
            {
                _fuse = fuse;                
            }

            public override void FuseAdWillClose(XmnFuseWrapper wrapper)
            {
                _fuse.RaiseAdWillClose();
            }

            public override void FuseGameConfigurationReceived(XmnFuseWrapper wrapper)
            {
                _fuse._OnGameConfigurationReceived();
            }
                        
            public override void RewardedVideoCompleted(XmnFuseWrapper wrapper)
            {
                _fuse._OnRewardedVideoCompleted();
            }

            public override void FusePurchaseVerified(XmnFuseWrapper wrapper, bool isVerified, string tID, string origTID)
            {
                _fuse._OnIOSPurchaseVerified(isVerified, tID, origTID);
            }
        }        
    }
}
