/*
 * Abstract in-app store a platform subclass implements: price requests, payments and restores are
 * started by the abstract methods, and their outcomes come back as the five events, raised through
 * the protected Raise methods. In this code InAppUIBlocker listens to TransactionFailed,
 * PaymentFinished and RestorePurchasesFinished to report a failure or end its block, and
 * UnlockLevelWindow asks CanMakePayments before showing its buy button.
 */
using System;

namespace ParkingMania.Services.Store
{
	public abstract class IStore : IDisposable
	{
	    public delegate void ItemPurchasedCallback(string productId);
	    public delegate void PaymentFinishedCallback(string productId);

		
	    /// <summary>
	    /// The price arrives already formatted as a string, paired with its product id.
	    /// </summary>
	    public delegate void ProductInfoCallback(string productId, string formattedPrice);

        /// <summary>
        /// Every handler starts as an empty delegate and the accessors combine or remove
        /// subscribers, so raising with no subscriber does nothing.
        /// </summary>
        ProductInfoCallback _OnProductInfoReceived = delegate { };
        ItemPurchasedCallback _OnItemPurchased = delegate { };
        Action<StoreError> _OnTransactionFailed = delegate { };
        PaymentFinishedCallback _OnPaymentFinished = delegate { };
        Action _OnRestorePurchasesFinished = delegate { };

        public event ProductInfoCallback ProductInfoReceived
        {
            add
            {
                _OnProductInfoReceived = (ProductInfoCallback)Delegate.Combine(_OnProductInfoReceived, value);
            }
            remove
            {
                _OnProductInfoReceived = (ProductInfoCallback)Delegate.Remove(_OnProductInfoReceived, value);
            }
        }
		
        public event ItemPurchasedCallback ItemPurchased
        {
            add
            {
                _OnItemPurchased = (ItemPurchasedCallback)Delegate.Combine(_OnItemPurchased, value);
            }
            remove
            {
                _OnItemPurchased = (ItemPurchasedCallback)Delegate.Remove(_OnItemPurchased, value);
            }
        }
		
        public event Action<StoreError> TransactionFailed
        {
            add
            {
                _OnTransactionFailed = (Action<StoreError>)Delegate.Combine(_OnTransactionFailed, value);
            }
            remove
            {
                _OnTransactionFailed = (Action<StoreError>)Delegate.Remove(_OnTransactionFailed, value);
            }
        }
		
        public event PaymentFinishedCallback PaymentFinished
        {
            add
            {
                _OnPaymentFinished = (PaymentFinishedCallback)Delegate.Combine(_OnPaymentFinished, value);
            }
            remove
            {
                _OnPaymentFinished = (PaymentFinishedCallback)Delegate.Remove(_OnPaymentFinished, value);
            }
        }

        public event Action RestorePurchasesFinished
        {
            add
            {
                _OnRestorePurchasesFinished = (Action)Delegate.Combine(_OnRestorePurchasesFinished, value);
            }
            remove
            {
                _OnRestorePurchasesFinished = (Action)Delegate.Remove(_OnRestorePurchasesFinished, value);
            }
        }

        /// <summary>
        /// Subclasses call these; the events cannot be raised from outside the class hierarchy.
        /// </summary>
        protected void RaiseProductInfoReceived(string productId, string formattedPrice)
        {
            if (_OnProductInfoReceived != null)
                _OnProductInfoReceived(productId, formattedPrice);
        }

        protected void RaiseItemPurchased(string productId)
        {
            if (_OnItemPurchased != null)
                _OnItemPurchased(productId);
        }

        /// <summary>
        /// InAppUIBlocker answers this with a "purchase_failed" window.
        /// </summary>
        protected void RaiseTransactionFailed(StoreError error)
        {
            if (_OnTransactionFailed != null)
                _OnTransactionFailed(error);
        }

        /// <summary>
        /// The blocker unblocks on this, whatever product it names.
        /// </summary>
        protected void RaisePaymentFinished(string productId)
        {
            if (_OnPaymentFinished != null)
                _OnPaymentFinished(productId);
        }

        /// <summary>
        /// Wired directly to InAppUIBlocker.Unblock.
        /// </summary>
        protected void RaiseRestorePurchasesFinished()
        {
            if (_OnRestorePurchasesFinished != null)
                _OnRestorePurchasesFinished();
        }

        public abstract void Dispose();
		

		public abstract void RequestPrices(string[] ids, bool[] consumableTypes);

		public abstract void CancelRequestPrices();

		/// <summary>
		/// Checks if the device can do payments
		/// </summary>
		public abstract bool CanMakePayments();

		/// <summary>
		/// The menus pass a ProductId's ToString(), so the string is the enum member's name.
		/// </summary>
		public abstract void RequestPayment(string productId);

		public abstract bool CanRestorePurchases();

		public abstract void RestorePurchases();
	}
}
