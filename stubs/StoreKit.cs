// Stand-in for Xamarin.iOS's StoreKit (billing): only the members the store code calls. It answers
// unpaid: the products and their prices come from AppStoreStandIn, every payment ends Failed unless
// a test pays it through AppStoreStandIn, and a restore restores nothing. Like the App Store, it
// answers later, on the main thread.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Foundation;

namespace StoreKit
{
    public enum SKPaymentTransactionState
    {
        Purchasing,
        Purchased,
        Failed,
        Restored,
        Deferred
    }

    /// <summary>
    /// The stand-in's side of the App Store (not a StoreKit type): the products on sale with their
    /// prices in US dollars, and the payments a test has paid.
    /// </summary>
    public static class AppStoreStandIn
    {
        static readonly HashSet<string> _paid = new HashSet<string>();

        public static readonly Dictionary<string, string> Prices = new Dictionary<string, string>
        {
            { "All", "9.99" },
            { "AdsRemoval", "2.99" },
            { "GoldenCar", "1.99" },
            { "LevelPack1", "0.99" },
            { "LevelPack2", "0.99" },
            { "LevelPack3", "0.99" },
            { "CoinPack1", "0.99" },
            { "CoinPack2", "1.99" },
            { "CoinPack3", "4.99" },
            { "CoinPack4", "9.99" },
            { "TicketPack", "0.99" },
            { "DoubleCoins", "2.99" },
            { "MagnifyingGlass", "0.99" },
        };

        /// <summary>
        /// Lets the next payment of the product end Purchased. Only a test calls this.
        /// </summary>
        public static void PayNextPayment(string productIdentifier)
        {
            lock (_paid)
                _paid.Add(productIdentifier);
        }

        internal static bool TakePaid(string productIdentifier)
        {
            lock (_paid)
                return _paid.Remove(productIdentifier);
        }
    }

    public class SKProduct : NSObject
    {
        internal SKProduct(string productIdentifier, string price)
        {
            ProductIdentifier = productIdentifier;
            LocalizedTitle = productIdentifier;
            LocalizedDescription = productIdentifier;
            Price = new NSDecimalNumber(price);
            PriceLocale = new NSLocale("US", "USD", "$");
        }

        public string ProductIdentifier { get; }

        public string LocalizedTitle { get; }

        public string LocalizedDescription { get; }

        public NSDecimalNumber Price { get; }

        public NSLocale PriceLocale { get; }
    }

    public class SKProductsResponse : NSObject
    {
        internal SKProductsResponse(SKProduct[] products, string[] invalidProducts)
        {
            Products = products;
            InvalidProducts = invalidProducts;
        }

        public SKProduct[] Products { get; }

        public string[] InvalidProducts { get; }
    }

    public class SKRequest : NSObject
    {
    }

    public class SKProductsRequestDelegate : NSObject
    {
        public virtual void ReceivedResponse(SKProductsRequest request, SKProductsResponse response) { }

        public virtual void RequestFailed(SKRequest request, NSError error) { }

        public virtual void RequestFinished(SKRequest request) { }
    }

    public class SKProductsRequest : SKRequest
    {
        readonly string[] _ids;

        public SKProductsRequest(NSSet productIdentifiers) { _ids = productIdentifiers.Strings; }

        public SKProductsRequestDelegate Delegate { get; set; }

        /// <summary>
        /// Answers with the requested products the stand-in sells; the others come back invalid.
        /// </summary>
        public void Start()
        {
            var products = _ids.Where(AppStoreStandIn.Prices.ContainsKey).Select(id => new SKProduct(id, AppStoreStandIn.Prices[id])).ToArray();
            var invalid = _ids.Where(id => !AppStoreStandIn.Prices.ContainsKey(id)).ToArray();
            MainThread.Post(() =>
            {
                Delegate?.ReceivedResponse(this, new SKProductsResponse(products, invalid));
                Delegate?.RequestFinished(this);
            });
        }
    }

    public class SKPayment : NSObject
    {
        public string ProductIdentifier { get; private set; }

        public static SKPayment CreateFrom(SKProduct product)
        {
            return new SKPayment { ProductIdentifier = product.ProductIdentifier };
        }
    }

    public class SKPaymentTransaction : NSObject
    {
        static int _lastId;

        internal SKPaymentTransaction(SKPayment payment)
        {
            Payment = payment;
            TransactionIdentifier = (++_lastId).ToString(CultureInfo.InvariantCulture);
        }

        public SKPayment Payment { get; }

        public string TransactionIdentifier { get; }

        public SKPaymentTransactionState TransactionState { get; internal set; }
    }

    public class SKPaymentTransactionObserver : NSObject
    {
        public virtual void UpdatedTransactions(SKPaymentQueue queue, SKPaymentTransaction[] transactions) { }

        public virtual void RestoreCompletedTransactionsFinished(SKPaymentQueue queue) { }

        public virtual void RestoreCompletedTransactionsFailedWithError(SKPaymentQueue queue, NSError error) { }
    }

    /// <summary>
    /// Delivers each payment to the observers, first Purchasing, then Failed (or Purchased when a
    /// test paid it). Transactions not finished are delivered again to an observer added later.
    /// </summary>
    public class SKPaymentQueue : NSObject
    {
        readonly List<SKPaymentTransactionObserver> _observers = new List<SKPaymentTransactionObserver>();
        readonly List<SKPaymentTransaction> _unfinished = new List<SKPaymentTransaction>();

        public static SKPaymentQueue DefaultQueue { get; } = new SKPaymentQueue();

        public static bool CanMakePayments { get { return true; } }

        public void AddTransactionObserver(SKPaymentTransactionObserver observer)
        {
            _observers.Add(observer);
            var unfinished = _unfinished.ToArray();
            if (unfinished.Length > 0)
                MainThread.Post(() => observer.UpdatedTransactions(this, unfinished));
        }

        public void RemoveTransactionObserver(SKPaymentTransactionObserver observer)
        {
            _observers.Remove(observer);
        }

        public void AddPayment(SKPayment payment)
        {
            if (payment == null)
                throw new ArgumentNullException(nameof(payment));
            var transaction = new SKPaymentTransaction(payment);
            _unfinished.Add(transaction);
            MainThread.Post(() =>
            {
                _Update(transaction);
                if (AppStoreStandIn.TakePaid(payment.ProductIdentifier))
                    transaction.TransactionState = SKPaymentTransactionState.Purchased;
                else
                    transaction.TransactionState = SKPaymentTransactionState.Failed;
                _Update(transaction);
            });
        }

        public void FinishTransaction(SKPaymentTransaction transaction)
        {
            _unfinished.Remove(transaction);
        }

        /// <summary>
        /// Nothing was bought, so nothing is restored.
        /// </summary>
        public void RestoreCompletedTransactions()
        {
            MainThread.Post(() =>
            {
                foreach (var observer in _observers.ToArray())
                    observer.RestoreCompletedTransactionsFinished(this);
            });
        }

        void _Update(SKPaymentTransaction transaction)
        {
            foreach (var observer in _observers.ToArray())
                observer.UpdatedTransactions(this, new[] { transaction });
        }
    }
}
