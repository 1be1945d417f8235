/*
 * Store failure kinds; None is last, so the default zero is ClientInvalid.
 */
namespace ParkingMania.Services.Store
{
	public enum StoreError
	{
		ClientInvalid,
		PaymentCancelled,
		PaymentInvalid,
		PaymentNotAllowed,
		ProductNotAvailable,
		Unknown,
		VerificationFailed,
		NotPossible,
		NotAuthorized,
		None
	}
}
