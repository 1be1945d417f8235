// Stand-in for Xamarin.iOS's StoreKit (billing): only the members the store code calls. It answers
// unpaid: no payment ever ends Purchased unless a test makes it so.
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
}
