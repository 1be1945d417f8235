using System;
using StoreKit;
using Microsoft.Xna.Framework;
using Foundation;
using System.Collections.Generic;
using ParkingManiaLib.Services.Store;
using System.Linq;
using Newtonsoft.Json;
using Ixrivan.Engine.Services;

namespace ParkingMania.Services.Store
{
    public class StoreIOS : IStore
    {
        // Disposables
        PaymentTransactionObserver _obs;
        ProductRequestDelegate _productDlg;
        // -----

        bool _isFuseIAPVerificationAvailable;
        List<SKPaymentTransaction> _transactionsToVerify;
        Dictionary<string, Product> _productsDict = new Dictionary<string, Product>();

        static ILogger _logger;

        public StoreIOS()
        {                        
            _logger = LoggerFactory.CreateLogger(typeof(StoreIOS));
            _transactionsToVerify = new List<SKPaymentTransaction>();
        }

        public override void Dispose()
        {
            var storeQueue = SKPaymentQueue.DefaultQueue;
            storeQueue.RemoveTransactionObserver(_obs);

            _productDlg.Dispose();
            _productDlg = null;

            _obs.Dispose();
            _obs = null;
        }

        void _TryEnableFuseIAPVerification()
        {
            if (FuseIOS.Instance.IsSupported)
            {
                if (!_isFuseIAPVerificationAvailable)
                    FuseIOS.Instance.IOSPurchaseVerified += _OnIOSPurchaseVerified;
                _isFuseIAPVerificationAvailable = true;
            }
        }

        void _OnIOSPurchaseVerified(bool isVerified, string transactionID, string originalTransactionID)
        {
            var transaction = _transactionsToVerify.First(t => t.TransactionIdentifier == transactionID);

            _logger.LogInfo("[StoreIOS] _OnIOSPurchaseVerified. Payment ID: " + transactionID + ", isVerified: " + isVerified);

            if (isVerified)
            {                
                _FinishSuccessfulTransaction(transaction);
            }
            else
            {
                // The transaction was declined, but it doesn't mean anything except for our application.
                // User still can get refund from App Store, or reinstall the app to continue to use the product.
                // We finish transaction in either case because we don't care for the outcome.

                _FinishFailedTransaction(transaction, StoreError.VerificationFailed);
            }
        }

        void _FinishSuccessfulTransaction(SKPaymentTransaction transaction)
        {
            _logger.LogInfo("[StoreIOS] _FinishSuccessfulTransaction. Payment ID: " + transaction.TransactionIdentifier
                + ", complete transaction");

            NSObject backgroundedSignal = null;
            UIKit.UIApplication.CheckForIllegalCrossThreadCalls = false;
            Game.Instance.InvokeOnMainThread(() =>
            {
                backgroundedSignal = NSNotificationCenter.DefaultCenter.AddObserver(UIKit.UIApplication.DidEnterBackgroundNotification, _ =>
                {
                    _logger.LogInfo("[StoreIOS] Didn't finish transaction in store queue in time: " + transaction.TransactionIdentifier);
                });               
                SKPaymentQueue.DefaultQueue.FinishTransaction(transaction);                
            });

            bool isConsumable = _productsDict[transaction.Payment.ProductIdentifier].IsConsumable;

            var trState = isConsumable ? new TransactionState(transaction) : null;            
            string text = isConsumable ? JsonConvert.SerializeObject(trState, Formatting.Indented, 
                new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects }) : null;
            
            PaymentSucceeded(transaction.Payment.ProductIdentifier, text);

            Game.Instance.InvokeOnMainThread(() =>
            {
                if (backgroundedSignal != null)
                {
                    NSNotificationCenter.DefaultCenter.RemoveObserver(backgroundedSignal);
                    backgroundedSignal = null;
                }                
            });
        }

