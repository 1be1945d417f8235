// Stand-in for the XmnFuse binding of the Fuse ads and analytics SDK: only the members the game
// calls. There is no Fuse server on the desktop: the analytics go to the debug output, every zone
// has a stand-in rewarded video ready, which shows nothing: asked for, it is watched to its end
// and closes on the game's next update; no remote game configuration arrives (it is
// FuseGameConfiguration's).
using System.Collections.Generic;
using System.Diagnostics;
using Foundation;
using StoreKit;

namespace XmnFuse
{
    public class XmnFuseWrapperDelegate : NSObject
    {
        public virtual void FuseAdWillClose(XmnFuseWrapper wrapper) { }

        public virtual void FuseGameConfigurationReceived(XmnFuseWrapper wrapper) { }

        public virtual void RewardedVideoCompleted(XmnFuseWrapper wrapper) { }

        public virtual void FusePurchaseVerified(XmnFuseWrapper wrapper, bool isVerified, string transactionID, string originalTransactionID) { }
    }

    public class XmnFuseWrapper : NSObject
    {
        XmnFuseWrapperDelegate _delegate;
        bool _isSessionStarted;

        public void Init(XmnFuseWrapperDelegate wrapperDelegate)
        {
            _delegate = wrapperDelegate;
        }

        public void StartSession(string apiKey, bool registerForPush)
        {
            _isSessionStarted = true;
        }

        public bool IsSessionStarted()
        {
            return _isSessionStarted;
        }

        /// <summary>
        /// The SDK's remote game configuration, which no server fills on the desktop.
        /// </summary>
        public IDictionary<string, string> GameConfiguration { get { return Fuse.FuseGameConfiguration.Values; } }

        public void DisplayNotifications()
        {
            _Track("display notifications: none");
        }

        public bool IsAdAvailableForZone(string zone)
        {
            return true;
        }

        public void DisplayAdForZone(string zone)
        {
            _Track("stand-in video watched in zone " + zone);
            MainThread.Post(() =>
            {
                _delegate.RewardedVideoCompleted(this);
                _delegate.FuseAdWillClose(this);
            });
        }

        public void RegisterIOSInAppPurchaseList(string productIDs, string titles, string descriptions, string localPrices,
            string currencyCodes, string currencySymbols, string countryCodes)
        {
            _Track("products " + productIDs + " at " + localPrices);
        }

        /// <summary>
        /// Verifies a purchase the App Store has completed.
        /// </summary>
        public void RegisterIOSInAppPurchase(SKPaymentTransaction transaction)
        {
            _Track("purchase " + transaction.Payment.ProductIdentifier + " " + transaction.TransactionState);
            if (transaction.TransactionState == SKPaymentTransactionState.Purchased)
                MainThread.Post(() => _delegate.FusePurchaseVerified(this, true, transaction.TransactionIdentifier, transaction.TransactionIdentifier));
        }

        public void RegisterEvent(string name, string paramName, string paramValue, Dictionary<string, int> variables)
        {
            _Track("event " + name + " " + paramName + "=" + paramValue);
        }

        public void RegisterLevel(int level)
        {
            _Track("level " + level);
        }

        public void RegisterCurrency(int type, int balance)
        {
            _Track("currency " + type + " = " + balance);
        }

        static void _Track(string message)
        {
            Debug.WriteLine("[Fuse] " + message);
        }
    }
}

// The binding's iOS namespace, which the game's analytics hooks (FuseEvents) import.
namespace Fuse.iOS
{
    /// <summary>
    /// The platform the binding serves; nothing of it is called.
    /// </summary>
    public static class FusePlatform
    {
    }
}
