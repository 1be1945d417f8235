using StoreKit;

namespace ParkingManiaLib.Services.Store
{
    /// <summary>
    /// What is kept of a consumable's App Store transaction: its product, id and state.
    /// </summary>
    public class TransactionState
    {
        public TransactionState(SKPaymentTransaction transaction)
        {
            ProductIdentifier = transaction.Payment.ProductIdentifier;
            TransactionIdentifier = transaction.TransactionIdentifier;
            State = transaction.TransactionState.ToString();
        }

        public string ProductIdentifier { get; private set; }

        public string TransactionIdentifier { get; private set; }

        public string State { get; private set; }
    }
}