        void _FinishFailedTransaction(SKPaymentTransaction transaction, StoreError error)
        {
            NSObject backgroundedSignal = null;
            UIKit.UIApplication.CheckForIllegalCrossThreadCalls = false;
            Game.Instance.InvokeOnMainThread(() =>
            {
                backgroundedSignal = NSNotificationCenter.DefaultCenter.AddObserver(UIKit.UIApplication.DidEnterBackgroundNotification, _ =>
                {
                    _logger.LogInfo("[StoreIOS] Didn't finish transaction in store queue in time: " + transaction.TransactionIdentifier);
                });
                SKPaymentQueue.DefaultQueue.FinishTransaction(transaction);
            });

            _PrintTransactionError(error);
            PaymentFailed(transaction.Payment.ProductIdentifier, error);

            Game.Instance.InvokeOnMainThread(() =>
            {
                if (backgroundedSignal != null)
                {
                    NSNotificationCenter.DefaultCenter.RemoveObserver(backgroundedSignal);
                    backgroundedSignal = null;
                }
            });
        }

        public override void RequestPrices(string[] ids, bool[] consumableTypes)
        {
            _ResetProducts();

            _TryEnableFuseIAPVerification();

            var len = ids.Length;
            for (var i = 0; i < len; ++i)
            {
                var id = ids[i];
                var p = new Product(id, consumableTypes[i]);
                _productsDict.Add(id, p);
            }

            _obs = new PaymentTransactionObserver(this);

            var payments = SKPaymentQueue.DefaultQueue;
            payments.AddTransactionObserver(_obs);

            _logger.LogInfo("[StoreIOS] Requesting prices for products: " + string.Join(", ", ids));

            NSSet productIdsSet = NSSet.MakeNSObjectSet<NSString>(ids);
            SKProductsRequest productsRequest = new SKProductsRequest(productIdsSet);

            _productDlg = new ProductRequestDelegate(this);
            productsRequest.Delegate = _productDlg;
            productsRequest.Start();

#if DEBUG
            var canMakePayments = SKPaymentQueue.CanMakePayments;
            _logger.LogInfo("[StoreIOS] Can make payments: " + canMakePayments);
#endif
        }

        public override void CancelRequestPrices()
        {
        }

        public override bool CanMakePayments()
        {
            return SKPaymentQueue.CanMakePayments;
        }

        public override bool CanRestorePurchases()
        {
            return true;
        }

        /// <summary>
        /// Forgets the products of an earlier request and stops observing its payments, as the
        /// request about to start observes them again.
        /// </summary>
        void _ResetProducts()
        {
            _productsDict.Clear();
            if (_obs != null)
            {
                SKPaymentQueue.DefaultQueue.RemoveTransactionObserver(_obs);
                _obs.Dispose();
            }
        }

        void _SetIOSProductForID(string id, SKProduct skProduct)
        {
            _productsDict[id].SetProductData(skProduct);
        }

        /// <summary>
        /// Reports the price of each product the App Store knows.
        /// </summary>
        void PricesResponseReceived()
        {
            foreach (var product in _productsDict.Values.Where(p => p.ProductData != null).ToList())
            {
                RaiseProductInfoReceived(product.ID, product.FormattedPrice);
            }
        }

        /// <summary>
        /// transactionState, the transaction of a consumable as JSON, goes to the log as its
        /// receipt.
        /// </summary>
        void PaymentSucceeded(string productId, string transactionState)
        {
            if (transactionState != null)
                _logger.LogInfo("[StoreIOS] Consumable purchased: " + transactionState);
            RaiseItemPurchased(productId);
            RaisePaymentFinished(productId);
        }

        void PaymentFailed(string productId, StoreError error)
        {
            RaiseTransactionFailed(error);
            RaisePaymentFinished(productId);
        }

        void RestoreCompleted()
        {
            RaiseRestorePurchasesFinished();
        }

        void RestoreFailed()
        {
            RaiseRestorePurchasesFinished();
        }
        
        public override void RequestPayment(string productId)
        {
            var product = _productsDict[productId];
            if (product == null)
                return;

            Profiler.Enter("SKPaymentQueue.DefaultQueue.AddPayment");
            SKPaymentQueue.DefaultQueue.AddPayment(product.ProductData);
            Profiler.Leave("SKPaymentQueue.DefaultQueue.AddPayment");
        }

        public override void RestorePurchases()
        {
            _logger.LogInfo("[StoreIOS] Called RestorePurchases");
            
            var payments = SKPaymentQueue.DefaultQueue;
            payments.RestoreCompletedTransactions();
        }

        static void _PrintTransactionError(StoreError error)
        {
            switch (error)
            {
                case StoreError.NotPossible:
                    _logger.LogError("[StoreIOS] Product purchase is not possible");
                    break;
                case StoreError.NotAuthorized:
                    _logger.LogError("[StoreIOS] Product purchase is not authorized");
                    break;
            }
        }

        private class PaymentTransactionObserver : SKPaymentTransactionObserver
        {
            StoreIOS _store;
            ILogger _logger;

            public PaymentTransactionObserver(StoreIOS store)
            {
                _store = store;
                _logger = StoreIOS._logger;
            }

            public override void UpdatedTransactions(SKPaymentQueue queue, SKPaymentTransaction[] transactions)
            {
                foreach (SKPaymentTransaction transaction in transactions)
                {
                    var isFuseIAPVerificationAvailable = _store._isFuseIAPVerificationAvailable;
                    if (isFuseIAPVerificationAvailable)
                    {
                        FuseIOS.Instance.RegisterIOSInAppPurchase(transaction);                        
                        _store._transactionsToVerify.Add(transaction);
                    }

                    _logger.LogInfo("[StoreIOS] Got payment state update, transaction: " + transaction.TransactionIdentifier + 
                        " type: " + transaction.TransactionState.ToString() +
                        ", isFuseVerificationEnabled: " + isFuseIAPVerificationAvailable);

                    switch (transaction.TransactionState)
                    {
                        case SKPaymentTransactionState.Purchased:
                            if (isFuseIAPVerificationAvailable)
                            {
                                continue;
                            }
                            else
                            {
                                _store._FinishSuccessfulTransaction(transaction);                                
                            }
                            break;

                        case SKPaymentTransactionState.Restored:
                            string productID = transaction.Payment.ProductIdentifier;
                            
                            _logger.LogInfo("[StoreIOS] RESTORED payment ipa id: " + productID);

                            _store._FinishSuccessfulTransaction(transaction);                          
                            break;

                        case SKPaymentTransactionState.Failed:
                            _store._FinishFailedTransaction(transaction, StoreError.NotAuthorized);                            
                            break;
                    }
                }
            }

            public override void RestoreCompletedTransactionsFinished(SKPaymentQueue queue)
            {
                _logger.LogInfo("[StoreIOS] RestoreCompletedTransactionsFinished");
                _store.RestoreCompleted();
            }

            public override void RestoreCompletedTransactionsFailedWithError(SKPaymentQueue queue, NSError error)
            {
                _logger.LogError("[StoreIOS] Restore failed: " + error.LocalizedDescription);
                _store.RestoreFailed();
            }
        }

        private class ProductRequestDelegate : SKProductsRequestDelegate
        {
            StoreIOS _store;            

            public ProductRequestDelegate(StoreIOS store)
            {
                _store = store;
            }            

            /// <summary>
            /// Notifies the observer of any changes to the payment queue.
            /// </summary>
            public override void ReceivedResponse(SKProductsRequest request, SKProductsResponse response)
            {
                _logger.LogInfo("[StoreIOS] ReceivedResponse");

                var products = response.Products;
                foreach (var skProduct in products)
                {
                    _store._SetIOSProductForID(skProduct.ProductIdentifier, skProduct);
                }

                _store.PricesResponseReceived();

                FuseIOS.Instance.RegisterIOSInAppPurchaseList(response);
                
                foreach (var skProduct in products)
                {
                    skProduct.Dispose();                    
                }

                foreach (var key in response.InvalidProducts)
                {
                    _logger.LogError("[StoreIOS] Error requesting product details for invalid product int id: " + key);
                }
            }

            /// <summary>
            /// Notifies the observer of any requests that have failed.
            /// </summary>
            public override void RequestFailed(SKRequest request, NSError error)
            {
                _logger.LogError("[StoreIOS] RequestFailed: " + error.LocalizedDescription);

                _store.PricesResponseReceived();
            }

            /// <summary>
            /// Notifies the observer that a group of Requests are completed.
            /// </summary>
            public override void RequestFinished(SKRequest request)
            {
                _logger.LogInfo("[StoreIOS] RequestFinished");
            }           
        }
    }
}
